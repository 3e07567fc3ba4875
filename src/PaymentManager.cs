/*
 * Handles adding money to the wallet. OnClickOnPurchase validates the entered amount, and
 * ShowWebView records it with the current wallet balance before opening the payment page in a
 * native web view. DestroyWebView closes that view; when an amount was entered, it logs in again
 * to fetch the wallet. The Login reply feeds the new balance to CheckIfAmountAdded, which sends an
 * AddBonus request only if the balance rose. Every reply passes through OnServerResponseFound, and
 * amountToAdd and previousAmount carry state between these steps, so ShowWebView must run first.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class PaymentManager : MonoBehaviour
{
    public InputField amountField;
    /// <summary>
    /// Set by ShowWebView from the input field; zero means no purchase was started, which
    /// DestroyWebView checks.
    /// </summary>
    public float amountToAdd;
    /// <summary>
    /// Wallet balance from gamePoints[0] when the web view opened, the baseline CheckIfAmountAdded
    /// compares against.
    /// </summary>
    public float previousAmount;

    public void CheckIfAmountAdded(float newAmount)
    {
        // Strict increase only: with 500 before and 650 after, the bonus request carries
        // amountToAdd, not the measured difference; 500 and 500 sends nothing.
        if (previousAmount < newAmount)
        {
            string jsonRequest = JsonMapper.ToJson(new AddBonus()
            {
                userId = GlobalGameManager.USER_ID + "",
                amount = amountToAdd + ""
            });
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true);
            WebServices.instance.SendRequest(RequestType.AddBonus, jsonRequest, true, true, OnServerResponseFound);
        }
    }

    public void DestroyWebView()
    {
        
        // A zero amount skips the login refresh and goes straight back to the main menu.
        if (amountToAdd == 0)
        {
            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true, "", false, true);
            MainMenuController.instance.FetchUserRecords(false, false);
        }
        else
        {
            PlayerPersonalDetails personalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
            LoginData loginData = new LoginData();
            LoginType loginType = GlobalGameManager.instance.GetLoginType();
            // Phone logins send the mobile number and stored password; any other login type sends
            // the social id in both fields along with the other type string.
            loginData.email = loginType == LoginType.PHONE ? personalDetails.mobileNo : personalDetails.socialId;
            loginData.password = loginType == LoginType.PHONE ? personalDetails.password : personalDetails.socialId;
            loginData.LoginType = loginType == LoginType.PHONE ? "phone" : "Facebook";
            loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
            string jsonRequest = JsonMapper.ToJson(loginData);
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true);
            WebServices.instance.SendRequest(RequestType.Login, jsonRequest, true, true, OnServerResponseFound);
        }
        // Runs on both branches, after any login request has been sent.
        NativeFunctionalityIntegration.SharedInstance.CloseWebView();
    }

    public void OnClickOnCancelPurchase()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.PAYMENT, false, true, "", false, true);

    }

    /// <summary>
    /// Empty text shows a prompt; "150" opens the web view; "99" gets the minimum-amount message.
    /// Non-numeric text makes int.Parse throw a FormatException.
    /// </summary>
    public void OnClickOnPurchase()
    {
        if (string.IsNullOrEmpty(amountField.text))
        {
            MainMenuController.instance.ShowMessage("Please enter valid amount", null, "OK");
            return;
        }
        if (int.Parse(amountField.text) >= 100)
        {
            ShowWebView();
            return;
        }
        MainMenuController.instance.ShowMessage("The amount should be at least 100", null, "OK");
    }

    /// <summary>
    /// Any non-empty errorMessage ends handling after removing the loading screen, and the message
    /// is shown only when isShowErrorMessage is set. An empty body gets a fixed message. Only Login
    /// and AddBonus replies are handled; other request codes are logged.
    /// </summary>
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);
        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (string.IsNullOrEmpty(errorMessage)) errorMessage = "Server response not found.";
                MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false,false);
            return;
        }
        if (string.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false,false);
            MainMenuController.instance.ShowMessage("Server response not found.", null, "OK");
            return;
        }
        switch (requestCode)
        {
            case RequestType.Login:
                {
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING,false,false);
                    Debug.Log(serverResponse);
                    JsonData jsonData = JsonMapper.ToObject(serverResponse);
                    PlayerPersonalDetails personalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
                    if (jsonData["status"].Equals(true))
                    {
                        // A null or empty mainWallet is stored as "000", which float.Parse turns
                        // into 0 for the comparison below.
                        if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                        {
                            personalDetails.gamePoints[0] = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                        }
                        else
                        {
                            personalDetails.gamePoints[0] ="000";
                        }
                        GlobalGameManager.instance.SetPlayerPersonalDetails(personalDetails);
                        CheckIfAmountAdded(float.Parse(personalDetails.gamePoints[0]));
                    }
                    else
                    {
                        string message = "";
                        // Picks the key by searching the raw reply text for "response", falling
                        // back to "message".
                        if (serverResponse.Contains("response"))
                        {
                            message = jsonData["response"].ToString();
                        }
                        else
                        {
                            message = jsonData["message"].ToString();
                        }
                        if (message.Contains("User Not Verified"))
                        {
                            string emailId = jsonData["result"][0]["emailId"].ToString();
                        }
                        else if (message.Contains("User is blocked by admin"))
                        {
                            MainMenuController.instance.ShowMessage(message + " get in touch with us to unblock your record"
                                , delegate
                                {
                                Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                               },
                           delegate
                           {
                            }
                            , "Contact Us", "Cancel");
                        }
                        else if (!message.Contains("Device Id not matched"))
                        {
                            if (isShowErrorMessage && message.Length > 0)
                            {
                                MainMenuController.instance.ShowMessage(message, null, "OK");
                            }
                        }
                    }
                    break;
                }
            case RequestType.AddBonus:
                {
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING,false, false);
                    Debug.Log(serverResponse);
                    JsonData jsonData = JsonMapper.ToObject(serverResponse);
                    bool isSuccess=jsonData["message"].ToString().Contains("success");
                    // Returns to the main menu and refreshes user records whatever the message
                    // says.
                    MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true, "", false, true);
                    MainMenuController.instance.FetchUserRecords(false, false);
                    break;
                }
            default:
                {
                    Debug.LogError("Unhandled Server response " + requestCode);
                    break;
                }
        }
    }

    public void ShowWebView()
    {
        amountToAdd = int.Parse(amountField.text);
        previousAmount = float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[0]);
        // Appends the order id from Utility.GetOrderId, the user id, a literal 0 and the amount to
        // the payment URL constant, then passes the result through WebsiteURL.Resolve; for amount
        // 150 the tail is .../{orderId}/{userId}/0/150.
        NativeFunctionalityIntegration.SharedInstance.OpenWebView(WebsiteURL.Resolve(string.Format(GameConstants.PAYTM_PAYMENT_URL + "{0}/{1}/0/{2}", Utility.GetOrderId(), GlobalGameManager.USER_ID, amountToAdd)));
    }

    private void Update()
    {
    }
}
