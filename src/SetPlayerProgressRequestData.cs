/// <summary>
/// Pairs a user id with that player's progress as a string.
/// </summary>
public class SetPlayerProgressRequestData 
{
	public string userId;
	public string playerProgress;
}
