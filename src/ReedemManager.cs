/*
 * Runs the withdrawal screen: Start clears the amount texts, shows loading and asks WebServices
 * for the withdrawable amount, and OnServerResponseFound routes both that reply and the later
 * redeem reply by request type. A successful amount reply fills the texts and withdrawableAmount,
 * unless KYC isn't approved or the account is blocked, in which case a two-button message opens
 * the portal or returns to the main menu. OnClickOnWithdraw sends a redeem request only once
 * withdrawableAmount is at least 5.
 */
using UnityEngine;
using UnityEngine.UI;
public class ReedemManager : MonoBehaviour
{
    public InputField inputField;
    public Text availableAmountText;
    public Text withdrawableAmountText;
    /// <summary>
    /// Stays 0 until the amount reply arrives, so withdrawing earlier is refused; after a reply it
    /// is never below 1.
    /// </summary>
    float withdrawableAmount;
    /// <summary>
    /// The limit exactly as the server sent it, passed back unchanged as withdrawAmountLimit.
    /// </summary>
    public string withdrawbleAmountinString="";
    public void OnClickOnBack()
    {        
        MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
    }
    public void OnClickOnWithdraw()
    {
        // The check uses the server's limit, e.g. 4.5 is refused and 5 passes; inputField.text is
        // sent as typed.
        if (withdrawableAmount < 5)
        {
            MainMenuController.instance.ShowMessage("You cannot withdraw less than " + 5 + " Play more to increase your withdrawable amount", null,"OK");
            return;
        }
        RedeemRequestData redeemRequestData = new RedeemRequestData();
        redeemRequestData.userId = string.Empty + GlobalGameManager.USER_ID;
        redeemRequestData.redeemAmount = inputField.text+"";
        redeemRequestData.withdrawAmountLimit = withdrawbleAmountinString;        
        // The loading screen opened here is removed at the top of OnServerResponseFound.
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING);

        WebServices.instance.SendRequest(RequestType.SendRedeemRequest, LitJson.JsonMapper.ToJson(redeemRequestData), true, true, OnServerResponseFound);
    }
    /// <summary>
    /// The server's message is always shown; only success "1" leaves this screen for the main menu.
    /// </summary>
    void OnRedeemResponseFound(string serverResponse)
    {
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(serverResponse);
        MainMenuController.instance.ShowMessage(jsonData["message"].ToString(),null, "OK");
        if (jsonData["success"].ToString() == "1")
        {
            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
        }
    }
    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        // Closes the loading screen for every reply, whether it succeeded or failed.
        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
        if (isShowErrorMessage && errorMessage.Length > 0)
        {
            // A failed amount fetch leaves nothing to show here, so it returns to the main menu; a
            // failed redeem stays on this screen.
            if (requestType == RequestType.GetWithdrawableAmount)
            {
                MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
            }
            MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
        }
        else
        {
            if (serverResponse.Length > 0)
            {
                if (requestType == RequestType.GetWithdrawableAmount)
                {
                    OnWithdrawableAmountFound(serverResponse);
                }
                else if (requestType == RequestType.SendRedeemRequest)
                {
                    OnRedeemResponseFound(serverResponse);
                }
                else
                {
                    Debug.LogError("Unhandled request type found = " + requestType);
                }
            }
            else
            {
                if (requestType == RequestType.GetWithdrawableAmount)
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
                }
                MainMenuController.instance.ShowMessage("Server is not responding please try again later.", null, "OK");
            }
        }
    }
    void OnWithdrawableAmountFound(string serverResponse)
    {
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(serverResponse);
        // success is compared as text, so only exactly "1" passes.
        if (jsonData["success"].ToString() != "1")
        {
            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
            MainMenuController.instance.ShowMessage("Error while getting server response",null, "OK");
        }
        else
        {
            // KYC is checked before blocking: kycApproved must contain "Yes" and blockuser must
            // contain "No" for the amounts to load.
            if (!jsonData["kycApproved"].ToString().Contains("Yes"))
            {
                MainMenuController.instance.ShowMessage("Your KYC is not updated please visit " + GlobalGameManager.instance.GetPortalURL() + " to update your kyc", () =>
                 {
                     Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                     MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
                 }, () =>
                 {
                     MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
                 }, "Update KYC", "Cancel");
            }
            else if (!jsonData["blockuser"].ToString().Contains("No"))
            {
                MainMenuController.instance.ShowMessage("Your Account is blocked. Please contact us to unblock your account" + GlobalGameManager.instance.GetPortalURL(), () =>
                {
                    Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                    MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
                }, () =>
                {
                    MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
                }, "Update KYC", "Cancel");
            }
            else
            {
                // The available amount is the second gamePoints entry, while the private-room
                // entry check uses the first.
                availableAmountText.text = GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[1];
                Debug.LogError("\tavailableAmountText.text " + availableAmountText.text);
                withdrawableAmountText.text = jsonData["withdrawAmountLimit"].ToString();
                Debug.LogError("withrdawable amount " + withdrawableAmountText.text);
                withdrawbleAmountinString =  jsonData["withdrawAmountLimit"].ToString();
                // float.Parse throws on non-numeric text; a limit of "0.4" is raised to 1, which
                // is still under 5, so withdrawing stays blocked.
                withdrawableAmount = float.Parse(withdrawbleAmountinString);
                if (withdrawableAmount<1)
                {
                    withdrawableAmount = 1;
                }
            }
        }
    }

    private void Start()
    {
        withdrawableAmountText.text = "";
        availableAmountText.text = "";
        // The request body is built by string concatenation around USER_ID.
        string messageData = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
        WebServices.instance.SendRequest(RequestType.GetWithdrawableAmount, messageData, true, true, OnServerResponseFound);
    }
}
