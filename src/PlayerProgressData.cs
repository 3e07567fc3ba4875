/// <summary>
/// Serializable holder for arrays of won and total match counts.
/// </summary>
[System.Serializable]
public class PlayerProgressData
{
    public int[] winMatches;
    public int[] totalMatches;
}
