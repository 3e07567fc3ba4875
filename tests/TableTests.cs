/*
 * Plays the card table over Socket.IO. Each test logs a fresh account onto the main menu, starts a
 * table through MainMenuController and waits on InGameManager's hand, turn and status. It then
 * checks the screen and the events the client emitted, read back through Game.Emitted. Friend adds
 * a second socket that hosts a room or chats as another player, and the reconnect tests drive the
 * server's /_control endpoints. xUnit runs the "game" collection one test at a time, so singletons
 * and PlayerPrefs persist between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BestHTTP.SocketIO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>D1-D7: the game table over the socket, against the server stand-in's tables.</summary>
[Collection("game")]
public class TableTests
{
    /// <summary>A verified player on the main menu, with the last test's socket closed.</summary>
    static void LogIn(string mobile, string name)
    {
        // SocketController outlives each test, so without this reset its connection and table
        // would carry into the new login.
        if (SocketController.instance != null) SocketController.instance.ResetConnection();
        Game.MakeAccount(mobile, "secret", name);
        Game.StartSavedLogin(mobile, "secret", name);
    }

    /// <summary>
    /// Each call builds a new two-seat POINT room with entry and point limit 80, so a test can
    /// change its own copy freely.
    /// </summary>
    static RoomData PointRoom(GameMode mode = GameMode.ONLINE) => new RoomData
    {
        roomId = "1", title = "POINTS", playersCount = "2", values = "1", requireAmountForEntry = "80", maxPointLimit = "80",
        gameMode = mode, gameType = GameType.POINT
    };

    /// <summary>
    /// Exactly 13 cards count as dealt: after a draw the hand holds 14, so Dealt and MyTurn are
    /// false until the drop.
    /// </summary>
    static bool Dealt() => InGameManager.instance != null && InGameManager.instance.myCards.Count == 13;
    static bool MyTurn() => Dealt() && InGameManager.instance.currentTurnUserId == GlobalGameManager.USER_ID;
    /// <summary>
    /// Requires InGameManager destroyed as well as the menu shown, so a table that is still alive
    /// does not count as back.
    /// </summary>
    static bool BackOnMainMenu() => InGameManager.instance == null && MainMenuController.instance != null && Game.Shows(ScreenType.MAIN_MENU);
    static string Status => InGameManager.instance.tableStatusText.text;
    static ServerCardObject[] Hand => InGameManager.instance.myCards.Select(c => c.serverCardObject).ToArray();
    /// <summary>
    /// Submits the whole hand with no groups and an empty result under the given point total; tests
    /// pass 0 to declare and 20 to drop.
    /// </summary>
    static SendCardData Cards(int point) => new SendCardData { point = point, cards = Hand, cardGroup = new ResultStatus { groups = new int[0], result = "" } };
    static void Play(RoomData room)
    {
        MainMenuController.instance.StartGame(room);
        Assert.True(Game.Until(Dealt, 20));
    }
    static void Post(string path, object body) => Game.Post(path, body);

    /// <summary>Another player's socket (the friend who hosts, or who chats), on the socket stand-in.</summary>
    sealed class Friend
    {
        public readonly Socket socket;
        /// <summary>
        /// Latest payload per event name: each handler overwrites its key with the first argument,
        /// made into JsonData by a JSON round trip.
        /// </summary>
        public readonly Dictionary<string, JsonData> got = new Dictionary<string, JsonData>();
        public Friend()
        {
            // With Reconnection off, once this socket drops it stays closed.
            SocketManager manager = new SocketManager(new Uri("https://" + Game.Host + ":3006/socket.io/"), new SocketOptions { Reconnection = false });
            socket = manager.Socket;
            foreach (string name in new[] { "getPrivateRoomDetails", "playerObject" })
                socket.On(name, (s, p, args) => got[name] = JsonMapper.ToObject(JsonMapper.ToJson(args))[0]);
            manager.Open();
            Assert.True(Game.Until(() => socket.IsOpen));
        }
        public string CreateRoom(string value)
        {
            // Requests a private two-player room at the given point value; the reply's tableId is
            // the code a joiner submits.
            socket.Emit("createPrivateRoom", new Dictionary<string, object> { { "roomId", "1" }, { "players", "2" }, { "value", value } });
            // got is never cleared, so a second call on the same Friend would return the first
            // room's id at once; each test here builds a new Friend.
            Assert.True(Game.Until(() => got.ContainsKey("getPrivateRoomDetails")));
            return got["getPrivateRoomDetails"]["tableId"].ToString();
        }
    }

    /// <summary>The joiner's private-table screens: JOIN_ROOM, then a code submitted.</summary>
    static void SubmitCode(string code)
    {
        // Sets the friends mode first and presses JOIN_ROOM only once the menu's button lock is
        // off; screens are indexed by PlayWithFriendsScreen value.
        GlobalGameManager.instance.SetGameMode(GameMode.PLAY_WITH_FRIENDS);
        Assert.True(Game.Until(() => !MainMenuController.instance.IsButtonLock()));
        MainMenuController.instance.HandleUiEvents(MainMenuButtonEvent.JOIN_ROOM);
        Assert.True(Game.Until(() => PlayWithFriendsModeManager.instance != null && PlayWithFriendsModeManager.instance.screens[(int)PlayWithFriendsScreen.JoinRoom].activeSelf));
        PlayWithFriendsModeManager.instance.roomCodeInputField.text = code;
        // The "submit" handler reads the code from the input field; an empty string is passed
        // through, which PrivateCodeRefusals needs.
        PlayWithFriendsModeManager.instance.HandleEvents("submit");
    }

    /// <summary>
    /// A wrong path makes Find return null, and the GetComponent call on it then throws.
    /// </summary>
    static Text ScreenText(PlayWithFriendsScreen screen, string path) =>
        PlayWithFriendsModeManager.instance.screens[(int)screen].transform.Find(path).GetComponent<Text>();

    static bool Message(string text) => MessageScript.instance != null && MessageScript.instance.descText.text == text;

    [Fact]
    public void StartGameJoinsRoomAndGetsDealtThirteenCards()
    {
        LogIn("9200000001", "Tara");
        MainMenuController.instance.StartGame(PointRoom());
        Assert.True(Game.Until(Dealt, 20));
        Assert.Single(Game.Emitted("joinRoom"));
        Assert.Equal(2, InGameManager.instance.players.Count);
        Assert.NotNull(InGameManager.instance.GetPlayerObject(GlobalGameManager.USER_ID));
        // The table id is saved under TableId in PlayerPrefs, the key that leaving clears and the
        // resume test presets.
        Assert.Equal(SocketController.instance.GetTableId(), PlayerPrefs.GetString("TableId"));
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void TournamentPlayJoinsTheLobbyOnItsOwnPort()
    {
        LogIn("9200000002", "Uma");
        MainMenuController.instance.StartGame(PointRoom(GameMode.TOURNAMENT));
        Assert.True(Game.Until(() => InGameManager.instance != null && Status == "Tournament starts in", 20));
        Assert.True(Game.Until(Dealt, 20));
        JsonData join = Game.Emitted("joinlobby").Single();
        // Tournament joins go out as joinlobby on port 3007; the cash game in TournamentTests
        // joins on 3006.
        Assert.Equal(3007, (int)join["port"]);
    }

    [Fact]
    public void TableEventsReachTheirHandlers()
    {
        LogIn("9200000003", "Vikram");
        RoomData room = PointRoom();
        room.playersCount = "6"; // five bots: the toss is mostly a bot's
        MainMenuController.instance.StartGame(room);
        Assert.True(Game.Until(() => InGameManager.instance != null && Status == "Match starts in", 20));
        Assert.True(Game.Until(() => Status.EndsWith(" plays first"), 20));
        // The toss status must name a seated player, bot or this account, as the one who plays
        // first.
        Assert.Contains(InGameManager.instance.players, p => Status == p.GetPlayerData().userName + " plays first");
        Assert.True(Game.Until(MyTurn, 20));
        Assert.NotNull(CardsManager.wildJokerCard);
        Assert.Equal("Your turn", InGameManager.instance.turnText.text);
        Assert.NotEqual("", InGameManager.instance.remainingCardsText.text);
        Assert.NotNull(InGameManager.instance.openCard);
        // While the turn is this account's, Timer.instance.currentTime must pass 20 and the socket
        // state must read WaitingForOpponent.
        Assert.True(Game.Until(() => Timer.instance.currentTime > 20));
        Assert.Equal(SocketState.WaitingForOpponent, SocketController.instance.GetSocketState());
    }

    [Fact]
    public void DrawDropShowAndDeclareFinishTheDeal()
    {
        LogIn("9200000004", "Wasim");
        Play(PointRoom());
        // Kept to show that the next Play, after this deal ends, gets a different table.
        string finished = SocketController.instance.GetTableId();
        Assert.True(Game.Until(MyTurn, 20));
        // Taking the open card as a single card brings the hand to 14 until one is dropped.
        SocketController.instance.SendCardGetRequest(InGameManager.instance.openCard.serverCardObject, CardType.SingleCard);
        Assert.True(Game.Until(() => InGameManager.instance.myCards.Count == 14));
        ServerCardObject dropped = InGameManager.instance.myCards[0].serverCardObject;
        SocketController.instance.SendCardDropRequest(dropped, Cards(0));
        Assert.True(Game.Until(() => InGameManager.instance.myCards.Count == 13 && InGameManager.instance.currentTurnUserId != GlobalGameManager.USER_ID));
        Assert.Equal("2", Game.Emitted("dropCard").Single()["data"]["cardPoint"].ToString());
        Assert.True(Game.Until(MyTurn, 10));
        SocketController.instance.SendShowCardRequest();
        Assert.True(Game.Until(() => Status == "Submit your cards"));
        // false makes this a declare; the same call with true is the drop that the pool and
        // tournament tests use.
        SocketController.instance.SendAllCards(Cards(0), false);
        // The result text may hold several lines, so this account's line is matched at the start
        // or after a newline.
        Assert.True(Game.Until(() => InGameManager.instance.resultText.text.StartsWith("Wasim 0 win") || InGameManager.instance.resultText.text.Contains("\nWasim 0 win")));
        Assert.True(Game.Until(BackOnMainMenu, 10));
        // Leaving the finished table emits leftFromTable once and clears TableId, unlike a
        // cancelled reconnect, which keeps it.
        Assert.Single(Game.Emitted("leftFromTable"));
        Assert.Equal("", PlayerPrefs.GetString("TableId"));
        Play(PointRoom());
        Assert.NotEqual(finished, SocketController.instance.GetTableId());
    }

    [Theory]
    [InlineData("getCloseDeckCard")]
    [InlineData("exchangeCard")]
    [InlineData("getBotPoints")]
    [InlineData("reMatch")]
    [InlineData("splitRequest")]
    [InlineData("userReJoin")]
    [InlineData("leftFromTable")]
    public void TableActionsGetTheirAnswers(string action)
    {
        // Each action gets its mobile from its name's length: reMatch has 7 letters and gives
        // 9200000107, while exchangeCard, getBotPoints and splitRequest all have 12 and share
        // 9200000112.
        LogIn("92000001" + action.Length.ToString("00"), "Xena");
        Play(PointRoom());
        SocketController socket = SocketController.instance;
        InGameManager table = InGameManager.instance;
        switch (action)
        {
            case "getCloseDeckCard":
                socket.Get_closed_deck_cards_request();
                Assert.True(Game.Until(() => card_managment_hack.instance.closedDeckCards.Count > 50));
                break;
            case "exchangeCard":
                socket.Get_closed_deck_cards_request();
                Assert.True(Game.Until(() => card_managment_hack.instance.closedDeckCards.Count > 50));
                // Ids are read first, so the check can show that the hand gained the first
                // closed-deck card and lost the given one.
                int given = table.myCards[0].cardId, taken = card_managment_hack.instance.closedDeckCards[0].cardId;
                socket.SendCardExchange(table.myCards[0].serverCardObject, "0");
                Assert.True(Game.Until(() => table.myCards.Any(c => c.cardId == taken) && table.myCards.All(c => c.cardId != given)));
                break;
            case "getBotPoints":
                socket.SendBotCardPoints(new BotsCardData());
                Assert.True(Game.Until(() => table.players.Any(p => p.pointsText.text.Length > 0)));
                break;
            case "reMatch":
                socket.SendReMatchRequest();
                Assert.True(Game.Until(() => Status == "Xena wants a rematch"));
                break;
            case "splitRequest":
                socket.SendSplitRequest();
                Assert.True(Game.Until(() => table.resultText.text.Contains("Xena 0 split")));
                break;
            case "userReJoin":
                // The argument travels as the emitted userReJoin's data.points, compared as the
                // string "0".
                socket.SendRejoinRequest(0);
                Assert.True(Game.Until(() => Game.Emitted("userReJoin").Length == 1));
                Assert.True(Game.Until(() => Game.Emitted("userReJoin")[0]["data"]["points"].ToString() == "0"));
                break;
            case "leftFromTable":
                socket.LeaveTable();
                Assert.True(Game.Until(BackOnMainMenu, 10));
                Assert.Equal("", PlayerPrefs.GetString("TableId"));
                break;
        }
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void HostCreatesPrivateRoomAndSeesItsCode()
    {
        LogIn("9200000201", "Yash");
        GlobalGameManager.instance.SetGameMode(GameMode.PLAY_WITH_FRIENDS);
        // IsRoomJoiner false makes this client the host, so friends-mode StartGame shows the
        // RoomCode screen before anything is joined.
        GlobalGameManager.IsRoomJoiner = false;
        MainMenuController.instance.StartGame(PointRoom(GameMode.PLAY_WITH_FRIENDS));
        Assert.True(Game.Until(() => PlayWithFriendsModeManager.instance != null && ScreenText(PlayWithFriendsScreen.RoomCode, "RoomCode/Text").text.Length > 0, 20));
        string code = ScreenText(PlayWithFriendsScreen.RoomCode, "RoomCode/Text").text;
        Assert.Equal("POINT", ScreenText(PlayWithFriendsScreen.RoomCode, "Heading").text);
        Assert.Equal(code, SocketController.instance.GetTableId());
        Assert.True(Game.Until(() => !InGameUiManager.instance.IsButtonLock()));
        PlayWithFriendsModeManager.instance.HandleEvents("play");
        Assert.True(Game.Until(() => Game.Emitted("joinPrivateRoom").Length == 1));
        Assert.Equal(code, Game.Emitted("joinPrivateRoom")[0]["data"]["tableId"].ToString());
    }

    [Fact]
    public void JoinerEntersCodeSeesRoomAndIsDealtWithTheHost()
    {
        LogIn("9200000202", "Zoya");
        Friend host = new Friend();
        // Friend hosts at point value 5, and its tableId is the code this account submits.
        string code = host.CreateRoom("5");
        SubmitCode(code);
        Assert.True(Game.Until(() => ScreenText(PlayWithFriendsScreen.RoomDetails, "Entry").text == "Point : 5", 20));
        Assert.Equal("Players : 2", ScreenText(PlayWithFriendsScreen.RoomDetails, "Players").text);
        Assert.True(Game.Until(() => !InGameUiManager.instance.IsButtonLock()));
        PlayWithFriendsModeManager.instance.HandleEvents("play");
        Assert.True(Game.Until(() => Game.Emitted("joinPrivateRoom").Length == 1));
        // Friend joins the same table as user 777 under the private name Host, which the seat for
        // 777 must show once dealt.
        host.socket.Emit("joinPrivateRoom", new Dictionary<string, object> { { "userId", "777" }, { "tableId", code }, { "privateName", "Host" }, { "privateAvatarIndex", "1" } });
        Assert.True(Game.Until(Dealt, 10));
        Assert.Equal("Host", InGameManager.instance.GetPlayerObject(777).GetPlayerData().userName);
    }

    [Theory]
    [InlineData("", "Please enter room Id")]
    [InlineData("999999", "Invalid room code")]
    [InlineData("rich", "You don't have sufficent coins to play this game")]
    [InlineData("pricy", "You don't have sufficent coins to play this game")]
    public void PrivateCodeRefusals(string code, string message)
    {
        // The mobile ends in the code's length: "" gives 9200000300, "999999" gives 9200000306,
        // rich gives 9200000304 and pricy gives 9200000305.
        LogIn("92000003" + code.Length.ToString("00"), "Anil");
        // rich and pricy go through a real room: a Friend creates it at that value, and the
        // refusal comes on play, not on submit.
        if (code == "rich" || code == "pricy")
        {
            string value = code == "rich" ? "100000" : "10"; // 10 points at 80 each: 800, above the new account's 500
            code = new Friend().CreateRoom(value);
            SubmitCode(code);
            Assert.True(Game.Until(() => ScreenText(PlayWithFriendsScreen.RoomDetails, "Entry").text == "Point : " + value, 20));
            Assert.True(Game.Until(() => !InGameUiManager.instance.IsButtonLock()));
            PlayWithFriendsModeManager.instance.HandleEvents("play");
        }
        else
        {
            SubmitCode(code);
        }
        Assert.True(Game.Until(() => Message(message), 10));
        Assert.Empty(Game.Emitted("joinPrivateRoom"));
    }

    [Fact]
    public void DiscardHistoryAndLastDealsScoreboard()
    {
        LogIn("9200000401", "Bina");
        RoomData pool = PointRoom();
        pool.gameType = GameType.POOL;
        pool.gameOrPoint = 101;
        Play(pool);
        Assert.True(Game.Until(() => InGameManager.instance.openCard != null && InGameManager.instance.players.Count == 2));
        InGameUiManager.instance.ToggleScreen(InGameScreens.OpenCardHistory, true);
        Assert.True(Game.Until(() => OpenCardHistoryUIManager.instance != null && OpenCardHistoryUIManager.instance.playerRecordsParentTransform.childCount == 2));
        Assert.Contains(OpenCardHistoryUIManager.instance.playerRecordsParentTransform.GetComponentsInChildren<Text>(), t => t.text == "Bina");
        OpenCardHistoryUIManager.instance.ClosePanel();

        // true drops the deal at 20 points; the scoreboard then totals 20 for this account and
        // numbers the first deal 1.
        SocketController.instance.SendAllCards(Cards(20), true);
        Assert.True(Game.Until(() => InGameManager.instance.resultText.text.Contains("Bina 20 drop")));
        InGameUiManager.instance.ToggleScreen(InGameScreens.Scoreboard, true);
        Assert.True(Game.Until(() => ScoreboardManager.instance != null && ScoreboardManager.instance.totalContainer.childCount == 2));
        Assert.Contains(ScoreboardManager.instance.totalContainer.GetComponentsInChildren<Text>(), t => t.text == "20");
        Assert.Equal("1", ScoreboardManager.instance.playersContainer.GetChild(0).Find("dealNumber").GetComponent<Text>().text);
    }

    [Fact]
    public void DroppedSocketReconnectsToTheSameTable()
    {
        LogIn("9200000501", "Chandra");
        Play(PointRoom());
        string table = SocketController.instance.GetTableId();
        // The control endpoint closes this user's socket; the client shows the poor-network
        // message and then reconnects.
        Post("/_control/dropSocket", new { userId = GlobalGameManager.USER_ID.ToString() });
        Assert.True(Game.Until(() => Message("Poor Network connection, Please check your internet connection")));
        Assert.True(Game.Until(() => SocketController.instance.GetSocketState() == SocketState.Game_Running, 20));
        Assert.Single(Game.Emitted("userReconnect"));
        Assert.Equal(table, SocketController.instance.GetTableId());
        // Either 13 or 14 cards is accepted, since the resumed hand may be caught between a draw
        // and a drop.
        Assert.True(Dealt() || InGameManager.instance.myCards.Count == 14);
    }

    [Fact]
    public void PreviousTableThatIsGoneLeavesForTheMainMenu()
    {
        LogIn("9200000502", "Dev");
        // Presets a saved table and its room details as an earlier game would leave them, with an
        // id the server has no match for.
        PlayerPrefs.SetString("TableId", "424242");
        PlayerPrefs.SetString("PreviousMatchDetails", JsonUtility.ToJson(PointRoom()));
        MainMenuController.instance.OnClickOnCurrentGame();
        Assert.True(Game.Until(() => Game.Emitted("userReconnect").Length == 1, 20));
        Assert.True(Game.Until(() => Message("Match Data not found.")));
        Assert.Empty(Game.Emitted("joinRoom"));
        Assert.True(Game.Until(BackOnMainMenu, 10));
    }

    [Fact]
    public void ReconnectThatFailsOffersRetryOrCancel()
    {
        LogIn("9200000503", "Esha");
        Play(PointRoom());
        try
        {
            // With sockets refused, every reconnect attempt fails; a time scale of 10 runs the
            // retry delays faster, so the failure message comes within the wait.
            Post("/_control/refuseSockets", new { refuse = true });
            Time.timeScale = 10;
            Post("/_control/dropSocket", new { userId = GlobalGameManager.USER_ID.ToString() });
            Assert.True(Game.Until(() => Message("ReConnect Attempt failed, please check your network connection"), 20));
        }
        finally
        {
            // Restored in finally, because later tests in the collection share the time scale and
            // the refuse setting.
            Time.timeScale = 1;
            Post("/_control/refuseSockets", new { refuse = false });
        }
        // Choosing No gives up and returns to the menu, yet TableId stays saved, unlike leaving a
        // table.
        MessageScript.instance.OnClickOnNo();
        Assert.True(Game.Until(BackOnMainMenu, 10));
        Assert.NotEqual("", PlayerPrefs.GetString("TableId"));
    }

    [Fact]
    public void ChatFromAnotherPlayerReachesSupportHistory()
    {
        LogIn("9200000601", "Farah");
        Play(PointRoom());
        // The message this account sends goes out as sendMessage but is not added to support
        // history; the incoming one is added, with its sender id.
        SocketController.instance.SendChatMessage(777, "chat", "from me");
        new Friend().socket.Emit("sendMessage", new Dictionary<string, object>
            { { "from", "777" }, { "to", GlobalGameManager.USER_ID.ToString() }, { "title", "chat" }, { "desc", "Hello Farah" }, { "tableId", SocketController.instance.GetTableId() } });
        Assert.True(Game.Until(() => SupportManager.GetSupportHistory().Any(m => m.message == "Hello Farah" && m.senderId == 777)));
        Assert.DoesNotContain(SupportManager.GetSupportHistory(), m => m.message == "from me");
        Assert.Contains(Game.Emitted("sendMessage"), r => r["data"]["desc"].ToString() == "from me");
    }
}
