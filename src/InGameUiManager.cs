using UnityEngine;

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
