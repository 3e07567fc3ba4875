using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Card faces and the wild joker. Server cards name their suit in cardType ("spade", "heart", "club", "diamond",
/// "joker") and their rank in cardTitle ("A", "2".."10", "J", "Q", "K"; a joker's title is "JOKER").
/// </summary>
public class CardsManager : MonoBehaviour
{
    public static CardsManager instance;
    public Color discardedCardColor = Color.gray;
    public Image wildJokerImage;
    public static CardData wildJokerCard;
    static readonly Dictionary<string, Sprite> cardSprites = new Dictionary<string, Sprite>();

    void Awake()
    {
        instance = this;
    }

    public static CardIcon GetCardIcon(string cardType)
    {
        return (CardIcon)Enum.Parse(typeof(CardIcon), cardType.ToUpper());
    }

    /// <summary>Ace is 1, Jack 11, Queen 12, King 13, a joker 0.</summary>
    public static int GetCardNumber(string cardTitle)
    {
        switch (cardTitle.ToUpper())
        {
            case "A": return 1;
            case "J": return 11;
            case "Q": return 12;
            case "K": return 13;
            case "JOKER": return 0;
            default: return int.Parse(cardTitle);
        }
    }

    /// <summary>One face per suit and rank, named after them (the art itself is blank).</summary>
    public static Sprite GetCardSprite(CardData card)
    {
        string name = card.cardIcon + "_" + card.cardNumber;
        if (!cardSprites.TryGetValue(name, out Sprite sprite))
        {
            sprite = new Sprite { name = name };
            cardSprites[name] = sprite;
        }
        return sprite;
    }

    /// <summary>The wild joker of the deal: [{card}].</summary>
    public static void SetWildJokerCard(string serverResponse)
    {
        JsonData card = JsonMapper.ToObject(serverResponse)[0]["card"];
        wildJokerCard = new CardData
        {
            cardIcon = GetCardIcon(card["cardType"].ToString()),
            cardNumber = GetCardNumber(card["cardTitle"].ToString())
        };
        wildJokerCard.cardsSprite = GetCardSprite(wildJokerCard);
        if (instance != null)
            instance.wildJokerImage.sprite = wildJokerCard.cardsSprite;
    }
}
