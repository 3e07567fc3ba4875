using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The table scene's screens: one prefab per InGameScreens, shown on its layer.
/// </summary>
public class InGameUiManager : MonoBehaviour
{
    public static InGameUiManager instance;

    public GameObject[] screens;
    public Transform[] screenLayer;
    [SerializeField]
    GameObject cardsBlocker;
    private bool isButtonLock;

    void Awake()
    {
        instance = this;
    }

    /// <summary>Pop-ups hide at once; the other screens wait for their animation.</summary>
    public bool CanQuickLauch(InGameScreens screenType)
    {
        return screenType == InGameScreens.MessageScreen || screenType == InGameScreens.SocketMessage;
    }

    /// <summary>Screens on the first layer are kept and reused; the others are destroyed when they hide.</summary>
    public UIScreenLayers GetScreenLayer(InGameScreens screenType)
    {
        switch (screenType)
        {
            case InGameScreens.MessageScreen:
                return UIScreenLayers.LAYER_3;
            case InGameScreens.SocketMessage:
                return UIScreenLayers.LAYER_2;
            default:
                return UIScreenLayers.LAYER_1;
        }
    }

    /// <summary>Shows or hides one screen. A screen already shown is only given the new message.</summary>
    public void ToggleScreen(InGameScreens screenType, bool isShow, bool isAvoidDestroy = false, string messageToShow = null, Vector3 position = default(Vector3))
    {
        if (!isShow)
        {
            DestroyOldScreen(screenType, isAvoidDestroy);
            return;
        }
        ScreenScript screen = GetActiveScreen(screenType);
        if (screen == null || screen.IsHiding())
        {
            screen = SpawnScreen(screenType);
            screen.transform.localPosition = position;
        }
        if (messageToShow != null)
        {
            screen.transform.Find("Text").GetComponent<Text>().text = messageToShow;
        }
    }

    /// <summary>The connecting / reconnecting overlay with its text.</summary>
    public void ShowSocketMessage(string messageToShow)
    {
        ToggleScreen(InGameScreens.SocketMessage, true, false, messageToShow);
    }

    public void ShowMessage(string messageToShow, Action callBackMethod = null, string okButtonText = "OK")
    {
        SpawnScreen(InGameScreens.MessageScreen).GetComponent<MessageScript>().ShowSingleButtonPopUp(messageToShow, callBackMethod, okButtonText);
    }

    public void ShowMessage(string messageToShow, Action onClickOnYes, Action onClickOnNo, string yesButtonText = "Yes", string noButtontext = "No")
    {
        SpawnScreen(InGameScreens.MessageScreen).GetComponent<MessageScript>().ShowDualButtonPopUp(messageToShow, onClickOnYes, onClickOnNo, yesButtonText, noButtontext);
    }

    /// <summary>Leaves the table scene for the main menu; when leaving the table, the server is told first.</summary>
    public void GoToMainMenu(bool isLeaveTable)
    {
        StartCoroutine(WaitAndGoToMainMenu(isLeaveTable));
    }

    private IEnumerator WaitAndGoToMainMenu(bool isLeaveTable)
    {
        if (isLeaveTable)
        {
            SocketController.instance.LeaveTable();
            SocketController.instance.SetTableId("", 0);
            yield return new WaitForSeconds(0.5f);
        }
        SocketController.instance.ResetConnection();
        InGameManager.instance.FlushGameData();
        GlobalGameManager.instance.TogglePreviousMatchStatus(false);
        GlobalGameManager.instance.LoadScene(GameScenes.MainMenu);
    }

    public bool IsButtonLock()
    {
        return isButtonLock;
    }

    /// <summary>A lock opens by itself after half a second.</summary>
    public void ToggleButtonLock(bool isLockButtons)
    {
        CancelInvoke(nameof(UnlockButtonEvents));
        isButtonLock = isLockButtons;
        if (isLockButtons)
            Invoke(nameof(UnlockButtonEvents), 0.5f);
    }

    void UnlockButtonEvents()
    {
        isButtonLock = false;
    }

    /// <summary>Screens on the first layer are kept when hidden and shown again; others are made anew.</summary>
    private ScreenScript SpawnScreen(InGameScreens screenType)
    {
        Transform layer = screenLayer[(int)GetScreenLayer(screenType)];
        ScreenScript screen = null;
        foreach (ScreenScript kept in layer.GetComponentsInChildren<ScreenScript>(true))
        {
            if ((InGameScreens)kept.GetScreenType() == screenType && !kept.gameObject.activeSelf)
                screen = kept;
        }
        if (screen == null)
            screen = Instantiate(screens[(int)screenType], layer).GetComponent<ScreenScript>();
        screen.gameObject.SetActive(true);
        screen.ToggleScreen(true);
        return screen;
    }

    public void DestroyOldScreen(InGameScreens screenType, bool isAvoidDestroy)
    {
        ScreenScript screen = GetActiveScreen(screenType);
        if (screen != null && !screen.IsHiding())
        {
            screen.ToggleScreen(false, isAvoidDestroy);
        }
    }

    /// <summary>The cards take touches only while no screen is open over them.</summary>
    public void CheckCardsOnUI()
    {
        bool isAnyScreenOpen = false;
        foreach (Transform layer in screenLayer)
        {
            foreach (ScreenScript screen in layer.GetComponentsInChildren<ScreenScript>())
            {
                isAnyScreenOpen |= !screen.IsHiding();
            }
        }
        cardsBlocker.SetActive(isAnyScreenOpen);
    }

    private ScreenScript GetActiveScreen(InGameScreens screenType)
    {
        foreach (Transform layer in screenLayer)
        {
            foreach (ScreenScript screen in layer.GetComponentsInChildren<ScreenScript>())
            {
                if ((InGameScreens)screen.GetScreenType() == screenType)
                {
                    return screen;
                }
            }
        }
        return null;
    }
}
