/*
 * Renders SupportManager's chat history as rows in a container and forwards typed messages to it.
 * The static instance is set only while this object exists and is cleared in OnDestroy.
 * SupportManager uses it to decide whether to push updates or count pending messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SupportUiManager : MonoBehaviour
{
    public static SupportUiManager instance;
    public GameObject chatPrefab;
    public Transform container;
    public InputField inputField;
    private void Awake()
    {
        instance = this;
    }
    public void OnClickOnMessage()
    {

    }
    public void OnClickOnSend()
    {
        if (inputField.text.Length <= 0)
        {
            Debug.LogError("Please enter any message to send");
            return;
        }
        // The input field is left as is; SupportManager appends the entry and calls UpdateData
        // back on this instance.
        SupportManager.SendMessageToServer(inputField.text);
    }
    private void OnDestroy()
    {
        instance = null;
    }
    void Start()
    {
        UpdateData(SupportManager.GetSupportHistory());
        SupportManager.ResetPendingMessageCounter();
    }
    public void UpdateData(List<SupportData> chatData)
    {
        // Every call rebuilds all rows from the full list.
        for (int i = 0; i < container.childCount; i++)
        {
            Destroy(container.GetChild(i).gameObject);
        }
        for (int i = 0; i < chatData.Count; i++)
        {
            Debug.Log("Chat data  " + i + "    title =   " + chatData[i].title + "  message " + chatData[i].message);
            GameObject chatRow = Instantiate(chatPrefab, container);

            Text meMessage = chatRow.transform.Find("Me/Text").GetComponent<Text>();
            Text meTime = chatRow.transform.Find("Me/Time").GetComponent<Text>();
            Text otherMessage = chatRow.transform.Find("Other/Text").GetComponent<Text>();
            Text otherTime = chatRow.transform.Find("Other/Time").GetComponent<Text>();
            meMessage.text = chatData[i].message;
            meTime.text = chatData[i].title;
            otherMessage.text = chatData[i].message;
            otherTime.text = chatData[i].title;

            // Both halves were filled with the same text and time; rows from other senders show
            // Other and hide Me, while the user's own rows keep the prefab's visibility.
            if (chatData[i].senderId != GlobalGameManager.USER_ID)
            {
                chatRow.transform.Find("Other").gameObject.SetActive(true);
                chatRow.transform.Find("Me").gameObject.SetActive(false);
            }
        }
    }
}
