/*
 * Serializable pairing of a socket event type with its raw string payload.
 */
using System;

[Serializable]
public class SocketResponse
{
    public SocketEvetns eventType;
    public string data;
}
