/*
 * Loads and submits a user's bank KYC details. Start and each OnEnable request the stored details,
 * the reply fills a KYCStatus, and UpdateKYCUI copies it into the input fields and a colored
 * status label. OnBankDetailsSubmit validates the fields and sends them, and once the user
 * dismisses the result message it fetches the details again, so the form shows what the server
 * holds. Both requests share OnServerResponseFound, which tells them apart by request type, and a
 * loading overlay shows while each one is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class kyc_bank_details_verify : MonoBehaviour
{
    /// <summary>
    /// Rebuilt on every successful GetKycDetails reply and null until the first one arrives.
    /// </summary>
    private KYCStatus kycStatus;
    public InputField Account_number;
    public InputField Account_name;
    public InputField bank_city;
    public InputField bank_name;
    public InputField IFSC;

    public Button Submit;

    public Text status_bank_kyc;
    void Start()
    {
        GetKYCStatus();
    }
        /// <summary>
        /// OnEnable runs before Start, so the first activation sends two GetKycDetails requests,
        /// while later re-enables send one.
        /// </summary>
        void OnEnable()
    {
        GetKYCStatus();
    }

    public void OnBankDetailsSubmit()
    {
        // User id and mobile come from GlobalGameManager rather than the form, and the five bank
        // fields are copied before validation, so the values that are checked are the ones sent.
        UpdateKYCData updateKYC = new UpdateKYCData
        {
            userId = "" + GlobalGameManager.USER_ID,
            mobile = GlobalGameManager.instance.GetPlayerPersonalDetails().mobileNo
        };
        updateKYC.accno = Account_number.text;
        updateKYC.accHolderName = Account_name.text;
        updateKYC.ifsc = IFSC.text;
        updateKYC.bankName = bank_name.text;
        updateKYC.bankCity = bank_city.text;
        // Validation stops at the first failing field, in this order: account number, holder name,
        // IFSC, bank name, city; nothing is sent until all of them pass.
        if (!Utility.IsValidAccountNo(updateKYC.accno))
        {
            MainMenuController.instance.ShowMessage("Please enter valid account number.", null, "OK");
            return;
        }

        if (!Utility.IsValidAccountHolderName(updateKYC.accHolderName))
        {
            MainMenuController.instance.ShowMessage("Please enter valid account holder name.", null, "OK");
            return;
        }
        if (!Utility.IsValidIFSC(updateKYC.ifsc))
        {
            MainMenuController.instance.ShowMessage("Please enter valid IFSC code.", null, "OK");
            return;
        }
        if (!Utility.IsValidBannkName(updateKYC.bankName))
        {
            MainMenuController.instance.ShowMessage("Please enter valid bank name.", null, "OK");
            return;
        }
        if (!Utility.IsValidbankCity(updateKYC.bankCity))
        {
            MainMenuController.instance.ShowMessage("Please enter valid bank city.", null, "OK");
            return;
        }

        string requestData = JsonMapper.ToJson(updateKYC);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        // Logs the endpoint configured for SetKycDetails, looked up in GameConstants.GAME_URLS by
        // the enum's integer value.
        Debug.Log(GameConstants.GAME_URLS[(int)RequestType.SetKycDetails]);
        WebServices.instance.SendRequest(RequestType.SetKycDetails, requestData, true, true, OnServerResponseFound);
    }

    private void GetKYCStatus()
    {
        // The JSON is built by string concatenation, so USER_ID goes in as is; an id of 42 gives
        // {"userId":"42"}.
        string requestData = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        WebServices.instance.SendRequest(RequestType.GetKycDetails, requestData, true, true, OnServerResponseFound);
    }

    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        // An error is handled only when it should be shown and is non-empty; otherwise an empty
        // reply counts as a failure. Both paths drop the loading overlay and return to the main
        // menu screen.
        if (isShowErrorMessage && errorMessage.Length > 0)
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false);
            MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
        }
        else if (serverResponse.Length <= 0)
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false);
            MainMenuController.instance.ShowMessage("Server is not responding please try again later.", null, "OK");
            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
        }
        else
        {
            switch (requestType)
            {
                case RequestType.SetKycDetails:
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
                    // Only a message containing the exact server text "kyc added succesfully" is
                    // replaced with a friendlier one; any other message is shown as sent, and OK
                    // then reloads the details.
                    string toCheckMessage = JsonMapper.ToObject(serverResponse)["message"].ToString();
                    if (toCheckMessage.Contains("kyc added succesfully"))
                    {
                        toCheckMessage = "Bank details submitted successfully";
                    }
                    MainMenuController.instance.ShowMessage(toCheckMessage, () => GetKYCStatus(), "OK");
                    break;
                case RequestType.GetKycDetails:
                    JsonData jsonResult = JsonMapper.ToObject(serverResponse);
                    MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false);
                    // The success field is compared as text, so any value whose string contains a
                    // 1 counts, such as 1 or 10.
                    if (jsonResult["success"].ToString().Contains("1"))
                    {
                        // Aadhaar and PAN values are read directly from data, while the bank
                        // fields below are looked up with ContainsKey, so a missing key becomes an
                        // empty string.
                        kycStatus = new KYCStatus
                        {
                            adharNumber = jsonResult["data"]["adharCard_no"]?.ToString(),
                            adharStatus = jsonResult["data"]["is_aadharVerified"]?.ToString(),
                            panNumber = jsonResult["data"]["panCard_no"]?.ToString(),
                            panStatus = jsonResult["data"]["is_panVerified"]?.ToString()
                        };
                        JsonData accNoObject = jsonResult["data"].ContainsKey("accno") ? jsonResult["data"]["accno"] : null;
                        JsonData accNameObject = jsonResult["data"].ContainsKey("acc_holderName") ? jsonResult["data"]["acc_holderName"] : null;
                        JsonData ifsc = jsonResult["data"].ContainsKey("ifsc") ? jsonResult["data"]["ifsc"] : null;
                        JsonData bankName = jsonResult["data"].ContainsKey("bank_name") ? jsonResult["data"]["bank_name"] : null;
                        JsonData bankCity = jsonResult["data"].ContainsKey("bank_city") ? jsonResult["data"]["bank_city"] : null;
                        JsonData isBankVerified = jsonResult["data"].ContainsKey("is_bankVerified") ? jsonResult["data"]["is_bankVerified"] : null;
                        JsonData kycStatusValue = jsonResult["data"].ContainsKey("kyc_status") ? jsonResult["data"]["kyc_status"] : null;
                        kycStatus.bankAcNumber = accNoObject != null ? accNoObject.ToString() : "";
                        kycStatus.bankAcName = accNameObject != null ? accNameObject.ToString() : "";
                        kycStatus.bankIfsc = ifsc != null ? ifsc.ToString() : "";
                        kycStatus.bankName = bankName != null ? bankName.ToString() : "";
                        kycStatus.bankCity = bankCity != null ? bankCity.ToString() : "";
                        kycStatus.isBankVerified = isBankVerified != null ? isBankVerified.ToString() : "";
                        kycStatus.isKycVerified = kycStatusValue != null ? kycStatusValue.ToString() : "";
                        UpdateKYCUI();
                    }
                    break;
                // A Login reply that reports a blocked user offers to open the portal URL from
                // GlobalGameManager, and Cancel does nothing.
                case RequestType.Login:
                    if (serverResponse.Contains("User is blocked by admin"))
                    {
                        MainMenuController.instance.ShowMessage("Your record is obstructed by administrator please reach us to unblock your account.", () => Application.OpenURL(GlobalGameManager.instance.GetPortalURL()), () => { }, "Contact Us", "Cancel");
                    }
                    break;
            }
            Debug.Log("Enter in PlayerProfileManager data = " + JsonMapper.ToJson(GlobalGameManager.instance.GetPlayerPersonalDetails()));
        }
    }
    private void UpdateKYCUI()
    {
        // The raw status string is shown as the label text and also chooses its color.
        status_bank_kyc.text = kycStatus.isBankVerified;
        status_bank_kyc.color = GetKycStatusColor(kycStatus.isBankVerified);
        Account_number.text = kycStatus.bankAcNumber;
        Account_name.text = kycStatus.bankAcName;
        IFSC.text = kycStatus.bankIfsc;
        bank_name.text = kycStatus.bankName;
        bank_city.text = kycStatus.bankCity;
    }
    private Color GetKycStatusColor(string status)
    {
        // Matching is exact and case-sensitive, so "pending" or an empty status falls through to
        // white.
        if (status == "Pending")
        {
            return Color.yellow;
        }
        else if (status == "Verified")
        {
            return Color.green;
        }
        else if (status == "Rejected")
        {
            return Color.red;
        }
        return Color.white;
    }


    void Update()
    {
        
    }
}
