/*
 * Drives the account flows end to end through the game's singletons. Each test sets up the server
 * side through Game (MakeAccount, /signUp and the /_control endpoints), starts the game with
 * cleared or saved logins, types into input fields found by child name and calls the same handlers
 * the buttons would. Results are read from three places: the text of the open MessageScript
 * pop-up, the screens shown, and the server's users and request log as Game.State and
 * Game.Requests return them. Screens, pop-ups and requests settle over later frames, so almost
 * every check polls through Game.Until. A pop-up is dismissed through Press before the next step,
 * which waits for it to be replaced or gone. The xUnit collection "game" keeps these tests from
 * running in parallel with others in it, since they share PlayerPrefs, singletons and
 * GameConstants.GAME_URLS.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>B1-B10: registration, OTP, login, forgot/change password, change e-mail, social login and the profile screens.</summary>
[Collection("game")]
public class AccountTests
{
    static RegistrationManager Reg => RegistrationManager.instance;
    static PlayerProfileManager Profile => PlayerProfileManager.instance;

    /// <summary>
    /// Null while no pop-up is open, so Says can keep polling until one appears.
    /// </summary>
    static string Message() => MessageScript.instance != null ? MessageScript.instance.descText.text : null;
    /// <summary>
    /// Exact match against the pop-up text, so messages must agree character for character; "pan
    /// number" and "pan  number" with two spaces are different rules below.
    /// </summary>
    static bool Says(string text) => Game.Until(() => Message() == text);

    /// <summary>The open registration sub-screen of that kind.</summary>
    static GameObject Sub(RegistrationScreens screen) => MainMenuController.instance == null ? null :
        MainMenuController.instance.screenLayer.SelectMany(layer => layer.GetComponentsInChildren<ScreenScript>())
            .FirstOrDefault(s => !s.IsHiding() && s.GetScreenType().Equals(screen))?.gameObject;

    /// <summary>Types "Child=text|Child=text" into the input fields of a sub-screen.</summary>
    static void Fill(GameObject screen, string fields)
    {
        // RemoveEmptyEntries lets a stray '|' pass. Each pair splits on '=', so a value holding
        // '=' would be cut at it, and "Password=" gives kv[1] == "", which empties the field.
        // Fields not named keep their text.
        foreach (string pair in fields.Split('|', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=');
            // The key is a child name under the sub-screen, such as "Mobile_No" on REGISTER or
            // "OTP" on ENTER_OTP.
            screen.transform.Find(kv[0]).GetComponent<InputField>().text = kv[1];
        }
    }

    static GameObject Open(RegistrationScreens screen)
    {
        // Fails the test if the sub-screen never opens; after the wait succeeds, the second Sub
        // call finds the same open screen.
        Assert.True(Game.Until(() => Sub(screen) != null));
        return Sub(screen);
    }

    /// <summary>
    /// First throws when no stored user has that mobile, so every use also asserts that the server
    /// holds the account.
    /// </summary>
    static JsonData User(string mobile) =>
        Game.State()["users"].Cast<JsonData>().First(u => u["mobile"].ToString() == mobile);

    /// <summary>A fresh install: splash, then the LOGIN sub-screen.</summary>
    static void NewUser()
    {
        // Saves are cleared before Start so the game takes the fresh-install path that ends on
        // LOGIN, which Open then asserts.
        Game.ClearSaves();
        Game.Start();
        Open(RegistrationScreens.LOGIN);
    }

    static void LogIn(string mobile, string password)
    {
        // The login form's EmailId field takes the mobile number; RegistrationRules shows it being
        // validated as a mobile.
        Fill(Open(RegistrationScreens.LOGIN), "EmailId=" + mobile + "|Password=" + password);
        Reg.HandleEvents(RegistrationButtonEvents.LOGIN, RegistrationScreens.LOGIN);
    }

    /// <summary>
    /// Besides the main menu being shown and the registration layer being gone, the name label must
    /// match, which ties the menu to the account just logged in.
    /// </summary>
    static bool AtMainMenu(string name) => Game.Until(() => Game.Shows(ScreenType.MAIN_MENU) && !Game.Shows(ScreenType.REGISTRATION)
        && MainMenuController.instance.userName.text == name);

    /// <summary>An account that registered but never verified its OTP logs in: ENTER_OTP opens.</summary>
    static void LogInUnverified(string mobile, string password)
    {
        NewUser();
        // Signs up straight on the server, so the account exists but its OTP was never verified.
        // "aabbccdd" is this game's device id, as B3_LoginFailures shows when a login moves the
        // account's deviceId to it.
        Game.Post("/signUp", new { name = "Nisha", mobile, password, registrationType = "phone", deviceId = "aabbccdd", referalCode = "" });
        LogIn(mobile, password);
        // Logging in to an unverified account gives this pop-up and opens ENTER_OTP.
        Assert.True(Says("OTP is sent on " + mobile + " please verify your mobile number."));
        Open(RegistrationScreens.ENTER_OTP);
        // A condition that never holds turns Until into a plain 0.3-second pause before Ok
        // dismisses the pop-up.
        Game.Until(() => false, 0.3);
        Ok();
    }

    /// <summary>Presses a button of the open pop-up once its show animation is over, and waits until it is gone.</summary>
    static void Press(Action<MessageScript> button)
    {
        // The pop-up is captured before the press, because MessageScript.instance changes when it
        // closes and the last check compares against this reference.
        MessageScript message = MessageScript.instance;
        Game.Until(() => false, 0.6);
        button(message);
        // The cast to object makes this a reference comparison that skips any == the engine type
        // declares. The wait ends once instance is null or a newer pop-up.
        Assert.True(Game.Until(() => (object)MessageScript.instance != message));
    }

    /// <summary>
    /// For two-choice pop-ups the tests pass OnClickOnYes or OnClickOnNo to Press instead.
    /// </summary>
    static void Ok() => Press(m => m.OnClickOnOk());

    /// <summary>A saved verified account started on the main menu, then its profile opened by the menu button.</summary>
    static void OpenProfile(string mobile, string name)
    {
        // The account and the saved login both use secret1, which B6 types as the old password.
        Game.MakeAccount(mobile, "secret1", name);
        Game.StartSavedLogin(mobile, "secret1", name);
        MainMenuController.instance.HandleUiEvents(MainMenuButtonEvent.PLAYER_PROFILE);
        // Profile is null until the profile screen is up, so both its existence and its filled
        // name are polled.
        Assert.True(Game.Until(() => Profile != null && Profile.userNameText.text == name));
        // Sub-screen 3 is the bank details form that B9 fills; the test goes on only once its
        // Submit label has text.
        Assert.True(Game.Until(() => Profile.subScreens[3].transform.Find("Submit/Text").GetComponent<Text>().text != ""));
    }

    [Fact]
    public void B1_RegisterSendsSignUpOpensOtpAndLogsIn()
    {
        NewUser();
        // REGISTER fired from LOGIN only moves to the REGISTER sub-screen; the same event fired
        // from REGISTER below submits the form.
        Reg.HandleEvents(RegistrationButtonEvents.REGISTER, RegistrationScreens.LOGIN);
        Fill(Open(RegistrationScreens.REGISTER), "UserName=Meera|Password=secret9|Mobile_No=9100000001");
        Reg.HandleEvents(RegistrationButtonEvents.REGISTER, RegistrationScreens.REGISTER);
        Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.ENTER_OTP)));
        JsonData user = User("9100000001");
        // The server's user id is saved as an int under PrefsKey.UserId; both sides are compared
        // as strings.
        Assert.Equal(user["userId"].ToString(), PlayerPrefs.GetInt(PrefsKey.UserId.ToString()).ToString());
        // After a one-second wait the OTP field is still empty and no /OtpVerify for this mobile
        // has gone out: nothing verifies without a typed code.
        Game.Until(() => false, 1);
        Assert.Equal("", Sub(RegistrationScreens.ENTER_OTP).transform.Find("OTP").GetComponent<InputField>().text);
        Assert.DoesNotContain(Game.Requests("/OtpVerify"), r => r["body"]["mobile"].ToString() == "9100000001");
        // Game.Otp gives the code the server holds for this mobile, typed in as a user would.
        Fill(Sub(RegistrationScreens.ENTER_OTP), "OTP=" + Game.Otp("9100000001"));
        Reg.HandleEvents(RegistrationButtonEvents.VERIFY_OTP, RegistrationScreens.ENTER_OTP);
        Assert.True(AtMainMenu("Meera"));
        // The user is read again, so the flag reflects the server after verification.
        Assert.True((bool)User("9100000001")["verified"]);
    }

    [Fact]
    public void B2_UnverifiedLoginOpensOtpAndTypedOtpVerifies()
    {
        LogInUnverified("9100000002", "secret2");
        string otp = Game.Otp("9100000002");
        Fill(Sub(RegistrationScreens.ENTER_OTP), "OTP=" + otp);
        Reg.HandleEvents(RegistrationButtonEvents.VERIFY_OTP, RegistrationScreens.ENTER_OTP);
        Assert.True(AtMainMenu("Nisha"));
        // Verification is recorded in the game's local personal details as well as on the server.
        Assert.True(GlobalGameManager.instance.GetPlayerPersonalDetails().IsOtpVerified);
        // The last /OtpVerify body carries exactly the typed code.
        Assert.Equal(otp, Game.Requests("/OtpVerify").Last()["body"]["otp"].ToString());
    }

    [Fact]
    public void B3_LoginWithMobileAndPasswordShowsMainMenu()
    {
        // The account is made before NewUser and survives it, because NewUser clears only the
        // game's saves and restarts the game.
        Game.MakeAccount("9100000003", "secret3", "Kiran");
        NewUser();
        LogIn("9100000003", "secret3");
        Assert.True(AtMainMenu("Kiran"));
        // 500 is the coin balance shown for an account made by MakeAccount with no wallet set.
        Assert.Equal("500", MainMenuController.instance.coinText.text);
        Assert.Equal(User("9100000003")["userId"].ToString(), PlayerPrefs.GetInt(PrefsKey.UserId.ToString()).ToString());
    }

    [Theory]
    [InlineData("wrong", "9100000101", "Invalid mobile number or password")]
    [InlineData("blocked", "9100000103", "User is blocked by admin Please contact us to unblock your account")]
    [InlineData("device", "9100000104", "This account is already used on a different device. Do you want to close another session of your device and start with this app?")]
    public void B3_LoginFailures(string kind, string mobile, string message)
    {
        // The fourth argument is the account's device id: "otherdevice" makes this login come from
        // a second device, while the other cases use this game's "aabbccdd".
        Game.MakeAccount(mobile, "secret4", "Dev" + kind, kind == "device" ? "otherdevice" : "aabbccdd");
        // Blocking is set through the control endpoint after the account exists.
        if (kind == "blocked") Game.Post("/_control/user", new { mobile, blocked = true });
        NewUser();
        // Only "wrong" types a wrong password (secret5 against secret4).
        LogIn(mobile, kind == "wrong" ? "secret5" : "secret4");
        Assert.True(Says(message));
        // On each failure the game stays on LOGIN.
        Assert.True(Game.Shows(RegistrationScreens.LOGIN));
        // Only the device case goes on: Yes closes the other session, logs in and moves the stored
        // deviceId to this game's id.
        if (kind != "device") return;
        Press(m => m.OnClickOnYes());
        Assert.True(AtMainMenu("Dev" + kind));
        Assert.Equal("aabbccdd", User(mobile)["deviceId"].ToString());
    }

    [Fact]
    public void B4_ResendOtpSendsTheMobile()
    {
        LogInUnverified("9100000004", "secret6");
        // The earlier /resendOtp count is taken first so the wait below needs exactly one new
        // request, not any earlier one.
        int sent = Game.Requests("/resendOtp").Length;
        Reg.HandleEvents(RegistrationButtonEvents.RE_SEND_OTP, RegistrationScreens.ENTER_OTP);
        Assert.True(Game.Until(() => Game.Requests("/resendOtp").Length == sent + 1));
        Assert.Equal("9100000004", Game.Requests("/resendOtp").Last()["body"]["mobile"].ToString());
        Assert.True(Says("OTP is sent on 9100000004 please verify your mobile number."));
    }

    [Fact]
    public void B5_ForgotPasswordSetsANewPassword()
    {
        Game.MakeAccount("9100000005", "secret7", "Farah");
        NewUser();
        Reg.HandleEvents(RegistrationButtonEvents.FORGOT_PASSWORD, RegistrationScreens.LOGIN);
        Fill(Open(RegistrationScreens.FORGOT_PASSWORD), "EmailId=9100000005");
        Reg.HandleEvents(RegistrationButtonEvents.SUBMIT, RegistrationScreens.FORGOT_PASSWORD);
        // The forgot-password flow runs on this controller's own panels, so the test uses its
        // fields and methods directly rather than registration events.
        forgot_password_controller forgot = forgot_password_controller.instance;
        // A known mobile shows the OTP panel and hides the first mobile-entry panel.
        Assert.True(Game.Until(() => forgot.enter_otp_screen.activeSelf));
        Assert.False(forgot.forgot_password_object_enter_mobile[0].activeSelf);
        forgot.Otp_input.text = Game.Otp("9100000005");
        forgot.varify_otp();
        Assert.True(Game.Until(() => forgot.change_password_screen.activeSelf));
        // A chained assignment, so both fields get newpass1 and match.
        forgot.new_password.text = forgot.confirm_password.text = "newpass1";
        forgot.change_password_click();
        Assert.True(Says("Password changed successfully"));
        Ok();
        // OK on the success pop-up leads back to LOGIN, and the server's record holds the new
        // password.
        Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.LOGIN)));
        Assert.Equal("newpass1", User("9100000005")["password"].ToString());
    }

    [Theory]
    [InlineData("otp", "", "", "Please enter OTP")]
    [InlineData("password", "", "", "Please enter Password")]
    [InlineData("password", "abc", "abc", "Password must contains at least 6 characters.")]
    [InlineData("password", "secret1", "secret2", "Password not match")]
    public void B5_ForgotPasswordPanelRules(string step, string password, string confirm, string message)
    {
        // No mobile is submitted and no OTP is typed, so varify_otp fails on the empty code. The
        // password cases set the fields directly, and the checks run empty first, then length
        // under 6, then mismatch: "abc" stops at length before the match is compared.
        NewUser();
        Reg.HandleEvents(RegistrationButtonEvents.FORGOT_PASSWORD, RegistrationScreens.LOGIN);
        Open(RegistrationScreens.FORGOT_PASSWORD);
        forgot_password_controller forgot = forgot_password_controller.instance;
        forgot.new_password.text = password;
        forgot.confirm_password.text = confirm;
        if (step == "otp") forgot.varify_otp(); else forgot.change_password_click();
        Assert.True(Says(message));
    }

    [Fact]
    public void B6_ChangePasswordFromTheProfile()
    {
        OpenProfile("9100000006", "Gopal");
        // Opens the registration CHANGE_PASSWORD sub-screen from the profile.
        Profile.OnClickOnChangePassword();
        Fill(Open(RegistrationScreens.CHANGE_PASSWORD), "OldPassword=secret1|NewPassword=secret8|ConfirmPassword=secret8");
        Reg.HandleEvents(RegistrationButtonEvents.SUBMIT, RegistrationScreens.CHANGE_PASSWORD);
        Assert.True(Says("Password changed successfully"));
        Assert.Equal("secret8", User("9100000006")["password"].ToString());
        // The new password is also written into the personal details JSON saved under
        // PrefsKey.PersonalDetails.
        Assert.Contains("\"password\":\"secret8\"", PlayerPrefs.GetString(PrefsKey.PersonalDetails.ToString()));
        // After success the registration layer closes without a further press.
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.REGISTRATION)));
    }

    [Fact]
    public void B7_ChangeEmailFromTheOtpScreen()
    {
        LogInUnverified("9100000007", "secret10");
        // CHANGE_EMAIL fired from ENTER_OTP opens the e-mail form; SUBMIT fired from that form
        // sends the address.
        Reg.HandleEvents(RegistrationButtonEvents.CHANGE_EMAIL, RegistrationScreens.ENTER_OTP);
        Fill(Open(RegistrationScreens.CHANGE_EMAIL), "EmailId=nisha@mail.com");
        Reg.HandleEvents(RegistrationButtonEvents.SUBMIT, RegistrationScreens.CHANGE_EMAIL);
        Assert.True(Says("Otp is sent on your mail id."));
        Ok();
        // The server keeps the new address at once, before any OTP check.
        Assert.Equal("nisha@mail.com", User("9100000007")["emailId"].ToString());
        // The flow returns to ENTER_OTP, and sending the same address again is refused, so the
        // game compares against the current address.
        Open(RegistrationScreens.ENTER_OTP);
        Reg.HandleEvents(RegistrationButtonEvents.CHANGE_EMAIL, RegistrationScreens.ENTER_OTP);
        Fill(Open(RegistrationScreens.CHANGE_EMAIL), "EmailId=nisha@mail.com");
        Reg.HandleEvents(RegistrationButtonEvents.SUBMIT, RegistrationScreens.CHANGE_EMAIL);
        Assert.True(Says("Please enter different email id."));
    }

    [Fact]
    public void B8_SocialLoginOfANewIdRegistersWithTheMobile()
    {
        NewUser();
        // An unknown social id starts a registration: the game asks for a mobile on ENTER_MOBILE,
        // then for the OTP, and stores the user with that social id. The second argument 1 gives
        // Facebook, as the LoginType checks below confirm.
        Reg.TrySocialLogin("fb-77", 1);
        Fill(Open(RegistrationScreens.ENTER_MOBILE), "Mobile=9100000008");
        Reg.HandleEvents(RegistrationButtonEvents.SUBMIT_MOBILE, RegistrationScreens.ENTER_MOBILE);
        Fill(Open(RegistrationScreens.ENTER_OTP), "OTP=" + Game.Otp("9100000008"));
        Reg.HandleEvents(RegistrationButtonEvents.VERIFY_OTP, RegistrationScreens.ENTER_OTP);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.MAIN_MENU) && !Game.Shows(ScreenType.REGISTRATION)));
        JsonData user = User("9100000008");
        Assert.Equal("fb-77", user["socialId"].ToString());
        Assert.True((bool)user["verified"]);
        Assert.Equal("Facebook", Game.Requests("/getApiToken").Last()["body"]["LoginType"].ToString());
        // LoginType is saved as the enum's int value.
        Assert.Equal((int)LoginType.Facebook, PlayerPrefs.GetInt(PrefsKey.LoginType.ToString()));
    }

    [Theory]
    [InlineData(RegistrationScreens.REGISTER, RegistrationButtonEvents.REGISTER, "UserName=Mee|Password=secret1|Mobile_No=9100000009", "User name must contains at least 5 characters.")]
    [InlineData(RegistrationScreens.REGISTER, RegistrationButtonEvents.REGISTER, "UserName=Meera|Password=abc|Mobile_No=9100000009", "Password must contains at least 6 characters.")]
    [InlineData(RegistrationScreens.REGISTER, RegistrationButtonEvents.REGISTER, "UserName=Meera|Password=secret1|Mobile_No=91000", "Mobile number not valid.")]
    [InlineData(RegistrationScreens.LOGIN, RegistrationButtonEvents.LOGIN, "EmailId=91000|Password=secret1", "Please enter valid mobile number")]
    [InlineData(RegistrationScreens.LOGIN, RegistrationButtonEvents.LOGIN, "EmailId=9100000009|Password=", "Please Enter Password")]
    [InlineData(RegistrationScreens.FORGOT_PASSWORD, RegistrationButtonEvents.SUBMIT, "EmailId=91000", "Please enter valid mobile number")]
    [InlineData(RegistrationScreens.CHANGE_PASSWORD, RegistrationButtonEvents.SUBMIT, "OldPassword=", "Please enter valid old password")]
    [InlineData(RegistrationScreens.CHANGE_PASSWORD, RegistrationButtonEvents.SUBMIT, "OldPassword=secret1|NewPassword=abc", "Password must contains atleast 6 characters")]
    [InlineData(RegistrationScreens.CHANGE_EMAIL, RegistrationButtonEvents.SUBMIT, "EmailId=a@b.in", "Please enter valid mobile number")]
    [InlineData(RegistrationScreens.ENTER_OTP, RegistrationButtonEvents.VERIFY_OTP, "OTP=", "Please enter OTP")]
    [InlineData(RegistrationScreens.ENTER_MOBILE, RegistrationButtonEvents.SUBMIT_MOBILE, "Mobile=91000", "Please enter valid mobile number.")]
    public void RegistrationRules(RegistrationScreens screen, RegistrationButtonEvents button, string fields, string message)
    {
        NewUser();
        // ToggleScreen opens the sub-screen directly, skipping the buttons that lead to it.
        Reg.ToggleScreen(screen, true);
        Fill(Open(screen), fields);
        Reg.HandleEvents(button, screen);
        // Texts differ between screens and must match exactly: REGISTER says "at least 6
        // characters." while CHANGE_PASSWORD says "atleast 6 characters" with no full stop.
        Assert.True(Says(message));
        // No /signUp for the test mobile shows that validation stopped before any request was
        // sent.
        Assert.DoesNotContain(Game.Requests("/signUp"), r => r["body"]["mobile"].ToString() == "9100000009");
    }

    [Fact]
    public void B9_ProfileRefreshFillsTextsKycAndHistoryPages()
    {
        Game.MakeAccount("9100000010", "secret1", "Hema");
        // The referral code is "REF" followed by the user id, so a user id of 42 gives REF42.
        string code = "REF" + User("9100000010")["userId"];
        // Ravi signs up with that code, which makes him Hema's only referral.
        Game.Post("/signUp", new { name = "Ravi", mobile = "9100000011", password = "secret1", deviceId = "aabbccdd", referalCode = code });
        Game.Post("/_control/user", new { mobile = "9100000010", winWallet = 300 });
        Game.Post("/_control/kyc", new { mobile = "9100000010", is_aadharVerified = "Verified", is_panVerified = "Pending" });
        Game.Post("/_control/gameHistory", new { mobile = "9100000010", tableId = "T9", gameType = "Point", betValue = "10", isWin = "Win", winOrLossAmount = "40" });
        OpenProfile("9100000010", "Hema");
        Assert.Equal("9100000010", Profile.Mobile_no_Text.text);
        Assert.Equal(code, Profile.refferalCodeText.text);
        Assert.Equal("300", Profile.winningCoinText.text);
        Transform kyc = Profile.subScreens[2].transform;
        Assert.Equal("Verified", kyc.Find("Adhar/Status").GetComponent<Text>().text);
        // A Pending KYC status is coloured Color.yellow, while a Verified one shows as text.
        Assert.Equal(Color.yellow, kyc.Find("Pan/Status").GetComponent<Text>().color);

        // Arrow 9 opens the referral page; its list fills later, so the child count is polled.
        Profile.OnClickOnArrowButtons(9);
        Assert.True(Game.Until(() => Profile.referalPointContainer.childCount == 1));
        Assert.Equal("Ravi", Profile.referalPointContainer.GetChild(0).Find("username").GetComponent<Text>().text);
        DateTime joined = DateTime.Parse(User("9100000011")["created"].ToString());
        // The join date shows as day:month:year with no leading zeros, so day 5 of month 3 begins
        // "5:3:".
        Assert.Equal($"{joined.Day}:{joined.Month}:{joined.Year}", Profile.referalPointContainer.GetChild(0).Find("date").GetComponent<Text>().text);
        // Arrow 6 opens game history. Each row's result is the outcome, a newline and the signed
        // amount in brackets, so Win with 40 gives "Win\n(+40)". Opening page 6 hides page 9.
        Profile.OnClickOnArrowButtons(6);
        Assert.True(Game.Until(() => Profile.gameHistoryContainer.childCount == 1));
        Assert.Equal("Win\n(+40)", Profile.gameHistoryContainer.GetChild(0).Find("winloss").GetComponent<Text>().text);
        Assert.True(Profile.subScreens[6].activeSelf && !Profile.subScreens[9].activeSelf);
    }

    [Fact]
    public void B9_WithdrawByBankAndPaytmThenTransactionList()
    {
        Game.MakeAccount("9100000012", "secret1", "Imran");
        Game.Post("/_control/user", new { mobile = "9100000012", winWallet = 500 });
        Game.Post("/_control/kyc", new { mobile = "9100000012", is_aadharVerified = "Verified", is_panVerified = "Verified", is_bankVerified = "Verified" });
        OpenProfile("9100000012", "Imran");
        Profile.redeemInputField.text = "150";
        // A 150 withdrawal first asks which method to use. No takes the bank route, which is
        // submitted at once, and the winning coins fall from 500 to 350.
        Profile.OnClickRedeemAmount();
        Assert.True(Says("Please choose your withdraw method."));
        Press(m => m.OnClickOnNo());
        Assert.True(Says("Withdraw request submitted successfully."));
        Ok();
        Assert.True(Game.Until(() => Profile.winningCoinText.text == "350"));

        Profile.redeemInputField.text = "200";
        Profile.OnClickRedeemAmount();
        Assert.True(Says("Please choose your withdraw method."));
        // Yes takes the Paytm route, which opens the panel asking for the Paytm mobile.
        Press(m => m.OnClickOnYes());
        Assert.True(Profile.enterPaytmNumber.activeSelf);
        // OnSubmitPaytmMobile reads the number from the field it is handed, so a new field on a
        // bare object is enough.
        InputField paytm = new GameObject("Paytm").AddComponent<InputField>();
        paytm.text = "9100000099";
        Profile.OnSubmitPaytmMobile(paytm);
        Assert.True(Says("Withdraw request submitted successfully."));
        // The typed Paytm number is sent as userMobileNo of the withdraw request.
        Assert.Equal("9100000099", Game.Requests("/PhpApis/index.php/Withdraw/addWithdrawAmount").Last()["body"]["userMobileNo"].ToString());

        // Arrow 5 lists transactions with the oldest first: child 0 is the 150 bank withdrawal and
        // child 1 the Paytm one.
        Profile.OnClickOnArrowButtons(5);
        Assert.True(Game.Until(() => Profile.transactionDataContainer.childCount == 2));
        Assert.Equal("Withdraw\n(paytm)", Profile.transactionDataContainer.GetChild(1).Find("type").GetComponent<Text>().text);
        Assert.Equal("150", Profile.transactionDataContainer.GetChild(0).Find("amount").GetComponent<Text>().text);
    }

    [Fact]
    public void B9_BankDetailsProfileUpdatePhotoAndLogOut()
    {
        OpenProfile("9100000013", "Jaya");
        Fill(Profile.subScreens[3], "Number=123456789012|Name=Jaya Rao|IFSC=SBIN0001234|BankName=State Bank|City=Pune");
        Profile.OnBankDetailsSubmit();
        Assert.True(Says("Bank details submitted successfully"));
        Ok();
        // Once the bank details are submitted, the KYC page shows their status as Pending.
        Assert.True(Game.Until(() => Profile.subScreens[2].transform.Find("BankDetails/Status").GetComponent<Text>().text == "Pending"));

        Profile.emailIdInputField.text = "jaya@mail.com";
        Profile.countrySelectionDropDown.captionText.text = "India";
        string address = GameConstants.GAME_URLS[9];
        // Index 9 of GAME_URLS is the update-profile address. The finally block restores it even
        // if the assert fails, so later tests reach the real address.
        GameConstants.GAME_URLS[9] = "https://" + Game.Host + ":1/updateProfile"; // nothing listens there: the update fails
        try
        {
            Profile.OnClickOnUpdateProfile();
            Assert.True(Says("Server is not responding please try again later."));
        }
        finally { GameConstants.GAME_URLS[9] = address; }
        // The failed update leaves the loading screen up for a while; the test waits for it to
        // close before dismissing the error.
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.LOADING)));
        Ok();
        // The same fields are sent again, now to the restored address.
        Profile.OnClickOnUpdateProfile();
        Assert.True(Says("Profile updated successfully"));
        Ok();
        Assert.Equal("jaya@mail.com", User("9100000013")["emailId"].ToString());
        // The update reaches both the server record and the game's local personal details.
        Assert.Equal("jaya@mail.com", GlobalGameManager.instance.GetPlayerPersonalDetails().emailId);

        string photo = Path.GetTempFileName();
        // A small file whose bytes must come back unchanged from EncodeToPNG below.
        File.WriteAllBytes(photo, new byte[] { 137, 80, 78, 71, 1, 2, 3 });
        Profile.OnClickOnProfile();
        Profile.OnImageLoadedFromGallary(photo);
        Texture shown = Profile.profileImage.transform.Find("Mask/Photo").GetComponent<RawImage>().texture;
        // The picked image becomes the shared GlobalGameManager.playerProfileImage, and that same
        // object is shown in the profile's Mask/Photo.
        Assert.Same(GlobalGameManager.playerProfileImage, shown);
        Assert.Equal(File.ReadAllBytes(photo), ((Texture2D)shown).EncodeToPNG());

        Profile.OnClickOnLogOut();
        Assert.True(Says("Are you sure you want to logout?"));
        Press(m => m.OnClickOnYes());
        // Logout sets the saved UserId back to 0 and returns to the main menu.
        Assert.True(Game.Until(() => PlayerPrefs.GetInt(PrefsKey.UserId.ToString()) == 0 && Game.Shows(ScreenType.MAIN_MENU)));
        // The game logged no exception during the whole run.
        Assert.Empty(Application.exceptions);
    }

    [Theory]
    [InlineData("update", "name=", "Please fill all the field")]
    [InlineData("update", "email=jaya@mail", "Please enter valid email id")]
    [InlineData("update", "email=j@mail.in|mobile=91000", "Mobile number not valid.")]
    [InlineData("share", "refer=", "Please fill Email field")]
    [InlineData("share", "refer=friend", "Please enter valid email id")]
    [InlineData("share", "refer=a(b@mail.com", "email address is not valid.")]
    [InlineData("bank", "Number=12", "Please enter valid account number.")]
    [InlineData("bank", "Number=123456789|Name=R2", "Please enter valid account holder name.")]
    [InlineData("bank", "Number=123456789|Name=Ram|IFSC=SBIN1", "Please enter valid IFSC code.")]
    [InlineData("bank", "Number=123456789|Name=Ram|IFSC=SBIN0001234|BankName=", "Please enter valid bank name.")]
    [InlineData("bank", "Number=123456789|Name=Ram|IFSC=SBIN0001234|BankName=SBI|City=4", "Please enter valid bank city.")]
    [InlineData("redeem", "redeem=150", "Please verify your KYC and Bank Details first.")]
    [InlineData("redeem+kyc", "redeem=", "Please enter redeem amount ")]
    [InlineData("redeem+kyc", "redeem=50", "Please enter redeem amount more than 100Rs")]
    [InlineData("redeem+kyc", "redeem=5000", "You do not have enough redeemable balance.")]
    [InlineData("paytm", "paytm=91000", "Please enter valid mobile number")]
    [InlineData("feedback", "feedback=", "Please fill  the field")]
    [InlineData("adhaar", "adhaar=", "Please fill Adhaar Number")]
    [InlineData("adhaar", "adhaar=1234", "Adhaar number is not valid.")]
    [InlineData("adhaar", "adhaar=123456789012", "Please select Adhaar card front image")]
    [InlineData("pan", "pan=", "Please fill the Pan Number")]
    [InlineData("pan", "pan=ABCDE", "pan number is not valid.")]
    [InlineData("pan", "pan=ABCDE12345", "pan  number is not valid.")]
    [InlineData("pan", "pan=ABCDE1234F", "Please select Pan card image")]
    public void B9_ProfileRules(string action, string fields, string message)
    {
        // Only the "+kyc" cases use 9100000014, whose KYC is seeded as all Verified; the others
        // use 9100000015, which has none, so plain "redeem" fails on the KYC check first.
        string mobile = action.EndsWith("+kyc") ? "9100000014" : "9100000015";
        Game.MakeAccount(mobile, "secret1", "Rules");
        Game.Post("/_control/kyc", new { mobile = "9100000014", is_aadharVerified = "Verified", is_panVerified = "Verified", is_bankVerified = "Verified" });
        OpenProfile(mobile, "Rules");
        InputField paytm = new GameObject("Paytm").AddComponent<InputField>();
        // No RemoveEmptyEntries here, and each case has at least one pair; "redeem=" sets an empty
        // text.
        foreach (string pair in fields.Split('|'))
        {
            string[] kv = pair.Split('=');
            // Short keys name profile fields; any other key is a child name under bank sub-screen
            // 3, as in Fill.
            InputField field = kv[0] switch
            {
                "name" => Profile.userNameInputField, "email" => Profile.emailIdInputField, "mobile" => Profile.mobileNoInputField,
                "refer" => Profile.referalEmailAddressInputField, "redeem" => Profile.redeemInputField, "paytm" => paytm,
                "feedback" => Profile.feedBackField, "adhaar" => Profile.adhaarCardInputField, "pan" => Profile.panCardInputField,
                _ => Profile.subScreens[3].transform.Find(kv[0]).GetComponent<InputField>(),
            };
            field.text = kv[1];
        }
        // Removing "+kyc" sends redeem+kyc to the same handler. "adhaar" and "pan" fall to default
        // and pass their action name to OnClickUpdateKYC.
        switch (action.Replace("+kyc", ""))
        {
            case "update": Profile.OnClickOnUpdateProfile(); break;
            case "share": Profile.OnClickOnShareReferralCode(); break;
            case "bank": Profile.OnBankDetailsSubmit(); break;
            case "redeem": Profile.OnClickRedeemAmount(); break;
            case "paytm": Profile.OnSubmitPaytmMobile(paytm); break;
            case "feedback": Profile.OnClickSubmitFeddBack(); break;
            default: Profile.OnClickUpdateKYC(action); break;
        }
        // Each case stops at the first failing check. Redeem "50" passes the empty check but fails
        // the 100 minimum, while "5000" passes the minimum and fails on the balance. PAN
        // "ABCDE1234F" passes both format checks and fails only on the missing image.
        Assert.True(Says(message));
    }

    [Fact]
    public void B10_AlternativeProfileRefreshesAndUploadsAPickedKycDocument()
    {
        OpenProfile("9100000016", "Lata");
        // A second profile manager; its labels are found by child name under its own transform.
        RGPlayerProfileManager rg = RGPlayerProfileManager.instance;
        Text Label(string name) => rg.transform.Find(name).GetComponent<Text>();
        Assert.True(Game.Until(() => Label("KycVerification").text == "KYC Pending"));
        Assert.Equal("Lata", Label("nameText").text);
        Assert.Equal("9100000016", Label("mobileNoText").text);

        NativeFilePicker.nextPickedPath = null; // the picker closed without a choice
        // With no file picked, verifying refuses and asks for a PDF.
        rg.OpenAdharPDF();
        rg.VerifyAdharPDF();
        Assert.True(Says("Please Select Adhar PDF First"));
        Ok();
        string big = Path.GetTempFileName();
        // A file of 512001 bytes, just over 512 × 1000, is already refused when it is picked.
        File.WriteAllBytes(big, new byte[512001]);
        NativeFilePicker.nextPickedPath = big;
        rg.OpenAdharPDF();
        Assert.True(Says("Select File below 512 kb"));
        Ok();

        string pdf = Path.GetTempFileName();
        File.WriteAllBytes(pdf, new byte[] { 37, 80, 68, 70, 45, 49 });
        NativeFilePicker.nextPickedPath = pdf;
        rg.OpenAdharPDF();
        rg.VerifyAdharPDF();
        Assert.True(Says("kyc added succesfully"));
        // The upload sends the whole picked file, base64-encoded, in aadharpdf.
        Assert.Equal(Convert.ToBase64String(File.ReadAllBytes(pdf)), Game.Requests("/PhpApis/index.php/Kyc/addKyc").Last()["body"]["aadharpdf"].ToString());

        rg.OnClose();
        // OnClose takes the profile screen down.
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.PLAYER_PROFILE)));
        Assert.Empty(Application.exceptions);
    }
}
