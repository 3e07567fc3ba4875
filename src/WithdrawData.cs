/// <summary>
/// Fields sent to withdraw winnings to a bank account or a mobile wallet.
/// </summary>
public class WithdrawData
{
    public string userId;
    public string userMobileNo;
    public string orderId;
    public string paymentType;
    public string withdrawAmount;
}
