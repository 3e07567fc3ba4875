/// <summary>
/// Serializable holder for three strings: roomId, players and value.
/// </summary>
[System.Serializable]
public class RoomCodeRequestData
{
    public string roomId;
    public string players;
    public string value;
}
