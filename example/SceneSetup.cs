/*
 * Assembles in code the objects, components and field values that a Unity scene would hold, with
 * no game logic of its own. BuildMainScene creates the camera and an inactive GlobalGameManager
 * object, hangs the main-menu and game-play prefabs on it, adds the other managers and only then
 * activates it. The prefab builders follow two rules: an array indexed by an enum is sized from
 * that enum and filled at each member's ordinal, and a screen's parts are found by child name
 * under the prefab's transform. Small helpers make screens, canvas layers, hidden pages and sprite
 * arrays, and SetField writes private fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The main scene and its prefabs, as the missing Unity scene would hold them: which of the game's components sit
/// on which object, the arrays that the code indexes by an enum, and the values a scene sets. No logic.
/// </summary>
public static class SceneSetup
{
    /// <summary>The game's own components that each main-menu screen prefab carries beside its ScreenScript.</summary>
    static readonly Dictionary<ScreenType, Type[]> screenManagers = new Dictionary<ScreenType, Type[]>
    {
        { ScreenType.MESSAGE, new[] { typeof(MessageScript) } },
        { ScreenType.REGISTRATION, new[] { typeof(RegistrationManager) } },
        { ScreenType.PLAYER_PROFILE, new[] { typeof(PlayerProfileManager), typeof(RGPlayerProfileManager) } },
        // Both settings panels close ScreenType.SETTINGS: Setting under Panel/, SettingsScript under Black_BG/.
        { ScreenType.SETTINGS, new[] { typeof(Setting), typeof(SettingsScript) } },
        { ScreenType.SUPPORT, new[] { typeof(SupportMessageUiManager) } },
        { ScreenType.LEADERBOARD, new[] { typeof(LeaderboardScreen) } },
        { ScreenType.TOURNAMENT, new[] { typeof(Tournament_List_manager), typeof(tournament_winning_screen) } },
        { ScreenType.MAIN_MENU, new[] { typeof(MainMenuRoomHandller) } },
        { ScreenType.ROOM_SELECTION, new[] { typeof(RoomHandler) } },
        { ScreenType.PRIVATE_ROOM, new[] { typeof(PrivateTableMainMenu) } },
        { ScreenType.TABLE_SELECTION, new[] { typeof(TableSelectionManager) } },
        { ScreenType.GAMES, new[] { typeof(GameScrollView) } },
        { ScreenType.PAYMENT, new[] { typeof(AddCashMenu), typeof(PaymentManager), typeof(tyStoreManager) } },
        { ScreenType.FORTUNE_WHEEL, new[] { typeof(FortuneWheelScript) } },
        { ScreenType.IDENTITY_SCREEN, new[] { typeof(WebCamera), typeof(KYCVerification), typeof(KycFLow), typeof(KYCManagerNew) } },
    };

    /// <summary>The game's own components on the profile's sub-pages (PlayerProfileManager.subScreens), by page.</summary>
    static readonly Dictionary<int, Type> profilePageManagers = new Dictionary<int, Type>
    {
        { 3, typeof(kyc_bank_details_verify) },
        { 4, typeof(ReedemManager) },
        { 5, typeof(transaction_manager) },
    };

    /// <summary>
    /// Builds the scene root; must run before the first Frame.Step so that the managers exist when
    /// the frame loop starts.
    /// </summary>
    public static void BuildMainScene()
    {
        // The camera is tagged MainCamera, the tag Unity's Camera.main looks up, and gets an
        // orthographic size of 7.
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 7;

        // The manager object stays inactive while its components are added and filled, so, as in
        // Unity, their Awake runs only at SetActive(true), after every field below is set.
        GameObject manager = Inactive("GlobalGameManager");
        GlobalGameManager globalGameManager = manager.AddComponent<GlobalGameManager>();
        globalGameManager.gamePackage = GameConstants.GAME_PACKAGE;
        // Listed in GameScenes order, MainMenu at 0 and GamePlay at 1.
        globalGameManager.gameScensPrefabs = new[] { MainMenuPrefab(), GamePlayPrefab() };
        // Six empty sprites are registered under the Avatars key of Resources.folders before
        // activation.
        Resources.folders["Avatars"] = BlankSprites(6);
        manager.AddComponent<SoundManager>();
        manager.AddComponent<WebServices>();
        manager.AddComponent<NativeFunctionalityIntegration>().webViewPrefab = WebViewPrefab();
        // Activation comes last, after every manager component is on the object.
        manager.SetActive(true);
    }

    static GameObject MainMenuPrefab()
    {
        GameObject prefab = Scene.Prefab("MainMenu");
        MainMenuController controller = prefab.AddComponent<MainMenuController>();
        // One layer per UIScreenLayers member: eight, found as Canvas/Layer1 to Canvas/Layer8.
        controller.screenLayer = Layers(prefab.transform, Enum.GetNames(typeof(UIScreenLayers)).Length);
        controller.tableSprites = BlankSprites(4);
        controller.ambienceSprites = BlankSprites(4);

        // Sizing the array by the value count and storing at (int)type works because ScreenType
        // counts up from 0 without gaps. All 26 members get a screen, NULL included.
        ScreenType[] types = (ScreenType[])Enum.GetValues(typeof(ScreenType));
        controller.screens = new GameObject[types.Length];
        foreach (ScreenType type in types)
        {
            // GetValueOrDefault gives null for a type that has no entry, such as SPLASH, and
            // ScreenPrefab then adds only the ScreenScript.
            ScreenScript script = ScreenPrefab(type.ToString(), UIHandllerScreen.MainMenu, screenManagers.GetValueOrDefault(type));
            script.screenType = type;
            controller.screens[(int)type] = script.gameObject;
        }

        // The seven registration sub-screens are built the same way, at their RegistrationScreens
        // ordinals, with no extra components.
        RegistrationManager registration = controller.screens[(int)ScreenType.REGISTRATION].GetComponent<RegistrationManager>();
        RegistrationScreens[] subScreens = (RegistrationScreens[])Enum.GetValues(typeof(RegistrationScreens));
        registration.registrationScreens = new GameObject[subScreens.Length];
        foreach (RegistrationScreens subScreen in subScreens)
        {
            ScreenScript script = ScreenPrefab(subScreen.ToString(), UIHandllerScreen.Registration, null);
            script.registrationScreenName = subScreen;
            registration.registrationScreens[(int)subScreen] = script.gameObject;
        }
        LeaderboardAndSupport(controller);
        LobbyScreens(controller);

        ForgotPasswordScreen(registration.registrationScreens[(int)RegistrationScreens.FORGOT_PASSWORD]);
        // The ENTER_OTP screen's Verify child reports VERIFY_OTP for that screen when clicked.
        // autoInvoke keeps its default of false, so the button does not click itself.
        ButtonScript verify = registration.registrationScreens[(int)RegistrationScreens.ENTER_OTP].transform.Find("Verify").gameObject.AddComponent<ButtonScript>();
        verify.eventName = RegistrationButtonEvents.VERIFY_OTP;
        verify.screenName = RegistrationScreens.ENTER_OTP;
        PlayerProfileManager profile = controller.screens[(int)ScreenType.PLAYER_PROFILE].GetComponent<PlayerProfileManager>();
        // ProfileScreen fills subScreens, which the loop below then indexes by page number, so it
        // must run first.
        ProfileScreen(profile);
        foreach (KeyValuePair<int, Type> page in profilePageManagers)
        {
            profile.subScreens[page.Key].AddComponent(page.Value);
        }

        FortuneWheelScript wheel = controller.screens[(int)ScreenType.FORTUNE_WHEEL].GetComponent<FortuneWheelScript>();
        // Fifteen wheel columns, Column0 to Column14, each get a Text on their Text child.
        for (int i = 0; i < 15; i++)
        {
            wheel.wheel.Find("Column" + i + "/Text").gameObject.AddComponent<UnityEngine.UI.Text>();
        }

        KYCVerification kyc = controller.screens[(int)ScreenType.IDENTITY_SCREEN].GetComponent<KYCVerification>();
        // KYC steps Step0 to Step4, all hidden by Pages.
        kyc.screens = Pages(kyc.transform, "Step", 5);
        // The input's placeholder is the Text on its Placeholder child.
        kyc.fieldInput.placeholder = kyc.fieldInput.transform.Find("Placeholder").GetComponent<UnityEngine.UI.Text>();
        KycFLow kycFlow = kyc.GetComponent<KycFLow>();
        // Two flow steps (FlowStep0, FlowStep1) and three examples (Example0 to Example2), each
        // hidden at start.
        kycFlow.AllScreens = Pages(kycFlow.transform, "FlowStep", 2);
        kycFlow.DummyExamples = Pages(kycFlow.transform, "Example", 3);

        // The payment screen's store manager gets its own Store prefab, built by StorePrefab.
        controller.screens[(int)ScreenType.PAYMENT].GetComponent<tyStoreManager>().storePrefab = StorePrefab();
        return prefab;
    }

    /// <summary>
    /// The leaderboard's empty-state panel starts hidden. The support screen also holds the older chat panel, whose
    /// rows carry SupportElementManager with the Me bubble shown and the Other one hidden.
    /// </summary>
    static void LeaderboardAndSupport(MainMenuController controller)
    {
        controller.screens[(int)ScreenType.LEADERBOARD].GetComponent<LeaderboardScreen>().dataEmptyObj.SetActive(false);
        // The Chat child of the support screen gets a SupportUiManager, whose chat rows come from
        // a separate ChatRow prefab.
        SupportUiManager chat = controller.screens[(int)ScreenType.SUPPORT].transform.Find("Chat").gameObject.AddComponent<SupportUiManager>();
        chat.chatPrefab = Scene.Prefab("ChatRow");
        SupportElementManager row = chat.chatPrefab.AddComponent<SupportElementManager>();
        row.me = chat.chatPrefab.transform.Find("Me").gameObject;
        row.other = chat.chatPrefab.transform.Find("Other").gameObject;
        row.other.SetActive(false);
    }

    /// <summary>The lobby screens' prefabs: room cards, avatars, the carousel's cells and its cash sub-menu.</summary>
    static void LobbyScreens(MainMenuController controller)
    {
        RoomHandler rooms = controller.screens[(int)ScreenType.ROOM_SELECTION].GetComponent<RoomHandler>();
        rooms.roomPrefab = Scene.Prefab("Room");
        // Each room card carries a Room component; the room icons are five empty sprites.
        rooms.roomPrefab.AddComponent<Room>();
        rooms.roomIconSprites = BlankSprites(5);

        // The table selection shares the controller's array itself, not a copy, so both see the
        // same four sprites.
        controller.screens[(int)ScreenType.TABLE_SELECTION].GetComponent<TableSelectionManager>().tableSprites = controller.tableSprites;
        controller.screens[(int)ScreenType.PRIVATE_ROOM].GetComponent<PrivateTableMainMenu>().avtarPrefab = Scene.Prefab("Avatar");

        GameObject games = controller.screens[(int)ScreenType.GAMES];
        GameObject cell = Scene.Prefab("GameTypeCell");
        cell.AddComponent<GameTypeCell>();
        // cellPrefab is a private field, so it is set by reflection.
        SetField(games.GetComponent<GameScrollView>(), "cellPrefab", cell);

        GameObject subMenu = new GameObject("CashSubMenu");
        // The cash sub-menu is a new child of the games screen. Passing false keeps its local
        // transform instead of its world position.
        subMenu.transform.SetParent(games.transform, false);
        SubMenuCashScrollView cashMenu = subMenu.AddComponent<SubMenuCashScrollView>();
        GameObject cashCell = Scene.Prefab("CashGameTypeCell");
        cashCell.AddComponent<SubMenuCashGameTypeCell>();
        SetField(cashMenu, "cellPrefab", cashCell);
        List<SubMenuCashScrollView.GameTypeStruct> cashTypes = new List<SubMenuCashScrollView.GameTypeStruct>();
        // Three cash game types, POINTS, POOL and DEALS, in that order, each with its own empty
        // sprite.
        foreach (string gameName in new[] { "POINTS", "POOL", "DEALS" })
        {
            cashTypes.Add(new SubMenuCashScrollView.GameTypeStruct { gameName = gameName, image = new Sprite() });
        }
        SetField(cashMenu, "gameTypeList", cashTypes);
    }

    static void SetField(object target, string field, object value)
    {
        // Only non-public instance fields match. A public field, a static field or a wrong name
        // makes GetField return null, and the SetValue call then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>The game's own components that each table screen prefab carries beside its ScreenScript.</summary>
    static readonly Dictionary<InGameScreens, Type[]> inGameScreenManagers = new Dictionary<InGameScreens, Type[]>
    {
        { InGameScreens.MessageScreen, new[] { typeof(MessageScript) } },
        { InGameScreens.OpenCardHistory, new[] { typeof(OpenCardHistoryUIManager) } },
        { InGameScreens.PLAY_WITH_FRIENDS, new[] { typeof(PlayWithFriendsModeManager) } },
        { InGameScreens.Scoreboard, new[] { typeof(ScoreboardManager) } },
    };


    /// <summary>The forgot-password sub-screen: mobile entry shown, the OTP and new-password panels hidden.</summary>
    static void ForgotPasswordScreen(GameObject screen)
    {
        forgot_password_controller forgot = screen.AddComponent<forgot_password_controller>();
        // The mobile-entry group is the screen's EmailId and Submit children.
        forgot.forgot_password_object_enter_mobile = new[] { screen.transform.Find("EmailId").gameObject, screen.transform.Find("Submit").gameObject };
        // Only the mobile entry is left showing: the OTP and new-password panels are turned off
        // here.
        forgot.enter_otp_screen.SetActive(false);
        forgot.change_password_screen.SetActive(false);
    }

    /// <summary>The profile's pages (ten, by index), its wallet texts by GamePoints, and the panels hidden at first.</summary>
    static void ProfileScreen(PlayerProfileManager profile)
    {
        // Ten pages, Pages/Page0 to Pages/Page9, stored at their page number.
        profile.subScreens = new GameObject[10];
        for (int i = 0; i < profile.subScreens.Length; i++)
        {
            profile.subScreens[i] = profile.transform.Find("Pages/Page" + i).gameObject;
        }
        // One wallet Text per GamePoints name, found at GamePoints/COINS through GamePoints/TOTAL
        // and stored at its ordinal (COINS 0, TOTAL 5).
        string[] points = Enum.GetNames(typeof(GamePoints));
        profile.gamePointsText = new Text[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            profile.gamePointsText[i] = profile.transform.Find("GamePoints/" + points[i]).GetComponent<Text>();
        }
        // The country dropdown shows its choice in the Text of its Label child.
        profile.countrySelectionDropDown.captionText = profile.countrySelectionDropDown.transform.Find("Label").GetComponent<Text>();
        profile.loadingScreen.SetActive(false);
        profile.enterPaytmNumber.SetActive(false);
        profile.adhaarFrontImageObject.SetActive(false);
        profile.adhaarBackImageObject.SetActive(false);
        profile.PanImageObject.SetActive(false);
    }

    static GameObject GamePlayPrefab()
    {
        GameObject prefab = Scene.Prefab("GamePlay");
        prefab.AddComponent<SocketController>();
        InGameManager inGameManager = prefab.AddComponent<InGameManager>();
        // Each seat at the table is built from this Player prefab.
        inGameManager.playerPrefab = Scene.Prefab("Player");
        inGameManager.playerPrefab.AddComponent<Player>();
        prefab.AddComponent<Timer>(); // the table's turn timer
        InGameUiManager uiManager = prefab.AddComponent<InGameUiManager>();
        // The table canvas has three layers, Canvas/Layer1 to Canvas/Layer3.
        uiManager.screenLayer = Layers(prefab.transform, 3);
        prefab.AddComponent<CardsManager>();
        prefab.AddComponent<card_managment_hack>();
        prefab.AddComponent<DiscardedCardHistoryManager>();

        // The five InGameScreens get their screens in the same ordinal-indexed way as the main
        // menu. Screens without an entry in inGameScreenManagers carry only their ScreenScript.
        InGameScreens[] types = (InGameScreens[])Enum.GetValues(typeof(InGameScreens));
        uiManager.screens = new GameObject[types.Length];
        foreach (InGameScreens type in types)
        {
            ScreenScript script = ScreenPrefab(type.ToString(), UIHandllerScreen.InGame, inGameScreenManagers.GetValueOrDefault(type));
            script.inGameScreenType = type;
            uiManager.screens[(int)type] = script.gameObject;
        }

        PlayWithFriendsModeManager friends = uiManager.screens[(int)InGameScreens.PLAY_WITH_FRIENDS].GetComponent<PlayWithFriendsModeManager>();
        // GetNames returns the names in value order, so entry i is the child named after the
        // member with ordinal i: RoomCode 0, JoinRoom 1, RoomDetails 2.
        string[] subScreens = Enum.GetNames(typeof(PlayWithFriendsScreen));
        friends.screens = new GameObject[subScreens.Length];
        for (int i = 0; i < subScreens.Length; i++)
        {
            friends.screens[i] = friends.transform.Find(subScreens[i]).gameObject;
        }
        return prefab;
    }

    static GameObject StorePrefab()
    {
        GameObject prefab = Scene.Prefab("Store");
        TyInstoreManager store = prefab.AddComponent<TyInstoreManager>();
        // The store slider takes whole numbers from 100 to 10000.
        store.inSlider.minValue = 100;
        store.inSlider.maxValue = 10000;
        store.inSlider.wholeNumbers = true;
        return prefab;
    }

    static GameObject WebViewPrefab()
    {
        GameObject prefab = Scene.Prefab("WebView");
        prefab.AddComponent<VoxelBusters.NativePlugins.WebView>();
        return prefab;
    }

    /// <summary>A screen prefab: its ScreenScript, then the game's components that the screen carries.</summary>
    static ScreenScript ScreenPrefab(string name, UIHandllerScreen uiScreen, Type[] managers)
    {
        GameObject screen = Scene.Prefab(name);
        ScreenScript script = screen.AddComponent<ScreenScript>();
        script.uiScreen = uiScreen;
        // A null managers array is treated as empty, so the screen gets only its ScreenScript.
        foreach (Type managerType in managers ?? Type.EmptyTypes)
        {
            screen.AddComponent(managerType);
        }
        return script;
    }

    static GameObject Inactive(string name)
    {
        GameObject gameObject = new GameObject(name);
        // Deactivated right after creation, so that the caller can add and fill components before
        // turning it on.
        gameObject.SetActive(false);
        return gameObject;
    }

    static Transform[] Layers(Transform parent, int count)
    {
        Transform[] layers = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            // Layer names count from 1: index 0 is Canvas/Layer1.
            layers[i] = parent.Find("Canvas/Layer" + (i + 1));
        }
        return layers;
    }

    static GameObject[] Pages(Transform parent, string name, int count)
    {
        GameObject[] pages = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Page names count from 0 (Step0), unlike Layers, and each page starts hidden.
            pages[i] = parent.Find(name + i).gameObject;
            pages[i].SetActive(false);
        }
        return pages;
    }

    static Sprite[] BlankSprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            // Each slot gets a distinct new Sprite, not one shared instance.
            sprites[i] = new Sprite();
        }
        return sprites;
    }
}
