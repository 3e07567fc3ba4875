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
        if (SocketController.instance != null) SocketController.instance.ResetConnection();
        Game.MakeAccount(mobile, "secret", name);
        Game.ClearSaves();
        Game.SaveLogin(mobile, "secret");
        Game.Start();
        Assert.True(Game.Until(() => MainMenuController.instance != null && MainMenuController.instance.userName.text == name));
    }

    static RoomData PointRoom(GameMode mode = GameMode.ONLINE) => new RoomData
    {
        roomId = "1", title = "POINTS", playersCount = "2", values = "1", requireAmountForEntry = "80", maxPointLimit = "80",
        gameMode = mode, gameType = GameType.POINT
    };

    /// <summary>The socket events the server stand-in received from this player.</summary>
    static JsonData[] Received(string eventName)
    {
        JsonData received = Game.State()["table"]["received"];
        return Enumerable.Range(0, received.Count).Select(i => received[i])
            .Where(r => r["event"].ToString() == eventName && r["data"].ToJson().Contains("\"" + GlobalGameManager.USER_ID + "\"")).ToArray();
    }

    static bool Dealt() => InGameManager.instance != null && InGameManager.instance.myCards.Count == 13;
    static bool MyTurn() => Dealt() && InGameManager.instance.currentTurnUserId == GlobalGameManager.USER_ID;
    static bool BackOnMainMenu() => InGameManager.instance == null && MainMenuController.instance != null && Game.Shows(ScreenType.MAIN_MENU);
    static string Status => InGameManager.instance.tableStatusText.text;
    static ServerCardObject[] Hand => InGameManager.instance.myCards.Select(c => c.serverCardObject).ToArray();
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
        public readonly Dictionary<string, JsonData> got = new Dictionary<string, JsonData>();
        public Friend()
        {
            SocketManager manager = new SocketManager(new Uri("http://" + Game.Host + ":3006/socket.io/"), new SocketOptions { Reconnection = false });
            socket = manager.Socket;
            foreach (string name in new[] { "getPrivateRoomDetails", "playerObject" })
                socket.On(name, (s, p, args) => got[name] = JsonMapper.ToObject(JsonMapper.ToJson(args))[0]);
            manager.Open();
            Assert.True(Game.Until(() => socket.IsOpen));
        }
        public string CreateRoom(string value)
        {
            socket.Emit("createPrivateRoom", new Dictionary<string, object> { { "roomId", "1" }, { "players", "2" }, { "value", value } });
            Assert.True(Game.Until(() => got.ContainsKey("getPrivateRoomDetails")));
            return got["getPrivateRoomDetails"]["tableId"].ToString();
        }
    }

    /// <summary>The joiner's private-table screens: JOIN_ROOM, then a code submitted.</summary>
    static void SubmitCode(string code)
    {
        GlobalGameManager.instance.SetGameMode(GameMode.PLAY_WITH_FRIENDS);
        MainMenuController.instance.HandleUiEvents(MainMenuButtonEvent.JOIN_ROOM);
        Assert.True(Game.Until(() => PlayWithFriendsModeManager.instance != null && PlayWithFriendsModeManager.instance.screens[(int)PlayWithFriendsScreen.JoinRoom].activeSelf));
        PlayWithFriendsModeManager.instance.roomCodeInputField.text = code;
        PlayWithFriendsModeManager.instance.HandleEvents("submit");
    }

    static Text ScreenText(PlayWithFriendsScreen screen, string path) =>
        PlayWithFriendsModeManager.instance.screens[(int)screen].transform.Find(path).GetComponent<Text>();

    static bool Message(string text) => MessageScript.instance != null && MessageScript.instance.descText.text == text;

    [Fact]
    public void StartGameJoinsRoomAndGetsDealtThirteenCards()
    {
        LogIn("9100000001", "Tara");
        MainMenuController.instance.StartGame(PointRoom());
        Assert.True(Game.Until(Dealt, 20));
        Assert.Single(Received("joinRoom"));
        Assert.Equal(2, InGameManager.instance.players.Count);
        Assert.NotNull(InGameManager.instance.GetPlayerObject(GlobalGameManager.USER_ID));
        Assert.Equal(SocketController.instance.GetTableId(), PlayerPrefs.GetString("TableId"));
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void TournamentPlayJoinsTheLobbyOnItsOwnPort()
    {
        LogIn("9100000002", "Uma");
        MainMenuController.instance.StartGame(PointRoom(GameMode.TOURNAMENT));
        Assert.True(Game.Until(() => InGameManager.instance != null && Status == "Tournament starts in", 20));
        Assert.True(Game.Until(Dealt, 20));
        JsonData join = Received("joinlobby").Single();
        Assert.Equal(3007, (int)join["port"]);
    }

    [Fact]
    public void TableEventsReachTheirHandlers()
    {
        LogIn("9100000003", "Vikram");
        MainMenuController.instance.StartGame(PointRoom());
        Assert.True(Game.Until(() => InGameManager.instance != null && Status == "Match starts in", 20));
        Assert.True(Game.Until(MyTurn, 20));
        Assert.EndsWith(" plays first", Status);
        Assert.NotNull(CardsManager.wildJokerCard);
        Assert.Equal("Your turn", InGameManager.instance.turnText.text);
        Assert.NotEqual("", InGameManager.instance.remainingCardsText.text);
        Assert.NotNull(InGameManager.instance.openCard);
        Assert.True(Game.Until(() => Timer.instance.currentTime > 20));
        Assert.Equal(SocketState.WaitingForOpponent, SocketController.instance.GetSocketState());
    }

    [Fact]
    public void DrawDropShowAndDeclareFinishTheDeal()
    {
        LogIn("9100000004", "Wasim");
        Play(PointRoom());
        Assert.True(Game.Until(MyTurn, 20));
        SocketController.instance.SendCardGetRequest(InGameManager.instance.openCard.serverCardObject, CardType.SingleCard);
        Assert.True(Game.Until(() => InGameManager.instance.myCards.Count == 14));
        ServerCardObject dropped = InGameManager.instance.myCards[0].serverCardObject;
        SocketController.instance.SendCardDropRequest(dropped, Cards(0));
        Assert.True(Game.Until(() => InGameManager.instance.myCards.Count == 13 && InGameManager.instance.currentTurnUserId != GlobalGameManager.USER_ID));
        Assert.Equal("2", Received("dropCard").Single()["data"]["cardPoint"].ToString());
        Assert.True(Game.Until(MyTurn, 10));
        SocketController.instance.SendShowCardRequest();
        Assert.True(Game.Until(() => Status == "Submit your cards"));
        SocketController.instance.SendAllCards(Cards(0), false);
        Assert.True(Game.Until(() => InGameManager.instance.resultText.text.StartsWith("Wasim 0 win") || InGameManager.instance.resultText.text.Contains("\nWasim 0 win")));
        Assert.True(Game.Until(BackOnMainMenu, 10));
        Assert.Single(Received("leftFromTable"));
        Assert.Equal("", PlayerPrefs.GetString("TableId"));
    }

    [Theory]
    [InlineData("getCloseDeckCard")]
    [InlineData("exchangeCard")]
    [InlineData("getBotPoints")]
    [InlineData("reMatch")]
    [InlineData("splitRequest")]
    [InlineData("dropRound")]
    [InlineData("userReJoin")]
    [InlineData("leftFromTable")]
    public void TableActionsGetTheirAnswers(string action)
    {
        LogIn("91000001" + action.Length.ToString("00"), "Xena");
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
            case "dropRound":
                socket.SendAllCards(Cards(20), true);
                Assert.True(Game.Until(() => table.resultText.text.Contains("Xena 20 drop")));
                break;
            case "userReJoin":
                socket.SendRejoinRequest(0);
                Assert.True(Game.Until(() => Received("userReJoin").Length == 1));
                Assert.True(Game.Until(() => Received("userReJoin")[0]["data"]["points"].ToString() == "0"));
                break;
            case "leftFromTable":
                socket.LeaveTable();
                Assert.True(Game.Until(BackOnMainMenu, 10));
                Assert.Equal("", PlayerPrefs.GetString("TableId"));
                break;
        }
        Assert.Empty(Application.exceptions);
    }
}
