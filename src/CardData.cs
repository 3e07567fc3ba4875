using UnityEngine;

/// <summary>
/// One card as the table shows it: the server's card, its suit and number, and its face.
/// </summary>
[System.Serializable]
public class CardData
{
    public ServerCardObject serverCardObject;
    public int cardId;
    public int cardIndex;
    public CardIcon cardIcon;
    public int cardNumber;
    public Sprite cardsSprite;
    public bool isDiscarded;
}
