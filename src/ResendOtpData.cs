/// <summary>
/// Fields sent to ask for the OTP again.
/// </summary>
public class ResendOtpData
{
    public string mobile;
}
