/// <summary>
/// The game's enums. Where a value indexes an array or a table, its ordinal is that index:
/// ScreenType indexes MainMenuController.screens, RequestType indexes GameConstants.GAME_URLS,
/// RegistrationScreens indexes RegistrationManager.registrationScreens.
/// </summary>
public enum ScreenType
{
    SPLASH, REGISTRATION, MAIN_MENU, GAMES, TOP_MENU, BOTTOM_MENU, PLAYER_PROFILE, PRIVATE_ROOM, SETTINGS, PAYMENT,
    CARD_SELECTION, SUPPORT, COUPON_SCREEN, LEADERBOARD, MESSAGE, FETCHING_DATA, LOADING, ROOM_SELECTION, TABLE_SELECTION,
    TUTORIAL, HOW_TO_PLAY, FORTUNE_WHEEL, IDENTITY_SCREEN, AMBIENCE, TOURNAMENT, NULL
}

public enum UIScreenLayers { LAYER_1, LAYER_2, LAYER_3, LAYER_4, LAYER_5, LAYER_6, LAYER_7, LAYER_8 }

public enum UIHandllerScreen { MainMenu, InGame, Registration }

public enum GameScenes { MainMenu, GamePlay }

public enum GameMode { OFFLINE, ONLINE, PLAY_WITH_FRIENDS, FUN_MODE, TOURNAMENT }

public enum GameType { POINT, POOL, BEST_OF }

/// <summary>One value has three names in the code: PHONE, Phone and Normal.</summary>
public enum LoginType { PHONE = 0, Phone = 0, Normal = 0, Facebook = 1 }

/// <summary>Thunder and ThunderRummy are one value.</summary>
public enum GamePackage { Thunder = 0, ThunderRummy = 0, RockRummy, FairRummy }

public enum GamePoints { COINS, MAIN_WALLET, WIN_WALLET, DEPOSIT, BONUS, TOTAL }

/// <summary>The names are also the names of the settings panel's child objects.</summary>
public enum SettingsType { MUSIC, VIBRATION, SOUND }

/// <summary>The member name is the PlayerPrefs key.</summary>
public enum PrefsKey
{
    UserId, LoginType, PersonalDetails, Settings, PlayerProgressData, BackSideCardIndex, FrontSideCardIndex,
    SelectedTableIndex, SelectedAmbienceIndex, PreviousMatchDetails, TableId
}

public enum MainMenuButtonEvent
{
    HOME, GAME, TURNAMENT, SETTINGS, PLAY_NOW, PLAYER_PROFILE, UPDATE_APP, QUIT_GAME, HELP, PRIVATE_TABLE, Withdrawl,
    Transaction, CREATE_ROOM, JOIN_ROOM, ADD_CASH, ROOMS, SELECT_TABLE, CARD_BUTTON, SUPPORT_BUTTON, SCRATCH_CARD_POINTS,
    SHARE, FORTUNE_WHEEL, IDENTITY, AMBIENCE, COUPON, LEADERBOARD, TOURNAMENT, FACEBOOK
}

public enum RequestType
{
    Login, Registration, LoginWithPassword, OTP_Verification, ForgotPassword, GetAppVersion, ResendOTP, ChangePassword,
    ChangeEmail, UpdateUserProfile, GetRoomDetails, SetPlayerprogressData, GetPlayerProgressData, GetWithdrawableAmount,
    SendRedeemRequest, GetTournaments, UpdateGameTable, GetSupportMessage, SendSupportMessage, SetKycDetails, GetKycDetails,
    GetReferalHistory, GetGameHistory, UpdateDeviceId, AddRewardCoins, WithdrawAmount, GetCoupons, Leaderboard,
    GetTransaction, UpdateReferredAmount, GetTournamentList, GetTournamentListByUserId, TournamentRegistration,
    TournamentUnRegistration, GetTournamentUsers, GetCurrentTime, WinnerList, GetSpinWheelPrizes, AddBonus, GetCoinPackage
}

public enum RegistrationScreens { REGISTER, LOGIN, CHANGE_PASSWORD, FORGOT_PASSWORD, ENTER_OTP, CHANGE_EMAIL, ENTER_MOBILE }

/// <summary>Indexes InGameUiManager.screens.</summary>
public enum InGameScreens { MessageScreen, SocketMessage, OpenCardHistory, PLAY_WITH_FRIENDS, Scoreboard }

/// <summary>Indexes PlayWithFriendsModeManager.screens.</summary>
public enum PlayWithFriendsScreen { RoomCode, JoinRoom, RoomDetails }

public enum SocketState { NULL, Connecting, ReConnecting, WaitingForOpponent, Game_Running }

/// <summary>What a queued socket response is (SocketController.HandleSocketResponse).</summary>
public enum SocketEvetns
{
    CONNECT, RECONNECT_ATTEMPT, DISCONNECT, PLAY_GAME, ON_TURN_CHANGE, MATCH_MAKING_COUNT_DOWN, ON_Lobby_waiting,
    PLAYER_TURN_COUNT_DOWN, JOKER_CARD_DETAILS, SHOW_CARD_TIME, TABLE_RESULT, NEXT_ROUND_COUNT_DOWN, GAME_OVER_COUNT_DOWN,
    DISCARDED_CARD_DATA, BOTS_DETAILS, OnReconnected, TOSS_DATA, TOSS_TIMER, ON_CHAT_RESPONSE_FOUND,
    ON_PRIVATE_ROOM_DETAILS_FOUND, ON_REMATCH_TIMER_FOUND, ON_REMATCH_DETAILS_FOUND, ON_FORCE_LEFT_RESPONSE_FOUND,
    ON_LAST_ROUND_RESULT_FOUND
}

/// <summary>The profile page to open; none opens the profile itself.</summary>
public enum profile_screens_enums { none, support, withdraw, transaction, kyc }

public enum RegistrationButtonEvents { ClOSE_POPUP, REGISTER, LOGIN, RE_SEND_OTP, CHANGE_EMAIL, SUBMIT, VERIFY_OTP, FORGOT_PASSWORD, SUBMIT_MOBILE }

/// <summary>Where a drawn card comes from.</summary>
public enum CardType { SingleCard, DiscardedCard }

/// <summary>A card's suit, as the server names it in cardType.</summary>
public enum CardIcon { SPADE, HEART, CLUB, DIAMOND, JOKER }

/// <summary>The KYC capture steps; the step index is cast to it, so the steps count from 0 and None comes last.</summary>
public enum Sceeen_Capture { Front, Back, Face, None }

/// <summary>The KYC file steps, numbered like Sceeen_Capture.</summary>
public enum Screen_File { Front_File, Back_File, Face }

/// <summary>How the KYC images are given: by the camera or from a file.</summary>
public enum SelectionMethod { None, Capture, File }

/// <summary>The kind of KYC document a picker may choose.</summary>
public enum FileType { IMAGE, PDF }

/// <summary>Which KYC proof a picked document is.</summary>
public enum ProofType { ADHAR_PDF, ADHAR_IMG_FRONT, ADHAR_IMG_BACK, PAN_DL_PDF, PAN_DL_IMG }
