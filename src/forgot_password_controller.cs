/*
 * Drives the later steps of a password reset. varify_otp sends the OTP through WebServices, and
 * OnServerResponseFound stores the returned user id and switches to the change-password panel.
 * change_password_click then validates the new password before a coroutine posts it straight to
 * the server. The static instance, mobile_no and userid link these steps, so userid is set only
 * once OTP verification reports success. Server replies are judged by whether their message text
 * contains "successfully".
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class forgot_password_controller : MonoBehaviour
{
    public GameObject enter_otp_screen;
    public GameObject change_password_screen;
    public GameObject[] forgot_password_object_enter_mobile;
    /// <summary>
    /// Set in Awake, so other scripts reach the most recently awakened controller; a second copy
    /// replaces the first.
    /// </summary>
    public static forgot_password_controller instance;
    /// <summary>
    /// Must be assigned before varify_otp runs, because it is sent as the mobile field of the OTP
    /// check.
    /// </summary>
    internal string mobile_no;
    public InputField Otp_input;
    public InputField new_password;
    public InputField confirm_password;
    /// <summary>
    /// Filled from the userId of a successful OTP reply and sent as user_id when the password is
    /// changed.
    /// </summary>
    public string userid;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }
    public void open_enterotp_screen()
    {
        enter_otp_screen.SetActive(true);
        foreach (GameObject item in forgot_password_object_enter_mobile)
        {
            item.SetActive(false);
        }
    }
    public void open_change_password_screen()
    {
        enter_otp_screen.SetActive(false);
        foreach (GameObject item in forgot_password_object_enter_mobile)
        {
            item.SetActive(false);
        }
        change_password_screen.SetActive(true);
    }
    public void change_password_click()
    {
        // Checks run in order and stop at the first failure: empty, then Utility.IsValidPassword,
        // then mismatch with the confirmation.
        if (new_password.text.Length <= 0)
        {
            MainMenuController.instance.ShowMessage("Please enter Password", null, "OK");
            return;
        }
        if (!Utility.IsValidPassword(new_password.text))
        {
            MainMenuController.instance.ShowMessage("Password must contains at least 6 characters.", null, "OK");
            return;
        }
        if (new_password.text != confirm_password.text)
        {
            MainMenuController.instance.ShowMessage("Password not match", null, "OK");
            return;
        }
        StartCoroutine(send_change_password_request());
    }
    public IEnumerator send_change_password_request()
    {
        // The loading overlay stays up until the reply arrives and is removed before any message
        // is shown.
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true, null, null, null, "", "");
        WWWForm form = new WWWForm();
        form.AddField("user_id", userid);
        form.AddField("newPassword", new_password.text);
        form.AddField("confirmPassword", confirm_password.text);
        UnityWebRequest request = UnityWebRequest.Post(WebsiteURL.Resolve("https://203.0.113.10:3001/changePasswordv1"), form);
        yield return request.SendWebRequest();
        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
        // A transport error and a reply without a message key both fall back to the same generic
        // text, so a timeout shows "Server response not found."
        JsonData reply = string.IsNullOrEmpty(request.error) ? JsonMapper.ToObject(request.downloadHandler.text) : null;
        string message = reply != null && reply.Keys.Contains("message") ? reply["message"].ToString() : "Server response not found.";
        request.Dispose();
        if (!message.Contains("successfully"))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            MainMenuController.instance.ShowMessage(message, null, "OK");
        }
        else
        {
            // On success, the popup's OK closes the forgot-password flow through
            // RegistrationManager; on failure the user stays on the form to retry.
            MainMenuController.instance.ShowMessage(message, () => RegistrationManager.instance.HandleEvents(RegistrationButtonEvents.ClOSE_POPUP, RegistrationScreens.FORGOT_PASSWORD), "OK");
        }
    }

    public void varify_otp()
    {
        if (Otp_input.text.Length <= 0)
        {
            MainMenuController.instance.ShowMessage("Please enter OTP", null, "OK");
            return;
        }
        string otpData = JsonMapper.ToJson(new OTPVerification { mobile = mobile_no, otp = Otp_input.text });
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true, "", false, true, null, null, null, "", "");
        // The loading overlay opened here is removed inside OnServerResponseFound, which receives
        // the reply.
        WebServices.instance.SendRequest(RequestType.OTP_Verification, otpData, true, true, OnServerResponseFound, null);
    }
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);
        // A non-empty error always ends here; the message appears only when the caller asked for
        // it, but the loading screen is removed either way.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = "Server response not found.";
                }
                MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true, "", false, true, null, null, null, "", "");
                MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            return;
        }
        if (string.IsNullOrEmpty(serverResponse))
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            MainMenuController.instance.ShowMessage("Server response not found.", null, "OK");
            return;
        }
        if (requestCode == RequestType.OTP_Verification)
        {
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
            string message = JsonMapper.ToObject(serverResponse)["message"].ToString();
            if (!message.Contains("successfully"))
            {
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, false, false);
                MainMenuController.instance.ShowMessage(message, null, "OK");
                return;
            }
            else
            {
                // The userId is read only on success, and open_change_password_screen then hides
                // the OTP panel and the mobile-entry objects.
                userid = JsonMapper.ToObject(serverResponse)["userId"].ToString();
                open_change_password_screen();
            }
        }
        
    }
    void Update()
    {
    }
}
