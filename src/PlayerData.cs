/*
 * Plain serializable records for a seated player with chip balance and profile texture, the cards
 * each user has discarded, and account details; they hold data only and have no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerData
{
    public int userId;
    public string socketId;
    public string userName;
    public int availableChips;
    public Texture2D profileTexture;
    public int privateAvtarIndex;
}

[System.Serializable]
public class PlayerDiscardedCardHistory
{
    public int userId;
    public List<CardData> cards;
}

[System.Serializable]
public class PlayerPersonalDetails
{
    public bool IsOtpVerified;
    public string userName;
    public string emailId;
    public string password;
    public string mobileNo;
    public string countryName;
    public string referralCode;
    public string userProfileImageUrl;
    public string[] gamePoints;
    /// <summary>
    /// Wallet balances are strings here, unlike the int availableChips above.
    /// </summary>
    public string mainWallet;
    public string winWallet;
    public string socialId;
}
