/*
 * Serializable data holder with two string fields: a user id and a table id.
 */
using System;

[Serializable]
public class GetRoundResults
{
    public string userId;
    public string tableId;
}
