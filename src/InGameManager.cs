using UnityEngine;

/// <summary>
/// The running table: keeps what the game server sends and shows it.
/// </summary>
public class InGameManager : MonoBehaviour
{
    public static InGameManager instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>Stops the table's timers and waits when the game closes.</summary>
    public void FlushGameData()
    {
        StopAllCoroutines();
        CancelInvoke();
    }
}
