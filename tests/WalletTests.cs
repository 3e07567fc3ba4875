/*
 * Drives the wallet screens of the running game from end to end. Each test makes a fresh account
 * through LogIn, opens a screen with Open and works its controls. It then checks the text the UI
 * shows, the requests the game sent (read back through Received) and the account state (read
 * through User). Waits go through Game.Until, which steps frames until a condition holds, and
 * Shows also remembers every pop-up text seen along the way. Private fields of the screens are
 * read by reflection through Field, and the shared xUnit collection keeps these tests from running
 * at the same time as others in the one game.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>E1 to E10: add cash, withdraw, payment page, redeem, transactions, KYC, bank KYC, fortune wheel, store.</summary>
[Collection("game")]
public class WalletTests
{
    /// <summary>
    /// Static and shared by every instance, since xUnit builds a new class instance for each test;
    /// it only feeds the random mobile numbers.
    /// </summary>
    static readonly System.Random random = new System.Random();
    /// <summary>
    /// Set by LogIn; Logins and User match on it, so they need LogIn to have run first.
    /// </summary>
    string mobile;

    /// <summary>A new verified account with these wallets and KYC fields, logged in on the main menu.</summary>
    void LogIn(string winWallet = "0", object kyc = null, double? lastSpinHours = null)
    {
        // random.Next excludes its upper bound, so this gives 97 followed by eight digits, for
        // example 9712345678: a ten-digit number unlikely to match another test's account.
        mobile = "97" + random.Next(10000000, 99999999);
        Game.MakeAccount(mobile, "secret1", "Meera");
        // These control posts set up the new account. winWallet is the winnings balance and kyc is
        // the identity and bank record, which null leaves out. lastSpinHours goes out as
        // lastSpinDate for the wheel tests.
        Game.Post("/_control/user", new { mobile, winWallet });
        Game.Post("/_control/wallet", new { mobile, kyc, lastSpinDate = lastSpinHours });
        // Runs after the setup posts, so the screens opened afterwards load the values set above.
        Game.StartSavedLogin(mobile, "secret1", "Meera");
    }

    /// <summary>
    /// Both KYC and bank are marked Verified, which withdraw and redeem need before they look at an
    /// amount; passing null instead leads to the KYC messages.
    /// </summary>
    static readonly object verified = new { kyc_status = "Verified", is_bankVerified = "Verified", accno = "123456789012" };

    static T Open<T>(MainMenuButtonEvent button) where T : Component
    {
        // Sends the same event a main-menu button would. The screen may appear on a later frame,
        // so the lookup waits for it and fails the test if it never comes.
        MainMenuController.instance.HandleUiEvents(button);
        Assert.True(Game.Until(() => UnityEngine.Object.FindObjectOfType<T>() != null));
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// Reads a field whether it is public or private. A wrong name makes GetField return null and
    /// the call throw, and a wrong T throws on the cast.
    /// </summary>
    static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// Null while no pop-up exists; Shows turns that into an empty string.
    /// </summary>
    static string Message => MessageScript.instance == null ? null : MessageScript.instance.descText.text;

    /// <summary>Runs the frames until the message shows (one of several shown in turn counts).</summary>
    static bool Shows(string message)
    {
        System.Collections.Generic.HashSet<string> seen = new System.Collections.Generic.HashSet<string>();
        // && binds tighter than ||. Each frame first records the current text in seen, and the &&
        // false means that part never ends the wait; only seen.Contains decides. A message that is
        // replaced by a later one during the wait therefore still counts.
        return Game.Until(() => seen.Add(Message ?? "") && false || seen.Contains(message));
    }

    /// <summary>
    /// Filters the requests on a path by the logged-in user's id, read at call time, so the result
    /// follows whoever is logged in at that moment.
    /// </summary>
    static JsonData[] Received(string path) => Game.Requests(path, GlobalGameManager.USER_ID.ToString());

    /// <summary>
    /// Counts getApiToken requests whose body email is this test's mobile; E3 compares the counts
    /// before and after closing the web view to detect a fresh login.
    /// </summary>
    int Logins() => Game.Requests("/getApiToken").Count(r => r["body"]["email"].ToString() == mobile);

    /// <summary>
    /// First throws if no user has this mobile.
    /// </summary>
    JsonData User() => Game.State()["users"].Cast<JsonData>().First(u => u["mobile"].ToString() == mobile);

    [Fact]
    public void E1_AddCashShowsBalancesAndOpensThePaymentPage()
    {
        // Sets up 250 winnings. The 500 expected as the current balance is the account's main
        // wallet, which the last assert also reads.
        LogIn("250", verified);
        AddCashMenu menu = Open<AddCashMenu>(MainMenuButtonEvent.ADD_CASH);
        // The balances are read only after the KYC reply has reached the menu.
        Assert.True(Game.Until(() => menu.kycStatus != null && menu.kycStatus.isKycVerified == "Verified"));
        Assert.Equal("500", Field<Text>(menu, "mCurrentBalance").text);
        Assert.Equal("250", Field<Text>(menu, "mWinBalance").text);

        // 50 is below the 100 minimum, so AddMoney shows a message instead of opening a page.
        menu.SelectMoneyButton(50);
        menu.AddMoney();
        Assert.True(Shows("The amount should be at least 100"));
        menu.SelectMoneyButton(500);
        menu.AddMoney();
        // The opened URL must end with a 32-hex-digit token, the user id, 0 and the chosen 500.
        Assert.Matches("/register/paycashfree/[0-9a-f]{32}/" + GlobalGameManager.USER_ID + "/0/500$", Application.openedURLs.Last());
        Assert.Equal("500", User()["mainWallet"].ToString()); // nothing is paid
    }

    /// <summary>
    /// Each row types one value and expects one pop-up text. "offline" also cuts reachability for
    /// the call, and "no kyc" logs in without a KYC record. The rest run with 300 winnings: empty,
    /// 99 under the 100 minimum, 301 over the balance, and a valid 100 that reaches the method
    /// choice.
    /// </summary>
    [Theory]
    [InlineData("offline", "Please make sure your internet connection is working fine")]
    [InlineData("no kyc", "Please verify your KYC and Bank Details first.")]
    [InlineData("", "Please enter redeem amount ")]
    [InlineData("99", "Please enter redeem amount more than 100Rs")]
    [InlineData("301", "You do not have enough redeemable balance.")]
    [InlineData("100", "Please choose your withdraw method.")]
    public void E2_WithdrawChecks(string amount, string message)
    {
        LogIn("300", amount == "no kyc" ? null : verified);
        AddCashMenu menu = Open<AddCashMenu>(MainMenuButtonEvent.ADD_CASH);
        // Waits for the KYC reply and the 300 winnings, then lets a short span pass before typing.
        Assert.True(Game.Until(() => Received("/PhpApis/index.php/Kyc/getKyc").Length > 0 && Field<Text>(menu, "mWinBalance").text == "300"));
        Game.Until(() => false, 0.3);
        Field<InputField>(menu, "mWithdrawInputField").text = amount;
        // Reachability is switched off only around WithdrawAmount and restored straight after for
        // every row, so later tests in the shared game still see a connection.
        if (amount == "offline") Application.internetReachability = NetworkReachability.NotReachable;
        menu.WithdrawAmount();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.True(Shows(message));
    }

    [Fact]
    public void E2_WithdrawByBankThenByPaytm()
    {
        LogIn("500", verified);
        AddCashMenu menu = Open<AddCashMenu>(MainMenuButtonEvent.ADD_CASH);
        // Waiting for isBankVerified as well as the balance means the withdraw checks run against
        // the loaded verified record.
        Assert.True(Game.Until(() => menu.kycStatus != null && menu.kycStatus.isBankVerified == "Verified" && Field<Text>(menu, "mWinBalance").text == "500"));
        InputField amount = Field<InputField>(menu, "mWithdrawInputField");
        amount.text = "150";
        menu.WithdrawAmount();
        Assert.True(Shows("Please choose your withdraw method."));
        Game.Until(() => false, 0.6); // the pop-up's opening animation
        MessageScript.instance.OnClickOnNo(); // "Bank Transfer"
        Assert.True(Shows("Withdraw request submitted successfully."));
        MessageScript submitted = MessageScript.instance; // the closing pop-up's OnDisable clears instance later
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.LOADING)));
        // The bank withdraw sends the account's own mobile number as userMobileNo.
        JsonData bank = Received("/PhpApis/index.php/Withdraw/addWithdrawAmount")[0]["body"];
        Assert.Equal(new[] { "bank", "150", mobile }, new[] { bank["paymentType"].ToString(), bank["withdrawAmount"].ToString(), bank["userMobileNo"].ToString() });
        submitted.OnClickOnOk();
        // Waits for the closed pop-up to be destroyed, which Unity's overloaded == reports as
        // null, and for the winnings to drop to 500 − 150 = 350.
        Assert.True(Game.Until(() => submitted == null && Field<Text>(menu, "mWinBalance").text == "350"));

        amount.text = "200";
        menu.WithdrawAmount();
        Assert.True(Shows("Please choose your withdraw method."));
        MessageScript.instance.OnClickOnYes(); // "Paytm"
        // The Paytm choice closes the pop-up and opens the number panel rather than sending a
        // request.
        Assert.True(Game.Until(() => MessageScript.instance == null));
        GameObject panel = Field<GameObject>(menu, "enterPaytmNumber");
        Assert.True(panel.activeSelf);
        // The panel gets its own InputField so the test can hand OnSubmitPaytmMobile a field
        // holding chosen text.
        InputField number = panel.AddComponent<InputField>();
        // Five digits must be refused; the ten-digit number below is accepted and sent as
        // userMobileNo.
        number.text = "98765";
        menu.OnSubmitPaytmMobile(number);
        Assert.True(Shows("Please enter valid mobile number"));
        number.text = "9876543210";
        menu.OnSubmitPaytmMobile(number);
        Assert.True(Game.Until(() => Received("/PhpApis/index.php/Withdraw/addWithdrawAmount").Length == 2));
        JsonData paytm = Received("/PhpApis/index.php/Withdraw/addWithdrawAmount")[1]["body"];
        Assert.Equal(new[] { "paytm", "200", "9876543210" }, new[] { paytm["paymentType"].ToString(), paytm["withdrawAmount"].ToString(), paytm["userMobileNo"].ToString() });
        // A successful submit hides the panel, and the winnings end at 500 − 150 − 200 = 150.
        Assert.False(panel.activeSelf);
        Assert.Equal("150", User()["winWallet"].ToString());
    }

    /// <summary>
    /// Runs the purchase twice. The first close of the page leaves the wallet at 500, and the
    /// second finds it at 800. Only that credit of 300 must lead to exactly one bonus request.
    /// </summary>
    [Fact]
    public void E3_PurchaseOpensThePaymentPageAndABonusFollowsACredit()
    {
        LogIn();
        PaymentManager payment = Open<PaymentManager>(MainMenuButtonEvent.ADD_CASH);
        Assert.True(Game.Until(() => Received("/PhpApis/index.php/Kyc/getKyc").Length > 0));
        // Empty and 99 are refused before any page opens. Each pop-up is dismissed and its removal
        // awaited, so the next Shows sees a new one.
        foreach ((string amount, string message) in new[] { ("", "Please enter valid amount"), ("99", "The amount should be at least 100") })
        {
            payment.amountField.text = amount;
            payment.OnClickOnPurchase();
            Assert.True(Shows(message));
            MessageScript.instance.OnClickOnOk();
            Assert.True(Game.Until(() => MessageScript.instance == null));
        }
        // The expected address is the game host, a 32-hex token, the user id, 0 and the amount
        // 300.
        string page = "^https://" + Game.Host + "/PhpApis/index.php/Paytm/pay_by_paytm/[0-9a-f]{32}/" + GlobalGameManager.USER_ID + "/0/300$";
        foreach (string wallet in new[] { "500", "800" }) // unpaid, then credited by the payment service
        {
            payment.amountField.text = "300";
            payment.OnClickOnPurchase();
            Assert.True(Game.Until(() => VoxelBusters.NativePlugins.NativeDevice.webViews.Values.Any(url => System.Text.RegularExpressions.Regex.IsMatch(url, page))));
            // Sets the wallet the game finds after the page closes: 500 (unchanged) the first
            // time, then 800.
            Game.Post("/_control/user", new { mobile, mainWallet = wallet });
            int logins = Logins();
            // Closing the web view must make the game log in again; the count taken just before
            // lets that new login be told apart.
            payment.DestroyWebView();
            Assert.True(Game.Until(() => Logins() > logins && VoxelBusters.NativePlugins.NativeDevice.webViews.Count == 0));
            Game.Until(() => false, 0.5);
        }
        // The bonus request is awaited, and then only one is allowed, with the credited 300.
        Assert.True(Game.Until(() => Received("/bonusAdd").Length > 0)); // the credited login reply is handled on a later frame
        Assert.Single(Received("/bonusAdd"));
        Assert.Equal("300", Received("/bonusAdd")[0]["body"]["amount"].ToString());
        // The menu must show 1100, the 800 credit plus the 300 bonus, as 1.1K.
        Assert.True(Game.Until(() => MainMenuController.instance.coinText.text == "1.1K"));
        Assert.True(Game.Shows(ScreenType.PAYMENT));
        // The payment screen stays up after the web views close, and cancel returns to the main
        // menu.
        payment.OnClickOnCancelPurchase();
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.PAYMENT) && Game.Shows(ScreenType.MAIN_MENU)));
    }

    [Fact]
    public void E4_RedeemSendsTheTypedAmount()
    {
        LogIn("300", verified);
        ReedemManager redeem = Open<ReedemManager>(MainMenuButtonEvent.Withdrawl);
        // Waits for the 300 winnings to load before typing an amount.
        Assert.True(Game.Until(() => redeem.withdrawableAmountText.text == "300"));
        redeem.inputField.text = "120";
        redeem.OnClickOnWithdraw();
        Assert.True(Shows("Redeem request sent successfully"));
        Assert.Equal("120", Received("/sendRedeemRequest")[0]["body"]["redeemAmount"].ToString());
        // 300 − 120 leaves 180 in winnings.
        Assert.Equal("180", User()["winWallet"].ToString());
    }

    /// <summary>
    /// Covers three refusals: no KYC record, an account with withdrawBlocked set, and 3 winnings
    /// under the limit of 5. Only the limit case needs a click; the other two show their message on
    /// opening. None may send a redeem request.
    /// </summary>
    [Theory]
    [InlineData("kyc", "Your KYC is not updated please visit  to update your kyc")]
    [InlineData("blocked", "Your Account is blocked. Please contact us to unblock your account")]
    [InlineData("limit", "You cannot withdraw less than 5 Play more to increase your withdrawable amount")]
    public void E4_RedeemChecks(string when, string message)
    {
        LogIn(when == "limit" ? "3" : "300", when == "kyc" ? null : verified);
        // The block is set on the wallet after LogIn, before the redeem screen opens and loads it.
        if (when == "blocked") Game.Post("/_control/wallet", new { mobile, withdrawBlocked = true });
        ReedemManager redeem = Open<ReedemManager>(MainMenuButtonEvent.Withdrawl);
        if (when == "limit")
        {
            Assert.True(Game.Until(() => redeem.withdrawableAmountText.text == "3"));
            redeem.inputField.text = "3";
            redeem.OnClickOnWithdraw();
        }
        Assert.True(Shows(message));
        Assert.Empty(Received("/sendRedeemRequest"));
    }

    [Fact]
    public void E5_TransactionsScreenPostsToItsAddress()
    {
        LogIn();
        // The count is taken before opening, so only a request made after the screen opens makes
        // it grow.
        int asked = Game.Requests("/getrummyroomstourna").Length;
        Open<transaction_manager>(MainMenuButtonEvent.Transaction);
        Assert.True(Game.Until(() => Game.Requests("/getrummyroomstourna").Length > asked));
    }

    /// <summary>
    /// Reaches the KYC wizard through the profile. The profile's KYC load and the loading screen
    /// must finish, and a short pause pass, before IsEditingAdhaar picks Aadhaar (true) or PAN
    /// (false). A non-empty heading shows the wizard has set up its first step.
    /// </summary>
    KYCVerification OpenKyc(bool adhaar)
    {
        PlayerProfileManager profile = Open<PlayerProfileManager>(MainMenuButtonEvent.PLAYER_PROFILE);
        Assert.True(Game.Until(() => Received("/PhpApis/index.php/Kyc/getKyc").Length > 0 && !Game.Shows(ScreenType.LOADING)));
        Game.Until(() => false, 0.6);
        profile.IsEditingAdhaar(adhaar);
        KYCVerification kyc = Open<KYCVerification>(MainMenuButtonEvent.IDENTITY);
        Assert.True(Game.Until(() => kyc.fieldHeading.text.Length > 0));
        return kyc;
    }

    /// <summary>
    /// Walks through number, name, capture method, both card sides and the preview. In file mode
    /// each side first tries a cancelled pick, which must keep Continue disabled.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void E6_KycWizardSubmitsAadhaarByCameraOrFile(bool camera)
    {
        LogIn();
        KYCVerification kyc = OpenKyc(true);
        Assert.Equal("Please Enter Your 12 Digit Aadhaar Number", kyc.fieldHeading.text);
        kyc.fieldInput.text = "123456789012";
        kyc.OnFieldSubmit();
        Assert.Equal("Please enter your name as shown on your Aadhaar Card", kyc.fieldHeading.text);
        kyc.fieldInput.text = "Meera Rao";
        kyc.OnFieldSubmit();
        Assert.Equal("Choose how to submit your Aadhaar card", kyc.screens[2].transform.Find("Heading").GetComponent<Text>().text);
        kyc.OnSelectCaptureType(camera);
        // One temporary file is rewritten for each side.
        string picture = Path.GetTempFileName();
        foreach (string side in new[] { "front", "back" })
        {
            Assert.Equal((camera ? "Capture " : "Upload ") + side + " side of your Aadhaar Card", kyc.captureHeading.text);
            Assert.False(kyc.continueButton.interactable);
            if (!camera)
            {
                NativeFilePicker.nextPickedPath = null; // the picker closed without a choice
                kyc.OnClickOnCapture();
                Assert.False(kyc.continueButton.interactable);
            }
            // The start of the PNG signature plus the side's first letter, f or b, so the back
            // image sent can be told apart from the front.
            File.WriteAllBytes(picture, new byte[] { 137, 80, 78, 71, (byte)side[0] });
            // Only file mode hands the written file to the picker.
            NativeFilePicker.nextPickedPath = camera ? null : picture;
            kyc.OnClickOnCapture();
            Assert.True(kyc.continueButton.interactable);
            kyc.OnClickOnContinue();
        }
        Assert.True(kyc.screens[4].activeSelf);
        Assert.Equal("123456789012", kyc.previewIDNumber.text);
        kyc.OnSubmitDetails();
        Assert.True(Shows("kyc added succesfully"));
        JsonData sent = Received("/PhpApis/index.php/Kyc/addKyc")[0]["body"];
        Assert.Equal("Meera Rao", sent["aadharUserName"].ToString());
        // File mode must send the file's bytes unchanged, ending in b. Camera mode is checked only
        // for the full eight-byte PNG signature at the start.
        byte[] back = Convert.FromBase64String(sent["aadharBackImg"].ToString());
        Assert.Equal(camera ? new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 } : new byte[] { 137, 80, 78, 71, (byte)'b' }, back.Take(camera ? 8 : 5));
        MessageScript.instance.OnClickOnOk();
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.IDENTITY_SCREEN) && Game.Shows(ScreenType.MAIN_MENU)));
    }

    /// <summary>
    /// The rows are an 11-digit Aadhaar number, a PAN ending in a digit, and a valid PAN followed
    /// by an empty name. A null name stops after the number step. Each refusal must keep the wizard
    /// on screens[1].
    /// </summary>
    [Theory]
    [InlineData(true, "12345678901", null, "Please enter valid Aadhaar number.")]
    [InlineData(false, "ABCDE12345", null, "Please enter valid PAN number.")]
    [InlineData(false, "ABCDE1234F", "", "Please enter valid name.")]
    public void E6_KycNumberAndNameRules(bool adhaar, string number, string name, string message)
    {
        LogIn();
        KYCVerification kyc = OpenKyc(adhaar);
        kyc.fieldInput.text = number;
        kyc.OnFieldSubmit();
        if (name != null)
        {
            Assert.Equal("Please enter your name as shown on your PAN Card", kyc.fieldHeading.text);
            kyc.fieldInput.text = name;
            kyc.OnFieldSubmit();
        }
        Assert.True(Shows(message));
        Assert.True(kyc.screens[1].activeSelf);
    }

    [Fact]
    public void E7_KycFlowStepsThroughTheCaptureScreens()
    {
        LogIn();
        KycFLow flow = OpenKyc(true).GetComponent<KycFLow>();
        flow.OnClickOnBack(); // Back on the first screen keeps it
        Assert.True(flow.AllScreens[0].activeSelf);
        // Choosing the card type moves from screen 0 to screen 1. The method choice then starts
        // the first capture step with its example image.
        flow.OnSelectCardType();
        Assert.True(flow.AllScreens[1].activeSelf);
        flow.OnSelectMethodType(true);
        Assert.Equal(new[] { "KYC00", "Capture Image" }, new[] { flow.Title.text, flow.CaptureNewImageButton.transform.Find("Text").GetComponent<Text>().text });
        Assert.True(flow.DummyExamples[0].activeSelf);
        // Invoking onClick runs the listeners wired to the button, as a tap would.
        flow.ContinueButton.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Back_Capture", flow.Title.text);
        flow.OnClickOnBack(); // Back on a capture step shows that step again
        Assert.Equal("Back_Capture", flow.Title.text);
        Assert.True(flow.DummyExamples[1].activeSelf);
        flow.ContinueButton.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Face_Capture", flow.Title.text);
        Assert.NotNull(flow.GetComponent<KYCManagerNew>());
    }

    /// <summary>
    /// Opens the profile, lets its opening pass, and switches to sub-screen 3. It then needs at
    /// least two getKyc requests, the profile's and one more after the arrow press, and a short
    /// pause before the fields are read.
    /// </summary>
    kyc_bank_details_verify OpenBankPage()
    {
        PlayerProfileManager profile = Open<PlayerProfileManager>(MainMenuButtonEvent.PLAYER_PROFILE);
        Game.Until(() => false, 0.6);
        profile.OnClickOnArrowButtons(3);
        kyc_bank_details_verify bank = profile.subScreens[3].GetComponent<kyc_bank_details_verify>();
        Assert.True(Game.Until(() => Received("/PhpApis/index.php/Kyc/getKyc").Length >= 2));
        Game.Until(() => false, 0.3);
        return bank;
    }

    /// <summary>
    /// The record has bank status Rejected and filled bank fields, so the page must show them with
    /// the status in red.
    /// </summary>
    [Fact]
    public void E8_BankKycLoadsAndSubmits()
    {
        // No identity documents on file: their fields come back null.
        LogIn("0", new { adharCard_no = (string)null, is_aadharVerified = (string)null, panCard_no = (string)null, is_panVerified = (string)null,
            is_bankVerified = "Rejected", accno = "111122223333", acc_holderName = "M Rao", ifsc = "ABCD0123456", bank_name = "First Bank", bank_city = "Pune" });
        kyc_bank_details_verify bank = OpenBankPage();
        Assert.True(Game.Until(() => bank.status_bank_kyc.text == "Rejected"));
        Assert.Equal(Color.red, bank.status_bank_kyc.color);
        Assert.Equal("111122223333", bank.Account_number.text);
        // A changed account number must be sent on submit, and the status must read Pending after
        // the pop-up closes.
        bank.Account_number.text = "999988887777";
        bank.OnBankDetailsSubmit();
        Assert.True(Shows("Bank details submitted successfully"));
        MessageScript.instance.OnClickOnOk();
        Assert.True(Game.Until(() => bank.status_bank_kyc.text == "Pending"));
        Assert.Equal("999988887777", Received("/PhpApis/index.php/Kyc/addKyc")[0]["body"]["accno"].ToString());
    }

    /// <summary>
    /// Each row breaks one field and keeps the rest valid. The breaks are letters in the account
    /// number, a digit in the holder name, a 10-character IFSC against the valid 11, an empty bank
    /// name and a digit in the city. A refusal must send nothing.
    /// </summary>
    [Theory]
    [InlineData("12AB", "M Rao", "ABCD0123456", "First Bank", "Pune", "Please enter valid account number.")]
    [InlineData("111122223333", "M2", "ABCD0123456", "First Bank", "Pune", "Please enter valid account holder name.")]
    [InlineData("111122223333", "M Rao", "ABCD123456", "First Bank", "Pune", "Please enter valid IFSC code.")]
    [InlineData("111122223333", "M Rao", "ABCD0123456", "", "Pune", "Please enter valid bank name.")]
    [InlineData("111122223333", "M Rao", "ABCD0123456", "First Bank", "P1", "Please enter valid bank city.")]
    public void E8_BankFieldRules(string number, string name, string ifsc, string bankName, string city, string message)
    {
        LogIn();
        kyc_bank_details_verify bank = OpenBankPage();
        bank.Account_number.text = number;
        bank.Account_name.text = name;
        bank.IFSC.text = ifsc;
        bank.bank_name.text = bankName;
        bank.bank_city.text = city;
        bank.OnBankDetailsSubmit();
        Assert.True(Shows(message));
        Assert.Empty(Received("/PhpApis/index.php/Kyc/addKyc"));
    }

    [Fact]
    public void E9_WheelSpinAddsTheRewardAndRefreshes()
    {
        LogIn();
        // All 15 prizes are 25, so any stop gives 25; GetChild(14) is the last of the 15 segments.
        Game.Post("/_control/wallet", new { mobile, spinPrizes = Enumerable.Repeat(25, 15).ToArray() });
        FortuneWheelScript wheel = Open<FortuneWheelScript>(MainMenuButtonEvent.FORTUNE_WHEEL);
        Assert.True(Game.Until(() => wheel.remainingTimeText.text == "Spin is Available"));
        Assert.Equal("25", wheel.wheel.GetChild(14).Find("Text").GetComponent<Text>().text);
        wheel.OnClickOnButton("spin");
        // The spin takes time, so this wait allows up to 10.
        Assert.True(Game.Until(() => Message == "25 coins added to your wallet", 10));
        Assert.Equal("25", Received("/addSpinWheel")[0]["body"]["coins"].ToString());
        MessageScript.instance.OnClickOnOk();
        // The 500 main wallet plus 25 gives 525 once the wheel screen has closed.
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.FORTUNE_WHEEL) && MainMenuController.instance.coinText.text == "525"));
    }

    /// <summary>
    /// hoursAgo becomes lastSpinDate. Null and 25 hours both allow a spin, while 1 hour leaves 23
    /// hours, shown as 22:59: and then seconds.
    /// </summary>
    [Theory]
    [InlineData(null, true)]
    [InlineData(25.0, true)]
    [InlineData(1.0, false)]
    public void E9_SpinIsAvailableADayAfterTheLastSpin(double? hoursAgo, bool available)
    {
        LogIn(lastSpinHours: hoursAgo);
        FortuneWheelScript wheel = Open<FortuneWheelScript>(MainMenuButtonEvent.FORTUNE_WHEEL);
        Assert.True(Game.Until(() => wheel.remainingTimeText.text.Length > 0));
        if (available)
        {
            Assert.Equal("Spin is Available", wheel.remainingTimeText.text);
            return;
        }
        Assert.StartsWith("Please come back after 22:59:", wheel.remainingTimeText.text);
        // Holding A must not shorten the countdown; about three seconds later it still reads 22:5.
        Input.pressed.Add(KeyCode.A); // the A key does not shorten the wait
        Game.Until(() => false, 0.2);
        Input.pressed.Remove(KeyCode.A);
        Game.Until(() => false, 3);
        Assert.StartsWith("Please come back after 22:5", wheel.remainingTimeText.text);
        // Spinning while the spin is unavailable must send no addSpinWheel request within six
        // seconds.
        wheel.OnClickOnButton("spin");
        Game.Until(() => false, 6);
        Assert.Empty(Received("/addSpinWheel"));
    }

    [Fact]
    public void E10_StorePickerKeepsSliderAndAmountTogether()
    {
        LogIn();
        tyStoreManager store = Open<tyStoreManager>(MainMenuButtonEvent.ADD_CASH);
        // OpenStore brings up the picker that is found next.
        store.OpenStore();
        TyInstoreManager picker = UnityEngine.Object.FindObjectOfType<TyInstoreManager>();
        // Amount and slider must follow each other: 500 sets the slider to 500, slider 1500 writes
        // 1500, empty gives 100, and 750.4 gives 750.
        picker.inAmt.text = "500";
        picker.AmountChange();
        Assert.Equal(500, picker.inSlider.value);
        picker.inSlider.value = 1500;
        picker.SlideChange();
        Assert.Equal("1500", picker.inAmt.text);
        picker.inAmt.text = "";
        picker.AmountChange();
        Assert.Equal(100, picker.inSlider.value);
        picker.inAmt.text = "750.4";
        picker.AmountChange();
        Assert.Equal(750, picker.inSlider.value);
        // Closing must remove the picker, so none is left to find.
        picker.CloseStore();
        Assert.True(Game.Until(() => UnityEngine.Object.FindObjectOfType<TyInstoreManager>() == null));
    }
}
