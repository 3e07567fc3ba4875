using System;

/// <summary>
/// Tournament listing record.
/// </summary>
[Serializable]
public class Tournament
{
    public string tournamentId;
    public string title;
    public string desc;
    /// <summary>
    /// A DateTime field; how it is filled from JSON depends on the mapper used.
    /// </summary>
    public DateTime startTime;
    public float entryFee;
    public float winningPrice;
    /// <summary>
    /// Comments on these three counts disagree with their names; check the server payload before
    /// relying on either.
    /// </summary>
    public int playerLimitInRoom;//number of max player to be play in one round "maximum player allowed to be joined in the game"
    public int totalRegisteredUsers;//total number of registered player for this tournament "current number of player which will get drop"
    public int maxRegistrationLimitInTournament;//total number of registered player in this tournament "total playing users in tournament"
    public float commission;
    public bool isRegistered;
    public bool isLost;
    public bool isTournamentEnded;
    public bool isDropAvailable;
    public bool isEntered;
    public int roundNo;
    public int userRoundNo;
    
    public int cardDropTime;
    public int firstDropPoint;
    public int middleDropPoint;
    public int maxPointLimit;
    public int gameOrPoint;
    public string valueType;
    public int roundDuration;
    public GameType gameType;
}
