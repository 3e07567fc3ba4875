/// <summary>
/// Carries two public strings, mobile and otp, with no behaviour.
/// </summary>
public class OTPVerification
{
    public string mobile, otp;
}
