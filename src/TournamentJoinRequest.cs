/*
 * Serializable join request holding tournament, round, user, waiting time and room ids.
 */
using System;
using UnityEngine;

[Serializable]
public class TournamentJoinRequest
{
    //group 2
    public string tournamentId;
    public string currentRound;
    public string userId;
    
    //group 3
    public string waitingTime;
    public string roomId;
}
