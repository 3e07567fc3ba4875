using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a button of a registration sub-screen: a click hands its event and screen to
/// RegistrationManager.HandleEvents. With autoInvoke the button clicks itself once, when it starts.
/// </summary>
public class ButtonScript : MonoBehaviour
{
    public RegistrationButtonEvents eventName;
    public RegistrationScreens screenName;
    public bool autoInvoke;

    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
        if (autoInvoke)
        {
            button.onClick.Invoke();
        }
    }

    void OnClick()
    {
        RegistrationManager.instance.HandleEvents(eventName, screenName);
    }
}
