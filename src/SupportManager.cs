/*
 * Keeps the support chat history in a static list that outlives any screen, adding incoming server
 * messages and locally sent ones. When SupportUiManager.instance is set, every change re-renders
 * the whole list there. Otherwise incoming messages only bump a pending counter, which
 * SupportUiManager resets on Start.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SupportManager : MonoBehaviour
{
    [SerializeField] static public List<SupportData> supportHistoryData;
    static int pendingMessageCount;
    static SupportManager()
    {
        supportHistoryData = new List<SupportData>();
        pendingMessageCount = 0;
    }
    public static List<SupportData> GetSupportHistory()
    {
        return supportHistoryData;
    }
    public static void OnChatDataFound(string serverResponse)
    {
        JsonData data = JsonMapper.ToObject(serverResponse);
        // Only the first element of the parsed array is read; its "from" must parse as an int or
        // int.Parse throws, and entries from this user or with "drop" in the title are dropped.
        SupportData incomingData = new SupportData() { senderId = int.Parse(data[0]["from"].ToString()), message = data[0]["desc"].ToString(), title = data[0]["title"].ToString() };
        if (incomingData.senderId != GlobalGameManager.USER_ID)
        {
            if (!incomingData.title.Contains("drop"))
            {
                supportHistoryData.Add(incomingData);
                if (SupportUiManager.instance != null)
                {
                    SupportUiManager.instance.UpdateData(supportHistoryData);
                }
                else
                {
                    pendingMessageCount++;
                }
            }
        }
    }
    public static void ResetPendingMessageCounter()
    {
        pendingMessageCount = 0;
    }
    public static void SendMessageToServer(string messageToSend)
    {
            SupportData supportData = new SupportData();
            supportData.senderId = GlobalGameManager.USER_ID;
            supportData.message = messageToSend;
            // Title is the local time without zero padding, e.g. 9:05:03 becomes "9:5:3"; this
            // method only records the entry locally.
            supportData.title = DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second;
            supportHistoryData.Add(supportData);
        if (SupportUiManager.instance != null)
        {
            SupportUiManager.instance.UpdateData(supportHistoryData);
        }
    }
}
