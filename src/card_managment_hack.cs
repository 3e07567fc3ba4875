using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the closed deck's cards (from the CloseDeckCard reply), so that one can be exchanged for a card in hand.
/// </summary>
public class card_managment_hack : MonoBehaviour
{
    public static card_managment_hack instance;
    public GameObject cardPrefab;
    public Transform container;
    public List<CardData> closedDeckCards = new List<CardData>();

    void Awake()
    {
        instance = this;
    }

    public void Set_Closed_Deck_mycards(List<CardData> cards)
    {
        closedDeckCards = cards;
        for (int i = 0; i < container.childCount; i++)
        {
            Destroy(container.GetChild(i).gameObject);
        }
        foreach (CardData card in cards)
        {
            Instantiate(cardPrefab, container).GetComponent<Image>().sprite = card.cardsSprite;
        }
    }
}
