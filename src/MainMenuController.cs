using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using System.Collections;
using DG.Tweening;
using UnityEngine.EventSystems;
using NativeFilePickerNamespace;
using System;

public class MainMenuController : MonoBehaviour
{
    public static MainMenuController instance;
    public Canvas canvas;
    public ScreenType showScreen;
    public Image backgroundImage;

    public RawImage userProfileImage;
    public Text playerName;
    public Transform[] screenLayer;
    public GameObject[] screens;
    public Text coinText;
    public Text userName;
    public Text currentTimeText;
    public Text onlinePlayersText;
    public Text ReferralCodeText;

    private bool isButtonLock;
    public GameObject previousGameStatus;

    public Image TableSelected, AmbienceSelected;
    public Sprite[] tableSprites, ambienceSprites;
    private Image progressBarImage;                 // This image represents the sync progres on fetching users data
    public GameObject dummyObject;
    private bool isLoadInGame;                      // This bool represent if a game available to reshume that will not happen if the player join a new game
    public GameObject levelBar;
    string runningGameName = "";
    public Sprite thunderLogo, fairLogo, rockLogo;
    public bool isSupportProfile;

    public profile_screens_enums profile_screen_type;

    public GameObject gamehide;

    //////////////////////////////////////////UnityEvents///////////////////////////////////////////

    private void Awake()
    {
        // The last instance to wake replaces the static reference. Screens reach this menu through
        // it.
        instance = this;

        if (canvas == null)
            Debug.LogError("Null Reference Exception found canvas is null in MAinMenuController.Awake");
        else
            canvas.worldCamera = Camera.main;

    }

    public void ChangeCanvasScallerProperty(float valueToAssign)
    {
        canvas.gameObject.GetComponent<CanvasScaler>().matchWidthOrHeight = valueToAssign;
    }

    public void CheckAppVersion()
    {
    }

    /// <summary>
    /// Stops polling before fetching, so one recovery triggers exactly one refresh.
    /// </summary>
    void CheckInternetConnectivity()
    {
        if (WebServices.instance.IsInternetAvailable())
        {
            ToggleNetCheckRoutine(false);
            FetchUserRecords();
            CheckPreviousGameAvailable();
        }
    }

    public void CheckPreviousGameAvailable()
    {
        Instantiate(previousGameStatus, transform.parent);
    }

    /// <summary>
    /// Takes a comma-separated list of table ids, for example "12,15". A single id with no comma is
    /// wrapped in a one-item array. The force-leave URL is the base URL plus the port plus
    /// "/forceLeftPlayer", so port "3001" gives base + "3001/forceLeftPlayer". An empty list sends
    /// no leave request, but the records are still refreshed.
    /// </summary>
    public void CloseOtherSessions(string oldPortNumber, string otherTables)
    {
        // Passing true here skips the app version check in FetchUserRecords.
        FetchUserRecords(true);

        // if other table session is active
        if (otherTables.Length > 0)
        {
            string[] data = null;

            if (otherTables.Contains(","))
            {
                data = otherTables.Split(',');
            }
            else
            {
                data = new string[1];
                data[0] = otherTables;
            }

            string urlData = WebsiteURL.GetBaseURL(true);
            urlData = urlData + oldPortNumber + "/forceLeftPlayer";

            WebServices.instance.ClosePreviousTableSessions(data, urlData);
        }
    }

    public void refersh_all_data()
    {
        PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        // Phone logins send the mobile number and password. Any other login type sends socialId as
        // both identifier and password.
        LoginData loginData = new LoginData();
        LoginType loginType = GlobalGameManager.instance.GetLoginType();
        loginData.email = (loginType == LoginType.PHONE) ? playerDetails.mobileNo : playerDetails.socialId;
        loginData.password = (loginType == LoginType.PHONE) ? playerDetails.password : playerDetails.socialId;
        loginData.LoginType = (loginType == LoginType.PHONE) ? "phone" : "Facebook";
        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();

        string dataToSend = JsonMapper.ToJson(loginData);

        WebServices.instance.SendRequest(RequestType.Login, dataToSend, true, true, OnServerResponseFound, OnProgressBarUpdated);
    }

    public void DestroyOldScreens(ScreenType screenType, bool isClearStack) { DestroyOldScreens(screenType, isClearStack, false); }
    public void DestroyOldScreens(ScreenType screenType, bool isLockButton = true, bool isAvoidDestroy = false)
    {
        if (screenType == ScreenType.LOADING)
        {
            Debug.LogError("Loading Screen is being destroyed....");
        }

        UIScreenLayers uiLayer = GetScreenLayer(screenType);

        for (int k = 0; k < screenLayer[(int)uiLayer].childCount; k++)
        {
            ScreenScript script = screenLayer[(int)uiLayer].GetChild(k).gameObject.GetComponent<ScreenScript>();

            if ((ScreenType)script.GetScreenType() == screenType)
            {
                script.ToggleScreen(false, isAvoidDestroy);
            }
        }

        ToggleButtonLock(isLockButton);
    }

    public void DestroyOldScreens(UIScreenLayers uiLayer)
    {
        for (int k = 0; k < screenLayer[(int)uiLayer].childCount; k++)
        {
            screenLayer[(int)uiLayer].GetChild(k).gameObject.GetComponent<ScreenScript>().ToggleScreen(false,false);
        }
    }

    /// <summary>
    /// Return 2 if we want the to show screen to be displayed on screen
    /// Return 1 if we have screen to be shown and some screens are already showing and need to be destroyed
    /// Return 0 if the screen is already present
    /// </summary>
    /// <param name="uiLayer"></param>
    /// <param name="screenType"></param>
    /// <returns></returns>
    int DestroyOldScreens(UIScreenLayers uiLayer, ScreenType screenType, bool isShow, string messageToShow, bool isAvoidDestroy)
    {
        bool isScreenToBeDestroyed = false;
        ScreenScript screenToBeShown = null;

        int k = (int)uiLayer;

        for (int t = 0; t < screenLayer[k].childCount; t++)
        {
            ScreenScript script = screenLayer[k].GetChild(t).gameObject.GetComponent<ScreenScript>();

            if (!script.IsHiding())
            {
                if ((ScreenType)script.GetScreenType() == screenType)
                {
                    screenToBeShown = script;
                    isScreenToBeDestroyed = true;
                }
                else
                {
                    screenLayer[k].GetChild(t).gameObject.GetComponent<ScreenScript>().ToggleScreen(false, isAvoidDestroy);
                    isScreenToBeDestroyed = true;
                }
            }
        }

        // When closing, the matching screen is found by the same pass and then hidden here. The
        // return value is still 0, so the caller spawns nothing.
        if(!isShow && screenToBeShown != null)
        {
            screenToBeShown.ToggleScreen(false, isAvoidDestroy);
        }

        if (isScreenToBeDestroyed)
        {
            if (screenToBeShown != null)
                return 0;
            else
                return 1;
        }
        else
        {
            if (screenToBeShown != null)
                return 0;
            else
                return 2;
        }
    }

    public void DownloadProfilePhoto()
    {
        PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        if (GlobalGameManager.playerProfileImage == null)
        {
            if (playerDetails.userProfileImageUrl.Length > 0)
            {
                Debug.LogError("ImageURl = " + playerDetails.userProfileImageUrl);
                WebServices.instance.DownloadImage(playerDetails.userProfileImageUrl, "userProfile", OnUserProfileDownloaded);
            }
            else
                Debug.LogError("Profile url not found to download");
        }
        else
        {
            userProfileImage.texture = GlobalGameManager.playerProfileImage;
        }
    }

    /// <summary>
    /// isCheckLoginSessions picks the LOADING overlay instead of FETCHING_DATA. The version check
    /// is skipped when a game load is pending or when called for a device update.
    /// </summary>
    public void FetchUserRecords(bool isUpdateDeviceId = false, bool isCheckLoginSessions = false)
    {
        Debug.Log("Fetching user records isUpdateDeviceId = " + isUpdateDeviceId + "  isCheckLoginSessions = " + isCheckLoginSessions);
        if(!isCheckLoginSessions)
            ToggleScreen(ScreenType.FETCHING_DATA, true, true);
        else
            ToggleScreen(ScreenType.LOADING, true, true);

        PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        LoginData loginData = new LoginData();
        LoginType loginType = GlobalGameManager.instance.GetLoginType();
        loginData.email = (loginType == LoginType.PHONE) ? playerDetails.mobileNo : playerDetails.socialId;
        loginData.password = (loginType == LoginType.PHONE) ? playerDetails.password : playerDetails.socialId;
        loginData.LoginType = (loginType == LoginType.PHONE) ? "phone" : "Facebook";
        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();

        string dataToSend = JsonMapper.ToJson(loginData);

        // The bar is reset before the request so the nudges in OnProgressBarUpdated start from
        // zero.
        if (progressBarImage != null)
            progressBarImage.fillAmount = 0.0f;

        WebServices.instance.SendRequest(RequestType.Login, dataToSend, true, true, OnServerResponseFound, OnProgressBarUpdated);

        if (!isLoadInGame && !isUpdateDeviceId)
            CheckAppVersion();

    }

    public void OnClickOnLogOut()
    {
        SoundManager.instance.PlayClickSound();
        instance.ShowMessage("Are you sure you want to logout?", OnLogoutConfirmed, null, "Yes", "No");
    }

    public void OnLogoutConfirmed()
    {
        GlobalGameManager.instance.LogOut();
        Screen.orientation = ScreenOrientation.Portrait;
        Camera.main.orthographic = false;

        ToggleScreen(ScreenType.REGISTRATION, true, false, "1");

        instance.UpdateAllText();
    }


    public string getCoins()
    {
        return Utility.ConvertAmountText(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[0] ?? "");
    }

    /// <summary>
    /// Looks through the layers from the highest index down and returns the type of the first child
    /// found. It returns NULL when every checked layer is empty.
    /// </summary>
    public ScreenType GetDestroyableActiveScreen()
    {
        if (screenLayer[5].childCount > 0)
        {
            return (ScreenType)screenLayer[5].GetChild(0).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }
        else if (screenLayer[4].childCount > 0)
        {
            return (ScreenType)screenLayer[4].GetChild(0).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }
        else if (screenLayer[3].childCount > 0)
        {
            return (ScreenType)screenLayer[3].GetChild(0).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }
        else if (screenLayer[2].childCount > 0)
        {
            return (ScreenType)screenLayer[2].GetChild(0).gameObject.GetComponent<ScreenScript>().GetScreenType();

        }
        else if (screenLayer[1].childCount > 0)
        {
            return (ScreenType)screenLayer[1].GetChild(0).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }
        else if (screenLayer[0].childCount > 0)
        {
            return (ScreenType)screenLayer[0].GetChild(0).gameObject.GetComponent<ScreenScript>().GetScreenType();
        }
        else
            return ScreenType.NULL;
    }

    /// <summary>
    /// Maps each screen to its parent layer. The index into screenLayer is the enum value, so
    /// screenLayer needs at least as many entries as the highest layer used (LAYER_8). Unlisted
    /// types fall back to LAYER_1.
    /// </summary>
    public UIScreenLayers GetScreenLayer(ScreenType screenType)
    {
        switch (screenType)
        {
            case ScreenType.MAIN_MENU:
            case ScreenType.GAMES:
            case ScreenType.PLAYER_PROFILE:
                return UIScreenLayers.LAYER_1;

            case ScreenType.TOP_MENU:
            case ScreenType.BOTTOM_MENU:
                return UIScreenLayers.LAYER_1;

            case ScreenType.PRIVATE_ROOM:
            case ScreenType.SETTINGS:
            case ScreenType.PAYMENT:
            case ScreenType.CARD_SELECTION:
            case ScreenType.SUPPORT:
            case ScreenType.COUPON_SCREEN:
            case ScreenType.LEADERBOARD:
                return UIScreenLayers.LAYER_2;

            case ScreenType.MESSAGE:
                return UIScreenLayers.LAYER_5;

            case ScreenType.LOADING:
            case ScreenType.SPLASH:
                return UIScreenLayers.LAYER_7;

            case ScreenType.REGISTRATION:
            case ScreenType.TABLE_SELECTION:
            case ScreenType.TUTORIAL:
            case ScreenType.HOW_TO_PLAY:
            case ScreenType.FORTUNE_WHEEL:       
            case ScreenType.IDENTITY_SCREEN:
            case ScreenType.AMBIENCE:
            case ScreenType.TOURNAMENT:
                return UIScreenLayers.LAYER_4;

            case ScreenType.FETCHING_DATA:
                return UIScreenLayers.LAYER_6;

            case ScreenType.ROOM_SELECTION:
                return UIScreenLayers.LAYER_8;
        }

        return UIScreenLayers.LAYER_1;
    }


    /// <summary>
    /// Every event plays a click and closes the running-game pop-up first. Most cases then return
    /// early while the 0.5s button lock is active. PLAY_NOW, UPDATE_APP and QUIT_GAME do not check
    /// the lock.
    /// </summary>
    public void HandleUiEvents(MainMenuButtonEvent eventType)
    {
        SoundManager.instance.PlayClickSound();
        ToggleCurrentGamePopUp(false);
        switch (eventType)
        {
            case MainMenuButtonEvent.HOME:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else {
                        ToggleScreen(ScreenType.MAIN_MENU, true);
                    }
                }
                break;

            case MainMenuButtonEvent.GAME:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        instance.ShowMessage("Coming Soon");
                    }
                } break;

            case MainMenuButtonEvent.TURNAMENT:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        instance.ShowMessage("Coming Soon");
                    }

                }
                break;

            case MainMenuButtonEvent.SETTINGS:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        if (IsScreenActive(ScreenType.SETTINGS))
                            ToggleScreen(ScreenType.SETTINGS, false);
                        else
                            ToggleScreen(ScreenType.SETTINGS, true);
                    }
                }
                break;
            case MainMenuButtonEvent.PLAY_NOW:
                   {
                    GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
                    StartCoroutine(WaitAndLoadScene());
                }break;
            case MainMenuButtonEvent.PLAYER_PROFILE:
                {
                    if (!GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
                    {
                        ShowMessage("Please login to continue",() => {
                            ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
                        }, () => {
                            ToggleScreen(ScreenType.REGISTRATION, true, false, "0");
                        }, "Login", "Register");
                    }
                    else
                    {
                        // The profile opens only when no PlayerProfileManager exists yet. This
                        // keeps a second copy from being stacked.
                        if (!isButtonLock && PlayerProfileManager.instance == null)
                        {
                            ToggleScreen(ScreenType.PLAYER_PROFILE, true);
                        }
                        else
                        {
                            Debug.LogError("Button is lock returning from method ..");
                        }
                    }
                }
                break;

            case MainMenuButtonEvent.UPDATE_APP:
                {
                    Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                }
                break;

            case MainMenuButtonEvent.QUIT_GAME:
                {
                    ShowMessage("Do you really want to exit?", () => {
                        Debug.LogError("Quit Game Called...");
                        Application.Quit();
                    }, () => { }, "Yes", "No");
                } break;

            case MainMenuButtonEvent.HELP:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.HOW_TO_PLAY, true);
                    }
                } break;
            case MainMenuButtonEvent.PRIVATE_TABLE:
                 {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else if (IsScreenActive(ScreenType.PRIVATE_ROOM))
                    {
                        DestroyOldScreens(ScreenType.PRIVATE_ROOM, true);
                        MainMenuRoomHandller.instance.OnChangeMode(2);
                    }
                    else if (!WebServices.instance.IsInternetAvailable())
                    {
                        ShowMessage("Internet connection not found, please check your internet connection.", () => {
                            ToggleScreen(ScreenType.MAIN_MENU, true);
                        });
                    }
                    else
                    {
                        ToggleScreen(ScreenType.PRIVATE_ROOM, true);
                    }
                }
                break;
            case MainMenuButtonEvent.Withdrawl:
                {
                    if (!GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
                    {
                        ShowMessage("Please login to continue", () => {
                        ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
                        }, () => {
                            ToggleScreen(ScreenType.REGISTRATION, true, false, "0");
                        }, "Login", "Register");
                    }
                    else
                    {
                        if (!isButtonLock && PlayerProfileManager.instance == null)
                        {
                            isSupportProfile = true;
                            profile_screen_type = profile_screens_enums.withdraw;
                            ToggleScreen(ScreenType.PLAYER_PROFILE, true);
                        }
                        else
                        {
                            Debug.LogError("Button is lock returning from method ..");
                        }
                    }
                }
                break;

            case MainMenuButtonEvent.Transaction:
                {
                    Debug.LogError("transaction button click");
                    if (!GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
                    {
                        ShowMessage("Please login to continue", () => {
                            ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
                            }, () => {
                                ToggleScreen(ScreenType.REGISTRATION, true, false, "0");
                            }, "Login", "Register");
                    }
                    else
                    {
                        if (!isButtonLock && PlayerProfileManager.instance == null)
                        {
                            isSupportProfile = true;
                            profile_screen_type = profile_screens_enums.transaction;
                            ToggleScreen(ScreenType.PLAYER_PROFILE, true);
                        }
                        else
                        {
                            Debug.LogError("Button is lock returning from method ..");
                        }
                    }
                }
                break;

            case MainMenuButtonEvent.CREATE_ROOM:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        if (!WebServices.instance.IsInternetAvailable())
                        {
                            ShowMessage("Internet connection not found, please check your internet connection.");
                        }
                        else
                        {
                            // The private room pop-up is closed before a room screen opens on the
                            // layer above it.
                            DestroyOldScreens(ScreenType.PRIVATE_ROOM, true);
                            GlobalGameManager.IsRoomJoiner = false;
                            ToggleScreen(ScreenType.ROOM_SELECTION, true);
                        }
                    }
                }
                break;

            case MainMenuButtonEvent.JOIN_ROOM:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        if (!WebServices.instance.IsInternetAvailable())
                        {
                            ShowMessage("Internet connection not found, please check your internet connection.");
                        }
                        else
                        {
                            DestroyOldScreens(ScreenType.PRIVATE_ROOM, true);
                            // A joiner goes straight to gameplay with the friends mode set.
                            // StartGame later copies this flag into the room.
                            GlobalGameManager.IsRoomJoiner = true;
                            GlobalGameManager.instance.SetGameMode(GameMode.PLAY_WITH_FRIENDS);
                            LoadInGameScene();
                        }
                    }
                }
                break;

            case MainMenuButtonEvent.ADD_CASH:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        if (!WebServices.instance.IsInternetAvailable())
                        {
                            ShowMessage("Internet connection not found, please check your internet connection.");
                        }
                        else
                        {
                            if (!GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
                            {
                            ShowMessage("Please login to continue", () => {
                                ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
                            }, () => {
                                ToggleScreen(ScreenType.REGISTRATION, true, false, "0");
                            }, "Login", "Register");
                            }
                            else
                            {
                            if (IsScreenActive(ScreenType.PAYMENT))
                                {
                                    ToggleScreen(ScreenType.PAYMENT, false);
                                }
                                else
                                {
                                    ToggleScreen(ScreenType.PAYMENT, true);
                                }
                            }
                        }
                    }
                }
                break;
            case MainMenuButtonEvent.ROOMS:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.ROOM_SELECTION, true);
                    }
                }
                break;
            case MainMenuButtonEvent.SELECT_TABLE:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        if (IsScreenActive(ScreenType.TABLE_SELECTION))
                            ToggleScreen(ScreenType.TABLE_SELECTION, false);
                        else
                            ToggleScreen(ScreenType.TABLE_SELECTION, true);
                    }
                }
                break;

            case MainMenuButtonEvent.CARD_BUTTON:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.CARD_SELECTION, !IsScreenActive(ScreenType.CARD_SELECTION));
                    }
                }
                break;

            case MainMenuButtonEvent.SUPPORT_BUTTON:
                {
                    if (!GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
                    {
                        ShowMessage("Please login to continue", () => {
                            ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
                            }, () => {
                                ToggleScreen(ScreenType.REGISTRATION, true, false, "0");
                            }, "Login", "Register");
                    }
                    else
                    {
                        if (!isButtonLock && PlayerProfileManager.instance == null)
                        {

                        isSupportProfile = true;
                        profile_screen_type = profile_screens_enums.support;
                        ToggleScreen(ScreenType.PLAYER_PROFILE, true);

                        }
                        else
                        {
                            Debug.LogError("Button is lock returning from method ..");
                        }
                    }
                }
                break;

            case MainMenuButtonEvent.SCRATCH_CARD_POINTS:
                {

                }
                break;
            case MainMenuButtonEvent.SHARE:
                {

                }
                break;

            case MainMenuButtonEvent.FORTUNE_WHEEL:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.FORTUNE_WHEEL, !IsScreenActive(ScreenType.FORTUNE_WHEEL));
                    }
                }
                break;

            case MainMenuButtonEvent.IDENTITY:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.IDENTITY_SCREEN, !IsScreenActive(ScreenType.IDENTITY_SCREEN));
                    }
                }
                break;

            case MainMenuButtonEvent.AMBIENCE:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.AMBIENCE, !IsScreenActive(ScreenType.AMBIENCE));
                    }
                }
                break;

            case MainMenuButtonEvent.COUPON:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.COUPON_SCREEN, !IsScreenActive(ScreenType.COUPON_SCREEN));
                    }
                }
                break;

            case MainMenuButtonEvent.LEADERBOARD:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.LEADERBOARD, !IsScreenActive(ScreenType.LEADERBOARD));
                    }
                }
                break;

            case MainMenuButtonEvent.TOURNAMENT:
                {
                    if (isButtonLock)
                    {
                        Debug.LogError("Button is lock returning from method ..");
                    }
                    else
                    {
                        ToggleScreen(ScreenType.TOURNAMENT, !IsScreenActive(ScreenType.TOURNAMENT));
                    }
                }
                break;

            case MainMenuButtonEvent.FACEBOOK:
                {

                }
                break;

            default:
                {
                    Debug.LogError("Unhandled Main Menu Event Found = " + eventType);
                } break;
        }
    }

    /// <summary>
    /// Runs 0.2s after Start. Destroy is deferred to the end of the frame, so the children stay in
    /// place while these loops walk childCount. Layer 2 and the upper layers are left untouched.
    /// </summary>
    void Init()
    {
        gamehide.SetActive(false);
        UpdateAllText();

        // Destroy all old screens
        for (int k = 0; k < screenLayer[0].childCount; k++)
        {
            Destroy(screenLayer[0].GetChild(k).gameObject);
        }

        for (int k = 0; k < screenLayer[1].childCount; k++)
        {
            Destroy(screenLayer[1].GetChild(k).gameObject);
        }

        for (int k = 0; k < screenLayer[3].childCount; k++)
        {
            Destroy(screenLayer[3].GetChild(k).gameObject);
        }

        // The splash screen is shown only on the first load of the session. Later returns to this
        // scene go straight to the main menu and refresh the data if the account is verified.
        if (GlobalGameManager.isFirstTimeLoading == true)
        {
            GlobalGameManager.isFirstTimeLoading = false;
            ToggleScreen(ScreenType.SPLASH, true, false);
            StartCoroutine(WaitAndHideSplashScreen());
        }
        else
        {
            ToggleScreen(ScreenType.MAIN_MENU, true);

            if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
            {
                if (WebServices.instance.IsInternetAvailable())
                {
                    FetchUserRecords();
                }
                else
                {
                    // While offline, connectivity is polled every 2s. When it comes back, the
                    // records are fetched.
                    ToggleNetCheckRoutine(true);
                }
            }
        }
    }

    public bool IsButtonLock()
    {
        return isButtonLock;
    }

    bool IsScreenActive(ScreenType screenName)
    {
        UIScreenLayers uiLayer = GetScreenLayer(screenName);

        for (int k = 0; k < screenLayer[(int)uiLayer].childCount; k++)
        {
            if ((ScreenType)screenLayer[(int)uiLayer].GetChild(k).gameObject.GetComponent<ScreenScript>().GetScreenType() == screenName)
                return true;
        }

        return false;
    }

    public void LoadInGameScene()
    {
        StartCoroutine(WaitAndLoadScene());
    }

    /// <summary>
    /// Restores the last match from saved prefs and loads straight into gameplay. Nothing happens
    /// beyond a log if the saved data is empty or does not parse.
    /// </summary>
    public void OnClickOnCurrentGame()
    {
        GlobalGameManager.instance.TogglePreviousMatchStatus(true);

        RoomData roomData = new RoomData();
        string previousMatchData = PlayerPrefsData.GetString(PrefsKey.PreviousMatchDetails, "");

        if (previousMatchData.Length > 0)
        {
            roomData = JsonUtility.FromJson<RoomData>(previousMatchData);

            if (roomData != null)
            {
                GlobalGameManager.instance.SetRoomData(roomData);
                GlobalGameManager.IsRoomJoiner = roomData.isRoomJoiner;
                LoadInGameScene();
            }
            else
            {
                Debug.LogError("Null Reference exception got null object while parsing previous match data.");
            }
        }
        else
        {
            Debug.LogError("Null Reference excption found previous match details not found...");
        }
    }

    void OnLoginFailed()
    {
    }

    /// <summary>
    /// The bar never follows real progress below 0.8. Each callback only nudges it by 0.1, up to
    /// about 0.9. For example, a fill of 0.5 tweens to 0.6 over 0.1s. At 0.8 or above the bar jumps
    /// to progress plus 0.1, so 0.85 tweens to 0.95. Calls before the fetching screen has spawned
    /// do nothing because the image is still null.
    /// </summary>
    public void OnProgressBarUpdated(float progress, RequestType requestType)
    {
        if (progressBarImage != null)
        {
            if (progress >= 0.8f)
                progressBarImage.DOFillAmount(progress + 0.1f, 0.1f);
            else
            {
                float currentProgress = progressBarImage.fillAmount;

                if (currentProgress <= 0.8f)
                    progressBarImage.DOFillAmount(currentProgress + 0.1f, 0.1f);
            }
        }

    }

    /// <summary>
    /// Shared callback for every request sent from this screen. It branches on requestType. A Login
    /// reply may start further requests (UpdateDeviceId, UpdateReferredAmount) whose replies come
    /// back here and end in another Login.
    /// </summary>
    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        if (requestType == RequestType.Login)
        {
            // The fetching overlay is removed before any branch, so every Login outcome, failure
            // or success, clears it.
            DestroyOldScreens(ScreenType.FETCHING_DATA);

            if (isShowErrorMessage && errorMessage.Length > 0)
            {
                ShowMessage(errorMessage,OnLoginFailed);
                if (!WebServices.instance.IsInternetAvailable())
                {
                    ToggleNetCheckRoutine(true);
                }
                DestroyOldScreens(ScreenType.LOADING);
                Debug.Log("1111111");
            }
            else
            {
                if (serverResponse.Length <= 0)
                {
                    Debug.Log("1111111");
                    ShowMessage("Server is not responding please try again later.");
                    DestroyOldScreens(ScreenType.LOADING);
                }
                else
                {
                    if (serverResponse.Length > 0)
                    {
                        DestroyOldScreens(ScreenType.LOADING);

                        JsonData jsonData = JsonMapper.ToObject(serverResponse);

                        // A reply counts as a failure only when success is not "6" and status is
                        // false. Either field missing makes the LitJson indexer throw.
                        if ((jsonData["success"].ToString() != "6" && jsonData["status"].Equals(false)))
                        {
                            string messageGot = "";
                            // This tests the raw text, not the parsed keys, so any occurrence of
                            // "response" in the reply picks the response field over message.
                            if (serverResponse.Contains("response"))
                                messageGot = jsonData["response"].ToString();
                            else
                                messageGot = jsonData["message"].ToString();

                            Debug.LogError(messageGot);

                            // Routing depends on substrings of the server's message text. Changing
                            // the wording on the server sends the player to the generic logout
                            // branch.
                            if (messageGot.Contains("User is blocked by admin"))
                            {
                                ShowMessage("Your record is obstructed by administrator please reach us to unblock your account.",
                                () => {
                                    Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                                }, () => { }, "Contact Us", "Cancel");
                                Debug.Log("1111111");
                            }
                            else if (messageGot.Contains("User Not Verified"))
                            {
                                ToggleScreen(ScreenType.REGISTRATION, true, false, "4");
                                Debug.Log("1111111");
                            }
                            else if (messageGot.Contains("Device Id not matched"))
                            {
                                PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
                                UpdateDeviceID(playerDetails.mobileNo, playerDetails.password);
                                Debug.Log("1111111");
                            }
                            else
                            {
                                // Every unrecognised failure logs the player out and reopens
                                // registration on sub-screen "1".
                                GlobalGameManager.instance.LogOut();
                                UpdateAllText();
                                ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
                                ShowMessage("Authorization failed " + jsonData["message"] + " please login again to continue");
                                Debug.Log("1111111");
                            }
                        }
                        else
                        {
                            PlayerPersonalDetails playerInfo = GlobalGameManager.instance.GetPlayerPersonalDetails();

                            // int.Parse throws if userId is not an integer string. The later
                            // fields are then left as they were.
                            GlobalGameManager.USER_ID = int.Parse(jsonData["result"]["userId"].ToString());
                            playerInfo.userName = jsonData["result"]["userName"].ToString();
                            playerInfo.emailId = jsonData["result"]["emailId"].ToString();
                            playerInfo.mobileNo = jsonData["result"]["mobile"].ToString();
                            playerInfo.countryName = jsonData["result"]["countryName"].ToString();
                            playerInfo.socialId = jsonData["result"]["socialId"] != null ? jsonData["result"]["socialId"].ToString() : "";

                            // The URL falls back to the social avatar when userProfile is absent.
                            // It ends up empty only when socialId is also missing or empty.
                            if (jsonData["result"]["userProfile"] != null)
                            {
                                playerInfo.userProfileImageUrl = jsonData["result"]["userProfile"].ToString();
                            }
                            else
                            {
                                if (jsonData["result"]["socialId"] != null && jsonData["result"]["socialId"].ToString().Length > 0)
                                    playerInfo.userProfileImageUrl = GlobalGameManager.instance.GetFacebookImageURL(jsonData["result"]["socialId"].ToString());
                                else
                                    playerInfo.userProfileImageUrl = "";
                            }

                            if (jsonData["result"]["referalCode"] != null && jsonData["result"]["referalCode"].ToString().Length > 0)
                            {
                                playerInfo.referralCode = jsonData["result"]["referalCode"].ToString();
                            }


                            if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                            {
                                playerInfo.gamePoints[1] = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                            }
                            else
                            {
                                playerInfo.gamePoints[1] = "000";
                            }

                            if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                            {
                                playerInfo.gamePoints[0] =  Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                            }
                            else
                                playerInfo.gamePoints[0] = "000";

                            // When a referral amount above zero is pending, the wallets, privilege
                            // flag, stored details and UI are not updated here.
                            // UpdateUserReferrAmount credits it and then logs in again. That
                            // second reply, now with no pending amount, takes the else branch and
                            // fills these in. float.Parse uses the device culture.
                            if (jsonData["result"]["referredAmt"] != null && jsonData["result"]["referredAmt"].ToString().Length > 0 && float.Parse(jsonData["result"]["referredAmt"].ToString()) > 0)
                            {
                                UpdateUserReferrAmount();
                            }
                            else
                            {
                                if(jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                                {
                                    playerInfo.mainWallet = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                                    Debug.Log(playerInfo.mainWallet);
                                }
                                else
                                {
                                    playerInfo.mainWallet = "0";
                                }


                                if (jsonData["result"]["winWallet"] != null && jsonData["result"]["winWallet"].ToString().Length > 0)
                                {
                                    playerInfo.winWallet = Utility.DeleteDecimals(jsonData["result"]["winWallet"].ToString());
                                    Debug.Log(playerInfo.winWallet);
                                }
                                else
                                {
                                    playerInfo.winWallet = "0";
                                }
                                // Only the exact string "1" grants card changing. A missing, empty
                                // or any other value clears it.
                                if ((jsonData["result"]["privilage"] != null) && (jsonData["result"]["privilage"].ToString().Length > 0))
                                {
                                    if (jsonData["result"]["privilage"].ToString() == "1")
                                    {
                                        GlobalGameManager.instance.canchange_card = true;
                                    }
                                    else
                                    {
                                        GlobalGameManager.instance.canchange_card = false;
                                    }
                                }
                                else
                                {
                                    GlobalGameManager.instance.canchange_card = false;
                                }

                                Debug.Log("1111111");
                                GlobalGameManager.instance.SetPlayerPersonalDetails(playerInfo);
                                UpdateAllText();

                                // isLoadInGame is set by StartGame. It is consumed once here, so a
                                // later refresh shows the rooms instead of rejoining.
                                if (isLoadInGame)
                                {
                                    isLoadInGame = false;
                                    ProceedToJoinRoom();
                                }
                                else
                                {
                                    ShowRooms();
                                }

                                // The picture is downloaded only once per session. After that the
                                // cached texture in GlobalGameManager is reused.
                                if (GlobalGameManager.playerProfileImage == null && playerInfo.userProfileImageUrl.Length > 0)
                                {
                                    WebServices.instance.DownloadImage(playerInfo.userProfileImageUrl, "userProfile", OnUserProfileDownloaded);
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (requestType == RequestType.GetAppVersion)
        {
            if (errorMessage.Length <= 0 && serverResponse.Length > 0)
            {
                // The version reply is a JSON array, and only its first entry is read.
                JsonData data = JsonMapper.ToObject(serverResponse)[0];

                // Maintenance mode offers only an OK that quits the app.
                if (data["maintainance"].ToString() == "Yes")
                {
                    ShowMessage(data["maintainanceMsg"].ToString(), () => {
                        Application.Quit();
                    });
                }
                else
                {
                    // This is a plain string compare, so any difference from Application.version
                    // forces the update prompt, including a server version that is older.
                    if (data["version"].ToString() != Application.version)
                    {
                        ShowMessage("New app version found, please download latest version to continue.", () => {
                            StartCoroutine(WaitAndCloseApplication());
                        }, () => {
                            Application.Quit();
                        },"Download","Cancel");
                    }
                    else
                    {
                        Debug.Log("Version upto date.. ");
                    }
                }
            }
        }
        else if (requestType == RequestType.GetPlayerProgressData)
        {
            JsonData jsonResult = JsonMapper.ToObject(serverResponse);

            // Any success value containing the character 1 passes this check.
            if (!jsonResult["success"].ToString().Contains("1"))
            {
                Debug.LogError("Unable to update player progress data raw data is empty");
                return;
            }
            else
            {
                string rawData = jsonResult["data"][0]["playerProgress"].ToString();

                // Payloads of 10 characters or fewer are treated as empty. The backslashes are
                // stripped because the progress arrives as escaped JSON inside a string field.
                if (rawData.Length > 10)
                {
                    rawData = rawData.Replace("\\", "");
                    GlobalGameManager.instance.SetPlayerProgressData(PlayerPrefsData.GetPlayerProgressData(rawData),false);
                    UpdateLevel();
                }
                else
                {
                    Debug.LogError("Unable to update player progress data raw data is empty");
                }
            }
        }
        else if (requestType == RequestType.UpdateDeviceId)
        {
            JsonData jsonResult = JsonMapper.ToObject(serverResponse);

            string messageReceived = jsonResult["message"].ToString();
             
            PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
            // After the device id is accepted, login is re-sent with no progress callback. The
            // same Login branch above then refreshes everything.
            if (messageReceived.Contains("Device Id updated successfully"))
            {
                LoginData loginData = new LoginData();
                LoginType loginType = GlobalGameManager.instance.GetLoginType();
                loginData.email = (loginType == LoginType.PHONE) ? playerDetails.mobileNo : playerDetails.socialId;
                loginData.password = (loginType == LoginType.PHONE) ? playerDetails.password : playerDetails.socialId;
                loginData.LoginType = (loginType == LoginType.PHONE) ? "phone" : "Facebook";
                loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
                string dataToSend = JsonMapper.ToJson(loginData);
                WebServices.instance.SendRequest(RequestType.Login, dataToSend, true, true, OnServerResponseFound,null);
            }
            else
            {
                // A failed device update drops the verified flag, so menu actions that check
                // IsOtpVerified ask for login again.
                DestroyOldScreens(ScreenType.LOADING, false);

                ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
                playerDetails.IsOtpVerified = false;

                string messageGot = "";
                if (serverResponse.Contains("response"))
                    messageGot = jsonResult["response"].ToString();
                else
                    messageGot = jsonResult["message"].ToString();

                if (messageGot.Contains("User is blocked by admin"))
                {
                    instance.ShowMessage(messageGot + " Please contact us to unblock your account", () => {
                        Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                    }, () => { }, "Contact Us", "Cancel");
                }
                else if (isShowErrorMessage && messageGot.Length > 0)
                {
                    instance.ShowMessage(messageGot);
                }
            }
        }
        else if(requestType == RequestType.UpdateReferredAmount)
        {
            // Any reply removes the loader. A failed credit shows its message; a successful one
            // triggers a fresh login so the credited balance is read back.
            instance.DestroyOldScreens(ScreenType.LOADING, false);
            PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
            JsonData data = JsonMapper.ToObject(serverResponse);
            if (!data["success"].ToString().Contains("1"))
            {
                instance.ShowMessage(data["message"].ToString());
                return;
            }

            LoginData loginData = new LoginData();
            LoginType loginType = GlobalGameManager.instance.GetLoginType();
            loginData.email = (loginType == LoginType.PHONE) ? playerDetails.mobileNo : playerDetails.socialId;
            loginData.password = (loginType == LoginType.PHONE) ? playerDetails.password : playerDetails.socialId;
            loginData.LoginType = (loginType == LoginType.PHONE) ? "phone" : "Facebook";
            loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
            string dataToSend = JsonMapper.ToJson(loginData);
            WebServices.instance.SendRequest(RequestType.Login, dataToSend, true, true, OnServerResponseFound,OnProgressBarUpdated);
            
        }
        else
        {
            Debug.LogError("Unexpected Request type found = " + requestType);
        }
    }

    public void ShowRooms()
    {
        if (ShowGameTable != null)
            ShowGameTable.SetActive(true);

        DownloadProfilePhoto();
        playerName.text = GlobalGameManager.instance.GetPlayerPersonalDetails().userName;
    }


   

    public void OnTestUserSelected(int index)
    {
        PlayerPersonalDetails playerInfo = GlobalGameManager.instance.GetPlayerPersonalDetails();
        if (index == 1)
        {
            playerInfo.emailId = "tester.one@example.com";
            playerInfo.password = "TEST_PASSWORD";
            playerInfo.userProfileImageUrl = "";
        }
        else
        {
            playerInfo.emailId = "tester.two@example.com";
            playerInfo.password = "TEST_PASSWORD";
            playerInfo.userProfileImageUrl = "";
        }

        FetchUserRecords();
    }

    /// <summary>
    /// OnUserProfileDownloaded() calls when the player user profile downloaded
    /// </summary>
    public void OnUserProfileDownloaded(Texture2D userProfileSprite)
    {
        if (userProfileSprite != null)
        {
            GlobalGameManager.playerProfileImage = userProfileSprite;
        }
        else
        {
            GlobalGameManager.playerProfileImage = GlobalGameManager.instance.defaultUserProfileSprite.texture;
        }

        if (PlayerProfileManager.instance != null)
        {
            PlayerProfileManager.instance.OnProfileDownloaded();
        }

        // The Unity null check covers this menu having been destroyed, for example after a scene
        // change, before the download finished.
        if (this != null)
        {
            userProfileImage.texture = GlobalGameManager.playerProfileImage;
        }
    }

    /// <summary>
    /// Used after a login refresh when a game was requested. Offline rooms skip both the fee check
    /// and the connectivity check. Online rooms need the entry fee to be no more than
    /// gamePoints[0], both parsed as floats. For example, fee "50" with balance "40" shows the buy
    /// prompt.
    /// </summary>
    void ProceedToJoinRoom()
    {
        RoomData roomData = GlobalGameManager.instance.GetRoomDetails();

        if (roomData.gameMode == GameMode.OFFLINE || float.Parse(roomData.requireAmountForEntry) <= float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[0]))
        {
            if (roomData.gameMode == GameMode.OFFLINE || WebServices.instance.IsInternetAvailable())
            {
                LoadInGameScene();
            }
            else
            {
                Debug.LogError("Internet connection not available");
                ShowMessage("Internet connection not available, please check your internet connection and try again.");
            }
        }
        else
        {
            ShowMessage("You don't have enough coins to get into the room, so please buy some coins to start. You want to buy some coins?", () => {
                Application.OpenURL(GlobalGameManager.instance.GetPortalURL());

            }, () => { }, "Yes", "No");
        }
    }

    public void SetAmbienceIcon()
    {
        int ambienceIndex = PlayerPrefsData.GetInt(PrefsKey.SelectedAmbienceIndex, 0);
        AmbienceSelected.sprite = ambienceSprites[ambienceIndex];
    }

    public void SetBackground(Sprite spriteToAssign)
    {
        backgroundImage.sprite = spriteToAssign;
    }

    public void SetTableImageIcon()
    {
        int tableIndex = PlayerPrefsData.GetInt(PrefsKey.SelectedTableIndex, 0);
        TableSelected.sprite = tableSprites[tableIndex];
    }

    /// <summary>
    /// Single-button form. The callback runs on OK and may be null.
    /// </summary>
    public void ShowMessage(string messageToShow, System.Action callBackMethod = null, string okButtonText = "OK")
    {
        ToggleScreen(ScreenType.MESSAGE, true, false, messageToShow, false, true, callBackMethod, messagePopUpYesButtonText: okButtonText);
    }


    /// <summary>
    /// Two-button form. The button labels default to Yes and No.
    /// </summary>
    public void ShowMessage(string messageToShow, System.Action onClickOnYes, System.Action onClickOnNo, string yesButtonText = "Yes", string noButtontext = "No")
    {
        ToggleScreen(ScreenType.MESSAGE, true, false, messageToShow, false, false,null, onClickOnYes, onClickOnNo, yesButtonText, noButtontext);
    }

    /// <summary>
    /// Every spawn also sets orientation and camera projection. GAMES gets landscape and
    /// orthographic. Any other screen, including a message pop-up, switches to portrait and
    /// perspective.
    /// </summary>
    void SpawnScreen(ScreenType screenType,UIScreenLayers uiLayer, string messageToShow, bool isShowSingleButtonPopUp = true, System.Action onClickOnMessageOkButton = null,
        System.Action onClickOnMessageYesButton = null, System.Action onClickOnMessageNoButton = null, string messagePopUpYesButtonText = "", string messagePopUpNoButtonText = "")
    {
        Screen.orientation = screenType == ScreenType.GAMES? ScreenOrientation.LandscapeLeft: ScreenOrientation.Portrait;
        Camera.main.orthographic = screenType == ScreenType.GAMES ? true : false;

        // The screens array is indexed by the ScreenType value, so its order must match the enum.
        GameObject screenToSpawn = Instantiate(screens[(int)screenType], screenLayer[(int)uiLayer]);
        screenToSpawn.GetComponent<ScreenScript>().ToggleScreen(true);

        if (screenType == ScreenType.MESSAGE)
        {
            if (isShowSingleButtonPopUp)
            {
                screenToSpawn.GetComponent<MessageScript>().ShowSingleButtonPopUp(messageToShow, onClickOnMessageOkButton, messagePopUpYesButtonText);
            }
            else
            {
                screenToSpawn.GetComponent<MessageScript>().ShowDualButtonPopUp(messageToShow, onClickOnMessageYesButton,
                    onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText);
            }
        }
        else if (screenType == ScreenType.REGISTRATION)
        {
            // For registration, messageToShow carries the sub-screen code ("0", "1" or "4" in this
            // file), not text.
            screenToSpawn.GetComponent<RegistrationManager>().ShowScreen(messageToShow);
        }
        else if (screenType == ScreenType.FETCHING_DATA)
        {
            // Kept so progress callbacks can drive this bar. The prefab must have a child path
            // BarBg/Bar holding an Image.
            progressBarImage = screenToSpawn.transform.Find("BarBg/Bar").GetComponent<Image>();
        }
        else if(screenType == ScreenType.SPLASH)
        {
            if(GlobalGameManager.instance.gamePackage == GamePackage.Thunder)
            screenToSpawn.transform.Find("Icon").GetComponent<Image>().sprite = thunderLogo;
            else if(GlobalGameManager.instance.gamePackage == GamePackage.RockRummy)
                screenToSpawn.transform.Find("Icon").GetComponent<Image>().sprite = rockLogo;
            else
                screenToSpawn.transform.Find("Icon").GetComponent<Image>().sprite = fairLogo;
        }
    }

    // Use this for initialization
    void Start()
    {
        ToggleCurrentGamePopUp(false);
        gamehide.SetActive(true);
        Invoke(nameof(Init), 0.2f);
        CheckPreviousGameAvailable();
        InvokeRepeating(nameof(UpdateCurrentTime), 0.1f, 60.0f);
        SetTableImageIcon();
        SetAmbienceIcon();
        if (GlobalGameManager.isFirstTimeLoading)
        {
            if (GlobalGameManager.playerProfileImage != null)
            {
                userProfileImage.gameObject.GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
            }
        }
        else
        {
            if (GlobalGameManager.playerProfileImage != null)
            {
                userProfileImage.gameObject.GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
            }
        }
    }

    /// <summary>
    /// A friends game takes its joiner flag and mode from the global state before the checks.
    /// Online play needs a verified account, an entry fee covered by gamePoints[0], and a
    /// connection.
    /// </summary>
    public void StartGame(RoomData room)
    {
        if (GlobalGameManager.instance.GetGameMode() == GameMode.PLAY_WITH_FRIENDS)
        {
            room.isRoomJoiner = GlobalGameManager.IsRoomJoiner;
            room.gameMode = GameMode.PLAY_WITH_FRIENDS;
            GlobalGameManager.instance.SetGameMode(GameMode.PLAY_WITH_FRIENDS);
        }

        if (room.gameMode != GameMode.OFFLINE && !GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
        {
            ShowMessage("Please login to continue", () => {
                ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
                }, () => {
                    ToggleScreen(ScreenType.REGISTRATION, true, false, "0");
                }, "Login", "Register");
        }
        else
        {
            Debug.LogError(room.requireAmountForEntry);

            if (room.gameMode == GameMode.OFFLINE || float.Parse(room.requireAmountForEntry) <= float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[0]))
            {
                if (room.gameMode != GameMode.OFFLINE && !WebServices.instance.IsInternetAvailable())
                {
                    Debug.LogError("Internet connection not available");
                    ShowMessage("Internet connection not available, please check your internet connection and try again.");
                }
                else
                {
                    GlobalGameManager.instance.SetRoomData(room);
                    // Marks that the next successful login reply should continue into the room
                    // through ProceedToJoinRoom.
                    isLoadInGame = true;
                    instance.LoadInGameScene();
                }
            }
            else if (!GlobalGameManager.instance.is_Tournament_play)
            {
                ShowMessage("You don't have enough coins to get into the room, so please buy some coins to start. You want to buy some coins?", () => {
                    ToggleScreen(ScreenType.PAYMENT, true);
                    ToggleScreen(ScreenType.ROOM_SELECTION, false);
                }, () => {}, "Yes", "No");
            }
            
        }
    }

    /// <summary>
    /// Any pending unlock is cancelled first, so the 0.5s lock window always counts from the latest
    /// call. For example, locks at 0.0s and 0.3s release at 0.8s, not at 0.5s. Passing false clears
    /// the lock at once with no timer.
    /// </summary>
    public void ToggleButtonLock(bool isLockButtons)
    {
        if (IsInvoking(nameof(UnlockButtonEvents)))
            CancelInvoke(nameof(UnlockButtonEvents));

        isButtonLock = isLockButtons;

        if (isLockButtons)
            Invoke(nameof(UnlockButtonEvents), 0.5f);
    }

    /// <summary>
    /// Hiding always clears both the running-game and no-game pop-ups. Showing picks one depending
    /// on isRunningGameAvailable.
    /// </summary>
    public void ToggleCurrentGamePopUp(bool isShow)
    {
        if (isShow)
        {
            if (isRunningGameAvailable)
            {
                runningGameObject.SetActive(true);
                runningGameObject.transform.Find("Text").GetComponent<Text>().text = runningGameName;
            }
            else
            {
                if(!isShowingNoGameScreenAnimation)
                    StartCoroutine(WaitAndShowNoGameScreen());
            }
        }
        else
        {
            runningGameObject.SetActive(false);
            noGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The IsInvoking guard stops a second repeating poll from being stacked on the first.
    /// </summary>
    void ToggleNetCheckRoutine(bool isShow)
    {
        if (isShow)
        {
            if(!IsInvoking(nameof(CheckInternetConnectivity)))
                InvokeRepeating(nameof(CheckInternetConnectivity), 2.0f, 2.0f);
        }
        else
        {
            if (IsInvoking(nameof(CheckInternetConnectivity)))
                CancelInvoke(nameof(CheckInternetConnectivity));
        }
    }

    /// <summary>
    /// Only records the state. The pop-up itself appears on the next ToggleCurrentGamePopUp(true).
    /// </summary>
    public void ToggleRuningGame(bool isShow,string tableName = "Game")
    {
        isRunningGameAvailable = isShow;
        runningGameName = tableName;

        if (!isShow)
        {
            runningGameObject.SetActive(false);
            noGameObject.SetActive(false);
        }
    }

    public GameObject noGameObject, runningGameObject;
    bool isRunningGameAvailable;
    bool isShowingNoGameScreenAnimation;

    public void ToggleScreen(ScreenType screenType, bool isEnable = true) { ToggleScreen(screenType, isEnable, true); }
    /// <summary>
    /// Single entry point for opening or closing any screen. The layer comes from GetScreenLayer,
    /// and the work depends on the code returned by the layer scan. Code 0 means the target is
    /// already up, so nothing is done. Code 1 means other screens were just told to close, so the
    /// call is repeated after their close animation. Code 2 means the layer was clear, so the
    /// screen is shown now.
    /// </summary>
    public void ToggleScreen(ScreenType screenType, bool isShow, bool isLockScreen = true, string messageToShow = "", bool isAvoidDestroy = false, bool isShowSingleButtonPopUp = true,
        System.Action onClickOnMessageOkButton = null, System.Action onClickOnMessageYesButton = null, System.Action onClickOnMessageNoButton = null, string messagePopUpYesButtonText = "", string messagePopUpNoButtonText = "")
    {
        if (screenType == ScreenType.LOADING)
        {
            Debug.LogError("Loading Screen is being initialize....");
        }
        UIScreenLayers uiLayer = GetScreenLayer(screenType);

        if (isLockScreen)
        {
            ToggleButtonLock(true);
        }

        // Closing registration while RegistrationManager reports it is tearing down its own
        // sub-screens goes through the delayed retry. This lets those sub-screens finish before
        // the layer is scanned again.
        if (screenType == ScreenType.REGISTRATION && !isShow && RegistrationManager.instance != null && RegistrationManager.instance.DestroyAllScreen())
        {

            StartCoroutine(WaitForAnimationToEnd(screenType, isShow, isLockScreen, messageToShow,
            isAvoidDestroy,isShowSingleButtonPopUp,onClickOnMessageOkButton,onClickOnMessageYesButton,onClickOnMessageNoButton,messagePopUpYesButtonText,messagePopUpNoButtonText));
        }
        else
        {
            // This scan also starts the close of every other visible screen on the same layer. A
            // call with isShow false therefore still clears that layer.
            int screenCode = DestroyOldScreens(uiLayer, screenType, isShow, messageToShow,isAvoidDestroy);
            if (screenCode == 0)
                return;
            else if (screenCode == 1)
            {
                // On the retry, the screens closed above report IsHiding and are skipped. The scan
                // then returns 2 and the target is spawned, unless another call has put a screen
                // on the layer in between.
                StartCoroutine(WaitForAnimationToEnd(screenType, isShow, isLockScreen, messageToShow,
                    isAvoidDestroy, isShowSingleButtonPopUp, onClickOnMessageOkButton, onClickOnMessageYesButton, onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText));

            }
            else
            {
                if (isShow)
                {
                    // LAYER_3 screens are never instantiated. They live in the screens array and
                    // are only activated or deactivated. Every other layer gets a fresh copy of
                    // the prefab.
                    if (uiLayer != UIScreenLayers.LAYER_3)
                        SpawnScreen(screenType, uiLayer, messageToShow, isShowSingleButtonPopUp,
                        onClickOnMessageOkButton, onClickOnMessageYesButton, onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText);
                    else
                    {
                        screens[(int)screenType].SetActive(true);
                        screens[(int)screenType].GetComponent<ScreenScript>().ToggleScreen(true);
                    }
                }
                else
                {
                    if (uiLayer == UIScreenLayers.LAYER_3)
                    {
                        screens[(int)screenType].GetComponent<ScreenScript>().ToggleScreen(false);
                    }
                }
            }
        }
    }

    void UnlockButtonEvents()
    {
        isButtonLock = false;
    }

    // Update is called once per frame
    void Update()
    {
#if UNITY_EDITOR
        if(Input.GetKeyDown(KeyCode.C))
        {
            PlayerPrefs.DeleteAll();
            print(PlayerPrefsData.HasKey(PrefsKey.Settings));
        }
#endif
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
        {
            GlobalGameManager gameManager = GlobalGameManager.instance;
            gameManager.GetSceneName();
        }
    }

    /// <summary>
    /// UpdateAllText() updates all text on the MainMenu
    /// </summary>
    public void UpdateAllText()
    {
        // The total shown is the main and win wallets each truncated toward zero and then added.
        // For example, "120.7" and "35" give 155. Both strings must parse as numbers.
        PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        coinText.text = Utility.ConvertAmountText(playerDetails.gamePoints[0] ?? "");
        userName.text = playerDetails.userName;
        ReferralCodeText.text = playerDetails.referralCode;
        mTotalMoney.text = (Convert.ToInt64(Convert.ToDouble(playerDetails.mainWallet)) + Convert.ToInt64(Convert.ToDouble(playerDetails.winWallet))).ToString();
    }

    void UpdateCurrentTime()
    {
        string minutes = DateTime.Now.Minute + "";
        string hours = DateTime.Now.Hour + "";

        if(minutes.Length <= 1)
        {
            minutes = "0" + minutes;
        }

        if(hours.Length <= 1)
        {
            hours = "0" + hours;
        }

    }

    /// <summary>
    /// UpdateDeviceID() for updating device id
    /// </summary>
    public void UpdateDeviceID(string mobile,string password)
    {
        instance.ShowMessage("This account is already used on a different device. Do you want to close another session of your device and start with this app?", () => {
            UpdateDeviceIdData updateDeviceIdData = new UpdateDeviceIdData();
            LoginType loginType = GlobalGameManager.instance.GetLoginType();

            updateDeviceIdData.email = (loginType == LoginType.PHONE) ? mobile : GlobalGameManager.instance.GetPlayerPersonalDetails().socialId;
            updateDeviceIdData.password = (loginType == LoginType.PHONE) ? password : GlobalGameManager.instance.GetPlayerPersonalDetails().socialId;
            updateDeviceIdData.LoginType = (loginType == LoginType.PHONE) ? "phone" : "Facebook";
            updateDeviceIdData.deviceId = GlobalGameManager.instance.GetDeviceId();
            updateDeviceIdData.playerId = "playerID";

            // An empty device name is sent as "Undefined".
            if (SystemInfo.deviceName != "")
                updateDeviceIdData.deviceName = SystemInfo.deviceName;
            else
                updateDeviceIdData.deviceName = "Undefined";

            updateDeviceIdData.deviceOs = SystemInfo.operatingSystem;
            updateDeviceIdData.deviceRam = SystemInfo.systemMemorySize.ToString();
            updateDeviceIdData.deviceModel = SystemInfo.deviceModel;
            updateDeviceIdData.deviceProcessor = SystemInfo.processorType;

            instance.ToggleScreen(ScreenType.LOADING, true);
            WebServices.instance.SendRequest(RequestType.UpdateDeviceId, JsonMapper.ToJson(updateDeviceIdData), true, true, OnServerResponseFound);
        }, () => {

            GlobalGameManager.instance.LogOut();
            UpdateAllText();
            ToggleScreen(ScreenType.REGISTRATION, true, false, "1");

        }, "Yes", "No");
    }

    /// <summary>
    /// levelData[0] is shown as the level. The bar fill is levelData[1] divided by levelData[2].
    /// For example, 30 and 120 give 0.25.
    /// </summary>
    public void UpdateLevel()
    {
        if (levelBar == null)
        {
            Debug.LogError("Null Reference Exception found Level bar is null");
            return;
        }

        int[] levelData = Utility.GetUserLevel(GlobalGameManager.instance.GetPlayerPrgressData());

        levelBar.transform.Find("Text").GetComponent<Text>().text = "Level : " + levelData[0];
        levelBar.transform.Find("Bar").GetComponent<Image>().fillAmount = (levelData[1]*1f) / (levelData[2] * 1f);
    }

    /// <summary>
    /// UpdateUserProfile() updates User's profile
    /// </summary>
    public void UpdateUserProfile()
    {
        userProfileImage.gameObject.GetComponent<RawImage>().texture = GlobalGameManager.playerProfileImage;
    }

    private void UpdateUserReferrAmount()
    {
        Debug.LogError("Updating Referal Amount");

        // The JSON is built by hand, and the user id is quoted as a string.
        string dataToSend = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";

        instance.ToggleScreen(ScreenType.LOADING, true);

        WebServices.instance.SendRequest(RequestType.UpdateReferredAmount, dataToSend, true, true, OnServerResponseFound);
    }

    IEnumerator WaitAndCloseApplication()
    {
        Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
        yield return new WaitForSeconds(1.0f);
        Application.Quit();
    }

    /// <summary>
    /// The splash screen stays for 2s, then has 0.5s to animate out before orientation is reset. An
    /// unverified account is logged out and sent to registration.
    /// </summary>
    IEnumerator WaitAndHideSplashScreen()
    {
        yield return new WaitForSeconds(GameConstants.SPLASH_SCREEN_DURATION);
        DestroyOldScreens(ScreenType.SPLASH);
        yield return new WaitForSeconds(0.5f);
        Screen.orientation = ScreenOrientation.Portrait;
        Camera.main.orthographic = false;

        if (!GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified)
        {
            GlobalGameManager.instance.LogOut();
            UpdateAllText();
            ToggleScreen(ScreenType.REGISTRATION, true, false, "1");
        }
        else
        {
            ToggleScreen(ScreenType.MAIN_MENU, true);

            if (!WebServices.instance.IsInternetAvailable())
            {
                ToggleNetCheckRoutine(true);
            }
            else
            {
                FetchUserRecords();
            }
        }
    }

    /// <summary>
    /// Clears layer 1, shows LOADING, then hides it without destroying, over about 1.4s. After that
    /// the gameplay scene is loaded. Orientation and camera are set after LoadScene is called,
    /// while this object still exists.
    /// </summary>
    IEnumerator WaitAndLoadScene()
    {
        DestroyOldScreens(UIScreenLayers.LAYER_1);
        yield return new WaitForSeconds(0.5f);
        ToggleScreen(ScreenType.LOADING, true);
        yield return new WaitForSeconds(0.5f);
        DestroyOldScreens(ScreenType.LOADING, false, true);
        yield return new WaitForSeconds(0.4f);
        GlobalGameManager.instance.LoadScene(GameScenes.GamePlay);
        Camera.main.orthographic = true;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    /// <summary>
    /// The flag blocks overlapping runs. The scale is captured and restored so that repeated
    /// pop-ins keep the authored size: 0.3s in, 2s shown, 0.3s out with 0.5s allowed.
    /// </summary>
    IEnumerator WaitAndShowNoGameScreen()
    {
        isShowingNoGameScreenAnimation = true;
        var previousScale = noGameObject.transform.localScale;
        noGameObject.transform.localScale = Vector3.zero;
        noGameObject.SetActive(true);
        noGameObject.transform.DOScale(previousScale, 0.3f).SetEase(Ease.OutBack);

        yield return new WaitForSeconds(2.0f);

        noGameObject.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
        yield return new WaitForSeconds(0.5f);
        noGameObject.transform.localScale = previousScale;
        noGameObject.SetActive(false);
        isShowingNoGameScreenAnimation = false;
    }

    /// <summary>
    /// Replays ToggleScreen with the same arguments once the close animations have had time to run.
    /// LOADING skips the 0.2s wait so it appears in the same frame. Because the replay goes through
    /// ToggleScreen again, it re-locks the buttons when isLockScreen is set.
    /// </summary>
    IEnumerator WaitForAnimationToEnd(ScreenType screenType, bool isShow, bool isLockScreen = true, string messageToShow = "", bool isAvoidDestroy = false, bool isShowSingleButtonPopUp = true,
        System.Action onClickOnMessageOkButton = null, System.Action onClickOnMessageYesButton = null, System.Action onClickOnMessageNoButton = null, string messagePopUpYesButtonText = "", string messagePopUpNoButtonText = "")
    {
        if (screenType != ScreenType.LOADING)
        {
            yield return new WaitForSeconds(GameConstants.NEXT_SCREEN_COME_DELAY);
        }
        ToggleScreen(screenType, isShow, isLockScreen, messageToShow, isAvoidDestroy, isShowSingleButtonPopUp, onClickOnMessageOkButton, onClickOnMessageYesButton,onClickOnMessageNoButton, messagePopUpYesButtonText, messagePopUpNoButtonText);
    }



    [SerializeField] private Text mTotalMoney;

    public GameObject ShowGameTable;
}
