/*
 * Serializable card payloads: SendCardData carries cards, points, group status, user and table
 * ids; ServerCardObject describes one card.
 */
using System;

[Serializable] public class SendCardData {
	public bool isCard;
	public int point;
	public ServerCardObject[] cards;
	public ResultStatus cardGroup;
	public string userId;
	public string tableId;
}

[Serializable] public class ServerCardObject {
	public int cardId;
	public int cardIndex;
	public string cardTitle;
	public string cardType;
	public int cardValue;
}
