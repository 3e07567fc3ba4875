using System;

/// <summary>
/// Socket request bodies of the game table (SocketController). All fields are serialized by name.
/// </summary>
[Serializable]
public class JoiningRequestData
{
    public string userId;
    public string players;
    public string roomId;
    public string value;
    public string pointvalue;
    public string valueType;
    public string gameType;
    public string gameOrpoint;
    public string valueSubType;
    public string coins;
    public string ispractice;
    public string adminCommission;
    public string userName;
}

[Serializable]
public class JoinPrivateTableData
{
    public string roomId;
    public string players;
    public string value;
    public string userId;
    public string tableId;
    public string privateAvatarIndex;
    public string privateName;
}

[Serializable]
public class RejoinData
{
    public string userId;
    public string tableId;
    public string points;
}

[Serializable]
public class CardDropData
{
    public string userId;
    public string tableId;
    public ServerCardObject card;
    public string cardPoint;
    public ServerCardObject[] userCards;
    public ResultStatus cardGroup;
    public string closeDeckCardIndex;
}

[Serializable]
public class CardGetData
{
    public ServerCardObject getcard;
    public string userId;
    public string tableId;
    public string cardThrow;
}

[Serializable]
public class BotsCardData
{
    public string tableId;
    public string senderId;
}
