using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Lobby and private tables: C1 category buttons to C7 private-table menu, the login gate and offline branches.</summary>
[Collection("game")]
public class LobbyTests
{
    /// <summary>A saved verified account, started and refreshed, with the button lock released.</summary>
    static void StartLoggedIn(string mobile, string name)
    {
        Game.MakeAccount(mobile, "secret", name);
        Game.StartSavedLogin(mobile, "secret", name);
        // StartSavedLogin only waits for MainMenuController, and Press dereferences this separate
        // instance.
        Assert.True(Game.Until(() => MainMenuRoomHandller.instance != null));
    }

    /// <summary>
    /// Finds a public instance method by name and invokes it with no arguments. A misspelt name
    /// makes GetMethod return null, so the test fails with a NullReferenceException.
    /// </summary>
    static void Press(string handler) => typeof(MainMenuRoomHandller).GetMethod(handler).Invoke(MainMenuRoomHandller.instance, null);

    /// <summary>
    /// Presses a Button through its submit handler, with no event data, instead of a pointer click.
    /// </summary>
    static void Press(Button button) => button.OnSubmit(null);

    /// <summary>
    /// Reads a private instance field. GetField with these flags does not find private fields
    /// declared on a base class.
    /// </summary>
    static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// <summary>
    /// Returns null while no message popup exists, so Until conditions comparing it with a string
    /// stay false instead of throwing.
    /// </summary>
    static string Message() => MessageScript.instance == null ? null : MessageScript.instance.descText.text;

    static bool Unlocked() => !MainMenuController.instance.IsButtonLock();

    /// <summary>
    /// Cards come in hierarchy order, so index 0 is the first card under the container.
    /// </summary>
    static Room[] Cards() => RoomHandler.instance.container.GetComponentsInChildren<Room>();

    /// <summary>
    /// Each case pairs a handler with the screen it must open and the mode and type it must set.
    /// gameType is read from GlobalGameManager's private field.
    /// </summary>
    [Theory]
    [InlineData("OnlineClickOnPlay_point_free", ScreenType.ROOM_SELECTION, GameMode.ONLINE, GameType.POINT)]
    [InlineData("OnlineClickOnPlay_pool_cash", ScreenType.ROOM_SELECTION, GameMode.ONLINE, GameType.POOL)]
    [InlineData("OnlineClickOnPlay_Deal_free", ScreenType.ROOM_SELECTION, GameMode.ONLINE, GameType.BEST_OF)]
    [InlineData("PlayWithFriendsClickOnPlay", ScreenType.PRIVATE_ROOM, GameMode.PLAY_WITH_FRIENDS, GameType.POINT)]
    public void C1_CategoryButtonSetsModeAndTypeAndOpensScreen(string handler, ScreenType screen, GameMode mode, GameType type)
    {
        StartLoggedIn("9500000001", "Nina");
        Press(handler);
        Assert.True(Game.Until(() => Game.Shows(screen)));
        Assert.Equal(mode, GlobalGameManager.instance.GetGameMode());
        Assert.Equal(type, Field<GameType>(GlobalGameManager.instance, "gameType"));
    }

    [Fact]
    public void C1_OnChangeModeToFriendsOpensPrivateRoom()
    {
        StartLoggedIn("9500000001", "Nina");
        // Switches mode by index rather than through a category button, and expects the same
        // private-room screen and mode as PlayWithFriendsClickOnPlay.
        MainMenuRoomHandller.instance.OnChangeMode(1);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.PRIVATE_ROOM)));
        Assert.Equal(GameMode.PLAY_WITH_FRIENDS, GlobalGameManager.instance.GetGameMode());
    }

    /// <summary>
    /// titles is the expected card titles in order, and firstCardStakes is the first card's
    /// totalPlayers2 joined with commas. For example, point cash gives one card titled POINTS that
    /// holds 2 and 5.
    /// </summary>
    [Theory]
    [InlineData("OnlineClickOnPlay_point_cash", "POINTS", "2,5")]
    [InlineData("OnlineClickOnPlay_pool_free", "101,201", "10")]
    [InlineData("OnlineClickOnPlay_Deal_cash", "Bo2,Bo3", "30")]
    public void C2_RoomListShowsOneCardPerStakeGroupOfTheTypeAndPracticeChoice(string handler, string titles, string firstCardStakes)
    {
        StartLoggedIn("9500000002", "Omar");
        int asked = Game.Requests("/getrummyrooms").Length;
        Press(handler);
        // Cards are compared only once their number equals the number of expected titles, for
        // example 2 for "101,201".
        Assert.True(Game.Until(() => RoomHandler.instance != null && Cards().Length == titles.Split(',').Length));
        Assert.Equal(titles, string.Join(",", Cards().Select(card => card.title.text)));
        Assert.Equal(firstCardStakes, string.Join(",", Cards()[0].GetRoomData().totalPlayers2));
        // The close is attempted only after the button lock is released.
        Assert.True(Game.Until(Unlocked));
        RoomHandler.instance.OnClickClose();
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.ROOM_SELECTION)));
        // No user id is passed, so any new /getrummyrooms request counts.
        Assert.True(Game.Requests("/getrummyrooms").Length > asked);
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.LOADING)));
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void C3_PlusOnAOneStakeFreeCardThenPlayJoinsAsPractice()
    {
        StartLoggedIn("9500000010", "Uma");
        Press("OnlineClickOnPlay_point_free");
        // Point free yields a single card here.
        Assert.True(Game.Until(() => RoomHandler.instance != null && Cards().Length == 1));
        Press(RoomHandler.instance.slider_plus_btn);
        // One plus press on this card shows the stake 1.
        Assert.Equal("1", RoomHandler.instance.curunt_val.text);
        Press(RoomHandler.instance.PlayButton);
        // The limit is 20 seconds rather than the default 15, enough time to reach play and be
        // dealt 13 cards.
        Assert.True(Game.Until(() => InGameManager.instance != null && InGameManager.instance.myCards.Count == 13, 20));
        // Single also fails if this player emitted joinRoom more than once. The join must be
        // marked as practice with "1".
        Assert.Equal("1", Game.Emitted("joinRoom").Single()["data"]["ispractice"].ToString());
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void C3_SeatsAndStakeOnBestOfCardThenPlayStartsThatRoom()
    {
        StartLoggedIn("9500000003", "Pia");
        Press("OnlineClickOnPlay_Deal_cash");
        // Deal cash yields two cards, and the handler starts on the second one showing 45.
        Assert.True(Game.Until(() => RoomHandler.instance != null && Cards().Length == 2));
        RoomHandler handler = RoomHandler.instance;
        Assert.Equal("45", handler.curunt_val.text);

        // Trace: plus raises 45 to 90 in both value and entry and disables plus. Switching to six
        // seats resets the value to 45, and minus at the first stake stays at 45.
        Press(handler.slider_plus_btn);
        Assert.Equal("90", handler.curunt_val.text);
        Assert.Equal("90", handler.curunt_entry.text);
        Assert.False(handler.slider_plus_btn.interactable);
        Press(handler.playerselect_btn.GetComponent<Button>());
        Assert.Same(handler.on_6players_sprite, handler.playerselect_btn.sprite);
        Assert.Equal("45", handler.curunt_val.text);
        Press(handler.slider_minus_btn);
        Assert.Equal("45", handler.curunt_val.text);
        Press(handler.PlayButton);

        // Waits for the Bo3 title, which shows that the second card was the one started.
        Assert.True(Game.Until(() => GlobalGameManager.instance.GetRoomDetails() != null && GlobalGameManager.instance.GetRoomDetails().title == "Bo3"));
        RoomData room = GlobalGameManager.instance.GetRoomDetails();
        Assert.Equal(GameType.BEST_OF, room.gameType);
        Assert.Equal(3, room.gameOrPoint);
        Assert.Equal("6", room.playersCount);
        Assert.Equal("45", room.values);
        Assert.Equal("45", room.requireAmountForEntry);
        // The first card keeps its own 30 and two seats, so the choices made on the second card
        // did not carry over to it.
        Assert.Equal("30", Cards()[0].GetRoomData().values);
        Assert.Equal("2", Cards()[0].GetRoomData().playersCount);
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void C3_StakeArrowsStepBackToTheFirstStakeAndUpAgain()
    {
        StartLoggedIn("9500000011", "Wren");
        Game.Post("/_control/rooms", new { rooms = new[] { new[] { 1, 1, 0, 2, 80, 1, 0 }, new[] { 2, 1, 0, 2, 160, 2, 0 }, new[] { 3, 1, 0, 2, 400, 5, 0 }, new[] { 4, 1, 0, 2, 800, 10, 0 } } });
        try
        {
            Press("OnlineClickOnPlay_point_cash");
            Assert.True(Game.Until(() => RoomHandler.instance != null && Cards().Length == 1));
            RoomHandler handler = RoomHandler.instance;
            // Trace: three plus presses reach 10, one minus re-enables plus, and two more reach 1,
            // where minus is disabled. One plus then gives 2.
            Press(handler.slider_plus_btn);
            Press(handler.slider_plus_btn);
            Press(handler.slider_plus_btn);
            Assert.Equal("10", handler.curunt_val.text);
            Press(handler.slider_minus_btn);
            Assert.True(handler.slider_plus_btn.interactable);
            Press(handler.slider_minus_btn);
            Press(handler.slider_minus_btn);
            Assert.Equal("1", handler.curunt_val.text);
            Assert.Equal("1", Cards()[0].GetRoomData().values);
            Assert.False(handler.slider_minus_btn.interactable);
            Press(handler.slider_plus_btn);
            Assert.Equal("2", handler.curunt_val.text);
        }
        finally
        {
            Game.Post("/_control/rooms", new { });
        }
    }

    [Fact]
    public void C3_PracticeCardSwitchesSeatsWithTheSharedButtons()
    {
        StartLoggedIn("9500000012", "Xavi");
        // Mode 0 followed by the ROOMS event must give a single offline practice card.
        MainMenuRoomHandller.instance.OnChangeMode(0);
        MainMenuController.instance.HandleUiEvents(MainMenuButtonEvent.ROOMS);
        Assert.True(Game.Until(() => RoomHandler.instance != null && Cards().Length == 1 && Cards()[0].isOffline));
        RoomHandler handler = RoomHandler.instance;
        // The seat and stake buttons are shared between cards. Toggling seats and then pressing
        // plus and minus must leave six seats on both the card text and its room data.
        Press(handler.playerselect_btn.GetComponent<Button>());
        Press(handler.slider_plus_btn);
        Press(handler.slider_minus_btn);
        Assert.Equal("6", Cards()[0].playerCountText.text);
        Assert.Equal("6", Cards()[0].GetRoomData().playersCount);
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void C4_C5_CarouselAndCashSubMenuCellsThenContinueStartsChosenRoom()
    {
        StartLoggedIn("9500000004", "Ravi");
        // Opens GAMES directly and waits until the carousel has built all ten cells.
        MainMenuController.instance.ToggleScreen(ScreenType.GAMES, true);
        Assert.True(Game.Until(() => Object.FindObjectOfType<GameScrollView>() != null
            && Object.FindObjectOfType<GameScrollView>().GetComponentsInChildren<GameTypeCell>().Length == 10));
        GameTypeCell[] cells = Object.FindObjectOfType<GameScrollView>().GetComponentsInChildren<GameTypeCell>();
        Assert.Equal("CASH,CASH,CASH,CASH,CASH,PRACTICE", string.Join(",", cells.Take(6).Select(c => Field<Text>(c, "gameTypeText").text)));
        Assert.Equal("POINTS,101,201,BO2,BO3", string.Join(",", cells.Take(5).Select(c => Field<Text>(c, "gameSubTypeText").text)));

        // The cash sub-menu is built separately, so its three cells get their own wait.
        Assert.True(Game.Until(() => Object.FindObjectOfType<SubMenuCashScrollView>().GetComponentsInChildren<SubMenuCashGameTypeCell>().Length == 3));
        SubMenuCashGameTypeCell[] cashCells = Object.FindObjectOfType<SubMenuCashScrollView>().GetComponentsInChildren<SubMenuCashGameTypeCell>();
        Assert.Equal("POINTS,POOL,DEALS", string.Join(",", cashCells.Select(c => Field<Text>(c, "text").text)));

        // The points cell starts with entries 2 and 5. The right entry and right seat presses give
        // six seats with entry 2, and the left seat press brings the entry to 5.
        GameTypeCell points = cells[0];
        Assert.Equal("2", Field<Text>(points, "entryText").text);
        Assert.Equal("5", Field<Text>(points, "entryTextRight").text);
        points.OnRightEntryFeeSelectButtonClicked();
        points.OnRightPlayerSelectButtonClicked();
        Assert.Equal("6", Field<Text>(points, "totalPlayerText").text);
        Assert.Equal("2", Field<Text>(points, "entryText").text);
        points.OnLeftPlayerSelectButtonClicked();
        Assert.Equal("5", Field<Text>(points, "entryText").text);
        points.OnContinueButtonClicked();

        // Continue must start room "4" with two seats, stake 5, entry 400 and the POINT type.
        Assert.True(Game.Until(() => GlobalGameManager.instance.GetRoomDetails() != null && GlobalGameManager.instance.GetRoomDetails().roomId == "4"));
        RoomData room = GlobalGameManager.instance.GetRoomDetails();
        Assert.Equal("2", room.playersCount);
        Assert.Equal("5", room.values);
        Assert.Equal("400", room.requireAmountForEntry);
        Assert.Equal(GameType.POINT, room.gameType);
        Assert.Empty(Application.exceptions);
    }

    [Fact]
    public void C6_TableThemeBrowseWrapsAndSelectSavesIndexAndMenuIcon()
    {
        StartLoggedIn("9500000006", "Sana");
        MainMenuController.instance.HandleUiEvents(MainMenuButtonEvent.SELECT_TABLE);
        Assert.True(Game.Until(() => Game.Shows(ScreenType.TABLE_SELECTION) && Unlocked()));
        TableSelectionManager tables = Object.FindObjectOfType<TableSelectionManager>();
        Sprite[] sprites = MainMenuController.instance.tableSprites;
        // Browsing back centres index 3 with index 0 on its right, so the browse wraps around the
        // end of the sprite list.
        tables.ChangeTable(false);
        Assert.Same(sprites[3], tables.tableImage.sprite);
        Assert.Same(sprites[0], tables.rightTableImage.sprite);
        Assert.Same(sprites[2], tables.leftTableImage.sprite);

        tables.OnSelectTable();
        // Selecting saves index 3 under SelectedTableIndex and puts the same sprite on the main
        // menu icon.
        Assert.Equal(3, PlayerPrefs.GetInt(PrefsKey.SelectedTableIndex.ToString()));
        Assert.Same(sprites[3], MainMenuController.instance.TableSelected.sprite);
        Assert.True(Game.Until(() => !Game.Shows(ScreenType.TABLE_SELECTION)));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void C7_PrivateTableMenuNameAvatarThenCreateOrJoin(bool create)
    {
        StartLoggedIn("9500000007", "Tara");
        Press("PlayWithFriendsClickOnPlay");
        Assert.True(Game.Until(() => Game.Shows(ScreenType.PRIVATE_ROOM) && Unlocked()));
        // Runs frames for 0.6 seconds. The false result is ignored.
        Game.Until(() => false, 0.6); // the private room's show animation ends
        PrivateTableMainMenu menu = Object.FindObjectOfType<PrivateTableMainMenu>();
        Assert.Equal("Tara", menu.nameField.text);
        Assert.Equal(6, menu.container.childCount);
        // Before any press, the avatar index is the string "0".
        Assert.Equal("0", GlobalGameManager.instance.privateAvtarIndex);

        // Pressing the third avatar sets the index to "2" and activates only that avatar's Select
        // marker.
        Press(menu.container.GetChild(2).GetComponent<Button>());
        Assert.Equal("2", GlobalGameManager.instance.privateAvtarIndex);
        Assert.Equal(new[] { false, false, true, false, false, false },
            Enumerable.Range(0, 6).Select(i => menu.container.GetChild(i).Find("Select").gameObject.activeSelf));
        menu.nameField.text = "Table Tara";
        // Create leads to room selection, and join goes straight to the GamePlay scene, with
        // IsRoomJoiner set to the opposite of create.
        menu.OnSelectMode(create);
        menu.OnClickOnPlay();

        Assert.Equal("Table Tara", GlobalGameManager.instance.privateUserName);
        Assert.Equal(!create, GlobalGameManager.IsRoomJoiner);
        if (create) Assert.True(Game.Until(() => Game.Shows(ScreenType.ROOM_SELECTION)));
        else Assert.True(Game.Until(() => GlobalGameManager.instance.GetSceneName() == GameScenes.GamePlay));
        Assert.Equal(GameMode.PLAY_WITH_FRIENDS, GlobalGameManager.instance.GetGameMode());
        Assert.False(Game.Shows(ScreenType.PRIVATE_ROOM));
    }

    /// <summary>
    /// Logged-out cases expect the login prompt, and logged-in offline cases expect a connection
    /// message. The two offline texts differ by a final period, and equality is exact.
    /// </summary>
    [Theory]
    [InlineData("OnlineClickOnPlay_point_cash", false, "Please login to continue")]
    [InlineData("PlayWithFriendsClickOnPlay", false, "Please login to continue")]
    [InlineData("OnlineClickOnPlay_pool_cash", true, "Please check your internet connection")]
    [InlineData("OnlineClickOnPlay_Deal_free", true, "Please check your internet connection.")]
    public void GateAndOfflineKeepTheLobbyClosed(string handler, bool loggedIn, string message)
    {
        if (loggedIn) StartLoggedIn("9500000008", "Uma");
        else
        {
            // The logged-out path clears saves, closes the login popup and waits for the lobby
            // handler.
            Game.ClearSaves();
            Game.Start();
            Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.LOGIN) && Unlocked()));
            RegistrationManager.instance.HandleEvents(RegistrationButtonEvents.ClOSE_POPUP, RegistrationScreens.LOGIN);
            Assert.True(Game.Until(() => MainMenuRoomHandller.instance != null && Unlocked()));
        }
        // Only the logged-in cases go offline. Reachability is set back after the message appears,
        // and before the screen checks.
        if (loggedIn) Application.internetReachability = NetworkReachability.NotReachable;
        Press(handler);
        Assert.True(Game.Until(() => Message() == message));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.False(Game.Shows(ScreenType.ROOM_SELECTION));
        Assert.False(Game.Shows(ScreenType.PRIVATE_ROOM));
        if (loggedIn) return;
        // Answering yes on the login prompt must lead back to the LOGIN screen.
        MessageScript.instance.OnClickOnYes();
        Assert.True(Game.Until(() => Game.Shows(RegistrationScreens.LOGIN)));
    }

    [Fact]
    public void NoRoomsOfTheTypeShowsNotFound()
    {
        StartLoggedIn("9500000009", "Vik");
        // A one-row list leaves pool cash with no rooms, so the not-found message must show with
        // no cards.
        Game.Post("/_control/rooms", new { rooms = new[] { new[] { 1, 1, 0, 2, 80, 1, 0 } } });
        try
        {
            Press("OnlineClickOnPlay_pool_cash");
            Assert.True(Game.Until(() => Message() == "Room details not found"));
            Assert.Empty(Cards());
        }
        finally
        {
            Game.Post("/_control/rooms", new { });
        }
    }
}
