/// <summary>
/// Serializable redeem request body; ReedemManager fills all fields except gameType.
/// </summary>
[System.Serializable]
public class RedeemRequestData
{
    public string userId;
    public string redeemAmount;
    public string withdrawAmountLimit;
    public string gameType;
}
