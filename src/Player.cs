using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat at the table and the player in it.
/// </summary>
public class Player : MonoBehaviour
{
    [SerializeField]
    PlayerData playerData;
    public Text userNameText, pointsText;

    public PlayerData GetPlayerData()
    {
        return playerData;
    }

    public void Init(PlayerData data)
    {
        playerData = data;
        userNameText.text = data.userName;
    }

    public void ShowPoints(string points)
    {
        pointsText.text = points;
    }
}
