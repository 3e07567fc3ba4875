/// <summary>
/// Serializable record of tournament id, round number, round status, entry flag.
/// </summary>
[System.Serializable]
public class RegisteredTournamentData
{
    public string tournamentId;
    public int roundNo;
    public string roundStatus;
    public bool isEntered;
}
