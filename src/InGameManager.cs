/*
 * Turns the game server's socket replies into table state and on-screen text. Most On… methods
 * parse the reply's first argument with LitJson, update the seats, hand, open card, turn or timer,
 * and write the status texts. Seats are Player objects built from playerPrefab and looked up by
 * user id through GetPlayerObject; cards are built by GetCardData, which also takes a face from
 * CardsManager. Countdowns go to the shared Timer, dropped cards to DiscardedCardHistoryManager,
 * and leaving the table goes through InGameUiManager.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The running table: keeps what the game server sends and shows it. Each socket reply is the JSON array of the
/// event's arguments; the first argument is [0].
/// </summary>
public class InGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently woken table is the one reached.
    /// </summary>
    public static InGameManager instance;

    public GameObject playerPrefab, cardPrefab;
    public Transform playersContainer, myCardsContainer;
    public Text tableStatusText, turnText, timerText, remainingCardsText, resultText;
    public Image timerBar, openCardImage;

    public List<Player> players = new List<Player>();
    public List<CardData> myCards = new List<CardData>();
    public CardData openCard;
    public int currentTurnUserId;
    public string lastResult = "";

    void Awake()
    {
        instance = this;
    }

    /// <summary>A friends game starts on the private table screens.</summary>
    void Start()
    {
        // Only when no earlier table can be resumed does a friends game open the friends screens.
        if (GlobalGameManager.instance.GetGameMode() == GameMode.PLAY_WITH_FRIENDS && !GlobalGameManager.instance.IsPreviousTableAvailable())
        {
            InGameUiManager.instance.ToggleScreen(InGameScreens.PLAY_WITH_FRIENDS, true);
        }
    }

    /// <summary>Stops the table's timers and waits when the game closes, and ends a tournament's play.</summary>
    public void FlushGameData()
    {
        GlobalGameManager.instance.is_Tournament_play = false;
        // Cancels a pending WaitAndLeaveTable as well as any Invoke calls on this object.
        StopAllCoroutines();
        CancelInvoke();
        if (Timer.instance != null)
            Timer.instance.ToggleTimer(false);
    }

    /// <summary>The table, its seats and this player's cards.</summary>
    public void OnPlayerDataFound(string serverResponse)
    {
        JsonData data = JsonMapper.ToObject(serverResponse)[0];
        // The table id and round number are stored on the socket controller before the seats are
        // rebuilt.
        SocketController.instance.SetTableId(data["tableId"].ToString(), int.Parse(data["roundNo"].ToString()));
        // The old seats are destroyed and the list cleared first, so repeated player data does not
        // stack duplicate seats.
        foreach (Player player in players)
        {
            Destroy(player.gameObject);
        }
        players.Clear();
        for (int i = 0; i < data["players"].Count; i++)
        {
            JsonData seat = data["players"][i];
            Player player = Instantiate(playerPrefab, playersContainer).GetComponent<Player>();
            // availableChips is parsed as a float and truncated toward zero: "150.75" becomes 150.
            player.Init(new PlayerData
            {
                userId = int.Parse(seat["userId"].ToString()),
                socketId = seat["socketId"].ToString(),
                userName = seat["userName"].ToString(),
                availableChips = (int)float.Parse(seat["availableChips"].ToString()),
                privateAvtarIndex = int.Parse(seat["privateAvtarIndex"].ToString())
            });
            players.Add(player);
        }
        myCards.Clear();
        for (int i = 0; i < myCardsContainer.childCount; i++)
        {
            Destroy(myCardsContainer.GetChild(i).gameObject);
        }
        for (int i = 0; i < data["cards"].Count; i++)
        {
            CardData card = GetCardData(data["cards"][i]);
            myCards.Add(card);
            Instantiate(cardPrefab, myCardsContainer).GetComponent<Image>().sprite = card.cardsSprite;
        }
        // An empty hand shows the waiting status; otherwise the status text is left as it was.
        if (myCards.Count == 0)
            tableStatusText.text = "Waiting for players";
    }

    /// <summary>Whose turn it is, the closed deck's size and the open card; a dropped card goes to the history.</summary>
    public void OnNextTurnDataFound(string serverResponse)
    {
        JsonData data = JsonMapper.ToObject(serverResponse)[0];
        currentTurnUserId = int.Parse(data["userId"].ToString());
        remainingCardsText.text = data["remainingCards"].ToString();
        openCard = GetCardData(data["openCard"]);
        openCardImage.sprite = openCard.cardsSprite;
        int droppedBy = int.Parse(data["droppedBy"].ToString());
        // A droppedBy of 0 or below records nothing. Otherwise the new open card is the card that
        // this user dropped.
        if (droppedBy > 0)
        {
            DiscardedCardHistoryManager.instance.AddDiscardedCard(droppedBy, openCard);
        }
        Player player = GetPlayerObject(currentTurnUserId);
        // This player's own id gives "Your turn". An unseated id gives an empty name, so the text
        // reads "'s turn".
        turnText.text = currentTurnUserId == GlobalGameManager.USER_ID ? "Your turn" : (player != null ? player.GetPlayerData().userName : "") + "'s turn";
    }

    public void OnMatchCountDownChanged(string serverResponse)
    {
        ShowCountDown("Match starts in", serverResponse);
    }

    public void OnLobbyCountDownChanged(string serverResponse)
    {
        ShowCountDown("Tournament starts in", serverResponse);
    }

    public void OnPlayerCountDownFound(string serverResponse)
    {
        // The player's turn timer gets no status title, unlike ShowCountDown, and time must be a
        // whole number.
        Timer.instance.ToggleTimer(true, int.Parse(JsonMapper.ToObject(serverResponse)[0]["time"].ToString()), timerText, timerBar);
    }

    public void OnCardSubmitCountDownFound(string serverResponse)
    {
        ShowCountDown("Submit your cards", serverResponse);
    }

    /// <summary>One line per player: name, points and result.</summary>
    public void OnResultFound(string serverResponse)
    {
        JsonData results = JsonMapper.ToObject(serverResponse)[0]["results"];
        // The timer is stopped before the results are shown.
        Timer.instance.ToggleTimer(false);
        lastResult = "";
        for (int i = 0; i < results.Count; i++)
        {
            // Each JsonData value is joined by its ToString: a result of name P1, points 0 and
            // result won gives the line "P1 0 won".
            lastResult += results[i]["userName"] + " " + results[i]["points"] + " " + results[i]["result"] + "\n";
        }
        resultText.text = lastResult;
    }

    /// <summary>The next deal's countdown, or at game over the time left before the table closes.</summary>
    public void OnNextMatchCountDownFound(string serverResponse, bool isGameOver)
    {
        // During play the reply is a countdown. At game over the same time, parsed as a float,
        // becomes the wait before leaving the table.
        if (!isGameOver)
        {
            ShowCountDown("Next deal in", serverResponse);
            return;
        }
        WaitAndLeaveTable("Game Over", float.Parse(JsonMapper.ToObject(serverResponse)[0]["time"].ToString()));
    }

    public void OnDiscardedCardDataFound(string serverResponse)
    {
        // Without the history screen the reply is dropped; the same holds for the scoreboard
        // below.
        if (OpenCardHistoryUIManager.instance != null)
            OpenCardHistoryUIManager.instance.OnServerResponseFound(serverResponse);
    }

    public void OnScoreboardDetailsFound(string serverResponse)
    {
        if (ScoreboardManager.instance != null)
            ScoreboardManager.instance.Init(serverResponse);
    }

    public void OnBotDataFound(string serverResponse)
    {
        JsonData bots = JsonMapper.ToObject(serverResponse)[0]["bots"];
        for (int i = 0; i < bots.Count; i++)
        {
            Player bot = GetPlayerObject(int.Parse(bots[i]["userId"].ToString()));
            // Bots that have no seat here are skipped.
            if (bot != null)
                bot.ShowPoints(bots[i]["points"].ToString());
        }
    }

    public void OnTossDataFound(string serverResponse)
    {
        Player winner = GetPlayerObject(int.Parse(JsonMapper.ToObject(serverResponse)[0]["winnerId"].ToString()));
        // An unknown winner id leaves the name empty: " plays first".
        tableStatusText.text = (winner != null ? winner.GetPlayerData().userName : "") + " plays first";
    }

    public void OnRematchDetailsFound(string serverResponse)
    {
        tableStatusText.text = JsonMapper.ToObject(serverResponse)[0]["message"].ToString();
    }

    /// <summary>The server has taken this player off the table.</summary>
    public void OnFoceLeftResponseFound()
    {
        // An empty table id and round 0 clear the stored table before the player returns to the
        // menu.
        SocketController.instance.SetTableId("", 0);
        InGameUiManager.instance.GoToMainMenu(false);
    }

    public void On_Tournament_ResultFound(string serverResponse)
    {
        GlobalGameManager.instance.tournamnet_reponce_winner = serverResponse;
    }

    public void WaitAndLeaveTable(string messageToShow, float delay)
    {
        // Runs as a coroutine on this object, so FlushGameData's StopAllCoroutines cancels it.
        StartCoroutine(LeaveTableAfter(messageToShow, delay));
    }

    private IEnumerator LeaveTableAfter(string messageToShow, float delay)
    {
        InGameUiManager.instance.ShowMessage(messageToShow, null, "OK");
        yield return new WaitForSeconds(delay);
        // The message is shown first; after delay seconds the table returns to the main menu with
        // true.
        InGameUiManager.instance.GoToMainMenu(true);
    }

    public Player GetPlayerObject(int userId)
    {
        // Returns null when no seat has that user id; the callers check for it.
        return players.Find(player => player.GetPlayerData().userId == userId);
    }

    private void ShowCountDown(string title, string serverResponse)
    {
        // time must be a whole-number string, since int.Parse throws on "5.5".
        int time = int.Parse(JsonMapper.ToObject(serverResponse)[0]["time"].ToString());
        tableStatusText.text = title;
        Timer.instance.ToggleTimer(true, time, timerText, timerBar);
    }

    private CardData GetCardData(JsonData card)
    {
        // Id and index are kept both in serverCardObject and on the card itself. cardType "heart"
        // with cardTitle "Q" gives HEART and 12, and the face named HEART_12.
        CardData cardData = new CardData
        {
            serverCardObject = new ServerCardObject
            {
                cardId = int.Parse(card["cardId"].ToString()),
                cardIndex = int.Parse(card["cardIndex"].ToString()),
                cardTitle = card["cardTitle"].ToString(),
                cardType = card["cardType"].ToString(),
                cardValue = int.Parse(card["cardValue"].ToString())
            },
            cardId = int.Parse(card["cardId"].ToString()),
            cardIndex = int.Parse(card["cardIndex"].ToString()),
            cardIcon = CardsManager.GetCardIcon(card["cardType"].ToString()),
            cardNumber = CardsManager.GetCardNumber(card["cardTitle"].ToString())
        };
        cardData.cardsSprite = CardsManager.GetCardSprite(cardData);
        return cardData;
    }
}
