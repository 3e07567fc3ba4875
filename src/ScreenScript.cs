/*
 * Shows and hides a UI screen by animating every AnimatableObject beneath it. ToggleScreen picks
 * the coroutine that matches uiScreen. A show waits 0.5 s. A hide waits about 0.6 s, then
 * deactivates or destroys the screen, unless isAvoidDestroy is set. While an animation runs,
 * isAnimatingScreen blocks new toggles: the latest request is stored and retried 0.5 s later
 * through WaitAndCallMethodAgain. GetScreenType returns the enum value that belongs to uiScreen,
 * boxed as object.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Put this script on a screen canvas
/// 
/// 1.Actives deactives screens.
/// 
/// </summary>
public class ScreenScript : MonoBehaviour
{
    [Header("Screen Name")]
    public UIHandllerScreen uiScreen;

    [Header("Event Name")]
    public ScreenType screenType;

    [Header("Event Name")]
    public InGameScreens inGameScreenType;

    [Header("Sub Screen Name")]
    public RegistrationScreens registrationScreenName;

    /// <summary>
    /// True only from the start of a hide until its wait ends; IsHiding exposes it.
    /// </summary>
    private bool isHidingScreen = false;

    private bool isAnimatingScreen = false;
    private bool isWaitingForMethodToCallAgain = false;

    private bool isShowCurrentScreen = false;
    private bool isAvoidDestroyCurrentScreen = false;

    #region Public Methods

    public void DestroyScreen()
    {
        Destroy(gameObject);
    }

    public object GetScreenType()
    {
        switch (uiScreen)
        {
            case UIHandllerScreen.MainMenu:
                return screenType;

            case UIHandllerScreen.InGame:
                return inGameScreenType;

            case UIHandllerScreen.Registration:
                return registrationScreenName;
        }

        Debug.LogError("Unhandled Screen in ScreenScript.ToggleScreen");
        return screenType;
    }

    public bool IsActive()
    {
        return gameObject.activeInHierarchy;
    }

    public bool IsHiding()
    {
        return isHidingScreen;
    }

    public void ToggleScreen(bool isShow, bool isAvoidDestroy = false)
    {
        // Stored before the busy check so the delayed retry uses the latest request. Example: a
        // show followed at once by a hide is replayed 0.5 s later as a hide.
        isShowCurrentScreen = isShow;
        isAvoidDestroyCurrentScreen = isAvoidDestroy;
        if (isAnimatingScreen)
        {
            Debug.Log("Avoiding Screen Animation because current animation is not ended yet... state = " + isShow);
            // Only one retry is queued at a time; if the screen is still animating when the retry
            // runs, the same check applies again.
            if (!IsInvoking("WaitAndCallMethodAgain"))
                Invoke("WaitAndCallMethodAgain", 0.5f);
            return;
        }


        isHidingScreen = false;

        switch (uiScreen)
        {
            case UIHandllerScreen.MainMenu:
                StartCoroutine(AnimateMainMenuScreen(isShow, isAvoidDestroy)); return;

            case UIHandllerScreen.InGame:
                StartCoroutine(AnimateInGameScreen(isShow, isAvoidDestroy)); return;

            case UIHandllerScreen.Registration:
                StartCoroutine(AnimateRegistrationScreen(isShow, isAvoidDestroy)); return;
        }

        Debug.LogError("Unhandled Screen in ScreenScript.ToggleScreen");
    }

    #endregion

    #region Private Methods


    private IEnumerator AnimateInGameScreen(bool isShowStartAnimation, bool isAvoidDestroy)
    {
        isAnimatingScreen = true;
        AnimatableObject[] animatedObjects = GetComponentsInChildren<AnimatableObject>();
        foreach (AnimatableObject animatedObject in animatedObjects)
        {
            animatedObject.Animate(isShowStartAnimation);
        }

        if (!isShowStartAnimation)
        {
            isHidingScreen = true;
            // Screens that InGameUiManager lets launch quickly are hidden after 0.01 s instead of
            // 0.6 s; without a manager, the full wait is used.
            if (InGameUiManager.instance == null || !InGameUiManager.instance.CanQuickLauch(inGameScreenType))
                yield return new WaitForSeconds(0.6f);
            else
                yield return new WaitForSeconds(0.01f);

            var layer = UIScreenLayers.LAYER_3;

            if (InGameUiManager.instance == null)
            {
                Debug.LogError("1 Null reference exception found InGameUiManager instanc is null in AnimateInGameScreens.ScreenScript ");
            }

            else
            {
                layer = InGameUiManager.instance.GetScreenLayer(inGameScreenType);
            }

            if (!isAvoidDestroy)
            {
               
                    // Screens on the default (zero) layer are only deactivated, so they can be
                    // shown again; every other layer destroys the screen.
                    if (layer == default(UIScreenLayers))
                        gameObject.SetActive(false);
                    else
                        DestroyScreen();
                
            }
        }
        else {
            yield return new WaitForSeconds(0.5f);

        }
        isHidingScreen = false;
        isAnimatingScreen = false;


        if (InGameUiManager.instance == null)
        {
            Debug.LogError("2 Null reference exception found InGameUiManager instanc is null in AnimateInGameScreens.ScreenScript ");
        }

        else
        {
            // Runs after shows and hides alike, once the animation flag is cleared.
            InGameUiManager.instance.CheckCardsOnUI();
        }

    }

    private IEnumerator AnimateMainMenuScreen(bool isShowStartAnimation, bool isAvoidDestroy)
    {
        isAnimatingScreen = true;
        AnimatableObject[] animatedObjects = GetComponentsInChildren<AnimatableObject>();
        foreach (AnimatableObject animatedObject in animatedObjects)
        {
            animatedObject.Animate(isShowStartAnimation);
        }

        if (!isShowStartAnimation)
        {
            isHidingScreen = true;
            yield return new WaitForSeconds(0.6f);
            var layer = UIScreenLayers.LAYER_3;
            if (MainMenuController.instance != null)
                layer = MainMenuController.instance.GetScreenLayer(screenType);
            if (!isAvoidDestroy)
            {
                // In the main menu, LAYER_3 screens are kept and deactivated and other layers are
                // destroyed; when MainMenuController is missing, the layer stays LAYER_3.
                if (layer == UIScreenLayers.LAYER_3)
                    gameObject.SetActive(false);
                else
                    DestroyScreen();
            }
        }
        else
            yield return new WaitForSeconds(0.5f);
        isHidingScreen = false;
        isAnimatingScreen = false;
    }

    private IEnumerator AnimateRegistrationScreen(bool isShowStartAnimation, bool isAvoidDestroy)
    {
        isAnimatingScreen = true;
        AnimatableObject[] animatedObjects = GetComponentsInChildren<AnimatableObject>();
        foreach (AnimatableObject animatedObject in animatedObjects)
        {
            animatedObject.Animate(isShowStartAnimation);
        }

        if (!isShowStartAnimation)
        {
            isHidingScreen = true;
            yield return new WaitForSeconds(0.6f);
            // Registration screens are always destroyed on hide unless isAvoidDestroy is set.
            if (!isAvoidDestroy)
                DestroyScreen();
        }
        else
            yield return new WaitForSeconds(0.5f);
        isHidingScreen = false;
        isAnimatingScreen = false;
    }
    /// <summary>
    /// Target of the Invoke in ToggleScreen; replays the stored request.
    /// </summary>
    private void WaitAndCallMethodAgain()
    {
        ToggleScreen(isShowCurrentScreen, isAvoidDestroyCurrentScreen);
    }
    #endregion
}
