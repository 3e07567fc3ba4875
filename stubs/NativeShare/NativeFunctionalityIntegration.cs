// Stand-in for the device share sheet that NativeFunctionalityIntegration opens, while src/NativeFunctionalityIntegration.cs
// (with its plug-in types) is outside the build. Once that file is built, the game's own class takes precedence (CS0436).
using UnityEngine;

public class NativeFunctionalityIntegration : MonoBehaviour
{
    public static NativeFunctionalityIntegration SharedInstance => FindObjectOfType<NativeFunctionalityIntegration>();

    public void ShareRoomCode(string roomCode)
    {
        Debug.Log("share room code " + roomCode);
    }
}
