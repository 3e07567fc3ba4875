/*
 * Keeps, per user id, the cards that user has dropped at this table. AddDiscardedCard finds or
 * creates that user's entry, flags the card and appends it. GetDiscardedCardHistoryData hands out
 * the live object, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cards each player has dropped at this table, kept for the open-card history.
/// </summary>
public class DiscardedCardHistoryManager : MonoBehaviour
{
    public static DiscardedCardHistoryManager instance;
    [SerializeField]
    DiscardedCardHistoryData discardedCardHistoryData = new DiscardedCardHistoryData();

    void Awake()
    {
        instance = this;
    }

    public DiscardedCardHistoryData GetDiscardedCardHistoryData()
    {
        return discardedCardHistoryData;
    }

    public void AddDiscardedCard(int userId, CardData card)
    {
        // Linear search by user id; the first drop by a user creates that user's entry.
        PlayerDiscardedCardHistory history = discardedCardHistoryData.playerDiscardedCardHistory.Find(h => h.userId == userId);
        if (history == null)
        {
            history = new PlayerDiscardedCardHistory { userId = userId, cards = new List<CardData>() };
            discardedCardHistoryData.playerDiscardedCardHistory.Add(history);
        }
        // The flag is set on the caller's CardData object itself, and the same card added twice is
        // stored twice.
        card.isDiscarded = true;
        history.cards.Add(card);
    }
}

[System.Serializable]
public class DiscardedCardHistoryData
{
    /// <summary>
    /// One entry per user, in order of each user's first drop.
    /// </summary>
    public List<PlayerDiscardedCardHistory> playerDiscardedCardHistory = new List<PlayerDiscardedCardHistory>();
}
