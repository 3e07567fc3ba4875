/*
 * Serializable data holder with two string fields: a user id and a game.
 */
using System;

[Serializable]
public class GetSupportMessageData
{
    public string userId;
    public string game;
}
