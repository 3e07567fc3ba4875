/*
 * Static helpers wrap Unity PlayerPrefs, using each PrefsKey enum value's name as the storage key.
 * Writes stay pending until SaveAll calls PlayerPrefs.Save. GetPlayerProgressData builds
 * per-game-type match counts from server JSON or the stored copy, and stores zeros on first use.
 */
using LitJson;
using System;
using UnityEngine;

public class PlayerPrefsData : MonoBehaviour
{
    public static int GetInt(PrefsKey prefsKey, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(prefsKey.ToString(), defaultValue);
    }

    public static PlayerProgressData GetPlayerProgressData(string serverResponse = "")
    {
        PlayerProgressData tempPlayerProgressData = new PlayerProgressData();
        // A non-empty serverResponse is used first; otherwise the stored JSON is read, and an
        // empty default means nothing has been saved yet.
        string progressJson = serverResponse.Length > 0 ? serverResponse : GetString(PrefsKey.PlayerProgressData);

        // Both arrays get one slot per GameType name, so three game types give arrays of length
        // three.
        int gameTypeCount = Enum.GetNames(typeof(GameType)).Length;
        tempPlayerProgressData.totalMatches = new int[gameTypeCount];
        tempPlayerProgressData.winMatches = new int[gameTypeCount];

        if (progressJson.Length <= 0)
        {
            for (int i = 0; i < gameTypeCount; i++)
            {
                tempPlayerProgressData.winMatches[i] = 0;
                tempPlayerProgressData.totalMatches[i] = 0;
            }
            // The zeroed record is written with SetString but not flushed to disk here.
            SaveData(PrefsKey.PlayerProgressData, JsonMapper.ToJson(tempPlayerProgressData));
        }
        else
        {
            JsonData progressData = JsonMapper.ToObject(progressJson);
            // Counts are copied pairwise by index. Slots past the JSON array's length stay zero,
            // and winMatches needs at least as many entries as totalMatches.
            for (int i = 0; i < progressData["totalMatches"].Count; i++)
            {
                tempPlayerProgressData.totalMatches[i] = int.Parse(progressData["totalMatches"][i].ToString());
                tempPlayerProgressData.winMatches[i] = int.Parse(progressData["winMatches"][i].ToString());
            }
        }
        return tempPlayerProgressData;
    }

    public static string GetString(PrefsKey prefsKey, string defaultValue = "")
    {
        return PlayerPrefs.GetString(prefsKey.ToString(), defaultValue);
    }

    public static bool HasKey(PrefsKey prefsKey)
    {
        return PlayerPrefs.HasKey(prefsKey.ToString());
    }

    public static void SaveAll()
    {
        PlayerPrefs.Save();
    }

    public static void SaveData(PrefsKey prefsKey, string data)
    {
        PlayerPrefs.SetString(prefsKey.ToString(), data);
    }

    public static void SaveData(PrefsKey prefsKey, int data)
    {
        PlayerPrefs.SetInt(prefsKey.ToString(), data);
    }
}
