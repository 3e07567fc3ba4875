/// <summary>
/// Fields sent to change the password of the signed-in account.
/// </summary>
public class ChangePasswordData
{
    public string userId;
    public string oldPassword;
    public string newPassword;
    public string confirmPassword;
}
