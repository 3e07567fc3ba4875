/*
 * Serializable support chat entry: sender id, message text and title.
 */
using System;

[Serializable]
public class SupportData
{
    public int senderId;
    public string message;
    public string title;
}
