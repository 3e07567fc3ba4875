/// <summary>
/// Serializable pair of user id and table id strings.
/// </summary>
[System.Serializable]
public class ReconnectData
{
    public string userId;
    public string tableId;
}
