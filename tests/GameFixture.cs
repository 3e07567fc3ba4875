using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the server stand-in once (or uses the one already listening), points the game at GAME_SERVER_HOST (default 127.0.0.1), trusts
/// the stand-in's certificate (GAME_SERVER_CERT, default its cert.pem) and keeps PlayerPrefs in a temporary folder.
/// </summary>
public sealed class GameFixture : IDisposable
{
    static readonly HttpClient http = new HttpClient(ServerTrust.Handler()) { Timeout = TimeSpan.FromSeconds(10) };
    readonly Process server;

    public GameFixture()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_HOST")))
            Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        string dir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/server"));
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_CERT")))
            Environment.SetEnvironmentVariable("GAME_SERVER_CERT", Path.Combine(dir, "cert.pem"));
        if (!Answers())
        {
            ProcessStartInfo start = new ProcessStartInfo("node", "server.js") { WorkingDirectory = dir, RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["HOST"] = Game.Host;
            server = Process.Start(start);
            server.OutputDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            for (int i = 0; i < 100 && !Answers(); i++) Thread.Sleep(100);
        }
    }

    static bool Answers()
    {
        try { return http.GetAsync(Game.Api + "/_control/state").Result.IsSuccessStatusCode; }
        catch (Exception) { return false; }
    }

    public void Dispose()
    {
        if (server != null && !server.HasExited) server.Kill(true);
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture> { }

/// <summary>Starts the program as Unity would and drives its frame loop; talks to the server stand-in.</summary>
public static class Game
{
    static readonly HttpClient http = new HttpClient(ServerTrust.Handler()) { Timeout = TimeSpan.FromSeconds(10) };
    public static string Host => Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
    public static string Api => "https://" + Host + ":3001";

    /// <summary>A new start: empty scene, the saved PlayerPrefs read again, then the main scene.</summary>
    public static void Start()
    {
        Frame.Reset();
        PlayerPrefs.Reload();
        SceneSetup.BuildMainScene();
    }

    public static void ClearSaves()
    {
        Frame.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static bool Until(Func<bool> condition, double seconds = 15) => Frame.RunUntil(condition, seconds);

    public static JsonData Post(string path, object body)
    {
        StringContent content = new StringContent(JsonMapper.ToJson(body), Encoding.UTF8, "application/json");
        return JsonMapper.ToObject(http.PostAsync(Api + path, content).Result.Content.ReadAsStringAsync().Result);
    }

    public static JsonData State() => JsonMapper.ToObject(http.GetStringAsync(Api + "/_control/state").Result);

    /// <summary>Registers and verifies an account on the server stand-in.</summary>
    public static void MakeAccount(string mobile, string password, string name, string deviceId = "aabbccdd")
    {
        Post("/signUp", new { userName = name, name, email = "", mobile, countryName = "India", password, registrationType = "phone", deviceId, socialId = "", referalCode = "" });
        Post("/OtpVerify", new { mobile, otp = Otp(mobile) });
    }

    /// <summary>The OTP that the server stand-in last sent to that mobile number.</summary>
    public static string Otp(string mobile) => State()["users"].Cast<JsonData>().First(u => u["mobile"].ToString() == mobile)["otp"].ToString();

    /// <summary>Saves a verified phone login as the program saves it after a login.</summary>
    public static void SaveLogin(string mobile, string password)
    {
        PlayerPersonalDetails details = new PlayerPersonalDetails { IsOtpVerified = true, userName = "Guest", mobileNo = mobile, password = password, gamePoints = new string[Enum.GetNames(typeof(GamePoints)).Length] };
        PlayerPrefs.SetString(PrefsKey.PersonalDetails.ToString(), JsonUtility.ToJson(details));
        PlayerPrefs.SetString(PrefsKey.Settings.ToString(), JsonUtility.ToJson(new SettingsData { settings = new[] { true, true, true } }));
        PlayerPrefs.Save();
    }

    /// <summary>Starts with only that login saved, as after an earlier run.</summary>
    public static void StartSaved(string mobile, string password)
    {
        ClearSaves();
        SaveLogin(mobile, password);
        Start();
    }

    /// <summary>Starts with that login saved and waits for its refreshed main menu with the buttons free.</summary>
    public static void StartSavedLogin(string mobile, string password, string name)
    {
        StartSaved(mobile, password);
        Assert.True(Until(() => MainMenuController.instance != null && MainMenuController.instance.userName.text == name && !Shows(ScreenType.FETCHING_DATA)));
        Assert.True(Until(() => !MainMenuController.instance.IsButtonLock()));
    }

    /// <summary>The HTTP requests the server stand-in received on that path ({port, method, path, body}), or only those for that user id.</summary>
    public static JsonData[] Requests(string path, string userId = null) => State()["requests"].Cast<JsonData>().Where(r => r["path"].ToString() == path
        && (userId == null || r["body"].Keys.Contains("userId") && r["body"]["userId"].ToString() == userId)).ToArray();

    /// <summary>The socket events of that name the table stand-in received from this player: {port, event, data}.</summary>
    public static JsonData[] Emitted(string eventName) => State()["table"]["received"].Cast<JsonData>()
        .Where(r => r["event"].ToString() == eventName && Sender(r["data"]) == GlobalGameManager.USER_ID.ToString()).ToArray();

    static string Sender(JsonData data)
    {
        foreach (string key in new[] { "userId", "from" })
            if (data.IsObject && data.Keys.Contains(key)) return data[key].ToString();
        return "";
    }

    /// <summary>The screens open on the main menu's layers, registration sub-screens included.</summary>
    public static bool Shows(object screen)
    {
        if (MainMenuController.instance == null) return false;
        foreach (Transform layer in MainMenuController.instance.screenLayer)
            foreach (ScreenScript script in layer.GetComponentsInChildren<ScreenScript>())
                if (!script.IsHiding() && script.GetScreenType().Equals(screen)) return true;
        return false;
    }
}
