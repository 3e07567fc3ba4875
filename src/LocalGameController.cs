/*
 * Serializable data classes that pair a user id with an amount or a coin count, all held as
 * strings.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[System.Serializable]
public class AddBonus
{
    public string userId;
    public string amount;
}

[System.Serializable]
public class AddRewardData
{
    public string userId;

    public string coins;
}
