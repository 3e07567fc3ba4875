using System.Linq;
using LitJson;
using UnityEngine;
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
}
