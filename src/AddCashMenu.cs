/*
 * Runs a wallet screen that refreshes balances, opens an external deposit page and submits
 * withdrawals by Paytm or bank transfer. Balances are refreshed by sending the login request
 * again, and a successful login response then sends a KYC details request, which fills kycStatus.
 * Every server call routes through OnServerResponseFound, which branches on the request type, and
 * most branches close the loading screen that the sender opened. WithdrawAmount reads kycStatus
 * and the mWinBalance label, so it relies on that login-then-KYC chain having finished. The Paytm
 * path keeps the amount in a field between showing the number panel and submitting the number.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class AddCashMenu : MonoBehaviour {
    [SerializeField]
    private InputField mAddMoneyInputField = default;
    [SerializeField]
    private Text mCurrentBalance = default;
    [SerializeField]
    private Text mWinBalance = default;
    [SerializeField]
    private Text mRedeemableBalance = default;
    [SerializeField]
    private InputField mWithdrawInputField = default;

    [SerializeField]
    private GameObject enterPaytmNumber = default;

    /// <summary>
    /// Last amount that passed the check in AddMoney; CheckIfAmountAdded later reports this value
    /// to the server as the bonus amount.
    /// </summary>
    int amountToAdd = 0;
    /// <summary>
    /// Rebuilt as a new object on each successful GetKycDetails response; WithdrawAmount compares
    /// its isKycVerified and isBankVerified strings against "Verified".
    /// </summary>
    public KYCStatus kycStatus;

    /// <summary>
    /// Local copy of the shared player details; refreshed in UpdateData and the login branch, and
    /// the bank withdrawal reads its mobileNo.
    /// </summary>
    PlayerPersonalDetails playerPersonalDetails;

    void Start()
    {
        // Refreshing on Start makes the balance labels show server values when the screen first
        // becomes active.
        UpdateData();
    }

    /// <summary>
    /// The matching response branch only closes the loading screen and logs the raw response.
    /// </summary>
    void GetCoinPackage()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        string jsonRequest = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
        WebServices.instance.SendRequest(RequestType.GetCoinPackage, jsonRequest, true, true, OnServerResponseFound);
    }


    /// <summary>
    /// Sent from the successful login branch, so KYC data is fetched after every balance refresh.
    /// </summary>
    void GetKYCStatus()
    {
        string jsonRequest = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        WebServices.instance.SendRequest(RequestType.GetKycDetails, jsonRequest, true, true, OnServerResponseFound);
    }

    /// <summary>
    /// Re-logs in with stored credentials to get fresh wallet values. Phone logins send the mobile
    /// number and password; any other login type sends socialId as both email and password, with
    /// the type labelled "Facebook".
    /// </summary>
    void UpdateData()
    {

        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        LoginData loginData = new LoginData();
        LoginType loginType = GlobalGameManager.instance.GetLoginType();
        loginData.email = (loginType == LoginType.Phone) ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId;
        loginData.password = (loginType == LoginType.Phone) ? playerPersonalDetails.password : playerPersonalDetails.socialId;
        loginData.LoginType = (loginType == LoginType.Phone) ? "phone" : "Facebook";
        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
        string jsonRequest = JsonMapper.ToJson(loginData);
        WebServices.instance.SendRequest(RequestType.Login, jsonRequest, true, true, OnServerResponseFound);
    }

    /// <summary>
    /// Only fills the input with a preset amount; the deposit still starts in AddMoney.
    /// </summary>
    public void SelectMoneyButton(int money )
    {
        mAddMoneyInputField.text = money.ToString();
    }

    public void AddMoney()
    {
        // Empty or non-numeric text becomes 0, so it fails the minimum: "99" shows the message,
        // "100" opens the payment page.
        amountToAdd = GetMoneyToAdd(mAddMoneyInputField.text);
        if (amountToAdd >= 100)
        {
            ShowWebView(amountToAdd);
        }
        else
        {
            MainMenuController.instance.ShowMessage("The amount should be at least 100", null, "OK");
        }

    }


    private void ShowWebView(int amountToAdd)
    {
        // Each deposit gets a new order id. The order id, user id and amount go into the URL path,
        // and the page opens outside the app, so no result comes back to this method.
        string orderId = Utility.GetOrderId();
        int id = GlobalGameManager.USER_ID;
        Application.OpenURL(string.Format("https://payment.rummy-site.example/index.php/register/paycashfree/{0}/{1}/0/{2}", orderId, id, amountToAdd));
    }

    /// <summary>
    /// Returns 0 for null, empty or text that int.TryParse rejects, such as "12.5" or values beyond
    /// int range, since TryParse sets the out value to 0 on failure.
    /// </summary>
    private int GetMoneyToAdd(string money)
    {
        if (string.IsNullOrEmpty(money))
        {
            return 0;
        }
        int moneyInt = 0;
        int.TryParse(money, out moneyInt);
        return moneyInt;
    }

    /// <summary>
    /// Shared callback for every request this screen sends. A non-empty errorMessage ends handling
    /// first, shown only when isShowErrorMessage is set. An empty response then shows a generic
    /// message, and only after both checks does it branch on the request type.
    /// </summary>
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);

        if (!String.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (String.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = "Server response not found.";
                }

                MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            return;
        }

        if (String.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            MainMenuController.instance.ShowMessage("Server response not found.", null, "OK");
            return;
        }

        if (requestCode == RequestType.Login)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            Debug.Log(serverResponse);
            JsonData response = JsonMapper.ToObject(serverResponse);
            playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
            // The success path runs only when status compares equal to true; any other value goes
            // to the message handling below.
            if (response["status"].Equals(true))
            {
                // mainWallet fills gamePoints slots 0, 1, 3 and 5 and the mainWallet field; a
                // missing or empty value gives "000" for slots 0 and 1 and "0" for the rest.
                if (response["result"]["mainWallet"] != null && response["result"]["mainWallet"].ToString().Length > 0)
                {
                    playerPersonalDetails.gamePoints[0] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
                }
                else
                {
                    playerPersonalDetails.gamePoints[0] = "000";
                }
                playerPersonalDetails.userName = response["result"]["userName"].ToString();
                playerPersonalDetails.emailId = response["result"]["emailId"].ToString();
                playerPersonalDetails.mobileNo = response["result"]["mobile"].ToString();
                playerPersonalDetails.countryName = response["result"]["countryName"].ToString();
                // An absent socialId is stored as an empty string rather than null.
                playerPersonalDetails.socialId = response["result"]["socialId"] != null ? response["result"]["socialId"].ToString() : "";
                // The server image URL is used only when userProfile is longer than 69 characters;
                // otherwise a Facebook image URL is built from a non-empty socialId; if neither
                // holds, the previous URL stays.
                if (response["result"]["userProfile"] != null && response["result"]["userProfile"].ToString().Length > 69)
                {
                    playerPersonalDetails.userProfileImageUrl = response["result"]["userProfile"].ToString();
                }
                else if (response["result"]["socialId"] != null && response["result"]["socialId"].ToString().Length > 0)
                {
                    playerPersonalDetails.userProfileImageUrl = GlobalGameManager.instance.GetFacebookImageURL(response["result"]["socialId"].ToString());
                }
                if (response["result"]["referalCode"] != null && response["result"]["referalCode"].ToString().Length > 0)
                {
                    playerPersonalDetails.referralCode = response["result"]["referalCode"].ToString();
                }

                if (response["result"]["mainWallet"] != null && response["result"]["mainWallet"].ToString().Length > 0)
                {
                    playerPersonalDetails.gamePoints[1] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
                }
                else
                {
                    playerPersonalDetails.gamePoints[1] = "000";
                }
                if (response["result"]["mainWallet"] != null && response["result"]["mainWallet"].ToString().Length > 0)
                {
                    playerPersonalDetails.gamePoints[0] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
                }
                else
                {
                    playerPersonalDetails.gamePoints[0] = "000";
                }
                // The win labels change only when the raw response text contains "winWallet";
                // otherwise they keep earlier values. Both labels get the same raw value, and
                // WithdrawAmount compares withdrawals against mWinBalance.
                if (serverResponse.Contains("winWallet"))
                {

                    if (response["result"]["winWallet"] != null && response["result"]["winWallet"].ToString().Length > 0)
                    {
                        mWinBalance.text = response["result"]["winWallet"].ToString();
                        mRedeemableBalance.text = response["result"]["winWallet"].ToString();
                    }
                    else
                    {
                        mWinBalance.text = "0";
                        mRedeemableBalance.text = "0";
                    }

                }
                if (response["result"]["mainWallet"] != null && response["result"]["mainWallet"].ToString().Length > 0)
                {
                    playerPersonalDetails.gamePoints[3] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
                }
                else
                {
                    playerPersonalDetails.gamePoints[3] = "0";
                }

                if (response["result"]["mainWallet"] != null && response["result"]["mainWallet"].ToString().Length > 0)
                {
                    playerPersonalDetails.gamePoints[5] = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
                }
                else
                {
                    playerPersonalDetails.gamePoints[5] = "0";
                }

                if (response["result"]["mainWallet"] != null && response["result"]["mainWallet"].ToString().Length > 0)
                {
                    playerPersonalDetails.mainWallet = Utility.DeleteDecimals(response["result"]["mainWallet"].ToString());
                }
                else
                {
                    playerPersonalDetails.mainWallet = "0";
                }

                if (response["result"]["winWallet"] != null && response["result"]["winWallet"].ToString().Length > 0)
                {
                    playerPersonalDetails.winWallet = Utility.DeleteDecimals(response["result"]["winWallet"].ToString());
                }
                else
                {
                    playerPersonalDetails.winWallet = "0";
                }

                // The label shows the raw mainWallet string, not the value passed through
                // DeleteDecimals.
                mCurrentBalance.text = response["result"]["mainWallet"].ToString();
                // Details are stored globally before UpdateAllText so other screens read the new
                // values; GetKYCStatus then starts the second request of the refresh chain.
                GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);
                MainMenuController.instance.UpdateAllText();
                GetKYCStatus();
            }
            else
            {
                string message = "";
                // The text comes from the "response" key whenever the raw response contains that
                // word anywhere, else from "message".
                if (serverResponse.Contains("response"))
                {
                    message = response["response"].ToString();
                }
                else
                {
                    message = response["message"].ToString();
                }
                if (message.Contains("User Not Verified"))
                {
                    string emailid = response["result"][0]["emailId"].ToString();
                }
                else if (message.Contains("User is blocked by admin"))
                {
                    // Blocked users get a two-button dialog: "Contact Us" opens the portal URL and
                    // "Cancel" does nothing.
                    MainMenuController.instance.ShowMessage(message + " get in touch with us to unblock your record",
                        () =>
                        {
                            Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                        }, () =>
                        {

                        }
                     , "Contact Us", "Cancel");
                }

                else if ((!message.Contains("Device Id not matched")))
                {
                    // Reached for any message other than the three matched above, so "Device Id
                    // not matched" and "User Not Verified" messages are never shown here.
                    if (isShowErrorMessage && message.Length > 0)
                    {
                        MainMenuController.instance.ShowMessage(message, null, "OK");
                    }
                }
            }
        }
        else if (requestCode == RequestType.AddBonus)
        {
            // After the bonus call the screen returns to the main menu and refetches user records;
            // the response content is not checked.
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            Debug.Log(serverResponse);
            JsonData response = JsonMapper.ToObject(serverResponse);
            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
            MainMenuController.instance.FetchUserRecords(false, false);
        }
        else if (requestCode == RequestType.GetCoinPackage)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            Debug.Log(serverResponse);

        }
        else if (requestCode == RequestType.GetKycDetails)
        {
            // Success is judged by the string form of "success" containing "1". Identity fields
            // are read straight from "data", while bank fields below are read only when their key
            // exists and otherwise become "".
            JsonData response = JsonMapper.ToObject(serverResponse);
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false);
            if (response["success"].ToString().Contains("1"))
            {
                kycStatus = new KYCStatus()
                {
                    adharNumber = response["data"]["adharCard_no"]?.ToString(),
                    adharStatus = response["data"]["is_aadharVerified"]?.ToString(),
                    panNumber = response["data"]["panCard_no"]?.ToString(),
                    panStatus = response["data"]["is_panVerified"]?.ToString()
                };

                // ContainsKey is needed because LitJson's string indexer throws on a missing key
                // rather than returning null.
                JsonData bankAcNumber = response["data"].ContainsKey("accno") ? response["data"]["accno"] : null;
                JsonData bankAcName = response["data"].ContainsKey("acc_holderName") ? response["data"]["acc_holderName"] : null;
                JsonData bankIfsc = response["data"].ContainsKey("ifsc") ? response["data"]["ifsc"] : null;
                JsonData bankName = response["data"].ContainsKey("bank_name") ? response["data"]["bank_name"] : null;
                JsonData bankCity = response["data"].ContainsKey("bank_city") ? response["data"]["bank_city"] : null;
                JsonData isBankVerified = response["data"].ContainsKey("is_bankVerified") ? response["data"]["is_bankVerified"] : null;
                JsonData kycStatusData = response["data"].ContainsKey("kyc_status") ? response["data"]["kyc_status"] : null;

                kycStatus.bankAcNumber = bankAcNumber != null ? bankAcNumber.ToString() : "";
                kycStatus.bankAcName = bankAcName != null ? bankAcName.ToString() : "";
                kycStatus.bankIfsc = bankIfsc != null ? bankIfsc.ToString() : "";
                kycStatus.bankName = bankName != null ? bankName.ToString() : "";
                kycStatus.bankCity = bankCity != null ? bankCity.ToString() : "";
                kycStatus.isBankVerified = isBankVerified != null ? isBankVerified.ToString() : "";
                kycStatus.isKycVerified = kycStatusData != null ? kycStatusData.ToString() : "";
            }
        }
        else if (requestCode == RequestType.WithdrawAmount)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            JsonData response = JsonMapper.ToObject(serverResponse);
            // "msg" is read before the status check. Failures show it as is; a successful status
            // shows a fixed message only when msg contains the success phrase, and pressing OK
            // calls UpdateData to refresh balances.
            string message = response["msg"].ToString();
            if (!response["status"].Equals(true))
            {
                MainMenuController.instance.ShowMessage(message, null, "OK");
            }
            else if (message.Contains("Withdraw amount successfully"))
            {
                MainMenuController.instance.ShowMessage("Withdraw request submitted successfully.", UpdateData, "OK");
            }
        }
    }

    /// <summary>
    /// Reports amountToAdd from the last AddMoney as a bonus for the current user; the reply is
    /// handled in the AddBonus branch.
    /// </summary>
    public void CheckIfAmountAdded(float newAmount)
    {
        AddBonus addBonus = new AddBonus() { amount = amountToAdd.ToString(), userId = GlobalGameManager.USER_ID.ToString() };
        string jsonRequest = JsonMapper.ToJson(addBonus);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        WebServices.instance.SendRequest(RequestType.AddBonus, jsonRequest, true, true, OnServerResponseFound);
    }

    /// <summary>
    /// Checks run in order: connectivity, KYC and bank status both exactly "Verified", non-negative
    /// user id, non-empty input, amount of at least 100, amount within the win balance. Example:
    /// input "150" with a win balance of "120" shows the not-enough-balance message.
    /// </summary>
    public void WithdrawAmount()
    {
        if (!WebServices.instance.IsInternetAvailable())
        {
            MainMenuController.instance.ShowMessage("Please make sure your internet connection is working fine", null, "OK");
            return;
        }
        if (kycStatus.isKycVerified != "Verified" || kycStatus.isBankVerified != "Verified")
        {
            MainMenuController.instance.ShowMessage("Please verify your KYC and Bank Details first.", null, "OK");
            return;
        }

        if (GlobalGameManager.USER_ID < 0)
            return;

        if (mWithdrawInputField.text.Length <= 0)
        {
            MainMenuController.instance.ShowMessage("Please enter redeem amount ", null, "OK");
        }
        else
        {

            // Unparseable input leaves 0, which then fails the 100 minimum.
            float.TryParse(mWithdrawInputField.text, out float redeemAmountInt);
            Debug.LogError("redeemAmountInt = " + redeemAmountInt);
            if (redeemAmountInt < 100)
            {
                MainMenuController.instance.ShowMessage("Please enter redeem amount more than 100Rs", null, "OK");
            }
            else if (redeemAmountInt > float.Parse(mWinBalance.text))
            {
                MainMenuController.instance.ShowMessage("You do not have enough redeemable balance.", null, "OK");
            }
            else
            {
                // The first button opens the Paytm number panel with the amount. The second sends
                // a bank withdrawal at once with the stored mobile number and clears the input
                // first.
                MainMenuController.instance.ShowMessage("Please choose your withdraw method.", () =>
                {
                    // paytm
                    EnterPaytmNumber(true, redeemAmountInt);
                }, () =>
                {
                    string jsonRequest = JsonMapper.ToJson(new WithdrawData()
                        {
                            userId = GlobalGameManager.USER_ID.ToString(),
                            userMobileNo = playerPersonalDetails.mobileNo,
                            orderId = Utility.GetOrderId(),
                            paymentType = "bank",
                            withdrawAmount = redeemAmountInt.ToString()
                        });
                    mWithdrawInputField.text = "";
                    MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
                    WebServices.instance.SendRequest(RequestType.WithdrawAmount, jsonRequest, true, true, OnServerResponseFound);
                }, "Paytm", "Bank Transfer");
            }
        }
    }

    /// <summary>
    /// Holds the Paytm withdrawal amount from EnterPaytmNumber(true, ...) until OnSubmitPaytmMobile
    /// sends it.
    /// </summary>
    float paytmRedeemAmount = 0;
    /// <summary>
    /// Hiding the panel with isShow false keeps the stored amount unchanged.
    /// </summary>
    public void EnterPaytmNumber(bool isShow, float amount = 0)
    {
        if (isShow)
        {
            paytmRedeemAmount = amount;
        }
        enterPaytmNumber.SetActive(isShow);
    }

    public void OnSubmitPaytmMobile(InputField field)
    {
        // Only the length is checked, so any text of 10 or more characters is sent as the mobile
        // number; the panel is hidden after the request is sent.
        if (field.text.Length >= 10)
        {

            string jsonRequest = JsonMapper.ToJson(new WithdrawData()
            {
                userId = GlobalGameManager.USER_ID.ToString(),
                userMobileNo = field.text,
                orderId = Utility.GetOrderId(),
                paymentType = "paytm",
                withdrawAmount = paytmRedeemAmount.ToString()
            });
            mWithdrawInputField.text = "";
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
            WebServices.instance.SendRequest(RequestType.WithdrawAmount, jsonRequest, true, true, OnServerResponseFound);
            EnterPaytmNumber(false);
        }
        else
        {
            MainMenuController.instance.ShowMessage("Please enter valid mobile number", null, "OK");

        }
    }
}
