/*
 * Serializable chat message with sender, recipient, text, table and emoji index.
 */
using System;

[Serializable]public class SendMessageData 
{
	public string from;
	public string to;
	public string title;
	public string desc;
	public string tableId;
	public string emojiIndex;
}
