/// <summary>
/// Serializable pair of an integer array, groups, and a result string.
/// </summary>
[System.Serializable]
public class ResultStatus
{
    public int[] groups;
    public string result;
}
