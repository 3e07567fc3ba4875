/*
 * Drives the account screens: it spawns and closes the registration, login, OTP, password and
 * email panels under a Background child, checks their input fields, sends JSON requests through
 * WebServices and handles the replies in OnServerResponseFound. Button presses reach HandleEvents,
 * which reads the fields that the last SpawnScreen call stored in uiObjects and sends a request
 * with OnServerResponseFound as its callback. Replies update the shared playerPersonalDetails,
 * save it back to GlobalGameManager and often chain a further request, such as logging in again
 * after OTP verification, a device update or a referral update. ToggleScreen uses DestroyOldScreen
 * to close the other panels and delays the new one while they close.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// Component that owns the account panels. Other scripts reach it through the static instance and
/// call ShowScreen, ToggleScreen, HandleEvents, TrySocialLogin or ReSendOtp.
/// </summary>
public class RegistrationManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the most recently awoken manager. DestroyAllScreen destroys
    /// this GameObject without clearing the field.
    /// </summary>
    public static RegistrationManager instance;
    /// <summary>
    /// Prefabs indexed by the integer value of RegistrationScreens. SpawnScreen instantiates
    /// registrationScreens[(int)screenName], so the array order set in the inspector must match the
    /// enum order.
    /// </summary>
    public GameObject[] registrationScreens;
    /// <summary>
    /// Parent transform named "Background". Every spawned panel is made its child, and
    /// DestroyOldScreen, GetScreen and DestroyAllScreen scan its children. LoadData fills it
    /// lazily.
    /// </summary>
    private Transform background;
    /// <summary>
    /// Player data fetched once in LoadData. It is filled from input fields and server replies and
    /// pushed back with SetPlayerPersonalDetails. Later flows such as OTP verification, device
    /// update and re-login read the mobile number, password and socialId kept here.
    /// </summary>
    private PlayerPersonalDetails playerPersonalDetails;
    /// <summary>
    /// Button whose OnSubmit is fired by OnClickOnEnter. SpawnScreen sets it to the submit button
    /// of the panel it just created.
    /// </summary>
    private Button defaultButton;
    /// <summary>
    /// New password captured when a change-password request is sent. It is written into the stored
    /// player details only when the reply reports success.
    /// </summary>
    string changedPassword = "";
    string enteredBirthDate = "01/01/2000";

    /// <summary>
    /// Referral code from the last registration submission.
    /// </summary>
    string enteredReferalCode = "";


    /// <summary>
    /// Focusable fields of the panel spawned most recently. SpawnScreen clears and rebuilds the
    /// list, so an index means a different field on each panel; for example, index 1 is the
    /// password on both LOGIN and REGISTER. HandleEvents relies on this layout.
    /// </summary>
    [SerializeField] List<UIObjects> uiObjects = new List<UIObjects>();

    /// <summary>
    /// Position of the field focused by Tab. A value of -1 means none, so the first Tab press moves
    /// to index 0.
    /// </summary>
    int selectedUIIndex = -1;

    /// <summary>
    /// Text put into the OTP field when the ENTER_OTP panel spawns. When it is non-empty, the
    /// Verify button is set to auto-invoke. A successful registration reply resets it to an empty
    /// string.
    /// </summary>
    string appendOtp = "";


    void Awake()
    {
        instance = this;
    }
    int CalculateLeaderBoardScore(int[] gamePoints)
    {
        int score = 0;



        return score;
    }

    /// <summary>
    /// Starts closing every child panel, whether or not it is already hiding, and schedules the
    /// whole manager GameObject for destruction 0.5 seconds later. Returns true only when
    /// Background had at least one child. Callers must not rely on this manager after calling it.
    /// </summary>
    public bool DestroyAllScreen()
    {
        bool isClosed = false;
        // No IsHiding check is made here, unlike in DestroyOldScreen, so panels that are already
        // closing get ToggleScreen(false, false) again.
        for (int i = 0; i < background.childCount; i++)
        {
            background.GetChild(i).gameObject.GetComponent<ScreenScript>().ToggleScreen(false, false);
            isClosed = true;
        }
        Destroy(gameObject, 0.5f);
        return isClosed;
    }

    /// <summary>
    /// Closes the visible panels in preparation for showing screenName and reports what it found. 0
    /// means some other panel was closed and the target was not open. 1 means the target was
    /// already visible. 2 means nothing was visible. Example: with LOGIN visible and REGISTER
    /// requested, LOGIN is closed and 0 is returned, so ToggleScreen waits before spawning. Panels
    /// already hiding are ignored.
    /// </summary>
    int DestroyOldScreen(RegistrationScreens screenName, bool isShow)
    {
        bool isClosing = false;
        bool isAlreadyOpenWithSameScreen = false;
        for (int i = 0; i < background.childCount; i++)
        {
            ScreenScript scriptObj = background.GetChild(i).gameObject.GetComponent<ScreenScript>();
            // Panels that are already animating out are skipped, so they neither count as open nor
            // get closed twice.
            if (!scriptObj.IsHiding())
            {
                if ((RegistrationScreens)scriptObj.GetScreenType() != screenName)
                {
                    scriptObj.ToggleScreen(false, false);
                    isClosing = true;
                }
                else
                {
                    isAlreadyOpenWithSameScreen = true;
                    // When the request is to hide (isShow false), the matching visible panel is
                    // closed too. It still counts as already open, so the return value is 1.
                    if (!isShow)
                    {
                        scriptObj.ToggleScreen(false, false);
                        isClosing = true;
                    }
                }

            }
        }


        // isAlreadyOpenWithSameScreen takes priority: whenever the target was visible, 1 is
        // returned, whether or not other panels were closed.
        if (isClosing)
        {
            if (isAlreadyOpenWithSameScreen)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            if (isAlreadyOpenWithSameScreen)
            {
                return 1;
            }
            return 2;

        }
    }

    /// <summary>
    /// Returns the first Background child whose ScreenScript type equals screenName, or null when
    /// there is none. It does not check IsHiding, so a panel that is closing is still found.
    /// </summary>
    GameObject GetScreen(RegistrationScreens screenName)
    {
        for (int i = 0; i < background.childCount; i++)
        {
            if ((RegistrationScreens)background.GetChild(i).gameObject.GetComponent<ScreenScript>().GetScreenType() == screenName)
            {
                return background.GetChild(i).gameObject;

            }
        }
        return null;
    }

    /// <summary>
    /// Entry point for every button on the account panels. It plays the click sound, then branches
    /// on the event and the panel it came from. Each request path shows the LOADING screen before
    /// sending, and the matching reply clears it in OnServerResponseFound. Input is read from
    /// uiObjects, so the indices used below assume the panel named by screenName is the one spawned
    /// last.
    /// </summary>
    public void HandleEvents(RegistrationButtonEvents eventName, RegistrationScreens screenName)
    {
        Debug.Log("Enter in RegistrationManager.HandleEvents eventName= " + eventName + "  screenName = " + screenName);
        SoundManager.instance.PlayClickSound();
        switch (eventName)
        {
            // Close behaviour depends on the panel. Closing OTP, REGISTER or LOGIN tears down the
            // whole manager and returns to the main menu. Closing FORGOT_PASSWORD or ENTER_MOBILE
            // goes back to LOGIN. Closing CHANGE_EMAIL goes back to the OTP panel while the player
            // is still unverified.
            case RegistrationButtonEvents.ClOSE_POPUP:
                if (screenName == RegistrationScreens.ENTER_OTP ||
                    screenName == RegistrationScreens.REGISTER || screenName == RegistrationScreens.LOGIN)
                {
                    DestroyAllScreen();
                    MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
                }
                else if (screenName == RegistrationScreens.FORGOT_PASSWORD)
                {

                    ToggleScreen(RegistrationScreens.LOGIN, true);
                }
                else if (screenName == RegistrationScreens.CHANGE_PASSWORD)
                {

                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, false);
                }
                else if (screenName == RegistrationScreens.CHANGE_EMAIL)
                {
                    if (!playerPersonalDetails.IsOtpVerified)
                    {
                        ToggleScreen(RegistrationScreens.ENTER_OTP, true);
                    }
                    else
                    {
                        MainMenuController.instance.DestroyOldScreens(ScreenType.REGISTRATION, true);
                    }
                }
                else if (screenName == RegistrationScreens.ENTER_MOBILE)
                {
                    ToggleScreen(RegistrationScreens.LOGIN, true);
                }
                break;
            // The REGISTER button on the LOGIN panel only switches panels. On any other panel it
            // submits the registration form.
            case RegistrationButtonEvents.REGISTER:

                if (screenName == RegistrationScreens.LOGIN)
                {
                    ToggleScreen(RegistrationScreens.REGISTER, true);
                }
                else
                {
                    GlobalGameManager.instance.SetLoginType(LoginType.Normal);
                    bool isFailedCase = false;
                    // Checks run in order and only the first failure is reported. Example: user
                    // name "abc" (3 characters) gives the user-name message even if the mobile
                    // field is also empty. The mobile number must be exactly 10 characters;
                    // Utility.IsValidPassword decides the password rule.
                    if (uiObjects[0].inputField.text.Length < 5)
                    {
                        MainMenuController.instance.ShowMessage("User name must contains at least 5 characters.");
                        isFailedCase = true;
                    }
                    else if (!Utility.IsValidPassword(uiObjects[1].inputField.text))
                    {
                        MainMenuController.instance.ShowMessage("Password must contains at least 6 characters.");
                        isFailedCase = true;
                    }
                    else if (uiObjects[4].inputField.text.Length != 10)
                    {
                        MainMenuController.instance.ShowMessage("Mobile number not valid.");
                        isFailedCase = true;
                    }

                    if (!isFailedCase)
                    {
                        // registrationType "phone" marks a form-based sign-up, as opposed to the
                        // "Facebook" type built in RegisterWithFacebook. Device details come from
                        // Unity's SystemInfo.
                        RegistrationData registrationData = new RegistrationData
                        {
                            name = uiObjects[0].inputField.text,
                            password = uiObjects[1].inputField.text,
                            registrationType = "phone",
                            deviceId = GlobalGameManager.instance.GetDeviceId(),
                            mobile = uiObjects[4].inputField.text,
                            referalCode = "",
                            deviceName = SystemInfo.deviceName.Replace("'", " "),
                            deviceOs = SystemInfo.operatingSystem,
                            deviceRam = SystemInfo.systemMemorySize.ToString(),
                            deviceModel = SystemInfo.deviceName.Replace("'", " "),
                            deviceProcessor = SystemInfo.processorType

                        };

                        // These assignments set the device fields that are finally sent.
                        // deviceName is the raw SystemInfo.deviceName, or "Undefined" when it is
                        // empty, and deviceModel comes from SystemInfo.deviceModel.
                        if (SystemInfo.deviceName != "")
                        {
                            registrationData.deviceName = SystemInfo.deviceName;
                        }
                        else
                        {
                            registrationData.deviceName = "Undefined";
                        }
                        registrationData.deviceOs = SystemInfo.operatingSystem;
                        registrationData.deviceRam = SystemInfo.systemMemorySize.ToString();
                        registrationData.deviceModel = SystemInfo.deviceModel;
                        registrationData.deviceProcessor = SystemInfo.processorType;

                        // The referral code stays an empty string unless the optional field (index
                        // 5) has text.
                        if (uiObjects[5].inputField.text.Length > 0)
                        {
                            registrationData.referalCode = uiObjects[5].inputField.text;

                        }
                        // save player personal details.

                        playerPersonalDetails.userName = registrationData.userName;
                        // The entered mobile number and password are stored before the request.
                        // After the OTP is verified, OnServerResponseFound logs in again using
                        // these stored values.
                        playerPersonalDetails.emailId = registrationData.email;
                        playerPersonalDetails.mobileNo = registrationData.mobile;
                        playerPersonalDetails.countryName = registrationData.countryName;
                        playerPersonalDetails.password = registrationData.password;
                        playerPersonalDetails.referralCode = "";
                        enteredReferalCode = registrationData.referalCode;
                        GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);
                        string json = JsonMapper.ToJson(registrationData);
                        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
                        WebServices.instance.SendRequest(RequestType.Registration,   json, true, true, OnServerResponseFound);
                    }

                }

                break;

            // The LOGIN button on REGISTER or ENTER_OTP only switches to the LOGIN panel. On the
            // LOGIN panel it submits the credentials.
            case RegistrationButtonEvents.LOGIN:
                if (screenName == RegistrationScreens.REGISTER || screenName == RegistrationScreens.ENTER_OTP)
                {
                    ToggleScreen(RegistrationScreens.LOGIN, true);
                }
                else
                {
                    GlobalGameManager.instance.SetLoginType(LoginType.Normal);
                    // The field at index 0 holds the mobile number. It must be at least 10
                    // characters and is sent in the email property of LoginData with LoginType
                    // "phone".
                    if (uiObjects[0].inputField.text.Length < 10)
                    {
                        MainMenuController.instance.ShowMessage("Please enter valid mobile number");
                    }
                    else if (uiObjects[1].inputField.text == "")
                    {
                        MainMenuController.instance.ShowMessage("Please Enter Password");
                    }
                    else
                    {
                        LoginData loginData = new LoginData();
                        loginData.email = uiObjects[0].inputField.text;
                        loginData.password = uiObjects[1].inputField.text;
                        loginData.LoginType = "phone";
                        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
                        // The credentials are kept so that OTP verification, device-ID update and
                        // referral update can repeat the login without asking again.
                        playerPersonalDetails.mobileNo = loginData.email;
                        playerPersonalDetails.password = loginData.password;
                        GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);
                        string json = JsonMapper.ToJson(loginData);
                        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
                        WebServices.instance.SendRequest(RequestType.Login,   json, true, true, OnServerResponseFound);
                    }
                }
                break;

            case RegistrationButtonEvents.RE_SEND_OTP:
                // Resending needs a stored mobile number. It is set by a registration, login or
                // ENTER_MOBILE submission; without it, only an error is logged.
                if (string.IsNullOrEmpty(playerPersonalDetails.mobileNo))
                {
                    Debug.LogError("Null Reference Exception player mobile number is not valid to send otp.");
                    return;
                }
                ReSendOtp(playerPersonalDetails.mobileNo);
                break;
            case RegistrationButtonEvents.CHANGE_EMAIL:
                ToggleScreen(RegistrationScreens.CHANGE_EMAIL, true);
                break;
            case RegistrationButtonEvents.SUBMIT:
                Debug.Log("Enter in case screenName = " + screenName);
                Debug.Log("Enter in case screenName = " + screenName);
                // SUBMIT is shared by three panels, and screenName selects which form is validated
                // and which request is sent.
                if (screenName == RegistrationScreens.FORGOT_PASSWORD)
                {
                    if (uiObjects[0].inputField.text.Length < 10)
                    {
                        MainMenuController.instance.ShowMessage("Please enter valid mobile number");
                    }
                    else
                    {
                        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);

                        // The body is built by string concatenation with the typed mobile number.
                        // The number is also handed to forgot_password_controller, which takes
                        // over once the server confirms.
                        string json = "{\"mobile\":\"" + uiObjects[0].inputField.text + "\"}";

                        forgot_password_controller.instance.mobile_no = uiObjects[0].inputField.text;
                        WebServices.instance.SendRequest(RequestType.ForgotPassword,   json, true, true, OnServerResponseFound);
                    }
                }
                else if (screenName == RegistrationScreens.CHANGE_PASSWORD)
                {
                    // Only the old password and the new password are validated here. The confirm
                    // field is sent to the server without a local match check.
                    if (uiObjects[0].inputField.text.Length < 1)
                    {
                        MainMenuController.instance.ShowMessage("Please enter valid old password");
                    } 
                    else if (!Utility.IsValidPassword(uiObjects[1].inputField.text))
                    {
                        MainMenuController.instance.ShowMessage("Password must contains atleast 6 characters");
                    }
                    else
                    {
                        ChangePasswordData changePasswordData = new ChangePasswordData();
                        changePasswordData.userId = GlobalGameManager.USER_ID + "";
                        changePasswordData.oldPassword = uiObjects[0].inputField.text;
                        changePasswordData.newPassword = uiObjects[1].inputField.text;
                        changePasswordData.confirmPassword = uiObjects[2].inputField.text;

                        // The new password is kept until the ChangePassword reply arrives. On
                        // success it then replaces the stored password.
                        changedPassword = uiObjects[1].inputField.text;
                        string json = JsonMapper.ToJson(changePasswordData);

                        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
                        WebServices.instance.SendRequest(RequestType.ChangePassword,   json, true, true, OnServerResponseFound);
                    }
                }
                else if (screenName == RegistrationScreens.CHANGE_EMAIL)
                {
                    
                    // The input must be at least 10 characters and must differ from the currently
                    // stored emailId. The old email and the stored password are sent along with
                    // it.
                    if (uiObjects[0].inputField.text.Length < 10)
                    {
                        MainMenuController.instance.ShowMessage("Please enter valid mobile number");
                    }
                    else if (uiObjects[0].inputField.text == playerPersonalDetails.emailId)
                    {
                        MainMenuController.instance.ShowMessage("Please enter different email id.");
                    }
                    else
                    {
                        ChangeEmailData changeEmailData = new ChangeEmailData();
                        changeEmailData.old_emailId = playerPersonalDetails.emailId;
                        changeEmailData.updated_emailId = uiObjects[0].inputField.text;
                        changeEmailData.password = playerPersonalDetails.password;

                        string json = JsonMapper.ToJson(changeEmailData);

                        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
                        WebServices.instance.SendRequest(RequestType.ChangeEmail,   json, true, true, OnServerResponseFound);
                    }

                }

                break;
            case RegistrationButtonEvents.VERIFY_OTP:
                {
                    // GetScreen also finds a panel that is hiding, so this check only confirms
                    // that an OTP panel exists under Background. If none exists, nothing is sent.
                    if (GetScreen(RegistrationScreens.ENTER_OTP) == null)
                    {
                        Debug.LogError("Null Reference Exception found gm is null. while getting screen");
                        return;
                    }
                    if (uiObjects[0].inputField.text.Length <= 0)
                    {
                        MainMenuController.instance.ShowMessage("Please enter OTP");
                    }
                    else
                    {
                        // The OTP is paired with the stored mobile number, not with anything typed
                        // on this panel.
                        OTPVerification oTPVerification = new OTPVerification();
                        oTPVerification.mobile = playerPersonalDetails.mobileNo;
                        oTPVerification.otp = uiObjects[0].inputField.text;
                        string json = JsonMapper.ToJson(oTPVerification);

                        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
                        WebServices.instance.SendRequest(RequestType.OTP_Verification,   json, true, true, OnServerResponseFound);
                    }
                }
                break;
            case RegistrationButtonEvents.FORGOT_PASSWORD:
                ToggleScreen(RegistrationScreens.FORGOT_PASSWORD, true);
                break;
            // Reached after a failed social login has opened ENTER_MOBILE. The number is read
            // directly from the panel's "Mobile" child, and a 10-character value starts a
            // Facebook-type registration.
            case RegistrationButtonEvents.SUBMIT_MOBILE:
                if (screenName == RegistrationScreens.ENTER_MOBILE)
                {
                    GameObject mobileScreen = GetScreen(RegistrationScreens.ENTER_MOBILE);
                    if (mobileScreen == null)
                    {
                        return;
                    }
                    string mobileNo = mobileScreen.transform.Find("Mobile").GetComponent<InputField>().text;
                    if (mobileNo.Length == 10)
                    {
                        RegisterWithFacebook(mobileNo);
                    }
                    else
                    {
                        MainMenuController.instance.ShowMessage("Please enter valid mobile number.");
                    }
                }
                break;
            default:
                Debug.LogError("Unhandled Event found in RegistraionManager.HandleEvents event = " + eventName);
                break;
        }
    }

    /// <summary>
    /// Lazy initialiser, guarded by background being null, so the body runs at most once while
    /// background stays set. It is called from Start, ShowScreen and ToggleScreen so that a panel
    /// can be shown before Start has run.
    /// </summary>
    private void LoadData()
    {
        if (background == null)
        {
            background = transform.Find("Background");
            playerPersonalDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
            Debug.Log("Initialized ... ");

        }
    }

    /// <summary>
    /// Enter-key handler. It submits the current panel by firing the default button chosen in
    /// SpawnScreen, and does nothing before any panel has been spawned.
    /// </summary>
    public void OnClickOnEnter()
    {
        Debug.Log("submiting 1 ");
        if (defaultButton != null)
        {
            defaultButton.OnSubmit(null);
            Debug.Log("submiting 2 ");
        }
    }

    /// <summary>
    /// Tab handler. It deselects every field, then advances selectedUIIndex cyclically. Example:
    /// with the 2-field LOGIN list the index goes -1, 0, 1, 0. Each entry holds either an input
    /// field or a dropdown, and whichever is set gets selected.
    /// </summary>
    public void OnClickOnTab()
    {
        // first hide select component.
        for (int i = 0; i < uiObjects.Count; i++)
        {
            if (uiObjects[i].inputField != null)
            {
                uiObjects[i].inputField.OnDeselect(null);
            }
            else
            {
                if (uiObjects[i].dropDown != null)
                {
                    uiObjects[i].dropDown.OnDeselect(null);
                }
            }
        }
        selectedUIIndex++;
        if (selectedUIIndex >= uiObjects.Count)
        {
            selectedUIIndex = 0;
        }


        if (uiObjects[selectedUIIndex].inputField != null)
        {
            uiObjects[selectedUIIndex].inputField.OnSelect(null);
        }
        else
        {
            if (uiObjects[selectedUIIndex].dropDown != null)
            {
                uiObjects[selectedUIIndex].dropDown.OnSelect(null);
            }
        }
    }
    /// <summary>
    /// Single callback for every request sent from this class. A transport error or an empty body
    /// stops processing early. Otherwise the reply is parsed with LitJson and handled by request
    /// type; several cases chain a new request back to this same method. The LOADING screen shown
    /// before each request is cleared in most branches.
    /// </summary>
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);

        // A non-empty errorMessage always removes the LOADING screen. It is shown to the player
        // only when isShowErrorMessage is set.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = "Server response not found.";
                }
                MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false);
                MainMenuController.instance.ShowMessage(errorMessage);
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            return;
        }
        if (string.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
            MainMenuController.instance.ShowMessage("Server response not found.");
            return;
        }
        switch (requestCode)
        {
            case RequestType.Registration:
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                JsonData jsonResult = JsonMapper.ToObject(serverResponse);

                // Success is detected by substring match on the message, and either phrase is
                // accepted. The new user's id is taken from "lastId", saved to PlayerPrefs and
                // used by later requests such as ChangePassword and UpdateReferredAmount. The OTP
                // panel then opens empty.
                if (jsonResult["message"].ToString().Contains("OTP is sent") || jsonResult["message"].ToString().Contains("User Registered Successfully"))
                {
                    playerPersonalDetails.IsOtpVerified = false;
                    GlobalGameManager.USER_ID = int.Parse(jsonResult["lastId"].ToString());
                    PlayerPrefsData.SaveData(PrefsKey.UserId, GlobalGameManager.USER_ID);
                    appendOtp = "";
                    ToggleScreen(RegistrationScreens.ENTER_OTP, true);
                }
                else
                {
                    if (isShowErrorMessage)
                    {
                        MainMenuController.instance.ShowMessage(jsonResult["message"].ToString());
                    }
                }
                break;

            case RequestType.Login:
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                Debug.Log(serverResponse);
                JsonData jsonResponse = JsonMapper.ToObject(serverResponse);

                // On success every field of the player details is refreshed from result. Missing
                // optional values fall back to empty strings or zero strings, and then the main
                // menu is rebuilt. On failure the message text decides between OTP
                // re-verification, a blocked-account prompt, a device-ID update and a plain
                // message.
                if (jsonResponse["status"].Equals(true))
                {
                    playerPersonalDetails.IsOtpVerified = true;
                    MainMenuController.instance.ToggleScreen(ScreenType.REGISTRATION, false);
                    GlobalGameManager.USER_ID = int.Parse(jsonResponse["result"]["userId"].ToString());
                    PlayerPrefsData.SaveData(PrefsKey.UserId, GlobalGameManager.USER_ID);
                    playerPersonalDetails.userName = jsonResponse["result"]["userName"].ToString();
                    playerPersonalDetails.emailId = jsonResponse["result"]["emailId"].ToString();
                    playerPersonalDetails.mobileNo = jsonResponse["result"]["mobile"].ToString();
                    playerPersonalDetails.countryName = jsonResponse["result"]["countryName"].ToString();


                    // With no socialId the value becomes an empty string. The profile-image
                    // fallback below uses socialId to build a Facebook image URL only when the
                    // server gave no userProfile.
                    playerPersonalDetails.socialId = jsonResponse["result"]["socialId"] != null ? jsonResponse["result"]["socialId"].ToString() : "";
                    

                    if (jsonResponse["result"]["userProfile"] != null)
                    {
                        playerPersonalDetails.userProfileImageUrl = jsonResponse["result"]["userProfile"].ToString();
                    }
                    else
                    {
                        if (jsonResponse["result"]["socialId"] != null && jsonResponse["result"]["socialId"].ToString().Length > 0)
                        {
                            playerPersonalDetails.userProfileImageUrl = GlobalGameManager.instance.GetFacebookImageURL(jsonResponse["result"]["socialId"].ToString());
                        }
                        else
                        {
                            playerPersonalDetails.userProfileImageUrl = "";
                        }

                    }
                    
                    if(jsonResponse["result"]["referalCode"] != null && jsonResponse["result"]["referalCode"].ToString().Length > 0)
                    {
                        playerPersonalDetails.referralCode = jsonResponse["result"]["referalCode"].ToString();
                    }
                    
                    // Game point slots 0 and 1 and mainWallet are each filled from the mainWallet
                    // field with decimals removed by Utility.DeleteDecimals. Example: "250.75" is
                    // passed through DeleteDecimals, and an absent or empty value gives "000" for
                    // the slots and "0" for mainWallet.
                    if (jsonResponse["result"]["mainWallet"] != null && jsonResponse["result"]["mainWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.gamePoints[1] = Utility.DeleteDecimals(jsonResponse["result"]["mainWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.gamePoints[1] = "000";
                    }
                    
                    if (jsonResponse["result"]["mainWallet"] != null && jsonResponse["result"]["mainWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.gamePoints[0] = Utility.DeleteDecimals(jsonResponse["result"]["mainWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.gamePoints[0] = "000";
                    }
                    if (jsonResponse["result"]["mainWallet"] != null && jsonResponse["result"]["mainWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.mainWallet = Utility.DeleteDecimals(jsonResponse["result"]["mainWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.mainWallet = "0";
                    }

                    if (jsonResponse["result"]["winWallet"] != null && jsonResponse["result"]["winWallet"].ToString().Length > 0)
                    {
                        playerPersonalDetails.winWallet = Utility.DeleteDecimals(jsonResponse["result"]["winWallet"].ToString());
                    }
                    else
                    {
                        playerPersonalDetails.winWallet = "0";
                    }
                    // A positive referral amount sends UpdateUserReferrAmount and returns early.
                    // The details are not yet saved and the main menu is not yet shown; that
                    // happens when the login repeated after the referral reply runs this branch
                    // again. Example: "0" fails the greater-than-zero test and the flow goes on.
                    if (jsonResponse["result"]["referredAmt"] != null && jsonResponse["result"]["referredAmt"].ToString().Length > 0 &&
                        float.Parse(jsonResponse["result"]["referredAmt"].ToString()) > 0)
                    {
                        UpdateUserReferrAmount();
                        return;
                    }
                    Debug.LogError("ImageURl = " + playerPersonalDetails.userProfileImageUrl);
                    // The profile image is downloaded only when a URL was resolved above, and
                    // MainMenuController receives it through OnUserProfileDownloaded.
                    if (playerPersonalDetails.userProfileImageUrl.Length > 0)
                    {
                        Debug.LogError("ImageURl = " + playerPersonalDetails.userProfileImageUrl);
                        WebServices.instance.DownloadImage(playerPersonalDetails.userProfileImageUrl, "userProfile", MainMenuController.instance.OnUserProfileDownloaded);
                    }
                    else
                    {
                        Debug.LogError("Profile url not found to download");
                    }
                    // The details are saved before the menu refreshes its texts, checks the app
                    // version and lists rooms, so those calls can read the new values.
                    MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
                    GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);

                    MainMenuController.instance.UpdateAllText();
                    MainMenuController.instance.CheckAppVersion();
                    MainMenuController.instance.ShowRooms();
                    break;
                }
                else
                {
                    ToggleScreen(RegistrationScreens.LOGIN, true);
                    playerPersonalDetails.IsOtpVerified = false;
                    string message = "";
                    // The error text is read from "response" when the raw body contains that word,
                    // and from "message" otherwise.
                    if (serverResponse.Contains("response"))
                    {
                        message = jsonResponse["response"].ToString();

                    }
                    else
                    {
                        message = jsonResponse["message"].ToString();
                    }
                    // A device mismatch opens the confirmation prompt from UpdateDeviceID.
                    // Otherwise, when the login type is not Normal (a social login), a failed
                    // login opens ENTER_MOBILE and leaves the switch, so a mobile number can be
                    // collected for RegisterWithFacebook.
                    if (message.Contains("Device Id not matched"))
                    {
                        UpdateDeviceID(playerPersonalDetails.mobileNo, playerPersonalDetails.password);
                    }
                    else
                    {
                        if (GlobalGameManager.instance.GetLoginType() != LoginType.Normal)
                        {
                            ToggleScreen(RegistrationScreens.ENTER_MOBILE, true);
                            break;
                        }
                    }
                    // An unverified user is taken to the OTP panel and a fresh OTP is requested
                    // for the stored mobile number.
                    if (message.Contains("User Not Verified"))
                    {
                        string emailId = jsonResponse["result"][0]["emailId"].ToString();
                        ToggleScreen(RegistrationScreens.ENTER_OTP, true);
                        ReSendOtp(playerPersonalDetails.mobileNo);
                    }
                    else if (message.Contains("User is blocked by admin"))
                    {
                        // Blocked accounts get a two-button dialog. "Contact Us" opens the portal
                        // URL from GlobalGameManager, and "Cancel" does nothing.
                        MainMenuController.instance.ShowMessage(message + " Please contact us to unblock your account", delegate
                         {
                             Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                         },
                          delegate
                          {
                              // this button is used to handle cancel state.
                          }, "Contact Us", "Cancel");
                    }
                    else if (message.Contains("Device Id not matched"))
                    {
                        UpdateDeviceID(playerPersonalDetails.mobileNo, playerPersonalDetails.password);
                    }
                    else if (isShowErrorMessage && message.Length > 0)
                    {
                        MainMenuController.instance.ShowMessage(message);
                    }
                }
                break;

            case RequestType.OTP_Verification:
                // Success is detected when the message contains "successfully". In that case the
                // login is sent automatically with credentials chosen by login type: mobile number
                // and password for Normal, socialId for both for Facebook. The LOADING screen
                // stays up until that login reply removes it.
                string responseMessage = JsonMapper.ToObject(serverResponse)["message"].ToString();
                if (!responseMessage.Contains("successfully"))
                {
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                    MainMenuController.instance.ShowMessage(responseMessage);
                }
                else
                {
                    playerPersonalDetails.IsOtpVerified = true;
                    LoginType loginType = GlobalGameManager.instance.GetLoginType();
                    LoginData loginData = new LoginData
                    {
                        email = loginType == LoginType.Normal ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId,
                        password = loginType == LoginType.Normal ? playerPersonalDetails.password : playerPersonalDetails.socialId,
                        LoginType = loginType == LoginType.Normal ? "phone" : "Facebook",
                        deviceId = GlobalGameManager.instance.GetDeviceId()
                    };
                    string json = JsonMapper.ToJson(loginData);
                    WebServices.instance.SendRequest(RequestType.Login, json, true, true, OnServerResponseFound);
                    GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);
                }
                break;
            // The message is only shown when isShowErrorMessage is set. With a stored emailId, the
            // player sees a text naming the mobile number instead of the server's own message.
            case RequestType.ResendOTP:
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                if (isShowErrorMessage)
                {
                    string message = JsonMapper.ToObject(serverResponse)["message"].ToString();
                    if (message.Contains("Invalid User"))
                    {
                        MainMenuController.instance.ShowMessage("Invalid user.");
                    }
                    else
                    {

                        if (string.IsNullOrEmpty(playerPersonalDetails.emailId))
                        {
                            MainMenuController.instance.ShowMessage(message);
                        }
                        else
                        {
                            MainMenuController.instance.ShowMessage("OTP is sent on " + playerPersonalDetails.mobileNo + " please verify your mobile number.");
                        }
                    }
                }

                break;
            case RequestType.GetAppVersion:
                Debug.LogError("Unhandled requestCode in RegistrationManager.OnServerResponseFound  = " + requestCode);
                break;
            // Success is detected by the "success" value containing "1".
            // forgot_password_controller then opens its own OTP panel using the mobile number
            // stored when the request was sent.
            case RequestType.ForgotPassword:
                
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                JsonData forgot_apiResult = JsonMapper.ToObject(serverResponse);
                if (forgot_apiResult["success"].ToString().Contains("1"))
                {
                    forgot_password_controller.instance.open_enterotp_screen();
                }
                else
                {
                    MainMenuController.instance.ShowMessage(forgot_apiResult["message"].ToString());
                }
                break;
            // The server message is always shown. On success DestroyAllScreen starts closing every
            // panel and schedules this manager's destruction in 0.5 seconds, and the stored
            // password is replaced with the one captured at submit time.
            case RequestType.ChangePassword:
                
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                JsonData change_apiResult = JsonMapper.ToObject(serverResponse);
                MainMenuController.instance.ShowMessage(change_apiResult["message"].ToString());
                if (change_apiResult["message"].ToString().Contains("successfull"))
                {
                    if (DestroyAllScreen())
                    {
                        Debug.Log("closing screens ... ");
                    }
                    PlayerPersonalDetails playerDetails = GlobalGameManager.instance.GetPlayerPersonalDetails();
                    playerDetails.password = changedPassword;
                    GlobalGameManager.instance.SetPlayerPersonalDetails(playerDetails);
                }
                break;
            case RequestType.ChangeEmail:
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                JsonData changeEmail_apiResult = JsonMapper.ToObject(serverResponse);
                // On success the stored emailId is taken from the reply. A verified player leaves
                // the registration screens, while an unverified one returns to the OTP panel.
                if (changeEmail_apiResult["success"].ToString().Contains("1"))
                {
                    if (playerPersonalDetails.IsOtpVerified)
                    {
                        MainMenuController.instance.DestroyOldScreens(ScreenType.REGISTRATION, true);
                    }
                    else
                    {
                        ToggleScreen(RegistrationScreens.ENTER_OTP, true);
                    }
                    playerPersonalDetails.emailId = changeEmail_apiResult["emailId"].ToString();
                    MainMenuController.instance.ShowMessage("Otp is sent on your mail id.");
                }
                else
                {
                    MainMenuController.instance.ShowMessage(changeEmail_apiResult["message"].ToString());

                }
                break;
            default:
                // Requests without their own case are told apart here. A successful device-ID
                // update repeats the login with the stored credentials. A failed one goes back to
                // LOGIN and handles the message the same way as a failed login, except for the
                // device-mismatch branch.
                if (requestCode == RequestType.UpdateDeviceId)
                {
                    JsonData updateDeviceApiResult = JsonMapper.ToObject(serverResponse);
                    if (updateDeviceApiResult["message"].ToString().Contains("Device Id updated successfully"))
                    {
                        LoginData loginData = new LoginData();
                        LoginType loginType = GlobalGameManager.instance.GetLoginType();
                        loginData.email = loginType == LoginType.Normal ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId;
                        loginData.password = loginType == LoginType.Normal ? playerPersonalDetails.password : playerPersonalDetails.socialId;
                        loginData.LoginType = loginType == LoginType.Normal ? "phone" : "Facebook";
                        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
                        string json = JsonMapper.ToJson(loginData);
                        WebServices.instance.SendRequest(RequestType.Login, json, true, true, OnServerResponseFound);
                    }
                    else
                    {
                        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                        ToggleScreen(RegistrationScreens.LOGIN, true);
                        playerPersonalDetails.IsOtpVerified = false;
                        string message = "";
                        if (serverResponse.Contains("response"))
                        {
                            message = updateDeviceApiResult["response"].ToString();
                        }
                        else
                        {
                            message = updateDeviceApiResult["message"].ToString();
                        }
                        if (message.Contains("User Not Verified"))
                        {
                            string emailId = updateDeviceApiResult["result"][0]["emailId"].ToString();
                            ToggleScreen(RegistrationScreens.ENTER_OTP, true);
                            ReSendOtp(playerPersonalDetails.mobileNo);
                        }
                        else if (message.Contains("User is blocked by admin"))
                        {
                            MainMenuController.instance.ShowMessage(message + " Please contact us to unblock your account", delegate
                            {
                                Application.OpenURL(GlobalGameManager.instance.GetPortalURL());
                            },
                                delegate
                                {
                                    // this button is used to handle cancel state.
                                }
                                , "Contact Us", "Cancel");

                        }
                        else if (isShowErrorMessage && message.Length > 0)
                        {
                            MainMenuController.instance.ShowMessage(message);

                        }

                    }
                    break;

                }
                else if (requestCode == RequestType.UpdateReferredAmount)
                {
                    JsonData updateReferedAmountResult = JsonMapper.ToObject(serverResponse);
                    
                    LoginData loginData = new LoginData();
                    LoginType loginType = GlobalGameManager.instance.GetLoginType();
                    loginData.email = loginType == LoginType.Normal ? playerPersonalDetails.mobileNo : playerPersonalDetails.socialId;
                    loginData.password = loginType == LoginType.Normal ? playerPersonalDetails.password : playerPersonalDetails.socialId;
                    loginData.LoginType = loginType == LoginType.Normal ? "phone" : "Facebook";
                    loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
                    string json = JsonMapper.ToJson(loginData);
                    WebServices.instance.SendRequest(RequestType.Login, json, true, true, OnServerResponseFound);
                }
                else
                {
                    Debug.LogError("Unhandled requestCode in RegistrationManager.OnServerResponseFound  = " + requestCode);
                }
                break;
        }
    }
    /// <summary>
    /// Registers a social account that needs a mobile number. It uses the socialId stored by
    /// TrySocialLogin and the number typed on ENTER_MOBILE. The reply goes through the Registration
    /// case, so success leads to the OTP panel like a form sign-up.
    /// </summary>
    private void RegisterWithFacebook(string mobileNumber)
    {
        RegistrationData registrationData = new RegistrationData
        {
            mobile = mobileNumber,
            registrationType = "Facebook",
            socialId = playerPersonalDetails.socialId,
            deviceId = GlobalGameManager.instance.GetDeviceId(),
            referalCode = "",
            deviceName = SystemInfo.deviceName != "" ? SystemInfo.deviceName : "Undefined",
            deviceOs = SystemInfo.operatingSystem,
            deviceRam = SystemInfo.systemMemorySize.ToString(),
            deviceModel = SystemInfo.deviceModel,
            deviceProcessor = SystemInfo.processorType
        };
        playerPersonalDetails.mobileNo = mobileNumber;
        GlobalGameManager.instance.SetPlayerPersonalDetails(playerPersonalDetails);
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        WebServices.instance.SendRequest(RequestType.Registration, JsonMapper.ToJson(registrationData), true, true, OnServerResponseFound);
    }
    /// <summary>
    /// Requests a new OTP for the given mobile number. The reply is handled in the ResendOTP case,
    /// which only shows text to the player.
    /// </summary>
    public void ReSendOtp(string mobile)
    {
        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
        ResendOtpData otp = new ResendOtpData();
        otp.mobile = mobile;
        string json = JsonMapper.ToJson(otp);
        WebServices.instance.SendRequest(RequestType.ResendOTP,  json, true, true, OnServerResponseFound);
    }
    /// <summary>
    /// Inspector or UI entry point that takes the screen as a numeric string. Example: "0" opens
    /// the panel whose RegistrationScreens value is 0. int.Parse throws on non-numeric text.
    /// </summary>
    public void ShowScreen(string screenIndex)
    {
        LoadData();
        ToggleScreen((RegistrationScreens)int.Parse(screenIndex), true);
    }
    /// <summary>
    /// Instantiates the prefab for screenName under Background and shows it. It then rebuilds
    /// uiObjects and defaultButton from named children of the prefab, so renaming a child such as
    /// "Password" breaks the lookups here. Panels not listed in the switch, such as ENTER_MOBILE,
    /// keep the previous uiObjects and defaultButton.
    /// </summary>
    private void SpawnScreen(RegistrationScreens screenName)
    {
        GameObject spawnedObj = Instantiate(registrationScreens[(int)screenName], background);
        spawnedObj.GetComponent<ScreenScript>().ToggleScreen(true);
        // Resetting to -1 makes the next Tab press focus the first field of the new panel.
        selectedUIIndex = -1;
        switch (screenName)
        {
            case RegistrationScreens.REGISTER:
                uiObjects.Clear();
                for (int i = 0; i < 7; i++)
                {
                    uiObjects.Add(new UIObjects());
                }
                uiObjects[0].inputField = spawnedObj.transform.Find("UserName").gameObject.GetComponent<InputField>();
                uiObjects[1].inputField = spawnedObj.transform.Find("Password").gameObject.GetComponent<InputField>();
                uiObjects[2].inputField = spawnedObj.transform.Find("Re_Enter_Password").gameObject.GetComponent<InputField>();
                uiObjects[3].inputField = spawnedObj.transform.Find("Email_ID").gameObject.GetComponent<InputField>();
                uiObjects[4].inputField = spawnedObj.transform.Find("Mobile_No").gameObject.GetComponent<InputField>();
                uiObjects[5].inputField = spawnedObj.transform.Find("Referral_Code").gameObject.GetComponent<InputField>();
                // Index 6 is the only dropdown in the register layout, and it starts at the first
                // option.
                uiObjects[6].dropDown = spawnedObj.transform.Find("Country").gameObject.GetComponent<Dropdown>();

                defaultButton = spawnedObj.transform.Find("Registration").gameObject.GetComponent<Button>();
                uiObjects[6].dropDown.value = 0;

                break;
            case RegistrationScreens.CHANGE_PASSWORD:
                uiObjects.Clear();
                for (int i = 0; i < 3; i++)
                {
                    uiObjects.Add(new UIObjects());
                }
                uiObjects[0].inputField = spawnedObj.transform.Find("OldPassword").gameObject.GetComponent<InputField>();
                uiObjects[1].inputField = spawnedObj.transform.Find("NewPassword").gameObject.GetComponent<InputField>();
                uiObjects[2].inputField = spawnedObj.transform.Find("ConfirmPassword").gameObject.GetComponent<InputField>();

                defaultButton = spawnedObj.transform.Find("Submit").gameObject.GetComponent<Button>();
                break;
            case RegistrationScreens.LOGIN:
                uiObjects.Clear();
                for (int i = 0; i < 2; i++)
                {
                    uiObjects.Add(new UIObjects());
                }
                uiObjects[0].inputField = spawnedObj.transform.Find("EmailId").gameObject.GetComponent<InputField>();
                uiObjects[1].inputField = spawnedObj.transform.Find("Password").gameObject.GetComponent<InputField>();
                defaultButton = spawnedObj.transform.Find("Login").gameObject.GetComponent<Button>();
                break;
            case RegistrationScreens.ENTER_OTP:
                uiObjects.Clear();
                uiObjects.Add(new UIObjects());
                uiObjects[0].inputField = spawnedObj.transform.Find("OTP").gameObject.GetComponent<InputField>();
                defaultButton = spawnedObj.transform.Find("Verify").gameObject.GetComponent<Button>();
                // The OTP field is prefilled with appendOtp, and the Verify button auto-invokes
                // only when that text is non-empty.
                uiObjects[0].inputField.text = appendOtp;
                spawnedObj.transform.Find("Verify").GetComponent<ButtonScript>().autoInvoke = appendOtp.Length > 0;
                break;
            case RegistrationScreens.CHANGE_EMAIL:
                uiObjects.Clear();
                uiObjects.Add(new UIObjects());
                uiObjects[0].inputField = spawnedObj.transform.Find("EmailId").gameObject.GetComponent<InputField>();
                defaultButton = spawnedObj.transform.Find("Submit").gameObject.GetComponent<Button>();
                break;
            case RegistrationScreens.FORGOT_PASSWORD:
                uiObjects.Clear();
                uiObjects.Add(new UIObjects());
                // FORGOT_PASSWORD reuses the "EmailId" child as its mobile-number field, which
                // SUBMIT checks for at least 10 characters.
                uiObjects[0].inputField = spawnedObj.transform.Find("EmailId").gameObject.GetComponent<InputField>();
                defaultButton = spawnedObj.transform.Find("Submit").gameObject.GetComponent<Button>();
                break;
        }
    }

    void Start()
    {
        LoadData();
    }

    /// <summary>
    /// Shows or hides a panel. DestroyOldScreen first closes the others. With result 0, spawning
    /// waits 0.5 seconds in WaitAndToggleScreen so the closed panels can animate out. With 1 the
    /// visible panel is kept, and with 2 it is spawned at once. When isShow is false only the
    /// closing happens.
    /// </summary>
    public void ToggleScreen(RegistrationScreens screenName, bool isShow, bool isLockButton = true)
    {
        if (background == null)
        {
            LoadData();
        }
        int result = DestroyOldScreen(screenName, isShow);

        Debug.Log("ActionResult = " + result);
        if (isShow)
        {
            if (result == 0)
            {
                StartCoroutine(WaitAndToggleScreen(screenName, isLockButton));
            }
            else if (result == 1)
            {
                // Do nothnig. screen is already in open with same screen.
            }
            else
            {
                // simply open given screen.
                SpawnScreen(screenName);
            }
        }
    }

    /// <summary>
    /// Starts a Facebook-type login in which socialId serves as both user and password. The
    /// socialId is stored first so that the ENTER_MOBILE, OTP and device-update paths can reuse it.
    /// </summary>
    public void TrySocialLogin(string socialId,int type)
    {
        GlobalGameManager.instance.SetLoginType(LoginType.Facebook);
        LoginData loginData = new LoginData();
        loginData.email = socialId;
        loginData.password = socialId;
        loginData.deviceId = GlobalGameManager.instance.GetDeviceId();
        loginData.LoginType = "Facebook";
        playerPersonalDetails.socialId = socialId;

        string json = JsonMapper.ToJson(loginData);
        WebServices.instance.SendRequest(RequestType.Login,  json, true, true, OnServerResponseFound);
    }

    /// <summary>
    /// Asks the player whether to move the session to this device. Only "Yes" builds and sends the
    /// UpdateDeviceId request, with credentials chosen by the current login type and device fields
    /// from SystemInfo. "No" leaves the LOGIN panel open.
    /// </summary>
    public void UpdateDeviceID(string mobile,string password)
    {
        MainMenuController.instance.ShowMessage("This account is already used on a different device. Do you want to close another session of your device and start with this app?", delegate
        {
            UpdateDeviceIdData updateDeviceIdData = new UpdateDeviceIdData();
            LoginType loginType = GlobalGameManager.instance.GetLoginType();
            updateDeviceIdData.email = loginType == LoginType.Normal ? mobile : playerPersonalDetails.socialId;
            updateDeviceIdData.password = loginType == LoginType.Normal ? password : playerPersonalDetails.socialId;
            updateDeviceIdData.LoginType = loginType == LoginType.Normal ? "phone" : "Facebook";
            updateDeviceIdData.deviceId = GlobalGameManager.instance.GetDeviceId();
            // playerId is sent as this fixed literal.
            updateDeviceIdData.playerId = "playerID";
            if (SystemInfo.deviceName != "")
            {
                updateDeviceIdData.deviceName = SystemInfo.deviceName;
            }
            else
            {
                updateDeviceIdData.deviceName = "Undefined";
            }
            updateDeviceIdData.deviceOs = SystemInfo.operatingSystem;
            updateDeviceIdData.deviceRam = SystemInfo.systemMemorySize.ToString();
            updateDeviceIdData.deviceModel = SystemInfo.deviceModel;
            updateDeviceIdData.deviceProcessor = SystemInfo.processorType;
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
            WebServices.instance.SendRequest(RequestType.UpdateDeviceId, JsonMapper.ToJson(updateDeviceIdData), true, true, OnServerResponseFound);
        }
        , delegate
        {
            // this button is used to handle cancel state.
        }, "Yes", "No");
    }


    /// <summary>
    /// Sends the stored user id so the server can apply the referral amount. The reply is handled
    /// in the default branch of OnServerResponseFound, which logs in again.
    /// </summary>
    void UpdateUserReferrAmount()
    {
        Debug.LogError("Updating Referal Amount");
        string json = "{\"userId\":\"" + GlobalGameManager.USER_ID + "\"}";
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        WebServices.instance.SendRequest(RequestType.UpdateReferredAmount,  json, true, true, OnServerResponseFound);

    }

    /// <summary>
    /// Second half of a delayed switch. After 0.5 seconds it calls ToggleScreen again. If the
    /// panels closed earlier now report IsHiding, DestroyOldScreen returns 2 and the requested
    /// panel is spawned.
    /// </summary>
    IEnumerator WaitAndToggleScreen(RegistrationScreens screenName, bool isLockButton)
    {
        yield return new WaitForSeconds(0.5f);
        ToggleScreen(screenName, isLockButton);
    }
}
