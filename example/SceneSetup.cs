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
        { ScreenType.PLAYER_PROFILE, new[] { typeof(PlayerProfileManager) } },
        { ScreenType.SETTINGS, new[] { typeof(Setting) } },
    };

    public static void BuildMainScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().orthographicSize = 7;

        GameObject manager = Inactive("GlobalGameManager");
        GlobalGameManager globalGameManager = manager.AddComponent<GlobalGameManager>();
        globalGameManager.gamePackage = GameConstants.GAME_PACKAGE;
        globalGameManager.gameScensPrefabs = new[] { MainMenuPrefab(), GamePlayPrefab() };
        manager.AddComponent<SoundManager>();
        manager.AddComponent<WebServices>();
        manager.SetActive(true);
    }

    static GameObject MainMenuPrefab()
    {
        GameObject prefab = Scene.Prefab("MainMenu");
        MainMenuController controller = prefab.AddComponent<MainMenuController>();
        controller.screenLayer = Layers(prefab.transform, Enum.GetNames(typeof(UIScreenLayers)).Length);
        controller.tableSprites = BlankSprites(4);
        controller.ambienceSprites = BlankSprites(4);

        ScreenType[] types = (ScreenType[])Enum.GetValues(typeof(ScreenType));
        controller.screens = new GameObject[types.Length];
        foreach (ScreenType type in types)
        {
            GameObject screen = Scene.Prefab(type.ToString());
            ScreenScript script = screen.AddComponent<ScreenScript>();
            script.uiScreen = UIHandllerScreen.MainMenu;
            script.screenType = type;
            if (screenManagers.TryGetValue(type, out Type[] managers))
            {
                foreach (Type managerType in managers)
                {
                    screen.AddComponent(managerType);
                }
            }
            controller.screens[(int)type] = screen;
        }

        RegistrationManager registration = controller.screens[(int)ScreenType.REGISTRATION].GetComponent<RegistrationManager>();
        RegistrationScreens[] subScreens = (RegistrationScreens[])Enum.GetValues(typeof(RegistrationScreens));
        registration.registrationScreens = new GameObject[subScreens.Length];
        foreach (RegistrationScreens subScreen in subScreens)
        {
            GameObject screen = Scene.Prefab(subScreen.ToString());
            ScreenScript script = screen.AddComponent<ScreenScript>();
            script.uiScreen = UIHandllerScreen.Registration;
            script.registrationScreenName = subScreen;
            registration.registrationScreens[(int)subScreen] = screen;
        }
        ForgotPasswordScreen(registration.registrationScreens[(int)RegistrationScreens.FORGOT_PASSWORD]);
        ButtonScript verify = registration.registrationScreens[(int)RegistrationScreens.ENTER_OTP].transform.Find("Verify").gameObject.AddComponent<ButtonScript>();
        verify.eventName = RegistrationButtonEvents.VERIFY_OTP;
        verify.screenName = RegistrationScreens.ENTER_OTP;
        ProfileScreen(controller.screens[(int)ScreenType.PLAYER_PROFILE].GetComponent<PlayerProfileManager>());
        return prefab;
    }

    /// <summary>The forgot-password sub-screen: mobile entry shown, the OTP and new-password panels hidden.</summary>
    static void ForgotPasswordScreen(GameObject screen)
    {
        forgot_password_controller forgot = screen.AddComponent<forgot_password_controller>();
        forgot.forgot_password_object_enter_mobile = new[] { screen.transform.Find("EmailId").gameObject, screen.transform.Find("Submit").gameObject };
        forgot.enter_otp_screen.SetActive(false);
        forgot.change_password_screen.SetActive(false);
    }

    /// <summary>The profile's pages (ten, by index), its wallet texts by GamePoints, and the panels hidden at first.</summary>
    static void ProfileScreen(PlayerProfileManager profile)
    {
        profile.subScreens = new GameObject[10];
        for (int i = 0; i < profile.subScreens.Length; i++)
        {
            profile.subScreens[i] = profile.transform.Find("Pages/Page" + i).gameObject;
        }
        string[] points = Enum.GetNames(typeof(GamePoints));
        profile.gamePointsText = new Text[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            profile.gamePointsText[i] = profile.transform.Find("GamePoints/" + points[i]).GetComponent<Text>();
        }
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
        prefab.AddComponent<InGameManager>();
        InGameUiManager uiManager = prefab.AddComponent<InGameUiManager>();
        uiManager.screenLayer = Layers(prefab.transform, 3);
        return prefab;
    }

    static GameObject Inactive(string name)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    static Transform[] Layers(Transform parent, int count)
    {
        Transform[] layers = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            layers[i] = parent.Find("Canvas/Layer" + (i + 1));
        }
        return layers;
    }

    static Sprite[] BlankSprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite();
        }
        return sprites;
    }
}
