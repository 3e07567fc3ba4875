/*
 * Runs a modal message popup that is either a single OK button or a yes/no pair, holding the
 * callbacks to run for each. The Show methods set the text, choose which of the two panels is
 * active and store the callbacks. Each click handler plays the click sound and asks the current
 * scene's manager to remove the message screen. It then invokes and clears the matching callback
 * so it runs at most once per show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MessageScript : MonoBehaviour
{
    public static MessageScript instance;
    public Text descText;
    public Text yesButtonText, noButtonText, okButtonText;
    public GameObject singleButtonPopUp, dualbuttonPopUp;
    Action okButtonCallBackMethod, yesButtonCallbackMethod, noButtonCallBackMethod;
    private void DestroyScreen()
    {
        // The main menu and gameplay scenes use different screen managers; in any other scene
        // nothing is destroyed, and a missing manager is logged instead of throwing.
        if (GlobalGameManager.instance.GetSceneName() == GameScenes.MainMenu)
        {
            if (MainMenuController.instance == null)
            {
                Debug.LogError("Null reference exception found mainmenu controller instance is null.. ");
                return;
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.MESSAGE, true, false);
        }
        else if (GlobalGameManager.instance.GetSceneName() == GameScenes.GamePlay)
        {
            if (InGameUiManager.instance != null)
                InGameUiManager.instance.DestroyOldScreen(InGameScreens.MessageScreen, false);
            else
                Debug.LogError("Null reference exception found InGameUiManager instance is null.. ");
                
        }
    }

    /// <summary>
    /// Closing prefers the no callback and returns after it; the OK callback runs only when no
    /// no-callback is stored, so closing a dual popup acts like No.
    /// </summary>
    public void OnClickOnClosePopUp()
    {
        SoundManager.instance.PlayClickSound();
        // The screen is removed before the callback runs, so a callback that opens a new screen
        // does so after this one has been asked to go.
        DestroyScreen();
        if (noButtonCallBackMethod != null)
        {
            noButtonCallBackMethod();
            noButtonCallBackMethod = null;
            return;
        }
        if (okButtonCallBackMethod != null)
        {
            okButtonCallBackMethod();
            okButtonCallBackMethod = null;

        }
    }

    public void OnClickOnNo()
    {
        SoundManager.instance.PlayClickSound();
        DestroyScreen();
        if (noButtonCallBackMethod != null)
        {
            noButtonCallBackMethod();
            noButtonCallBackMethod = null;
        }
    }

    public void OnClickOnOk()
    {
        SoundManager.instance.PlayClickSound();
        DestroyScreen();
        if (okButtonCallBackMethod != null)
        {
            okButtonCallBackMethod();
            okButtonCallBackMethod = null;
        }
    }

    public void OnClickOnYes()
    {
        SoundManager.instance.PlayClickSound();
        DestroyScreen();
        if (yesButtonCallbackMethod != null)
        {
            yesButtonCallbackMethod();
            yesButtonCallbackMethod = null;
        }
    }

   

    /// <summary>
    /// The static instance points at this object only while it is enabled.
    /// </summary>
    private void OnDisable()
    {
        instance = null;
    }

    private void OnEnable()
    {
        instance = this;
    }

    public void ShowDualButtonPopUp(string message, Action clickYes, Action clickNo, string yesText, string noText)
    {
        singleButtonPopUp.SetActive(false);
        dualbuttonPopUp.SetActive(true);
        descText.text = message;
        yesButtonCallbackMethod = clickYes;
        noButtonCallBackMethod = clickNo;
        // An empty label keeps whatever text the button already has.
        if (yesText.Length > 0)
            yesButtonText.text = yesText;
        if (noText.Length > 0)
            noButtonText.text = noText;
    }

    public void ShowSingleButtonPopUp(string message, Action callBackMethod, string okButtonMessageText)
    {
        singleButtonPopUp.SetActive(true);
        dualbuttonPopUp.SetActive(false);
        descText.text = message;
        // Always overwritten, unlike the dual popup's labels, so an empty string leaves the OK
        // button blank.
        okButtonText.text = okButtonMessageText;
        this.okButtonCallBackMethod = callBackMethod;
    }

   
}
