/*
 * Drives the main-menu play buttons and the room list panel. Each play handler closes the
 * current-game popup. It then requires an OTP-verified player and a live connection before writing
 * isPractice, gameType and the game mode into GlobalGameManager and opening a screen through
 * MainMenuController. Unverified players get a Login/Register prompt instead. ShowRooms swaps the
 * container for a loading screen, takes MainMenuController's button lock and requests room
 * details, while OnProgressBarUpdated steps the bar's fill; when offline it instead starts a
 * two-second polling routine that stops itself once WebServices reports a connection.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuRoomHandller : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; if two handlers exist, the one that woke last is
    /// referenced, and destroying either one sets it to null.
    /// </summary>
    public static MainMenuRoomHandller instance;
    public GameObject loadingScreen;
    public GameObject roomPrefab;
    public Transform container;
    bool isLoadRoomDataAgain = false;
    const int DEFAULT_CHILD = 1;
    public Scrollbar scrollBar;
    [SerializeField] List<RoomData> downloadedRoomDetails = new List<RoomData>();
    public Image progressBarImage;

    int currentMode = 2;
    private void Awake()
    {
        instance = this;
    }
  
    private void CheckInternetConnectivity()
    {
        // Cancels the repeating check as soon as a connection is reported and does nothing else;
        // while still offline it simply runs again two seconds later.
        if (WebServices.instance.IsInternetAvailable())
            ToggleNetCheckRoutine(false);
    }

    private void DestroyChildObjects()
    {
        // Unity defers Destroy to the end of the frame, so childCount stays fixed during the loop
        // and every child is reached by index.
        for (int i = 0; i < container.childCount; i++)
            Destroy(container.GetChild(i).gameObject);
    }

    /// <summary>
    /// Maps a UI index to a game mode: 0 fun, 1 play with friends, 2 online. Index 1 also opens the
    /// private room screen without the login or connection checks that PlayWithFriendsClickOnPlay
    /// makes. Any other index is logged and leaves the mode unchanged, yet SpawnRoomPrefabs still
    /// runs for every index.
    /// </summary>
    public void OnChangeMode(int modeIndex)
    {
        switch (modeIndex)
        {
            case 0: // Fun mode
                GlobalGameManager.instance.SetGameMode(GameMode.FUN_MODE);
                break;
            case 1: // Play with friends
                GlobalGameManager.instance.SetGameMode(GameMode.PLAY_WITH_FRIENDS);
                MainMenuController.instance.ToggleScreen(ScreenType.PRIVATE_ROOM, true, true, "", false, true);
                break;
            case 2: // Online
                GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
                break;
            default:
                Debug.LogError("Unhandled mode index is found = " + modeIndex);
                break;

        }
        SpawnRoomPrefabs();
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Online entry point that leaves isPractice and gameType as they were, so the room selection
    /// screen sees whatever an earlier handler last wrote.
    /// </summary>
    public void OnlineClickOnPlay( )
    {
        // Runs before any check, so the popup closes even when the player is then sent to the
        // login prompt or the offline message.
        MainMenuController.instance.ToggleCurrentGamePopUp(false);
        // Verification is tested before connectivity, so an unverified player who is also offline
        // sees the login prompt rather than the connection message.
        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == true)
        {
            if (!WebServices.instance.IsInternetAvailable( ))
            {
                MainMenuController.instance.ShowMessage("Please check your internet connection", null, "OK");
                return;
            }
            GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
            MainMenuController.instance.ToggleScreen(ScreenType.ROOM_SELECTION, true, true, "", false, true);
        }
        else
        {
            // Two-button prompt: the first callback (Login) opens the registration screen with the
            // string argument "1", the second (Register) with "0".
            MainMenuController.instance.ShowMessage("Please login to continue",
                delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 1 + "");
                }
                , delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 0 + "");
                }
                , "Login", "Register");
        }
    }
    /// <summary>
    /// Same gating as OnlineClickOnPlay, but also marks the session as practice with game type
    /// POINT before switching to ONLINE mode. The pool and deal variants below differ only in the
    /// type they write, and the cash variants set isPractice to false.
    /// </summary>
    public void OnlineClickOnPlay_point_free( )
    {
        MainMenuController.instance.ToggleCurrentGamePopUp(false);
        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == true)
        {
            if (!WebServices.instance.IsInternetAvailable())
            {
                MainMenuController.instance.ShowMessage("Please check your internet connection", null, "OK");
                return;
            }
            GlobalGameManager.instance.isPractice = true;
            GlobalGameManager.instance.gameType = GameType.POINT;
            GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
            MainMenuController.instance.ToggleScreen(ScreenType.ROOM_SELECTION, true, true, "", false, true);
        }
        else
        {
            MainMenuController.instance.ShowMessage("Please login to continue",
                delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 1 + "");
                }
                , delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 0 + "");
                }
                , "Login", "Register");
        }
    }
    /// <summary>
    /// Practice variant that writes GameType.POOL.
    /// </summary>
    public void OnlineClickOnPlay_pool_free( )
    {
        MainMenuController.instance.ToggleCurrentGamePopUp(false);
        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == true)
        {
            if (!WebServices.instance.IsInternetAvailable())
            {
                MainMenuController.instance.ShowMessage("Please check your internet connection", null, "OK");
                return;
            }
            GlobalGameManager.instance.isPractice = true;
            GlobalGameManager.instance.gameType = GameType.POOL;
            GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
            MainMenuController.instance.ToggleScreen(ScreenType.ROOM_SELECTION, true, true, "", false, true);
        }
        else
        {
            MainMenuController.instance.ShowMessage("Please login to continue",
                delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 1 + "");
                }
                , delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 0 + "");
                }
                , "Login", "Register");
        }
    }
    /// <summary>
    /// Practice variant that writes GameType.BEST_OF.
    /// </summary>
    public void OnlineClickOnPlay_Deal_free( )
    {
        MainMenuController.instance.ToggleCurrentGamePopUp(false);
        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == true)
        {
            if (!WebServices.instance.IsInternetAvailable())
            {
                MainMenuController.instance.ShowMessage("Please check your internet connection.", null, "OK");
                return;
            }
            GlobalGameManager.instance.isPractice = true ;
            GlobalGameManager.instance.gameType = GameType.BEST_OF;
            GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
            MainMenuController.instance.ToggleScreen(ScreenType.ROOM_SELECTION, true, true, "", false, true);
        }
        else
        {
            MainMenuController.instance.ShowMessage("Please login to continue",
                delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 1 + "");
                }
                , delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 0 + "");
                }
                , "Login", "Register");
        }
    }

    /// <summary>
    /// Cash variant: isPractice false with GameType.POINT.
    /// </summary>
    public void OnlineClickOnPlay_point_cash()
    {
        MainMenuController.instance.ToggleCurrentGamePopUp(false);
        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == true)
        {
            if (!WebServices.instance.IsInternetAvailable())
            {
                MainMenuController.instance.ShowMessage("Please check your internet connection", null, "OK");
                return;
            }
            GlobalGameManager.instance.isPractice = false;
            GlobalGameManager.instance.gameType = GameType.POINT;
            GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
            MainMenuController.instance.ToggleScreen(ScreenType.ROOM_SELECTION, true, true, "", false, true);
        }
        else
        {
            MainMenuController.instance.ShowMessage("Please login to continue",
                delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 1 + "");
                }
                , delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 0 + "");
                }
                , "Login", "Register");
        }
    }
    /// <summary>
    /// Cash variant: isPractice false with GameType.POOL.
    /// </summary>
    public void OnlineClickOnPlay_pool_cash()
    {
        MainMenuController.instance.ToggleCurrentGamePopUp(false);
        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == true)
        {
            if (!WebServices.instance.IsInternetAvailable())
            {
                MainMenuController.instance.ShowMessage("Please check your internet connection", null, "OK");
                return;
            }
            GlobalGameManager.instance.isPractice = false;
            GlobalGameManager.instance.gameType = GameType.POOL;
            GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
            MainMenuController.instance.ToggleScreen(ScreenType.ROOM_SELECTION, true, true, "", false, true);
        }
        else
        {
            MainMenuController.instance.ShowMessage("Please login to continue",
                delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 1 + "");
                }
                , delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 0 + "");
                }
                , "Login", "Register");
        }
    }
    /// <summary>
    /// Cash variant for BEST_OF; here gameType is written after SetGameMode rather than before, and
    /// both are set before the room selection screen opens.
    /// </summary>
    public void OnlineClickOnPlay_Deal_cash()
    {
        MainMenuController.instance.ToggleCurrentGamePopUp(false);
        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == true)
        {
            if (!WebServices.instance.IsInternetAvailable())
            {
                MainMenuController.instance.ShowMessage("Please check your internet connection.", null, "OK");
                return;
            }
            GlobalGameManager.instance.isPractice = false;
            GlobalGameManager.instance.SetGameMode(GameMode.ONLINE);
            GlobalGameManager.instance.gameType = GameType.BEST_OF;
            MainMenuController.instance.ToggleScreen(ScreenType.ROOM_SELECTION, true, true, "", false, true);
        }
        else
        {
            MainMenuController.instance.ShowMessage("Please login to continue",
                delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 1 + "");
                }
                , delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 0 + "");
                }
                , "Login", "Register");
        }
    }
    
    /// <summary>
    /// Animates the bar in steps rather than tracking progress exactly. Once reported progress is
    /// 0.8 or more, the fill tweens to progress plus 0.1 (0.85 gives 0.95, while 1.0 gives 1.1,
    /// which Image clamps to 1). Below 0.8 the reported value is ignored and the current fill grows
    /// by 0.1 per call while it is at most 0.8 (0.3 becomes 0.4, 0.8 becomes 0.9, 0.85 stays).
    /// </summary>
    public void OnProgressBarUpdated(float progress, RequestType requestType)
    {
        if (progressBarImage != null)
        {
            if (progress >= 0.8f)
            {
                progressBarImage.DOFillAmount(progress + 0.1f, 0.1f);
                return;
            }
            // Reading fillAmount mid-tween gives the partly tweened value, so rapid calls step
            // from wherever the bar currently is.
            float currentProgress = progressBarImage.fillAmount;
            if (currentProgress <= 0.8f)
            {
                progressBarImage.DOFillAmount(currentProgress + 0.1f, 0.1f);
            }
        }
    }

    /// <summary>
    /// Signature matches the response callback that ShowRooms hands to WebServices.SendRequest for
    /// GetRoomDetails.
    /// </summary>
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
    }

    /// <summary>
    /// Same gating as the online handlers, then sets PLAY_WITH_FRIENDS and opens the private room
    /// screen; isPractice and gameType are left untouched.
    /// </summary>
    public void PlayWithFriendsClickOnPlay()
    {
        MainMenuController.instance.ToggleCurrentGamePopUp(false);
        if (GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified == true)
        {
            if (!WebServices.instance.IsInternetAvailable())
            {
                MainMenuController.instance.ShowMessage("Please check your internet connection", null, "OK");
                return;
            }
            GlobalGameManager.instance.SetGameMode( GameMode.PLAY_WITH_FRIENDS );
            MainMenuController.instance.ToggleScreen(ScreenType.PRIVATE_ROOM, true, true, "", false, true);
        }
        else
        {
            MainMenuController.instance.ShowMessage("Please login to continue",
                delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 1 + "");
                }
                , delegate
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, false, 0 + "");
                }
                , "Login", "Register");
        }
    }

    /// <summary>
    /// Offline, it hides the loading screen (showing the container), starts polling and returns
    /// without a request. Online, it shows the loading screen first, so if the button lock is
    /// already held it returns with the loading screen still up and no request sent.
    /// </summary>
    private void ShowRooms()
    {
        if (!WebServices.instance.IsInternetAvailable())
        {
            ToggleLoadingScreen(false);
            ToggleNetCheckRoutine(true);
            return;
        }
        ToggleLoadingScreen( true);
        if (MainMenuController.instance.IsButtonLock())
        {
            return;
        }
        // Taking the lock before sending keeps a second ShowRooms call from sending another
        // request while this one is pending.
        MainMenuController.instance.ToggleButtonLock(true);

        // An unfilled RoomData is serialized as the request body.
        RoomData roomData = new RoomData();

        // Progress updates go to OnProgressBarUpdated and the reply goes to OnServerResponseFound.
        WebServices.instance.SendRequest(RequestType.GetRoomDetails, JsonMapper.ToJson(roomData), true, true, OnServerResponseFound, OnProgressBarUpdated);
    }

    private void SpawnRoomPrefabs()
    {
    }

    private void Start()
    {
    }

    /// <summary>
    /// The loading screen and the room container are always in opposite states: showing one hides
    /// the other.
    /// </summary>
    private void ToggleLoadingScreen(bool isShow)
    {
        loadingScreen.SetActive(isShow);
        container.gameObject.SetActive(!isShow);
    }

    private void ChangeSliderValue()
    {
        scrollBar.value = 0;
    }
    /// <summary>
    /// Starts or stops the CheckInternetConnectivity repeat, first after 2 seconds and then every 2
    /// seconds. The IsInvoking guards keep a second start from stacking another repeat. Invoke
    /// looks the method up by its name string, so renaming CheckInternetConnectivity would stop the
    /// polling from finding it.
    /// </summary>
    private void ToggleNetCheckRoutine(bool isShow)
    {
        if (isShow)
        {
            if (!IsInvoking("CheckInternetConnectivity"))
                InvokeRepeating("CheckInternetConnectivity", 2.0f, 2.0f);
        }
        else
        {
            if (IsInvoking("CheckInternetConnectivity"))
                CancelInvoke("CheckInternetConnectivity");
        }
    }
    
}

/// <summary>
/// Serializable so Unity can store and show the player count and player list in fields that hold
/// it.
/// </summary>
[System.Serializable]
public class MatchData 
{
    public int numberOfPlayers;
    public List<Player> players;
}
