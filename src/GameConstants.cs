using UnityEngine;

/// <summary>
/// Holds only const and static members, so callers read GameConstants.X directly and never need
/// this component on a GameObject.
/// </summary>
public class GameConstants : MonoBehaviour
{

    public const float SPLASH_SCREEN_DURATION = 2f;
    public const float OUT_ANIMATION_TIME = 0.5f;
    public const float IN_ANIMATION_TIME = 0.4f;

    public const float NEXT_SCREEN_COME_DELAY = 0.2f;

    public const int TURN_TIMER = 45;
    public const int MAX_CARDS_POINT = 80;
    public const int CARD_SBMIT_TIMER_LIMIT = 30;
    public const int RESULT_SCREEN_TIMER_LIMIT = 20;

    public const int PLAYER_TURN_BUFFER_TIME = 3;
    public const int CARD_SUBMIT_BUFFER_TIME = 5;

    #region International constants

    public const int CARDS_COUNT_FOR_PLAYERS = 13;
    public const string DROP_CONSTANT = "drop";
    public const int TOP_CARD_LAYER = 30;

    public const float CARD_GROUP_PADDING = 0.053f;
    public const float CARD_GROUP_SCALE_FACTOR = 0.2885f;
    public const float DISTANCE_BETWEEN_CARDS = 1.3f;
    public const float DISTANCE_BETWEEN_CARDS_GROUP = 2.2f;
    public const float MAX_MOVEMENT_FOR_DRAG = 20f;
    public const float SELECTED_CARD_UPWARD_POS = 0.5f;
    public const float CARD_MOVE_ANIMATION_DURATION = 0.3f;
    public const float TABLE_NOTIFICATION_DELAY = 4f;

    public const string GAME_PLATFORM = "custom";
    /// <summary>
    /// Sent as the login type string for every non-phone login, alongside the literal "phone" used
    /// for phone logins.
    /// </summary>
    public const string FACEBOOK_LOGIN_TYPE = "Facebook";

    public const int MINIMUM_AMOUNT_TO_WITHDRAW = 5;
    public const float API_TIME_OUT_LIMIT = 15f;
    public const int API_RETRY_LIMIT = 1;
    public const int INTERNET_CHECK_INTERVAL = 3;
    public const float PROGRESS_BAR_UPDATE_DELAY = 0.1f;
    public const float MAX_WAITING_TIME_TO_START_RECONNECT_PROTOCOl = 4f;
    /// <summary>
    /// A const enum value, so changing the package means recompiling; it cannot be switched at
    /// runtime.
    /// </summary>
    public const GamePackage GAME_PACKAGE = GamePackage.RockRummy;

    /// <summary>
    /// Entries are positional: inserting, removing or reordering one shifts every later index, and
    /// the repeated resendOtp and getTournaments entries each hold their own slot. The base URLs
    /// below are const, so using them before their declaration works; as static fields they would
    /// still be null here.
    /// </summary>
    public static string[] GAME_URLS = { COMMON_API_URL + "/getApiToken" /*Login*/
                                        ,NORMAL_GAMES_URL + "signUp" /*Signup*/
                                        ,NORMAL_GAMES_URL + "login"  /*Login with password url*/
                                        ,NORMAL_GAMES_URL + "OtpVerify" /*phone redistration step2 after success receive otp*/
                                        ,NORMAL_GAMES_URL + "resendOtp"
                                        ,NORMAL_GAMES_URL + "getSettings" /* game settings of android app such as version name url*/
                                        ,NORMAL_GAMES_URL + "resendOtp"  /* phone registration step2 resend otp  url*/
                                        ,NORMAL_GAMES_URL + "changePassword"   /* phone registration step3 set new password  url*/
                                        ,NORMAL_GAMES_URL + "GetUserDataByEmail" /* get user details url*/
                                        ,NORMAL_GAMES_URL + "updateProfile" /*update user details url*/
                                        ,NORMAL_GAMES_URL + "getrummyrooms"   /* available rooms data url*/
                                        ,NORMAL_GAMES_URL + "updateplayerProgress" /*update player progress such as Match *total win etc*/
                                        ,NORMAL_GAMES_URL + "getplayerProgress"      /*get  player progress such as Match *total win etc*/
                                        ,NORMAL_GAMES_URL + "getWithdrawAmountLimit" /*withdraw limitation url*/
                                        ,NORMAL_GAMES_URL + "sendRedeemRequest" /*Withdraw regrest url*/
                                        ,NORMAL_GAMES_URL + "getTournaments"   /*old data of  tournament url */
                                        ,NORMAL_GAMES_URL + "updateGameTable" /*update game settings such as table cloth*/
                                        ,NORMAL_GAMES_URL + "getSupport" /*get chat with server url*/
                                        ,NORMAL_GAMES_URL + "addSupport"
                                        ,"https://203.0.113.10/PhpApis/index.php/Kyc/addKyc"    /*kyc url to add kyc*/
                                        ,"https://203.0.113.10/PhpApis/index.php/Kyc/getKyc"   /*kyc url to get details of kyc*/
                                        ,NORMAL_GAMES_URL + "myReferrRecord"     /*get refferel to get  referral details*/
                                        ,NORMAL_GAMES_URL + "getGameHistory" /* hstory of earlier game url*/
                                        ,NORMAL_GAMES_URL + "updateDevice"
                                        ,NORMAL_GAMES_URL + "addSpinWheel"
                                        ,"https://203.0.113.10/PhpApis/index.php/Withdraw/addWithdrawAmount"
                                        ,NORMAL_GAMES_URL + "getCoupons"
                                        ,NORMAL_GAMES_URL + "rummyleaderboard"
                                        ,NORMAL_GAMES_URL + "getTransactions"
                                        ,NORMAL_GAMES_URL + "updateReferToBalance"
                                        ,NORMAL_GAMES_URL + "getTournaments"
                                        ,TOURNAMAMENT_URL + "getTournamentListByUserId"
                                        ,TOURNAMAMENT_URL + "tournamentRegistration"
                                        ,TOURNAMAMENT_URL + "tournamentUnRegistration"
                                        ,TOURNAMAMENT_URL + "getTournamentUsers"
                                        ,TOURNAMAMENT_URL + "getCurrentTime"
                                        ,TOURNAMAMENT_URL + "winnerList"
                                        ,NORMAL_GAMES_URL + "getSpinPrices"
                                        ,NORMAL_GAMES_URL + "bonusAdd"
                                        ,NORMAL_GAMES_URL + "getcoinpackages"
    };

    /// <summary>
    /// Read through GlobalGameManager.GetPortalURL and opened when a blocked user picks the contact
    /// option on the fortune wheel.
    /// </summary>
    public const string GAME_PORTAL_URL = "";
    public const string COMMON_API_URL = "https://203.0.113.10:3001";
    public const string COMMON_API_URL_ = "https://203.0.113.10:3001";
    /// <summary>
    /// Ends with a slash, so endpoint names in GAME_URLS are appended bare; the token entry adds
    /// its own slash to COMMON_API_URL instead.
    /// </summary>
    public const string NORMAL_GAMES_URL = COMMON_API_URL + "/";
    /// <summary>
    /// Also ends with a slash, so tournament endpoint names append directly.
    /// </summary>
    public const string TOURNAMAMENT_URL = "https://203.0.113.20:3032/";
    /// <summary>
    /// No trailing slash here, so anything built on it starts its segment with a slash, as the line
    /// below does.
    /// </summary>
    public const string PAYMENT_BASE_URL = "https://203.0.113.20/PhpApis/index.php";
    public const string PAYTM_PAYMENT_URL = PAYMENT_BASE_URL + "/Paytm/pay_by_paytm/";

    #endregion
}
