/*
 * Collects analytics event names as string constants, alongside a static token string and a lazily
 * found scene-wide instance of the component.
 */
using UnityEngine;

public class FireBaseAnalyticsIntegration : MonoBehaviour
{
    /// <summary>
    /// Several constants hold values that differ from their names; for example, Comp_play_start
    /// holds "PlayPracticeMode", so the value, not the identifier, is the event text.
    /// </summary>
    public const string gameLaunch = "gameLaunch";
    public const string Login = "Login";
    public const string Register = "Register";
    public const string Main_Menu = "Main_Menu";
    public const string Comp_play_start = "PlayPracticeMode";
    public const string Comp_play_End = "PracticeModeEnd";
    public const string Online_Multiplayer_Start = "OnlineMultiplayer_Start";
    public const string Online_Multiplayer_End = "OnlineMultiplayer_End";
    public const string Share = "Share";
    public const string With_Friends_Start = "PlayWithFriends_Start";
    public const string With_Friends_End = "PlayWithFriends_End";
    public const string Privacy_Policy = "Privacy_Policy";
    public const string TC = "Terms&Conditions";
    public const string FB_Login = "FB_Login";
    public const string Settings = "Settings";
    public const string Leaderboard = "Leaderboard";
    public const string Store = "Store";
    public const string Play_With_Friends = "Play_With_Friends";
    public const string Online_Multiplayer = "Online_Multiplayer";
    public const string PracticeMode = "PracticeMode";
    public const string Profile = "PlayerProfile";

    /// <summary>
    /// Static and shared by all code, it stays empty until something assigns it.
    /// </summary>
    public static string TOKEN = "";

    public static FireBaseAnalyticsIntegration SharedInstance
    {
        get
        {
            // The first access searches the loaded scene, and if none exists the result is null
            // and the search repeats on the next access; Unity's null check also treats a
            // destroyed instance as null, which triggers a fresh search.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(FireBaseAnalyticsIntegration)) as FireBaseAnalyticsIntegration;
            }
            return _instance;
        }
    }

    private static FireBaseAnalyticsIntegration _instance = null;

    private bool isReady;


    void Start()
    {
    }

    private void InitializeFirebase()
    {
    }

    private string topic = "TestTopic";
}
