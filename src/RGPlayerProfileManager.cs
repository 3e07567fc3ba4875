/*
 * Shows the signed-in player's profile and KYC state, and uploads KYC documents. On Start it
 * creates a cancellation source, re-sends the stored login to refresh the player's details, then
 * requests KYC details. Both replies, and every KYC upload reply, return through
 * OnServerResponseFound, which branches on the request type. The profile image comes from the
 * shared GlobalGameManager cache, or is downloaded into that cache if nothing is there yet. Picked
 * document paths are kept in per-proof fields; the Verify methods later read those files,
 * base64-encode them off the main thread and post them, and OnDisable cancels any reads still
 * pending.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using NativeFilePickerNamespace;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System;

public class RGPlayerProfileManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance; nothing here clears it.
    /// </summary>
    public static RGPlayerProfileManager instance;

    /// <summary>
    /// Working copy of the shared details, fetched in UpdateData and written back with
    /// SetPlayerPersonalDetails after a successful login reply.
    /// </summary>
    PlayerPersonalDetails playerPersonalDetails;
    /// <summary>
    /// Stays null until a successful GetKycDetails reply fills it.
    /// </summary>
    public KYCStatus kycStatus;

    [SerializeField] Text nameText = null;
    [SerializeField] Text emailText = null;
    [SerializeField] Text mobileNoText = null;
    [SerializeField] RawImage userProfileImage = null;
    [SerializeField] Text KycVerification;

    /// <summary>
    /// Created in Start and cancelled and disposed in OnDisable; its token goes to every upload, so
    /// file reads still pending stop when the screen is disabled.
    /// </summary>
    private CancellationTokenSource mCancellationTokenSource;

    /// <summary>
    /// One path per proof slot, filled in OpenExplorer; each stays empty until a file is picked,
    /// and a later pick replaces the earlier one. The Verify methods check these before uploading.
    /// </summary>
    private string mAdharPDFPath;
    private string mAdharFrontImagePath;
    private string mAdharBackImagePath;
    private string mPAN_DLPDFPath;
    private string mPAN_DLImagePath;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The token source is made before anything else, so the upload methods always have one to
        // read.
        NewToken();
        UpdateData();
        DownloadProfilePhoto();
    }

    public void updateprofile_image()
    {
        // Lets other code push the cached image onto this screen after the cache changes.
        userProfileImage.texture = GlobalGameManager.playerProfileImage;
    }

    public void DownloadProfilePhoto()
    {
        PlayerPersonalDetails playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
        // With no cached image, the texture is downloaded and OnUserProfileDownloaded fills the
        // cache; an empty URL only logs, and the image is left as it is.
        if (GlobalGameManager.playerProfileImage == null)
        {
            if (playerPersonalDetails.userProfileImageUrl.Length > 0)
            {
                Debug.LogError("ImageURl = " + playerPersonalDetails.userProfileImageUrl);
                WebServices.instance.DownloadImage(playerPersonalDetails.userProfileImageUrl, "userProfile", OnUserProfileDownloaded);
            }
            else
            {
                Debug.LogError("Profile url not found to download");
            }
        }
        else
        {
            userProfileImage.texture = GlobalGameManager.playerProfileImage;
        }
    }

    /// <summary>
    /// A null texture falls back to the default sprite's texture, so the cache holds a texture
    /// after every download attempt.
    /// </summary>
    public void OnUserProfileDownloaded(Texture2D userProfileSprite)
    {
        if (userProfileSprite != null)
        {
            GlobalGameManager.playerProfileImage = userProfileSprite;
        }
        else
        {
            GlobalGameManager.playerProfileImage = GlobalGameManager.instance.defaultUserProfileSprite.texture;
        }
        if (PlayerProfileManager.instance != null)
        {
            PlayerProfileManager.instance.OnProfileDownloaded();
        }
        // Unity's overloaded equality makes a destroyed component compare equal to null, so this
        // check skips the assignment when the screen was closed before the download finished.
        if (this != null)
        {
            userProfileImage.texture = GlobalGameManager.playerProfileImage;
        }
    }

    /// <summary>
    /// Refreshes the profile by re-sending the stored credentials as a Login request; the loading
    /// screen stays up until the reply handler removes it.
    /// </summary>
    void UpdateData()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();

        LoginData loginData = new LoginData();
        LoginType loginType = GlobalGameManager.instance.GetLoginType();

        // A phone login sends the mobile number and password; any other login type sends socialId
        // in both fields, with "Facebook" as the type.
        loginData.email = loginType == LoginType.PHONE ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId;
        loginData.password = loginType == LoginType.PHONE ? playerPersonalDetails.password : playerPersonalDetails.socialId;
        loginData.LoginType = loginType == LoginType.PHONE ? "phone" : "Facebook";
        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
        string json = JsonMapper.ToJson(loginData);
        WebServices.instance.SendRequest(RequestType.Login, json, true, true, OnServerResponseFound);
    }

    public void OnClickOnChangePassword()
    {
        SoundManager.instance.PlayClickSound();
        MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, true, "2");
    }

    public void OnClickOnLogOut()
    {
        SoundManager.instance.PlayClickSound();
        MainMenuController.instance.ShowMessage("Are you sure you want to logout?", OnLogoutConfirmed, null, "Yes", "No");
    }

    public void OnLogoutConfirmed()
    {
        // Clears the session through GlobalGameManager, then returns to the registration screen
        // with argument "1" and refreshes every text.
        GlobalGameManager.instance.LogOut();
        MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, true, true, "1");
        MainMenuController.instance.UpdateAllText();
    }

    /// <summary>
    /// Single handler for Login, SetKycDetails and GetKycDetails replies. An error with a non-empty
    /// message closes the profile screen and shows that message. An empty response shows a
    /// no-response message and closes the screen. Any other request type is ignored.
    /// </summary>
    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        // The loading screen is removed first for every reply, including errors.
        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
        if (isShowErrorMessage && errorMessage.Length > 0)
        {
            OnClose();
            MainMenuController.instance.ShowMessage(errorMessage);
        }
        else if (serverResponse.Length > 0)
        {
            if (requestType == RequestType.Login)
            {
                Debug.Log(serverResponse);
                JsonData jsonData = JsonMapper.ToObject(serverResponse);

                // Only a boolean true status counts as success. On failure, only a reply
                // containing the blocked-user text shows a message; any other failure leaves the
                // screen as it is.
                if (jsonData["status"].Equals(true))
                {
                    playerPersonalDetails.userName = jsonData["result"]["userName"].ToString();
                    playerPersonalDetails.emailId = jsonData["result"]["emailId"].ToString();
                    playerPersonalDetails.mobileNo = jsonData["result"]["mobile"].ToString();
                    playerPersonalDetails.countryName = jsonData["result"]["countryName"].ToString();
                    // A missing socialId becomes an empty string.
                    playerPersonalDetails.socialId = jsonData["result"]["socialId"] != null ? jsonData["result"]["socialId"].ToString() : "";
                    // The image URL is the userProfile string only when it is longer than 69
                    // characters; otherwise a non-empty socialId yields the URL from
                    // GetFacebookImageURL; otherwise the earlier URL is kept. Example: a
                    // 40-character userProfile with socialId "abc" gives
                    // GetFacebookImageURL("abc").
                    if (jsonData["result"]["userProfile"] != null && jsonData["result"]["userProfile"].ToString().Length > 69)
                    {
                        playerPersonalDetails.userProfileImageUrl = jsonData["result"]["userProfile"].ToString();
                    }
                    else if (jsonData["result"]["socialId"] != null && jsonData["result"]["socialId"].ToString().Length > 0)
                    {
                        playerPersonalDetails.userProfileImageUrl = GlobalGameManager.instance.GetFacebookImageURL(jsonData["result"]["socialId"].ToString());
                    }
                    // The referral code is overwritten only when the reply holds a non-empty one.
                    if (jsonData["result"]["referalCode"] != null && jsonData["result"]["referalCode"].ToString().Length > 0)
                    {
                        playerPersonalDetails.referralCode = jsonData["result"]["referalCode"].ToString();
                    }

                    // mainWallet, with its decimals removed by Utility.DeleteDecimals, is copied
                    // into gamePoints slots 1, 0, 3 and 5 and into mainWallet itself. When it is
                    // missing or empty, slots 0 and 1 get "000" and the rest get "0". gamePoints
                    // must therefore hold at least six entries.
                    if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.gamePoints[1] = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.gamePoints[1] = "000";
                    }
                    if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.gamePoints[0] = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.gamePoints[0] = "000";
                    }
                    if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.gamePoints[3] = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.gamePoints[3] = "0";
                    }

                    if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.gamePoints[5] = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.gamePoints[5] = "0";
                    }
                    if (jsonData["result"]["mainWallet"] != null && jsonData["result"]["mainWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.mainWallet = Utility.DeleteDecimals(jsonData["result"]["mainWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.mainWallet = "0";
                    }
                    // winWallet is read separately and falls back to "0".
                    if (jsonData["result"]["winWallet"] != null && jsonData["result"]["winWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.winWallet = Utility.DeleteDecimals(jsonData["result"]["winWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.winWallet = "0";
                    }
                    // The details are saved back before the text refresh and the KYC request, so
                    // other screens read the new wallet values.
                    GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);
                    UpdateText();

                    // Chains the second request; GetKYCStatus shows the loading screen again after
                    // it was removed above.
                    GetKYCStatus();
                }
                else
                {
                    if (serverResponse.Contains("User is blocked by admin"))
                    {
                        // A blocked user's screen is closed and a dialog opens; Contact Us opens
                        // the portal URL, and Cancel does nothing.
                        OnClose();
                        MainMenuController.instance.ShowMessage("Your record is obstructed by administrator please reach us to unblock your account.",
                        () => Application.OpenURL(GlobalGameManager.instance.GetPortalURL()), () => { }, "Contact Us", "Cancel");
                    }
                }
            }
            else if (requestType == RequestType.SetKycDetails)
            {
                Debug.Log("server response " + serverResponse);
                JsonData jsonData = JsonMapper.ToObject(serverResponse);

                // Upload replies show the server's message field whatever it says; the KYC label
                // is not refreshed here.
                MainMenuController.instance.ShowMessage(jsonData["message"].ToString());
            }
            else if (requestType == RequestType.GetKycDetails)
            {
                JsonData jsonData = JsonMapper.ToObject(serverResponse);
                MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false);
                // Any success value whose text contains "1" counts; the loading screen is hidden
                // before the check, whatever the result.
                if (jsonData["success"].ToString().Contains("1"))
                {
                    kycStatus = new KYCStatus
                    {
                        adharNumber = jsonData["data"]["adharCard_no"]?.ToString(),
                        adharStatus = jsonData["data"]["is_aadharVerified"]?.ToString(),
                        panNumber = jsonData["data"]["panCard_no"]?.ToString(),
                        panStatus = jsonData["data"]["is_panVerified"]?.ToString()
                    };

                    // The bank fields and the overall KYC status are optional; ContainsKey guards
                    // each one, and a missing key becomes an empty string.
                    var accno = jsonData["data"].ContainsKey("accno") ? jsonData["data"]["accno"] : null;
                    var acc_holderName = jsonData["data"].ContainsKey("acc_holderName") ? jsonData["data"]["acc_holderName"] : null;
                    var ifsc = jsonData["data"].ContainsKey("ifsc") ? jsonData["data"]["ifsc"] : null;
                    var bank_name = jsonData["data"].ContainsKey("bank_name") ? jsonData["data"]["bank_name"] : null;
                    var bank_city = jsonData["data"].ContainsKey("bank_city") ? jsonData["data"]["bank_city"] : null;
                    var is_bankVerified = jsonData["data"].ContainsKey("is_bankVerified") ? jsonData["data"]["is_bankVerified"] : null;
                    var kyc_status = jsonData["data"].ContainsKey("kyc_status") ? jsonData["data"]["kyc_status"] : null;
                    kycStatus.bankAcNumber = accno != null ? accno.ToString() : "";
                    kycStatus.bankAcName = acc_holderName != null ? acc_holderName.ToString() : "";
                    kycStatus.bankIfsc = ifsc != null ? ifsc.ToString() : "";
                    kycStatus.bankName = bank_name != null ? bank_name.ToString() : "";
                    kycStatus.bankCity = bank_city != null ? bank_city.ToString() : "";
                    kycStatus.isBankVerified = is_bankVerified != null ? is_bankVerified.ToString() : "";
                    kycStatus.isKycVerified = kyc_status != null ? kyc_status.ToString() : "";
                    UpdateKYCUI();
                }
            }
        }
        else
        {
            MainMenuController.instance.ShowMessage("Server is not responding please try again later.");
            OnClose();
        }
    }

    void UpdateKYCUI()
    {
        // Only the exact, case-sensitive text "Verified" shows as verified; an empty or missing
        // kyc_status shows as pending.
        bool isVerified = kycStatus.isKycVerified == "Verified";
        KycVerification.text = isVerified ? "KYC Verified" : "KYC Pending";
    }

    void UpdateText()
    {
        nameText.text = playerPersonalDetails.userName;
        emailText.text = playerPersonalDetails.emailId;
        mobileNoText.text = playerPersonalDetails.mobileNo;
    }

    public void OnClose()
    {
        Debug.Log("OnClose");
        // Removes the profile screen; used on error replies and for blocked users.
        MainMenuController.instance.DestroyOldScreens(ScreenType.PLAYER_PROFILE, true);
    }

    void GetKYCStatus()
    {
        // The body carries only userId and is built by concatenation; its reply is handled in the
        // GetKycDetails branch.
        string json = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        WebServices.instance.SendRequest(RequestType.GetKycDetails, json, true, true, OnServerResponseFound, null);
    }

    #region KYC VERIFICATION
    void OpenFilePicker(FileType fileType, ProofType proofType)
    {
        // A busy picker makes the call return with no message. Denied shows a message whose action
        // opens the settings. Granted opens the explorer. ShouldAsk asks once and opens only if
        // permission is then granted; otherwise it returns silently.
        if (NativeFilePicker.IsFilePickerBusy())
            return;

        NativeFilePicker.Permission permission = NativeFilePicker.CheckPermission(false);
        Debug.Log("Permission result: " + permission);

        switch (permission)
        {
            case NativeFilePicker.Permission.Denied:
                MainMenuController.instance.ShowMessage("Would Require Storage Permission Enable", () => NativeFilePicker.OpenSettings());
                break;
            case NativeFilePicker.Permission.Granted:
                OpenExplorer(fileType, proofType);
                break;
            case NativeFilePicker.Permission.ShouldAsk:
                permission = NativeFilePicker.RequestPermission(false);
                if (permission == NativeFilePicker.Permission.Granted)
                {
                    OpenExplorer(fileType, proofType);
                }
                break;
        }
    }

    void OpenExplorer(FileType fileType, ProofType proofType)
    {
        // Images are filtered by the image MIME wildcard, and PDFs by the type NativeFilePicker
        // maps from the "pdf" extension.
        string pdfs = NativeFilePicker.ConvertExtensionToFileType("pdf");

        string[] fileTypesAllowed = fileType == FileType.IMAGE ? new string[] { "image/*" } : new string[] { pdfs };
        NativeFilePicker.PickFile((path) =>
        {
            // A null path means the pick was cancelled, and the slot keeps its earlier path.
            if (path == null)
                return;
            FileInfo file = new FileInfo(path);
            // Files over 512000 bytes are rejected with a message, and the path is not stored; for
            // example, a 600000-byte PDF leaves the slot unchanged.
            if (file.Length > 512000)
            {
                MainMenuController.instance.ShowMessage("Select File below 512 kb");
                return;
            }
            switch (proofType)
            {
                case ProofType.ADHAR_PDF:
                    mAdharPDFPath = path;
                    break;
                case ProofType.ADHAR_IMG_FRONT:
                    mAdharFrontImagePath = path;
                    break;
                case ProofType.ADHAR_IMG_BACK:
                    mAdharBackImagePath = path;
                    break;
                case ProofType.PAN_DL_PDF:
                    mPAN_DLPDFPath = path;
                    break;
                case ProofType.PAN_DL_IMG:
                    mPAN_DLImagePath = path;
                    break;
                default:
                    break;
            }
        }, fileTypesAllowed);
    }

    /// <summary>
    /// Reads the whole file on the thread pool, base64-encodes it and posts it under the JSON key
    /// id. The SetKycDetails branch of OnServerResponseFound removes the loading screen shown here.
    /// </summary>
    async void SendBase64ToServer(string path, CancellationToken cancellationToken, string id)
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        string base64 = await Task.Run(() =>
        {
            return Convert.ToBase64String(System.IO.File.ReadAllBytes(path));
        }, cancellationToken);
        // A cancellation that arrives during the read stops the upload and removes the loading
        // screen.
        if (cancellationToken.IsCancellationRequested)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            return;
        }

        // Base64 text uses only letters, digits, '+', '/' and '=', so it can sit inside the JSON
        // string without escaping.
        string json = "{\"userId\":\"" + GlobalGameManager.USER_ID +
             "\"," + "\"" + id + "\":\"" + base64 + "\"}";

        WebServices.instance.SendRequest(RequestType.SetKycDetails, json, true, true, OnServerResponseFound);
    }

    /// <summary>
    /// Reads the two files one after the other and sends both in one request under id1 and id2;
    /// cancellation is checked only after both reads finish.
    /// </summary>
    async void SendBase64ToServer(string path1, string path2, CancellationToken cancellationToken, string id1, string id2)
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        string result1 = await Task.Run(() =>
        {
            return Convert.ToBase64String(System.IO.File.ReadAllBytes(path1));
        }, cancellationToken);

        string result2 = await Task.Run(() =>
        {
            return Convert.ToBase64String(System.IO.File.ReadAllBytes(path2));
        }, cancellationToken);

        if (cancellationToken.IsCancellationRequested)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            return;
        }


        string json = "{\"userId\":\"" + GlobalGameManager.USER_ID +
             "\"," + "\"" + id1 + "\":\"" + result1 + "\"," + "\"" + id2 + "\":\"" + result2 + "\"}";
        WebServices.instance.SendRequest(RequestType.SetKycDetails, json, true, true, OnServerResponseFound);
    }

    private void DisposeToken()
    {
        // Cancelling before Dispose lets reads still pending see the cancellation.
        if (mCancellationTokenSource != null)
        {
            mCancellationTokenSource.Cancel();
            mCancellationTokenSource.Dispose();
        }
    }

    private void NewToken()
    {
        mCancellationTokenSource = new CancellationTokenSource();
    }

    private void OnDisable()
    {
        // Disabling the screen stops any uploads that have not yet been sent.
        DisposeToken();
    }

    public void OpenAdharPDF()
    {
        // Each picker entry point pairs a file filter with the proof slot its chosen path fills.
        OpenFilePicker(FileType.PDF, ProofType.ADHAR_PDF);
    }

    public void OpenAdharFrontImage()
    {
        OpenFilePicker(FileType.IMAGE, ProofType.ADHAR_IMG_FRONT);
    }

    public void OpenAdharBackImage()
    {
        OpenFilePicker(FileType.IMAGE, ProofType.ADHAR_IMG_BACK);
    }

    public void OpenPAN_DLPDF()
    {
        OpenFilePicker(FileType.PDF, ProofType.PAN_DL_PDF);
    }

    public void OpenPAN_DLImage()
    {
        OpenFilePicker(FileType.IMAGE, ProofType.PAN_DL_IMG);
    }

    public void VerifyAdharPDF()
    {
        Debug.Log(mAdharPDFPath);
        // The upload runs only once a PDF path has been picked; the file goes under the key
        // "aadharpdf".
        if (string.IsNullOrEmpty(mAdharPDFPath))
        {
            MainMenuController.instance.ShowMessage("Please Select Adhar PDF First");
            return;
        }
        SendBase64ToServer(mAdharPDFPath, mCancellationTokenSource.Token, "aadharpdf");
    }

    public void VerifyAdharImage()
    {
        // Both the front and back images must be picked, with the front checked first; they are
        // then sent together in one request.
        if (string.IsNullOrEmpty(mAdharFrontImagePath))
        {
            MainMenuController.instance.ShowMessage("Please Select Adhar Front Image");
            return;
        }
        if (string.IsNullOrEmpty(mAdharBackImagePath))
        {
            MainMenuController.instance.ShowMessage("Please Select Adhar Back Image");
            return;
        }
        SendBase64ToServer(mAdharFrontImagePath, mAdharBackImagePath, mCancellationTokenSource.Token, "aadharFrontImg", "aadharBackImg");
    }

    public void VerifyPAN_DLPDF()
    {
        // Each remaining Verify method checks its own slot, then sends the file under a fixed key
        // ("panpdf" or "panImg").
        if (string.IsNullOrEmpty(mPAN_DLPDFPath))
        {
            MainMenuController.instance.ShowMessage("Please Select PDF/DL PDF First");
            return;
        }
        SendBase64ToServer(mPAN_DLPDFPath, mCancellationTokenSource.Token, "panpdf");
    }

    public void VerifyPAN_DLImage()
    {
        if (string.IsNullOrEmpty(mPAN_DLImagePath))
        {
            MainMenuController.instance.ShowMessage("Please Select PDF/DL Image First");
            return;
        }
        SendBase64ToServer(mPAN_DLImagePath, mCancellationTokenSource.Token, "panImg");
    }
    #endregion
}
