using UnityEngine;

/// <summary>
/// A seat at the table and the player in it.
/// </summary>
public class Player : MonoBehaviour
{
    [SerializeField]
    PlayerData playerData;

    public PlayerData GetPlayerData()
    {
        return playerData;
    }
}
