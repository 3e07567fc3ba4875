/*
 * Serializable room description, holding the server's settings and the choices a Room card writes
 * into it before play. Amounts such as values, maxPointLimit and requireAmountForEntry are kept as
 * strings and parsed where needed.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
public class RoomData
{
    public string roomId;
    public string title;
    public string subtitle;
    public string playersCount;
    public string values;
    public string valueType;

    public int gameOrPoint;
    public int cardDropPoint;
    public bool isDropAvailable;

    public bool isRoomJoiner;
    /// <summary>
    /// Room sets this to the stake, or for POINT rooms to the stake times maxPointLimit.
    /// </summary>
    public string requireAmountForEntry;
    public string maxPointLimit;
    public GameMode gameMode;
    public GameType gameType;

    public string firstDrop;
    public string middleDrop;

    public string commission;
    public int currentRound;

    //Tournament data
    public int isPractiseGame;
    public int sortingOrder;

    public string entry_or_value;
    public string tournamententry;
    public string tournamentfirstwinner;
    public DateTime tournamnetstartdatetime;

    public List<string> totalRoomValues2;
    public List<string> totalRoomValues6;
    public List<string> totalRoomValues2_pool_101;
    public List<string> totalRoomValues6_pool_101;

    /// <summary>
    /// Room reads these two lists as its 2- and 6-player stake lists.
    /// </summary>
    public List<string> totalPlayers2;
    public List<string> totalPlayers6;
    public List<string> totalPlayers2_pool_101;
    public List<string> totalPlayers6_pool_101;

    public string tournamentRemainingTime;
    internal int canjoin;
    internal int isjoined;
}
