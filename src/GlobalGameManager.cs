/*
 * Keeps app-wide player state in one reachable instance: personal details, settings, progress,
 * login type, card styles, room and game mode. Awake publishes the instance. Start caches camera
 * and screen settings, runs Initialise to load or seed the stored data, then instantiates the main
 * menu prefab. The setters for details, settings, progress, login type and card styles write both
 * the field and the stored value, and SaveAllData rewrites the first three on quit. LoadScene
 * swaps scene prefabs: the old one is destroyed after a delay, then unused assets are unloaded and
 * garbage is collected.
 */
using System.Collections;
using LitJson;
using UnityEngine;

public class GlobalGameManager : MonoBehaviour
{
    public GamePackage gamePackage;

    /// <summary>
    /// Assigned in Awake with no duplicate check, so if several instances wake, callers reach the
    /// last one.
    /// </summary>
    public static GlobalGameManager instance;
    /// <summary>
    /// The Inspector value is overwritten in Start, and GetServerPort returns whatever Start
    /// stored.
    /// </summary>
    [SerializeField]
    string GAME_PORT = "";
    /// <summary>
    /// Stays -1 until Initialise reads the stored id, whose default is 0. LogOut also sets it to 0.
    /// FortuneWheelScript sends it as the user id of reward requests.
    /// </summary>
    public static int USER_ID = -1;

    /// <summary>
    /// LoadScene indexes this array by the integer value of GameScenes, so the element order must
    /// follow the enum order.
    /// </summary>
    public GameObject[] gameScensPrefabs;
    public float cameraPosAdjustAmount;
    public static bool isFirstTimeLoading = true;
    public static bool IsRoomJoiner = false;
    /// <summary>
    /// Replaced in Start by the main camera's orthographic size.
    /// </summary>
    public static float INITITAL_CAM_SIZE = 7;

    /// <summary>
    /// The instance created by the latest LoadScene call, which the next call schedules for
    /// destruction.
    /// </summary>
    GameObject previousScene;
    public int CardBackIndex;
    public int CardFrontIndex;


    [SerializeField]
    GameScenes currentScene;
    [SerializeField]
    GameMode gameMode;
    bool isPreviousMatchAvailable;
    [SerializeField]
    RoomData currentRoomDetails;
    [SerializeField]
    PlayerPersonalDetails playerPersonalDetails = new PlayerPersonalDetails();
    [SerializeField]
    SettingsData settingsData = new SettingsData();
    [SerializeField]
    PlayerProgressData playerProgressData = new PlayerProgressData();



    [SerializeField]
    LoginType LoginType;

    public Sprite defaultUserProfileSprite;
    /// <summary>
    /// When this texture is not the default sprite's texture, LogOut and OnApplicationQuit destroy
    /// it. They never destroy the default sprite's texture.
    /// </summary>
    public static Texture2D playerProfileImage = null;
    public static Texture2D AdhaarFront = null;
    public static Texture2D AdhaarBack = null;
    public static Texture2D Pan = null;
    public static Texture2D front = null;
    public static Texture2D back = null;
    public static Texture2D face = null;
    public bool ImageCaptureFunctionCallFromKYCManager = false;
    public float timeWhenClickOnTournamentPlayButton;


    public Sprite[] avatarSprites;

    internal bool isPractice;
    internal GameType gameType;
    internal bool canchange_card;
    internal bool is_Tournament_play;
    internal bool is_tournament_winner;
    internal string tournamnet_reponce_winner;

    /// <summary>
    /// Raw copies of the stored settings and details JSON, set by Initialise only when parsing
    /// succeeds.
    /// </summary>
    public string dummyLogin = "";
    public string dummySettings = "";
    public string privateAvtarIndex = "";
    public string privateUserName = "";

    void Awake()
    {
        instance = this;
    }

    void CalculateCameraAdjustAmount()
    {
    }

    public bool cardSelected;

    /// <summary>
    /// The first two-second wait outlasts the one-second delayed Destroy in
    /// WaitAndDestroyOldScreen, so the old prefab is gone before UnloadUnusedAssets runs. A second
    /// wait precedes the full garbage collection.
    /// </summary>
    IEnumerator CollectGarbages()
    {
        yield return new WaitForSeconds(2);
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(2);
        System.GC.Collect();
    }

    public int GetCardBackIndex()
    {
        return CardBackIndex;
    }
    public int GetCardFrontIndex()
    {
        return CardFrontIndex;
    }
    public string GetDeviceId()
    {
        // Returns the same literal on every call. FortuneWheelScript sends it as the deviceId of
        // its login request.
        return "aabbccdd";
    }

    public string GetFacebookImageURL(string socialID)
    {
        // Builds the Graph API large profile-picture address for the given social id by string
        // concatenation.
        return "https://graph.facebook.com/" + socialID + "/picture?type=large";
    }
    public GameMode GetGameMode()
    {
        return gameMode;
    }

    public LoginType GetLoginType()
    {
        // Re-reads the stored value on every call and overwrites the serialized field with it. If
        // SetLoginType never saved a value, it falls back to PHONE.
        LoginType = (LoginType)PlayerPrefsData.GetInt(PrefsKey.LoginType, (int)LoginType.PHONE);
        return LoginType;
    }
    public PlayerPersonalDetails GetPlayerPersonalDetails()
    {
        return playerPersonalDetails;
    }

    public PlayerProgressData GetPlayerPrgressData()
    {
        return playerProgressData;
    }
    public string GetPortalURL()
    {
        return GameConstants.GAME_PORTAL_URL;
    }

    public RoomData GetRoomDetails()
    {
        return currentRoomDetails;
    }
    public GameScenes GetSceneName()
    {
        return currentScene;
    }

    public string GetServerPort()
    {
        return GAME_PORT;
    }
    public SettingsData GetSettingsData()
    {
        return settingsData;
    }

    /// <summary>
    /// Sizes the game-points and settings arrays to the member counts of their enums, then loads
    /// progress. The presence of the Settings key decides whether this is a first run, which seeds
    /// defaults, or a later run, which parses both stored JSON blobs. If a blob fails to parse, a
    /// default replaces it and is written back.
    /// </summary>
    public void Initialise()
    {
        // For example, if GamePoints has three members, gamePoints gets three slots.
        playerPersonalDetails.gamePoints = new string[System.Enum.GetNames(typeof(GamePoints)).Length];
        settingsData.settings = new bool[System.Enum.GetNames(typeof(SettingsType)).Length];
        playerProgressData = PlayerPrefsData.GetPlayerProgressData();
        // Only a missing Settings key marks a first run. Stored personal details, if any, are then
        // overwritten with Guest defaults.
        if (!PlayerPrefsData.HasKey(PrefsKey.Settings))
        {
            playerPersonalDetails.userName = "Guest";
            for (int i = 0; i < settingsData.settings.Length; i++)
            {
                settingsData.settings[i] = true;
            }


            for (int i = 0; i < playerPersonalDetails.gamePoints.Length; i++)
            {
                playerPersonalDetails.gamePoints[i] = "000";
            }
            CardBackIndex = PlayerPrefsData.GetInt(PrefsKey.BackSideCardIndex, 0);
            CardFrontIndex = PlayerPrefsData.GetInt(PrefsKey.FrontSideCardIndex, 0);

            // Writing both blobs and calling SaveAll makes the next launch take the else branch.
            PlayerPrefsData.SaveData(PrefsKey.PersonalDetails, JsonUtility.ToJson(playerPersonalDetails));
            PlayerPrefsData.SaveData(PrefsKey.Settings, JsonUtility.ToJson(settingsData));
            PlayerPrefsData.SaveAll();
        }
        else
        {
            try
            {
                // JsonUtility.FromJson throws on malformed JSON. The catch then rebuilds all-true
                // settings and stores them through SetSettingsData, so the bad blob is replaced.
                settingsData = JsonUtility.FromJson<SettingsData>(PlayerPrefsData.GetString(PrefsKey.Settings));
                dummySettings = PlayerPrefsData.GetString(PrefsKey.Settings);
            }
            catch (System.Exception exception)
            {
                settingsData = new SettingsData();
                settingsData.settings = new bool[System.Enum.GetNames(typeof(SettingsType)).Length];
                for (int i = 0; i < settingsData.settings.Length; i++)
                {
                    settingsData.settings[i] = true;
                }
                SetSettingsData(settingsData);
                Debug.LogError("Exception foubnd= " + exception.ToString());

            }
            try
            {
                playerPersonalDetails = JsonUtility.FromJson<PlayerPersonalDetails>(PlayerPrefsData.GetString(PrefsKey.PersonalDetails));
                dummyLogin = PlayerPrefsData.GetString(PrefsKey.PersonalDetails);
            }
            catch (System.Exception)
            {
                // In this fallback the game-point slots exist but hold null strings.
                // SetPlayerPersonalDetails then persists the object.
                playerPersonalDetails = new PlayerPersonalDetails();
                playerPersonalDetails.gamePoints = new string[System.Enum.GetNames(typeof(GamePoints)).Length];
                SetPlayerPersonalDetails(playerPersonalDetails);
            }



            CardBackIndex = PlayerPrefsData.GetInt(PrefsKey.BackSideCardIndex, 0);
            CardFrontIndex = PlayerPrefsData.GetInt(PrefsKey.FrontSideCardIndex, 0);
        }



        // Defaults to 0 when no id is stored, the same value LogOut writes, not the -1 field
        // initializer.
        USER_ID = PlayerPrefsData.GetInt(PrefsKey.UserId, 0);


        Debug.Log("Loading Game With User Id" + USER_ID);

    }
    public bool IsPreviousTableAvailable()
    {
        return isPreviousMatchAvailable;
    }
    /// <summary>
    /// The previous prefab stays alive for one second while the new one is instantiated at the
    /// origin, so both exist briefly. An enum value beyond the array length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void LoadScene(GameScenes gameScene)
    {
        if (previousScene != null)
        {
            WaitAndDestroyOldScreen(previousScene);
        }

        previousScene = Instantiate(gameScensPrefabs[(int)gameScene], Vector3.zero, Quaternion.identity);

        currentScene = gameScene;

    }
    /// <summary>
    /// Clears the stored user id and the credentials, resets wallets and points to their zero
    /// forms, and zeroes the match counts. It then persists locally and refreshes any UI managers
    /// that exist.
    /// </summary>
    public void LogOut()
    {
        PlayerPrefsData.SaveData(PrefsKey.UserId, 0);

        playerPersonalDetails.socialId = "";
        playerPersonalDetails.emailId = "";
        playerPersonalDetails.mobileNo = "";
        playerPersonalDetails.password = "";
        playerPersonalDetails.userName = "Guest";
        playerPersonalDetails.IsOtpVerified = false;
        playerPersonalDetails.referralCode = "------";
        playerPersonalDetails.mainWallet = playerPersonalDetails.winWallet = "0";
        USER_ID = 0;
        for (int i = 0; i < playerPersonalDetails.gamePoints.Length; i++)
        {
            playerPersonalDetails.gamePoints[i] = "000";
        }

        // The loop runs to winMatches.Length and writes totalMatches at the same index, so
        // totalMatches must be at least as long.
        for (int i = 0; i < playerProgressData.winMatches.Length; i++)
        {
            playerProgressData.winMatches[i] = playerProgressData.totalMatches[i] = 0;
        }
        // Passing false saves only to local prefs and sends no server request.
        SetPlayerProgressData(playerProgressData, false);

        SetPlayerPersonalDetails(playerPersonalDetails);

        if (playerProfileImage != null && playerProfileImage != defaultUserProfileSprite.texture)
        {
            DestroyImmediate(playerProfileImage);
        }
        playerProfileImage = defaultUserProfileSprite.texture;

        // These UI singletons exist only in some scenes, so each call is guarded.
        if (MainMenuController.instance != null)
        {
            MainMenuController.instance.UpdateUserProfile();
        }
        if (PlayerProfileManager.instance != null)
        {
            PlayerProfileManager.instance.OnProfileDownloaded();
        }
    }

    private void OnApplicationQuit()
    {
        // Saving runs first so the state is stored even if a later step throws.
        SaveAllData();

        if (InGameManager.instance != null)
        {
            InGameManager.instance.FlushGameData();
        }

        if (playerProfileImage != null && playerProfileImage != defaultUserProfileSprite.texture)
        {
            DestroyImmediate(playerProfileImage);
        }

    }

    /// <summary>
    /// Builds a fresh Guest details object in a local that shadows the field, and stores it before
    /// assigning it to the field. Settings are reset to true in memory only; this method saves only
    /// the personal details. The card indices are re-read from prefs rather than reset.
    /// </summary>
    public void ResetPlayerDetails()
    {
        PlayerPersonalDetails playerPersonalDetails = new PlayerPersonalDetails();
        playerPersonalDetails.gamePoints = new string[System.Enum.GetNames(typeof(GamePoints)).Length];
        playerPersonalDetails.userName = "Guest";


        for (int i = 0; i < settingsData.settings.Length; i++)
        {
            settingsData.settings[i] = true;
        }


        for (int i = 0; i < playerPersonalDetails.gamePoints.Length; i++)
        {
            playerPersonalDetails.gamePoints[i] = "000";
        }
        CardBackIndex = PlayerPrefsData.GetInt(PrefsKey.BackSideCardIndex, 0);
        CardFrontIndex = PlayerPrefsData.GetInt(PrefsKey.FrontSideCardIndex, 0);
        Debug.LogError(PlayerPrefsData.GetInt(PrefsKey.BackSideCardIndex, 0) + "   " + PlayerPrefsData.GetInt(PrefsKey.FrontSideCardIndex, 0));
        PlayerPrefsData.SaveData(PrefsKey.PersonalDetails, JsonUtility.ToJson(playerPersonalDetails));
        PlayerPrefsData.SaveAll();
        this.playerPersonalDetails = playerPersonalDetails;

        if (MainMenuController.instance != null)
        {
            MainMenuController.instance.UpdateAllText();
        }
    }
    private void SaveAllData()
    {
        // Each setter stores its JSON blob. SaveAll runs last so all three writes are committed
        // together.
        SetPlayerPersonalDetails(playerPersonalDetails);
        SetSettingsData(settingsData);
        SetPlayerProgressData(playerProgressData, false);
        PlayerPrefsData.SaveAll();
    }

    public void SetCardBackStyle(int BackSidecardIndex)
    {
        // Saved immediately; Initialise and ResetPlayerDetails read it back with a default of 0.
        CardBackIndex = BackSidecardIndex;
        PlayerPrefsData.SaveData(PrefsKey.BackSideCardIndex, CardBackIndex);
    }
    public void SetCardFrontStyle(int index)
    {
        CardFrontIndex = index;
        PlayerPrefsData.SaveData(PrefsKey.FrontSideCardIndex, CardFrontIndex);
    }


    public void SetGameMode(GameMode gameModeToBeAssign)
    {
        gameMode = gameModeToBeAssign;
    }

    public void SetLoginType(LoginType type)
    {
        LoginType = type;
        PlayerPrefsData.SaveData(PrefsKey.LoginType, (int)type);
    }
    public void SetPlayerPersonalDetails(PlayerPersonalDetails playerDetails)
    {
        // The field is assigned before the array is checked. A null or short gamePoints array is
        // replaced by a new one of the enum's length, which drops the old entries and leaves the
        // new slots null.
        playerPersonalDetails = playerDetails;
        int requiredLength = System.Enum.GetNames(typeof(GamePoints)).Length;
        if ((playerDetails.gamePoints == null) || (playerDetails.gamePoints.Length < requiredLength))
        {
            playerDetails.gamePoints = new string[requiredLength];
        }
        PlayerPrefsData.SaveData(PrefsKey.PersonalDetails, JsonUtility.ToJson(playerPersonalDetails));
    }
    public void SetPlayerProgressData(PlayerProgressData datToAssign, bool isReflectToServer = false)
    {
        playerProgressData = datToAssign;
        PlayerPrefsData.SaveData(PrefsKey.PlayerProgressData, JsonUtility.ToJson(datToAssign));
        // When true, also sends the user id and the progress JSON to the server with no response
        // callback. The local save happens either way.
        if (isReflectToServer)
        {
            SetPlayerProgressRequestData setPlayerProgressRequestData = new SetPlayerProgressRequestData();
            setPlayerProgressRequestData.userId = GlobalGameManager.USER_ID + "";
            setPlayerProgressRequestData.playerProgress = JsonMapper.ToJson(playerProgressData);
            WebServices.instance.SendRequest<string>(RequestType.SetPlayerprogressData, JsonMapper.ToJson(setPlayerProgressRequestData));
        }
    }

    public void SetRoomData(RoomData room)
    {
        currentRoomDetails = room;
        // Keeps the game mode consistent with the room that was set.
        SetGameMode(room.gameMode);
    }

    public void SetSettingsData(SettingsData settings)
    {
        int requiredLength = System.Enum.GetNames(typeof(SettingsType)).Length;
        // For example, a stored array of two entries when SettingsType has four members is
        // replaced by four false entries before storing.
        if ((settings.settings == null) || (settings.settings.Length < requiredLength))
        {
            Debug.LogError("Null Reference exception storing null value... settingsLength");
            settings.settings = new bool[requiredLength];
        }
        settingsData = settings;
        PlayerPrefsData.SaveData(PrefsKey.Settings, JsonUtility.ToJson(settingsData));
    }
    private void SetText()
    {
    }


    // Start is called before the first frame update
    void Start()
    {
        // Takes the four characters that start five from the end of the literal, which are the
        // port digits before its trailing slash.
        GAME_PORT = "https://203.0.113.30:3001/".Substring("https://203.0.113.30:3001/".Length - 5, 4);
        avatarSprites = Resources.LoadAll<Sprite>("Avatars");

        // Requires a camera tagged MainCamera; without one, Camera.main is null and this line
        // throws.
        INITITAL_CAM_SIZE = Camera.main.orthographicSize;

        // Set full screen
        Screen.fullScreen = true;
        CalculateCameraAdjustAmount();

        isFirstTimeLoading = true;
        //Set Sleep timeout so app does not go into hibernation
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Initialise runs before LoadScene, so the stored data is loaded before the main menu
        // prefab is instantiated.
        Initialise();
        LoadScene(GameScenes.MainMenu);
        // The selected table and ambience indices are reset to 0 on every launch.
        PlayerPrefsData.SaveData(PrefsKey.SelectedTableIndex, 0);
        PlayerPrefsData.SaveData(PrefsKey.SelectedAmbienceIndex, 0);
    }
    public void TogglePreviousMatchStatus(bool isMatchAvailable)
    {
        isPreviousMatchAvailable = isMatchAvailable;
    }

    /// <summary>
    /// A null object only logs an error. The garbage-collection coroutine starts in either case.
    /// </summary>
    private void WaitAndDestroyOldScreen(GameObject gm)
    {
        if (gm == null)
        {
            Debug.LogError("Null reference exception found gm is null in GlobalGameManager.WaitAndDestroyOldScreen ");
        }
        else
        {
            Destroy(gm, 1);
        }
        StartCoroutine(CollectGarbages());
    }
}
