/*
 * Serializable support request: user id, message text and request source.
 */
using System;

[Serializable]public class SendSupportMessageData 
{
	public string userId;
	public string message;
	public string requestFrom;
}
