/*
 * xUnit tests that run the game in-process and check its login, menu, pop-up, settings, sound,
 * timer and progress behaviour through its singleton instances. Each test first reaches a known
 * state through the helpers below: a fresh saved login, a reused and cleared main menu, or a guest
 * start. Then it acts through the same controller methods the buttons use. Game.Until polls the
 * running game until a condition holds. Posts to /_control adjust the server-side account
 * beforehand, and Game.Requests lets a test inspect the requests the game actually sent. The tests
 * share singletons, PlayerPrefs and Application.openedURLs, so the "game" collection keeps xUnit
 * from running them in parallel.
 */
using System;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>A3 to A15: device takeover, referral credit, screens and pop-ups, main-menu buttons, games, log out, picture, sessions, settings, sounds, timer, progress.</summary>
[Collection("game")]
public class CoreTests
{
    /// <summary>
    /// One password serves every account these tests create, so a saved login can always be
    /// replayed.
    /// </summary>
    const string Password = "secret9";
    static MainMenuController Menu => MainMenuController.instance;
    static GlobalGameManager Manager => GlobalGameManager.instance;
    /// <summary>
    /// Yields the pop-up text only while the MESSAGE screen is shown, else "", so a test can poll
    /// or compare it without null checks.
    /// </summary>
    static string Message => MessageScript.instance != null && Game.Shows(ScreenType.MESSAGE) ? MessageScript.instance.descText.text : "";

    /// <summary>A verified saved user starts and sees the main menu refreshed from Login.</summary>
    static void LogIn(string mobile, string name)
    {
        // The account is created and verified on the server before the saved login starts, so the
        // start goes straight to the main menu.
        Game.MakeAccount(mobile, Password, name);
        Game.StartSavedLogin(mobile, Password, name);
    }

    /// <summary>The main menu of that user with every other screen closed: the running menu when it is still up, else a new start.</summary>
    static void MenuOf(string mobile, string name)
    {
        // Any of these means the running menu can't be reused: no menu at all, a different user on
        // it, a quit requested by an earlier test, or another scene loaded. In any of those cases
        // a full login is redone instead.
        if (Menu == null || Menu.userName.text != name || Frame.quitRequested || Manager.GetSceneName() != GameScenes.MainMenu)
        {
            LogIn(mobile, name);
            return;
        }
        // Starting at index 1 leaves layer 0 untouched and destroys whatever an earlier test left
        // open on every higher layer.
        for (int i = 1; i < Menu.screenLayer.Length; i++) Menu.DestroyOldScreens((UIScreenLayers)i);
        Menu.ToggleScreen(ScreenType.MAIN_MENU, true);
        // Profile state left behind by the support and withdrawal cases would otherwise change
        // which profile page the next test sees.
        Menu.isSupportProfile = false;
        Menu.profile_screen_type = profile_screens_enums.none;
        // URL assertions later expect exactly the URLs this test opened, so the list must start
        // empty.
        Application.openedURLs.Clear();
        // Waits until every layer above 0 is empty, the main menu shows and the button lock is
        // released; a locked menu would ignore the next HandleUiEvents call.
        Assert.True(Game.Until(() => Menu.screenLayer.Skip(1).All(l => l.childCount == 0) && Game.Shows(ScreenType.MAIN_MENU) && !Menu.IsButtonLock()));
    }

    /// <summary>A new user starts, closes the login sub-screen and is on the main menu as a guest.</summary>
    static void Guest()
    {
        // With no saves the start has no user to log in, so it stops on the LOGIN registration
        // screen.
        Game.ClearSaves();
        Game.Start();
        Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.LOGIN)));
        RegistrationManager.instance.HandleEvents(RegistrationButtonEvents.ClOSE_POPUP, RegistrationScreens.LOGIN);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.MAIN_MENU) && !Game.Shows(ScreenType.REGISTRATION) && !Menu.IsButtonLock()));
    }

    /// <summary>
    /// The scene name alone is not enough; the game-play manager instance must also exist before a
    /// test may treat the table as loaded.
    /// </summary>
    static bool InGame() => Manager.GetSceneName() == GameScenes.GamePlay && InGameManager.instance != null;

    // ---- A2 branches and A3: Login failures and the device takeover ----

    [Theory]
    [InlineData("blocked")]
    [InlineData("unverified")]
    [InlineData("wrongPassword")]
    public void LoginFailureTakesItsBranch(string kind)
    {
        // Each kind gets its own mobile from the length of its name: "blocked" (7) gives
        // 9300000107, "unverified" (10) gives 9300000110 and "wrongPassword" (13) gives
        // 9300000113.
        string mobile = "93000001" + kind.Length.ToString("00");
        Game.MakeAccount(mobile, Password, "Fail" + kind);
        // The server-side flags are set after the account exists and before the saved login runs,
        // so the login reply carries them.
        if (kind == "blocked") Game.Post("/_control/user", new { mobile, blocked = true });
        if (kind == "unverified") Game.Post("/_control/user", new { mobile, verified = false });
        // Only the wrong-password case replays a different password than the one the account was
        // made with.
        Game.StartSaved(mobile, kind == "wrongPassword" ? "wrong1" : Password);
        switch (kind)
        {
            case "blocked":
                Assert.True(Game.Until(() => Message.StartsWith("Your record is obstructed by administrator")));
                MessageScript.instance.OnClickOnYes();
                // Confirming the blocked message must open the game portal URL.
                Assert.Contains(GameConstants.GAME_PORTAL_URL, Application.openedURLs);
                break;
            case "unverified":
                Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.ENTER_OTP)));
                // An unverified login ends on the OTP entry screen, and this case returns before
                // the exception check.
                return;
            case "wrongPassword":
                Assert.True(Game.Until(() => Message == "Authorization failed Invalid mobile number or password please login again to continue"));
                Assert.True(Game.Shows(RegistrationScreens.LOGIN));
                // After the failure no user id is kept and the menu falls back to the guest name.
                Assert.Equal(0, GlobalGameManager.USER_ID);
                Assert.Equal("Guest", Menu.userName.text);
                break;
        }
        Assert.Empty(Application.exceptions);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DeviceTakeoverYesUpdatesDeviceAndLogsInNoLogsOut(bool yes)
    {
        string mobile = yes ? "9300000201" : "9300000202";
        // The account is registered from another device id, so this run's login finds a mismatch
        // and asks before taking the account over.
        Game.MakeAccount(mobile, Password, "Dev" + yes, deviceId: "otherphone");
        Game.Post("/_control/user", new { mobile, deviceId = "otherphone" });
        Game.StartSaved(mobile, Password);
        Assert.True(Game.Until(() => Message.StartsWith("This account is already used on a different device.")));
        if (yes)
        {
            MessageScript.instance.OnClickOnYes();
            Assert.True(Game.Until(() => Menu.userName.text == "Dev" + yes));
            JsonData update = Game.Requests("/updateDevice").Last()["body"];
            Assert.Equal(mobile, update["email"].ToString());
            Assert.Equal("aabbccdd", update["deviceId"].ToString());
            Assert.Equal("aabbccdd", Game.State()["users"].Cast<JsonData>().First(u => u["mobile"].ToString() == mobile)["deviceId"].ToString());
        }
        else
        {
            MessageScript.instance.OnClickOnNo();
            Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.LOGIN)));
            // The default of -1 tells a missing key from one reset to 0, so this proves the stored
            // user id was cleared rather than never written.
            Assert.Equal(0, PlayerPrefs.GetInt("UserId", -1));
            // Declining must send no device update for this account.
            Assert.DoesNotContain(Game.Requests("/updateDevice"), r => r["body"]["email"].ToString() == mobile);
        }
    }

    [Fact]
    public void SocialDeviceTakeoverSendsTheSocialId()
    {
        const string mobile = "9300000203";
        // A social account is registered directly with an empty password and a social id, then
        // verified with the OTP the server issued.
        Game.Post("/signUp", new { name = "DevSocial", userName = "DevSocial", mobile, password = "", registrationType = "Facebook", socialId = "fb-203", deviceId = "otherphone", referalCode = "" });
        Game.Post("/OtpVerify", new { mobile, otp = Game.Otp(mobile) });
        Game.StartSaved(mobile, "");
        Assert.True(Game.Until(() => Message.StartsWith("This account is already used on a different device.")));
        Manager.GetPlayerPersonalDetails().socialId = "fb-203";
        Manager.SetLoginType(LoginType.Facebook);
        MessageScript.instance.OnClickOnYes();
        Assert.True(Game.Until(() => Menu.userName.text == "DevSocial"));
        JsonData update = Game.Requests("/updateDevice").Last()["body"];
        Assert.Equal("fb-203", update["email"].ToString());
        Assert.Equal("Facebook", update["LoginType"].ToString());
    }

    // ---- A4 ----

    [Fact]
    public void PendingReferralIsCreditedThenLoginAgain()
    {
        Game.MakeAccount("9300000301", Password, "Refer");
        Game.Post("/_control/user", new { mobile = "9300000301", referredAmt = 150 });
        Game.StartSavedLogin("9300000301", Password, "Refer");
        // The coin text reaching 650 is taken as the sign that the 150 referral amount was
        // credited after login.
        Assert.True(Game.Until(() => Menu.coinText.text == "650"));
        // The credit request must name the logged-in user.
        Assert.Equal(GlobalGameManager.USER_ID.ToString(), Game.Requests("/updateReferToBalance").Last()["body"]["userId"].ToString());
    }

    [Fact]
    public void ReferralCreditThatFailsIsShownAndNotRepeated()
    {
        Game.MakeAccount("9300000302", Password, "Held");
        // With the referral on hold the server is expected to refuse the credit, and the game
        // shows the refusal text.
        Game.Post("/_control/user", new { mobile = "9300000302", referredAmt = 150, referralOnHold = true });
        Game.StartSaved("9300000302", Password);
        Assert.True(Game.Until(() => Message == "Referral amount is on hold"));
        // A predicate that never holds just lets the game run for a second, giving a repeated
        // credit request time to appear.
        Game.Until(() => false, 1);
        // Exactly one credit request for this user may be recorded.
        Assert.Single(Game.Requests("/updateReferToBalance", GlobalGameManager.USER_ID.ToString()));
    }

    // ---- A5: screens by layer, pop-ups ----

    [Fact]
    public void ScreensShareALayerAndPopUpsRunTheirCallbacks()
    {
        LogIn("9300000401", "Navi");
        Menu.ToggleScreen(ScreenType.SETTINGS, true);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.SETTINGS)));
        // Settings opens on layer 2.
        Assert.Equal(Menu.screenLayer[(int)UIScreenLayers.LAYER_2], Setting.instance.transform.parent);
        Menu.ToggleScreen(ScreenType.PAYMENT, true);
        // Opening payment must close settings, which sits on the same layer, while the main menu
        // stays up.
        Assert.True(Game.Until(() => Game.Shows(ScreenType.PAYMENT) && !Game.Shows(ScreenType.SETTINGS)));
        Assert.True(Game.Shows(ScreenType.MAIN_MENU));
        // Destroying payment by its screen type must leave layer 2 empty.
        Menu.DestroyOldScreens(ScreenType.PAYMENT);
        Assert.True(Game.Until(() => Menu.screenLayer[(int)UIScreenLayers.LAYER_2].childCount == 0));

        bool ok = false;
        // A message with one callback and an ok label is expected to use the single-button pop-up
        // with that label.
        Menu.ShowMessage("Saved", () => ok = true, "Fine");
        Assert.True(Game.Until(() => Message == "Saved"));
        Assert.Equal("Fine", MessageScript.instance.okButtonText.text);
        Assert.True(MessageScript.instance.singleButtonPopUp.activeSelf);
        MessageScript.instance.OnClickOnOk();
        // The ok callback runs synchronously inside OnClickOnOk, and the pop-up then leaves layer
        // 5.
        Assert.True(ok);
        Assert.True(Game.Until(() => Menu.screenLayer[(int)UIScreenLayers.LAYER_5].childCount == 0));
    }

    [Theory]
    [InlineData("yes", "yes")]
    [InlineData("no", "no")]
    [InlineData("close", "no")]
    [InlineData("closeSingle", "ok")]
    public void PopUpButtonRunsItsCallback(string button, string expected)
    {
        // A fresh start stops on the login screen, so the pop-up is shown over registration rather
        // than a logged-in menu.
        Game.ClearSaves();
        Game.Start();
        Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.LOGIN)));
        string ran = "";
        // Each callback appends its own tag to ran, so the string shows which callbacks ran and
        // how many times.
        if (button == "closeSingle") Menu.ShowMessage("One", () => ran += "ok");
        else Menu.ShowMessage("Two", () => ran += "yes", () => ran += "no", "Go", "Stay");
        Assert.True(Game.Until(() => Message.Length > 0));
        if (button != "closeSingle") Assert.Equal("Go Stay", MessageScript.instance.yesButtonText.text + " " + MessageScript.instance.noButtonText.text);
        // The instance is held before the click because closing the pop-up may clear
        // MessageScript.instance.
        MessageScript popUp = MessageScript.instance;
        // Worked cases: close on a two-button pop-up runs the no callback, and close on a
        // single-button pop-up runs the ok callback, as the inline data expects.
        if (button == "yes") popUp.OnClickOnYes();
        else if (button == "no") popUp.OnClickOnNo();
        else popUp.OnClickOnClosePopUp();
        Assert.Equal(expected, ran);
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.MESSAGE)));
    }

    // ---- A6: main-menu buttons ----

    [Theory]
    [InlineData(MainMenuButtonEvent.SETTINGS, ScreenType.SETTINGS)]
    [InlineData(MainMenuButtonEvent.HELP, ScreenType.HOW_TO_PLAY)]
    [InlineData(MainMenuButtonEvent.PRIVATE_TABLE, ScreenType.PRIVATE_ROOM)]
    [InlineData(MainMenuButtonEvent.ADD_CASH, ScreenType.PAYMENT)]
    [InlineData(MainMenuButtonEvent.ROOMS, ScreenType.ROOM_SELECTION)]
    [InlineData(MainMenuButtonEvent.CREATE_ROOM, ScreenType.ROOM_SELECTION)]
    [InlineData(MainMenuButtonEvent.SELECT_TABLE, ScreenType.TABLE_SELECTION)]
    [InlineData(MainMenuButtonEvent.CARD_BUTTON, ScreenType.CARD_SELECTION)]
    [InlineData(MainMenuButtonEvent.FORTUNE_WHEEL, ScreenType.FORTUNE_WHEEL)]
    [InlineData(MainMenuButtonEvent.IDENTITY, ScreenType.IDENTITY_SCREEN)]
    [InlineData(MainMenuButtonEvent.AMBIENCE, ScreenType.AMBIENCE)]
    [InlineData(MainMenuButtonEvent.COUPON, ScreenType.COUPON_SCREEN)]
    [InlineData(MainMenuButtonEvent.LEADERBOARD, ScreenType.LEADERBOARD)]
    [InlineData(MainMenuButtonEvent.TOURNAMENT, ScreenType.TOURNAMENT)]
    [InlineData(MainMenuButtonEvent.PLAYER_PROFILE, ScreenType.PLAYER_PROFILE)]
    [InlineData(MainMenuButtonEvent.Withdrawl, ScreenType.PLAYER_PROFILE)]
    [InlineData(MainMenuButtonEvent.Transaction, ScreenType.PLAYER_PROFILE)]
    [InlineData(MainMenuButtonEvent.SUPPORT_BUTTON, ScreenType.PLAYER_PROFILE)]
    public void MenuButtonOpensItsScreen(MainMenuButtonEvent button, ScreenType screen)
    {
        // Every case reuses one account's menu, which MenuOf clears between cases.
        MenuOf("9300000501", "Menu");
        if (button == MainMenuButtonEvent.SUPPORT_BUTTON)
        {
            MenuButtonOpensItsScreen(MainMenuButtonEvent.Withdrawl, screen); // the page chosen last is Withdrawl's
            Assert.True(Game.Until(() => !Menu.IsButtonLock()));
        }
        Menu.HandleUiEvents(button);
        Assert.True(Game.Until(() => Game.Shows(screen)));
        if (button == MainMenuButtonEvent.Withdrawl) Assert.Equal(profile_screens_enums.withdraw, Menu.profile_screen_type);
        if (button == MainMenuButtonEvent.Transaction) Assert.Equal(profile_screens_enums.transaction, Menu.profile_screen_type);
        // The support button is expected to show the profile sub-screen at index 9.
        if (button == MainMenuButtonEvent.SUPPORT_BUTTON) Assert.True(Game.Until(() => PlayerProfileManager.instance?.subScreens[9].activeSelf == true));
        if (screen == ScreenType.PLAYER_PROFILE)
        {
            // Going HOME from the profile must close it and bring the main menu back.
            Assert.True(Game.Until(() => !Menu.IsButtonLock()));
            Menu.HandleUiEvents(MainMenuButtonEvent.HOME);
            Assert.True(Game.Until(() => Game.Shows(ScreenType.MAIN_MENU) && !Game.Shows(ScreenType.PLAYER_PROFILE)));
        }
    }

    [Theory]
    [InlineData(MainMenuButtonEvent.GAME, "Coming Soon")]
    [InlineData(MainMenuButtonEvent.TURNAMENT, "Coming Soon")]
    [InlineData(MainMenuButtonEvent.QUIT_GAME, "Do you really want to exit?")]
    [InlineData(MainMenuButtonEvent.UPDATE_APP, "")]
    [InlineData(MainMenuButtonEvent.PLAY_NOW, "")]
    [InlineData(MainMenuButtonEvent.JOIN_ROOM, "")]
    public void MenuButtonShowsItsMessageOrLoadsTheTable(MainMenuButtonEvent button, string message)
    {
        MenuOf("9300000502", "Menu2");
        Menu.HandleUiEvents(button);
        // An empty expected message marks the buttons that open a URL or load a table instead of
        // showing a pop-up.
        if (message.Length > 0)
        {
            Assert.True(Game.Until(() => Message == message));
            if (button == MainMenuButtonEvent.QUIT_GAME)
            {
                MessageScript.instance.OnClickOnYes();
                // Quitting sets the flag that makes the next MenuOf start the game again.
                Assert.True(Frame.quitRequested);
            }
        }
        else if (button == MainMenuButtonEvent.UPDATE_APP)
            Assert.Equal(new[] { GameConstants.GAME_PORTAL_URL }, Application.openedURLs);
        else
        {
            Assert.True(Game.Until(InGame));
            // Joining a room plays with friends as the joiner; play-now plays online.
            Assert.Equal(button == MainMenuButtonEvent.JOIN_ROOM ? GameMode.PLAY_WITH_FRIENDS : GameMode.ONLINE, Manager.GetGameMode());
            if (button == MainMenuButtonEvent.JOIN_ROOM) Assert.True(GlobalGameManager.IsRoomJoiner);
        }
    }

    [Theory]
    [InlineData("PLAYER_PROFILE", true)]
    [InlineData("Withdrawl", false)]
    [InlineData("Transaction", true)]
    [InlineData("SUPPORT_BUTTON", false)]
    [InlineData("ADD_CASH", true)]
    [InlineData("StartGame", false)]
    public void GuestIsAskedToLogInFirst(string entry, bool login)
    {
        Guest();
        // StartGame is called directly with a zero fee, so only the guest check can stop it.
        if (entry == "StartGame") Menu.StartGame(new RoomData { requireAmountForEntry = "0", gameMode = GameMode.ONLINE });
        else Menu.HandleUiEvents((MainMenuButtonEvent)Enum.Parse(typeof(MainMenuButtonEvent), entry));
        Assert.True(Game.Until(() => Message == "Please login to continue"));
        Assert.Equal("Login Register", MessageScript.instance.yesButtonText.text + " " + MessageScript.instance.noButtonText.text);
        if (login) MessageScript.instance.OnClickOnYes();
        else MessageScript.instance.OnClickOnNo();
        Assert.True(Game.Until(() => Game.Shows(login ? RegistrationScreens.LOGIN : RegistrationScreens.REGISTER)));
        // Neither answer may open the profile, payment or a table.
        Assert.False(Game.Shows(ScreenType.PLAYER_PROFILE) || Game.Shows(ScreenType.PAYMENT) || InGame());
    }

    // ---- A7, A8 ----

    [Fact]
    public void StartGameLoadsTheTableWithTheRoom()
    {
        LogIn("9300000601", "Player");
        RoomData room = new RoomData { roomId = "R1", requireAmountForEntry = "100", gameMode = GameMode.ONLINE, gameType = GameType.POOL };
        Menu.StartGame(room);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.LOADING)));
        Assert.True(Game.Until(InGame));
        // The table must receive the very RoomData object passed to StartGame, and the menu
        // instance is gone once the game-play scene has replaced it.
        Assert.Same(room, Manager.GetRoomDetails());
        Assert.Equal(GameMode.ONLINE, Manager.GetGameMode());
        Assert.True(Game.Until(() => Menu == null));
        Assert.Empty(Application.exceptions);
    }

    [Theory]
    [InlineData("1000", true, "You don't have enough coins to get into the room, so please buy some coins to start. You want to buy some coins?")]
    [InlineData("100", false, "Internet connection not available, please check your internet connection and try again.")]
    public void StartGameRefusesWithoutCoinsOrInternet(string fee, bool online, string message)
    {
        LogIn("9300000602", "Poor");
        // Switching reachability off makes StartGame refuse for lack of internet even though the
        // 100 fee is affordable.
        if (!online) Application.internetReachability = NetworkReachability.NotReachable;
        Menu.StartGame(new RoomData { requireAmountForEntry = fee, gameMode = GameMode.ONLINE });
        Assert.True(Game.Until(() => Message == message));
        // Only the not-enough-coins message offers a route to the payment screen.
        if (fee == "1000")
        {
            MessageScript.instance.OnClickOnYes();
            Assert.True(Game.Until(() => Game.Shows(ScreenType.PAYMENT)));
        }
        // The game runs another 1.5 seconds to show that no table load starts late.
        Game.Until(() => false, 1.5);
        Assert.False(InGame());
    }

    [Fact]
    public void CurrentGameResumesThePreviousMatch()
    {
        LogIn("9300000701", "Resume");
        RoomData previous = new RoomData { roomId = "R7", requireAmountForEntry = "50", gameMode = GameMode.PLAY_WITH_FRIENDS, isRoomJoiner = true };
        // The previous match is saved as JSON under the key that OnClickOnCurrentGame reads back.
        PlayerPrefs.SetString("PreviousMatchDetails", JsonUtility.ToJson(previous));
        Menu.OnClickOnCurrentGame();
        Assert.True(Game.Until(InGame));
        Assert.Equal("R7", Manager.GetRoomDetails().roomId);
        Assert.Equal(GameMode.PLAY_WITH_FRIENDS, Manager.GetGameMode());
        Assert.True(GlobalGameManager.IsRoomJoiner);
        // Resuming keeps the saved room id, mode and joiner flag, and the previous table counts as
        // available.
        Assert.True(Manager.IsPreviousTableAvailable());
    }

    // ---- A9, A10, A11 ----

    [Fact]
    public void LogOutAfterConfirmClearsTheAccount()
    {
        LogIn("9300000801", "Leaver");
        // The private total-money Text is read by reflection so its reset can be checked on the
        // same object after logout.
        Text totalMoney = (Text)typeof(MainMenuController).GetField("mTotalMoney", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Menu);
        Assert.Equal("500", totalMoney.text);
        Menu.OnClickOnLogOut();
        Assert.True(Game.Until(() => Message == "Are you sure you want to logout?"));
        MessageScript.instance.OnClickOnYes();
        Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.LOGIN)));
        // Logout must write the user id as 0 rather than delete it, reset every menu field and
        // keep the personal details only with OTP verification cleared.
        Assert.Equal(0, PlayerPrefs.GetInt("UserId", -1));
        Assert.Equal(0, GlobalGameManager.USER_ID);
        Assert.Equal("Guest", Menu.userName.text);
        Assert.Equal("0", Menu.coinText.text);
        Assert.Equal("------", Menu.ReferralCodeText.text);
        Assert.Equal("0", totalMoney.text);
        Assert.False(JsonUtility.FromJson<PlayerPersonalDetails>(PlayerPrefs.GetString("PersonalDetails")).IsOtpVerified);
    }

    /// <summary>
    /// The first path is expected to load as a downloaded picture, and the missing one must fall
    /// back to the default profile sprite.
    /// </summary>
    [Theory]
    [InlineData("/_control/state", true)]
    [InlineData("/no-such-picture.png", false)]
    public void ProfilePictureIsDownloadedOrDefault(string path, bool found)
    {
        LogIn("9300000901", "Photo");
        GlobalGameManager.playerProfileImage = null;
        Manager.GetPlayerPersonalDetails().userProfileImageUrl = Game.Api + path;
        Menu.DownloadProfilePhoto();
        Assert.True(Game.Until(() => GlobalGameManager.playerProfileImage != null));
        // Whatever texture results must also be set on the menu's profile image.
        Assert.Same(GlobalGameManager.playerProfileImage, Menu.userProfileImage.texture);
        if (found) Assert.Equal("userProfile", GlobalGameManager.playerProfileImage.name);
        else Assert.Same(Manager.defaultUserProfileSprite.texture, GlobalGameManager.playerProfileImage);
    }

    [Fact]
    public void CloseOtherSessionsForcesLeaveOnThatPort()
    {
        const string port = "3006", tables = "12,15";
        LogIn("9300001001", "Sessions");
        // The token request count is taken before closing the sessions so a fresh token request
        // afterwards can be told apart.
        int logins = Game.Requests("/getApiToken").Length;
        Menu.CloseOtherSessions(port, tables);
        // The force-leave request must go to the given port, carry each table id in order ("12,15"
        // joins back to the same string) and name the current user.
        Assert.True(Game.Until(() => Game.Requests("/forceLeftPlayer").Any(r => r["port"].ToString() == port)));
        JsonData body = Game.Requests("/forceLeftPlayer").Last()["body"];
        Assert.Equal(tables, string.Join(",", body["tableIds"].Cast<JsonData>().Select(t => t.ToString())));
        Assert.Equal(GlobalGameManager.USER_ID.ToString(), body["userId"].ToString());
        // A token request after the force-leave is expected once the other sessions are closed.
        Assert.True(Game.Until(() => Game.Requests("/getApiToken").Length > logins));
    }

    // ---- A12, A13: settings and sounds ----

    [Fact]
    public void SettingsScreenOpensTableSelectionAndPolicyPages()
    {
        LogIn("9300001101", "Settle");
        Menu.HandleUiEvents(MainMenuButtonEvent.SETTINGS);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.SETTINGS) && Setting.instance != null && !Menu.IsButtonLock()));
        // The three policy pages must open in call order; the check compares the last path segment
        // of each opened URL with ".html" removed.
        Setting.instance.TermAndCondition();
        Setting.instance.PrivatePolicy();
        Setting.instance.RefundPolicy();
        Assert.Equal(new[] { "terms-and-conditions", "privacy-policy", "refund-policy" }, Application.openedURLs.Select(u => u.Substring(u.LastIndexOf('/') + 1).Replace(".html", "")));
        Setting.instance.OnClickOnTable();
        // Choosing the table from Setting must open table selection and leave layer 2 empty, which
        // closes settings.
        Assert.True(Game.Until(() => Game.Shows(ScreenType.TABLE_SELECTION) && Menu.screenLayer[(int)UIScreenLayers.LAYER_2].childCount == 0));
        Assert.True(Game.Until(() => !Menu.IsButtonLock()));
        // The same route is then taken through the SettingsScript panel that the settings screen
        // also provides.
        Menu.HandleUiEvents(MainMenuButtonEvent.SETTINGS);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.SETTINGS) && SettingsScript.instance != null && !Menu.IsButtonLock()));
        SettingsScript.instance.OnClickOnTable();
        Assert.True(Game.Until(() => Game.Shows(ScreenType.TABLE_SELECTION) && !Game.Shows(ScreenType.SETTINGS)));
    }

    [Theory]
    [InlineData("Panel/{0}/Music/ToggleButton", SettingsType.MUSIC)]
    [InlineData("Panel/{0}/Music/ToggleButton", SettingsType.VIBRATION)]
    [InlineData("Black_BG/{0}/ToggleButton", SettingsType.SOUND)]
    [InlineData("Black_BG/{0}/ToggleButton", SettingsType.MUSIC)]
    public void SettingIsSavedReadBackAndGatesItsSound(string buttonPath, SettingsType setting)
    {
        LogIn("9300001201", "Sound");
        Assert.True(Game.Until(() => SoundManager.instance.bgSound.isPlaying));
        Menu.HandleUiEvents(MainMenuButtonEvent.SETTINGS);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.SETTINGS) && Setting.instance != null));
        // The short wait lets the settings panels finish setting up before a button is found by
        // path.
        Game.Until(() => false, 0.1);
        MonoBehaviour panel = buttonPath.StartsWith("Panel") ? (MonoBehaviour)Setting.instance : SettingsScript.instance;
        // The setting's enum name fills the path: MUSIC on the Setting panel gives
        // "Panel/MUSIC/Music/ToggleButton", and SOUND on SettingsScript gives
        // "Black_BG/SOUND/ToggleButton".
        Button button = panel.transform.Find(string.Format(buttonPath, setting)).GetComponent<Button>();
        button.onClick.Invoke();
        Sprite off = panel is Setting s ? s.offSprite : ((SettingsScript)panel).offSprite;
        Assert.Same(off, button.GetComponent<Image>().sprite);
        // Background music stops only when MUSIC itself was turned off.
        Assert.Equal(setting != SettingsType.MUSIC, SoundManager.instance.bgSound.isPlaying);

        // Quitting and starting again makes the game read the settings back from saved data
        // instead of memory.
        Application.Quit();
        Game.Start();
        Assert.True(Game.Until(() => Menu != null && Menu.userName.text == "Sound"));
        Game.Until(() => false, 0.3);
        bool[] saved = Manager.GetSettingsData().settings;
        // Saved flags follow enum order and are all true except the one toggled off.
        Assert.Equal(Enum.GetValues(typeof(SettingsType)).Cast<SettingsType>().Select(t => t != setting), saved);
        Assert.Equal(setting != SettingsType.MUSIC, SoundManager.instance.bgSound.isPlaying);
        int vibrations = Handheld.vibrations;
        SoundManager.instance.Vibrate();
        // The vibration counter and the count of click-sound clones show whether each feature is
        // still enabled.
        Assert.Equal(setting != SettingsType.VIBRATION, Handheld.vibrations > vibrations);
        int clicks = ClickSounds();
        SoundManager.instance.PlayClickSound();
        Assert.Equal(setting != SettingsType.SOUND, ClickSounds() > clicks);
    }

    /// <summary>
    /// Each played click sound is a clone of its prefab, so counting clones counts plays still
    /// alive.
    /// </summary>
    static int ClickSounds() => Scene.AllObjects().Count(o => o.name == "clickSoundPrefab(Clone)");

    [Fact]
    public void CKeyLeavesTheSavedLoginAlone()
    {
        LogIn("9300001601", "Keys");
        Input.pressed.Add(KeyCode.C);
        // The finally block releases C even if the wait throws; otherwise later tests would run
        // with the key still held.
        try { Game.Until(() => false, 0.3); }
        finally { Input.pressed.Remove(KeyCode.C); }
        // Holding C must leave the saved personal details, including this mobile, in place.
        Assert.Contains("9300001601", PlayerPrefs.GetString(PrefsKey.PersonalDetails.ToString()));
    }

    [Fact]
    public void SoundsPlayAsShortLivedInstances()
    {
        LogIn("9300001301", "Noise");
        Game.Until(() => false, 0.3);
        SoundManager.instance.PlayClickSound();
        SoundManager.instance.PlayCardMoveSound();
        SoundManager.instance.ToggleWinningSound(true);
        SoundManager.instance.ToggleTimerSound(true);
        // Turning the timer sound on twice must still leave a single timer-sound instance.
        SoundManager.instance.ToggleTimerSound(true);
        Assert.Single(Scene.AllObjects(), o => o.name == "timerSoundPrefab(Clone)");
        string[] names = { "clickSoundPrefab(Clone)", "cardMoveSoundPrefab(Clone)", "winningSoundPrefab(Clone)", "timerSoundPrefab(Clone)" };
        Assert.All(names, n => Assert.Contains(Scene.AllObjects(), o => o.name == n));
        SoundManager.instance.ToggleWinningSound(false);
        // Turning the winning sound off removes its instance, and within three seconds every other
        // sound clone is gone too.
        Assert.True(Game.Until(() => !Scene.AllObjects().Any(o => o.name == "winningSoundPrefab(Clone)")));
        Assert.True(Game.Until(() => !Scene.AllObjects().Any(o => names.Contains(o.name)), 3));
        int vibrations = Handheld.vibrations;
        SoundManager.instance.Vibrate();
        // One Vibrate call must add exactly one vibration.
        Assert.Equal(vibrations + 1, Handheld.vibrations);
    }

    // ---- A14, A15 ----

    [Fact]
    public void TableTimerCountsDownPausesAndCallsTimeOver()
    {
        LogIn("9300001401", "Timer");
        // Loading the game-play scene directly brings up the Timer instance without a room.
        Manager.LoadScene(GameScenes.GamePlay);
        Assert.NotNull(Timer.instance);
        Text text = new GameObject("TimerText").AddComponent<Text>();
        Image bar = new GameObject("TimerBar").AddComponent<Image>();
        bool over = false;
        Timer.instance.ToggleTimer(true, 3, text, bar, () => over = true);
        // A 3-second timer shows "2" within two seconds.
        Assert.True(Game.Until(() => text.text == "2", 2));
        Timer.instance.PauseTimer();
        // While paused, 1.3 seconds pass without a tick, and IsTimeAvailable reports false.
        Game.Until(() => false, 1.3);
        Assert.Equal("2", text.text);
        Assert.True(Timer.instance.IsTimeAvailable() == false);
        Timer.instance.ResumeTimer();
        // After resuming, the time-over callback runs, leaving the text at "0" and the bar empty.
        Assert.True(Game.Until(() => over, 3));
        Assert.Equal("0", text.text);
        Assert.Equal(0f, bar.fillAmount);
        // ShowTimer with 12 is expected to show "9" and fill the bar to 9/45, which is 0.2.
        Timer.instance.ShowTimer(12);
        Assert.Equal("9", text.text);
        Assert.Equal(9 / 45f, bar.fillAmount);
        bool stopped = false;
        // The callback stops the timer from inside itself, and afterwards no timer-sound clone may
        // remain.
        Timer.instance.ToggleTimer(true, 1, text, bar, () => { Timer.instance.ToggleTimer(false); stopped = true; });
        Assert.True(Game.Until(() => stopped, 3));
        Assert.DoesNotContain(Scene.AllObjects(), o => o.name == "timerSoundPrefab(Clone)");
    }

    [Fact]
    public void ProgressIsSentAndTheReplyFillsTheLevelBar()
    {
        LogIn("9300001501", "Level");
        string userId = GlobalGameManager.USER_ID.ToString();
        // The second argument sends the progress to the server, which must store it under this
        // user's id.
        Manager.SetPlayerProgressData(new PlayerProgressData { winMatches = new[] { 12, 3, 0 }, totalMatches = new[] { 20, 5, 1 } }, true);
        Assert.True(Game.Until(() => Game.State()["progress"].Keys.Contains(userId)));
        // Local progress is reset to empty arrays so only the server reply can refill it.
        Manager.SetPlayerProgressData(PlayerPrefsData.GetPlayerProgressData("{\"totalMatches\":[],\"winMatches\":[]}"), false);
        // The reply is routed to the menu's response handler, which is expected to fill the level
        // bar.
        WebServices.instance.SendRequest(RequestType.GetPlayerProgressData, "{\"userId\":\"" + userId + "\"}", true, false, Menu.OnServerResponseFound);
        Text level = Menu.levelBar.transform.Find("Text").GetComponent<Text>();
        // The reply is expected to give level 2 with the bar half full and the same total-match
        // counts that were sent.
        Assert.True(Game.Until(() => level.text == "Level : 2"));
        Assert.Equal(0.5f, Menu.levelBar.transform.Find("Bar").GetComponent<Image>().fillAmount);
        Assert.Equal(new[] { 20, 5, 1 }, Manager.GetPlayerPrgressData().totalMatches);
    }
}
