/*
 * Covers the main-menu screens for tournaments, the leaderboard and support chat, against server
 * data seeded through Game.Post control endpoints. Each test logs in a fresh account with
 * StartLoggedIn, opens a screen with Press, finds its component on the menu's layers with
 * Screen<T> and reads rows by child path with TextOf. The tournament test runs from listing and
 * joining, through a dropped deal that ends the tournament, to the winners screen and a later cash
 * game. GlobalGameManager's private state is read by reflection.
 */
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>F1 tournaments, F2 tournament winners, F3 leaderboard, F4 support messages, F5 the older chat panel.</summary>
[Collection("game")]
public class TournamentTests
{
    [Fact]
    public void TournamentListJoinThenPlay()
    {
        // An empty object puts the default tournaments back, which the list shows as two rows:
        // Daily Freeroll, then Weekend Cup.
        Game.Post("/_control/tournaments", new { });
        StartLoggedIn("9000000801", "Tara");
        Press(MainMenuButtonEvent.TOURNAMENT, ScreenType.TOURNAMENT);
        Tournament_List_manager list = Screen<Tournament_List_manager>();
        Assert.True(Game.Until(() => list.container.childCount == 2));
        Transform row = list.container.GetChild(0);
        Assert.Equal("Daily Freeroll", TextOf(row, "Super 11"));
        Assert.Equal("₹500", TextOf(row, "PrizeAmount"));
        Assert.Equal("₹10", TextOf(row, "EntryCount"));
        Assert.Equal("Join", TextOf(row, "Button/Text"));
        Assert.Equal("Weekend Cup", TextOf(list.container.GetChild(1), "Super 11"));

        // Joining takes the ₹10 entry from the new account's 500 coins, so the balance reads 490
        // and the button reads Joinned.
        row.Find("Button").GetComponent<Button>().onClick.Invoke();
        Assert.True(Game.Until(() => TextOf(row, "Button/Text") == "Joinned"));
        Assert.True(Game.Until(() => MainMenuController.instance.coinText.text == "490"));

        // Closing and reopening reloads the list, where the joined tournament's button now reads
        // Play and myJoinnedTournament holds it.
        Press(MainMenuButtonEvent.TOURNAMENT, ScreenType.TOURNAMENT, false);
        Press(MainMenuButtonEvent.TOURNAMENT, ScreenType.TOURNAMENT);
        list = Screen<Tournament_List_manager>();
        Assert.True(Game.Until(() => list.container.childCount == 2 && TextOf(list.container.GetChild(0), "Button/Text") == "Play"));
        Assert.True(Game.Until(() => list.myJoinnedTournament.Count == 1));
        Assert.Equal("1", list.myJoinnedTournament[0].roomId);

        // Play loads the tournament's room, roomId 1 with entry 80, into GlobalGameManager and
        // sets its private is_Tournament_play flag.
        list.container.GetChild(0).Find("Button").GetComponent<Button>().onClick.Invoke();
        RoomData room = GlobalGameManager.instance.GetRoomDetails();
        Assert.Equal("1", room.roomId);
        Assert.Equal("80", room.requireAmountForEntry);
        Assert.True((bool)Internal("is_Tournament_play"));

        // The deal is dropped, the bot wins, and the table sends TournamentWinning before the game closes.
        Assert.True(Game.Until(() => InGameManager.instance != null && InGameManager.instance.myCards.Count == 13, 20));
        ServerCardObject[] hand = InGameManager.instance.myCards.Select(c => c.serverCardObject).ToArray();
        // true drops the deal at 20 points, so the bot wins; the table then closes to the menu and
        // the flag is cleared.
        SocketController.instance.SendAllCards(new SendCardData { point = 20, cards = hand, cardGroup = new ResultStatus { groups = new int[0], result = "" } }, true);
        Assert.True(Game.Until(() => InGameManager.instance == null && MainMenuController.instance != null && Game.Shows(ScreenType.MAIN_MENU), 15));
        Assert.False((bool)Internal("is_Tournament_play"));
        // With the tournament over, the same button shows tournament_winning_screen: rank 1 is the
        // bot with 500 coins, and this account follows with 0.
        Press(MainMenuButtonEvent.TOURNAMENT, ScreenType.TOURNAMENT);
        tournament_winning_screen winners = Screen<tournament_winning_screen>();
        Assert.True(Game.Until(() => winners.Context.childCount == 2));
        Transform first = winners.Context.GetChild(0);
        Assert.Equal(new[] { "1", "Bot 1", "Win", "500" }, new[] { "serial_no", "Name_", "ResultMessage", "Coins" }.Select(n => TextOf(first, n)));
        Assert.Equal(new[] { "Tara", "0" }, new[] { "Name_", "Coins" }.Select(n => TextOf(winners.Context.GetChild(1), n)));

        // A cash game afterwards goes to the cash socket.
        Press(MainMenuButtonEvent.TOURNAMENT, ScreenType.TOURNAMENT, false);
        // Room 3 at entry 160 is a cash game, so it must join on port 3006, not on the
        // tournament's lobby port.
        MainMenuController.instance.StartGame(new RoomData { roomId = "3", title = "POINTS", playersCount = "2", values = "2", requireAmountForEntry = "160",
            maxPointLimit = "80", gameMode = GameMode.ONLINE, gameType = GameType.POINT });
        Assert.True(Game.Until(() => Game.Emitted("joinRoom").Any(r => (int)r["port"] == 3006), 20));
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void TournamentsOfOnePointValueEachHaveTheirRow()
    {
        // Cup builds entries that share pointValue "1" and differ only by id and title, so each
        // must still get its own row.
        object Cup(string id, string title) => new { id, title, pointValue = "1", entry = "20", winner = "900", players = "6", start = "2030-01-01 20:00:00", winners = new object[0] };
        Game.Post("/_control/tournaments", new { tournaments = new[] { Cup("3", "Evening Cup"), Cup("4", "Night Cup") } });
        try
        {
            StartLoggedIn("9000000809", "Zara");
            Press(MainMenuButtonEvent.TOURNAMENT, ScreenType.TOURNAMENT);
            Tournament_List_manager list = Screen<Tournament_List_manager>();
            Assert.True(Game.Until(() => list.container.childCount == 2));
            Assert.Equal("Evening Cup,Night Cup", string.Join(",", Enumerable.Range(0, list.container.childCount).Select(i => TextOf(list.container.GetChild(i), "Super 11"))));
        }
        finally
        {
            // Restores the default tournaments even when an assert fails, for the later tests in
            // the collection.
            Game.Post("/_control/tournaments", new { });
        }
    }

    [Fact]
    public void LeaderboardRanksWinnersAndGlowsOwnRow()
    {
        // Two accounts get win wallets of 90000 and 300, so the first ranks 1 and the logged-in
        // one ranks below it.
        Game.MakeAccount("9000000803", "secret", "Arjun Top");
        Game.Post("/_control/user", new { mobile = "9000000803", winWallet = "90000" });
        Game.MakeAccount("9000000804", "secret", "Lakshmi");
        Game.Post("/_control/user", new { mobile = "9000000804", winWallet = "300" });
        StartLoggedIn("9000000804", "Lakshmi");
        Press(MainMenuButtonEvent.LEADERBOARD, ScreenType.LEADERBOARD);
        LeaderboardScreen board = Screen<LeaderboardScreen>();
        Assert.True(Game.Until(() => board.container.childCount > 1));
        Transform[] rows = Enumerable.Range(0, board.container.childCount).Select(board.container.GetChild).ToArray();
        Transform top = rows.Single(r => TextOf(r, "name") == "Arjun Top"), own = rows.Single(r => TextOf(r, "name") == "Lakshmi");
        Assert.Equal(new[] { "1", "90000" }, new[] { TextOf(top, "sr"), TextOf(top, "winnings") });
        Assert.True(int.Parse(TextOf(own, "sr")) > 1);
        // This account's row glows and the top row does not; the empty-state object stays hidden.
        Assert.True(own.Find("glow").gameObject.activeSelf);
        Assert.False(top.Find("glow").gameObject.activeSelf);
        Assert.False(board.dataEmptyObj.activeSelf);
    }

    [Fact]
    public void SupportMessagesLoadSendAndClose()
    {
        StartLoggedIn("9000000805", "Vani");
        // Seeds an admin message for this user, which the screen loads as its only row.
        Game.Post("/_control/support", new { userId = GlobalGameManager.USER_ID.ToString(), message = "How can we help?" });
        MainMenuController.instance.ToggleScreen(ScreenType.SUPPORT, true);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.SUPPORT)));
        SupportMessageUiManager support = Screen<SupportMessageUiManager>();
        Assert.True(Game.Until(() => support.container.childCount == 1));
        // Admin messages show as "Admin  : " with two spaces, then a newline, then the text.
        Assert.Equal("Admin  : \nHow can we help?", TextOf(support.container.GetChild(0), "Text"));

        support.inputField.text = "My withdrawal is pending";
        // Sending clears the input at once, before any reply; the new row is waited for.
        support.OnClickOnSendSupportMessage();
        Assert.Equal("", support.inputField.text);
        Assert.True(Game.Until(() => support.container.childCount == 2 && TextOf(support.container.GetChild(1), "Text") == "My withdrawal is pending"));
        RectTransform sent = (RectTransform)support.container.GetChild(1);
        Assert.Equal(sent.Find("Text").GetComponent<Text>().preferredHeight + 40, sent.Find("Bg").GetComponent<RectTransform>().sizeDelta.y);
        // The server stores the sent text second, at index 1, after the seeded admin message at 0.
        Assert.Equal("My withdrawal is pending", Game.State()["support"][GlobalGameManager.USER_ID.ToString()][1]["message"].ToString());

        support.OnClickOnClose();
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.SUPPORT)));
    }

    [Fact]
    public void OlderChatPanelShowsSentAndIncomingMessages()
    {
        StartLoggedIn("9000000806", "Wasim");
        MainMenuController.instance.ToggleScreen(ScreenType.SUPPORT, true);
        Assert.True(Game.Until(() => SupportUiManager.instance != null));
        Game.Until(() => false, 0.2); // its Start, on the next frame, shows the history
        SupportUiManager chat = SupportUiManager.instance;

        chat.inputField.text = "Hello table";
        chat.OnClickOnSend();
        Transform mine = LastRowWhenShown(chat);
        Assert.Equal("Hello table", TextOf(mine, "Me/Text"));
        Assert.Matches(@"^\d+:\d+:\d+$", TextOf(mine, "Me/Time"));
        Assert.False(mine.Find("Other").gameObject.activeSelf);
        Rect text = mine.Find("Me/Text").GetComponent<RectTransform>().rect;
        // The Me bubble image is resized to the text rect plus 10 in height, possibly a frame
        // later, so it is waited for.
        Assert.True(Game.Until(() => mine.Find("Me/Image").GetComponent<RectTransform>().sizeDelta.Equals(new Vector2(text.width, text.height + 10))));

        // Feeds one incoming message from user 99 straight into SupportManager as a JSON array,
        // without going through the socket.
        SupportManager.OnChatDataFound("[{\"from\":\"99\",\"desc\":\"Good luck\",\"title\":\"10:2:3\"}]");
        Transform theirs = LastRowWhenShown(chat);
        Assert.Equal("Good luck", TextOf(theirs, "Other/Text"));
        Assert.True(theirs.Find("Other").gameObject.activeSelf);
        Assert.False(theirs.Find("Me").gameObject.activeSelf);
    }

    [Theory]
    [InlineData(ScreenType.TOURNAMENT)]
    [InlineData(ScreenType.LEADERBOARD)]
    public void EmptyListShowsItsEmptyState(ScreenType screen)
    {
        // An empty tournaments array and every user's win wallet zeroed from server state leave
        // both lists with nothing to show.
        Game.Post("/_control/tournaments", new { tournaments = new object[0] });
        foreach (JsonData user in Game.State()["users"])
            Game.Post("/_control/user", new { mobile = user["mobile"].ToString(), winWallet = "0" });
        StartLoggedIn("9000000807", "Xena");
        Press(screen == ScreenType.TOURNAMENT ? MainMenuButtonEvent.TOURNAMENT : MainMenuButtonEvent.LEADERBOARD, screen);
        if (screen == ScreenType.TOURNAMENT)
        {
            // An empty tournament list shows a message with no rows; the leaderboard shows its
            // dataEmptyObj instead.
            Assert.True(Game.Until(() => Says("Room details not found")));
            Assert.Equal(0, Screen<Tournament_List_manager>().container.childCount);
        }
        else
        {
            LeaderboardScreen board = Screen<LeaderboardScreen>();
            Assert.True(Game.Until(() => board.dataEmptyObj.activeSelf));
            Assert.Equal(0, board.container.childCount);
        }
        // Puts the default tournaments back for later tests.
        Game.Post("/_control/tournaments", new { });
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void EmptyMessageIsNotSent(bool olderChat)
    {
        StartLoggedIn("9000000808", "Yash");
        MainMenuController.instance.ToggleScreen(ScreenType.SUPPORT, true);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.SUPPORT) && SupportUiManager.instance != null));
        // History is counted first, so the check can show that an empty send added nothing.
        int history = SupportManager.GetSupportHistory().Count;
        // The older chat panel ignores an empty send without waiting on a message, while the
        // support screen reports "Please enter valid message to send".
        if (olderChat)
            SupportUiManager.instance.OnClickOnSend();
        else
        {
            Screen<SupportMessageUiManager>().OnClickOnSendSupportMessage();
            Assert.True(Game.Until(() => Says("Please enter valid message to send")));
        }
        // Lets time pass, so a late history entry or /addSupport request would have shown up.
        Game.Until(() => false, 0.5);
        Assert.Equal(history, SupportManager.GetSupportHistory().Count);
        Assert.Empty(Game.Requests("/addSupport", GlobalGameManager.USER_ID.ToString()));
    }

    /// <summary>A fresh account, logged in from its saved details, with the main menu's buttons free again.</summary>
    static void StartLoggedIn(string mobile, string name)
    {
        Game.MakeAccount(mobile, "secret", name);
        Game.StartSavedLogin(mobile, "secret", name);
    }

    /// <summary>Presses a main-menu button once its lock is off, and waits until the screen is shown (or gone).</summary>
    static void Press(MainMenuButtonEvent button, ScreenType screen, bool shown = true)
    {
        // IsInvoking reports a pending UnlockButtonEvents call, so the press waits until the menu
        // has unlocked its buttons.
        Assert.True(Game.Until(() => !MainMenuController.instance.IsInvoking("UnlockButtonEvents")));
        MainMenuController.instance.HandleUiEvents(button);
        // With shown false, waits until no ScreenScript of that type is left on any layer.
        Assert.True(Game.Until(() => shown ? Game.Shows(screen) : !OnLayers<ScreenScript>().Any(s => s.GetScreenType().Equals(screen))));
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive returns active components only, taken layer
    /// by layer in screenLayer order.
    /// </summary>
    static T[] OnLayers<T>() where T : Component =>
        MainMenuController.instance.screenLayer.SelectMany(layer => layer.GetComponentsInChildren<T>()).ToArray();

    /// <summary>
    /// Takes the match found last, on the latest layer; Last throws when none is found.
    /// </summary>
    static T Screen<T>() where T : Component => OnLayers<T>().Last();

    static string TextOf(Transform row, string path) => row.Find(path).GetComponent<Text>().text;

    static bool Says(string message) => Game.Shows(ScreenType.MESSAGE) && MessageScript.instance.descText.text == message;

    static Transform LastRowWhenShown(SupportUiManager chat)
    {
        // Expects one row per history entry; callers add a message first, so count is at least 1
        // and count - 1 is a valid index.
        int count = SupportManager.GetSupportHistory().Count;
        Assert.True(Game.Until(() => chat.container.childCount == count));
        return chat.container.GetChild(count - 1);
    }

    /// <summary>
    /// Reads a private instance field; a wrong name makes GetField return null, and GetValue then
    /// throws.
    /// </summary>
    static FieldInfo InternalField(string name) => typeof(GlobalGameManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
    static object Internal(string name) => InternalField(name).GetValue(GlobalGameManager.instance);
}
