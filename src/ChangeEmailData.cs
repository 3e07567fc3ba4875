/// <summary>
/// Fields sent to change the e-mail id of the account.
/// </summary>
public class ChangeEmailData
{
    public string old_emailId;
    public string updated_emailId;
    public string password;
}
