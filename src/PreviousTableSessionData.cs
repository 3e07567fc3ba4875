/// <summary>
/// Serializable payload holding a user id and an array of table ids.
/// </summary>
[System.Serializable]
public class PreviousTableSessionData
{
    public string[] tableIds;
    public string userId;
}
