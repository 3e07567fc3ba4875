/// <summary>
/// KYC fields sent to the server: the identity documents and the bank account.
/// </summary>
public class UpdateKYCData
{
    public string userId;
    public string mobile;
    public string aadharNo;
    public string aadharUserName;
    public string aadharFrontImg;
    public string aadharBackImg;
    public string panNo;
    public string panUserName;
    public string panImg;
    public string accno;
    public string accHolderName;
    public string ifsc;
    public string bankName;
    public string bankCity;
}
