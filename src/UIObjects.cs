using UnityEngine.UI;

/// <summary>
/// The input controls of the open registration sub-screen.
/// </summary>
[System.Serializable]
public class UIObjects
{
    public InputField inputField;
    public Dropdown dropDown;
}
