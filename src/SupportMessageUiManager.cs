/*
 * Drives the support message screen through the web request service: Start fetches the thread, and
 * sending posts the input text, then refetches. Both requests route their reply to
 * OnServerResponseFound, which hides the loading overlay and dispatches by request type. Fetched
 * threads are rebuilt by a coroutine that clears the container and instantiates one sized row per
 * message, pausing periodically, then resets the scrollbar.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SupportMessageUiManager : MonoBehaviour
{
    public GameObject incomingSupportMessagePrefab;
    public GameObject outGoingSupportMessagePrefab;
    public GameObject loadingScreen;
    public InputField inputField;
    public Transform container;
    public Scrollbar scrollBar;
    public void OnAddSupportResponseFound(string serverResponse)
    {
        
            JsonData response = JsonMapper.ToObject(serverResponse);
            // A "success" value of "0" refetches the thread silently; any other value refetches as
            // well and also shows the server's message.
            if (response["success"].ToString() == "0")//if response is success
            {
                RequestForSupportMessage();
            }
            else//if server fails 
            {
                RequestForSupportMessage();
                MainMenuController.instance.ShowMessage(response["message"].ToString(), null, "OK");
            }
        
    }
    public void OnClickOnClose()
    {
        MainMenuController.instance.DestroyOldScreens(ScreenType.SUPPORT, true, false);
    }
    public void OnClickOnSendSupportMessage()
    {
        if (inputField.text.Length <= 0)
        {
            MainMenuController.instance.ShowMessage("Please enter valid message to send", null, "OK");
        }
        else
        {
            // The request JSON is built from inputField.text inside SendSupportMessages, so the
            // field must be cleared only after that call.
            SendSupportMessages();
            inputField.text="";
        }
    }
    public void OnServerResponseFound(RequestType requestType, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        ToggleLoadingScreen(false);
        // An error is shown only when flagged and non-empty; otherwise a non-empty response is
        // dispatched by request type, and an empty one gets a generic not-responding message.
        if (isShowErrorMessage && errorMessage.Length > 0)
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true);//destroy loading screen
            MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
        }
        else if (serverResponse.Length > 0)
        {
            if (requestType == RequestType.GetSupportMessage)
            {
                ShowSupportMessages(serverResponse);
            }
            else if (requestType == RequestType.SendSupportMessage)
            {
                OnAddSupportResponseFound(serverResponse);
            }
            else
            {
                Debug.LogError("Unhandled server response found = " + requestType);
            }
        }
        else//if server response is null 
        {
            MainMenuController.instance.ToggleScreen(ScreenType.LOADING, false, true);//destroy loading screen
            MainMenuController.instance.ShowMessage("Server is not responding please try again later.", null, "OK");
            //show message that server is not responding 
        }
    }
    /// <summary>
    /// Shows the overlay before requesting; OnServerResponseFound hides it again.
    /// </summary>
    void RequestForSupportMessage()
    {
        ToggleLoadingScreen(true);
        var jsonRequest = JsonMapper.ToJson(new GetSupportMessageData()
        {
            userId = GlobalGameManager.USER_ID+"", 
            game = ""
        });
        WebServices.instance.SendRequest(RequestType.GetSupportMessage, jsonRequest, true, true, OnServerResponseFound);
    }
    void SendSupportMessages()
    {
        ToggleLoadingScreen(true);
        var jsonRequest = JsonMapper.ToJson(new SendSupportMessageData()
        {
            userId = GlobalGameManager.USER_ID + "",
            message = inputField.text,
            requestFrom="custom"
        });
        WebServices.instance.SendRequest(RequestType.SendSupportMessage, jsonRequest, true, true, OnServerResponseFound);
    }
    public void ShowSupportMessages(string serverResponse)
    {
        // Cancels any rebuild still running, so rows from an older response never interleave with
        // a newer one.
        StopAllCoroutines();
        StartCoroutine(WaitAndShowMessages(serverResponse));
    }
    void Start()
    {
        RequestForSupportMessage();
    }
    void ToggleLoadingScreen(bool isShow)
    {
        if (loadingScreen != null)
        {
            loadingScreen.SetActive(isShow);
        }
    }
    IEnumerator WaitAndShowMessages(string serverResponse)
    {
        yield return new WaitForEndOfFrame();
       
            JsonData response = JsonMapper.ToObject(serverResponse);
            // Destroy is deferred to frame end, so childCount stays fixed and every old row is
            // visited by this loop.
            for (int i = 0; i < container.childCount; i++)
            {
                Destroy(container.GetChild(i).gameObject);
            }
            if (response["success"].ToString() == "0")
            {
                for (int i = 0; i < response["data"].Count; i++)
                {
                    // Entries whose "type" contains "Us" use the outgoing prefab with the bare
                    // message; all others use the incoming prefab prefixed with an "Admin" label.
                    if (!response["data"][i]["type"].ToString().Contains("Us"))
                    {
                        RectTransform messageRow = Instantiate(incomingSupportMessagePrefab, container).GetComponent<RectTransform>();
                        Text messageText = messageRow.transform.Find("Text").GetComponent<Text>();
                        messageText.text = "Admin  : \n" + response["data"][i]["message"];
                        RectTransform textRect = messageText.GetComponent<RectTransform>();
                        Vector2 rowSize = textRect.sizeDelta;
                        // The text rect keeps its width and takes the text's preferred height; the
                        // row and its "Bg" child then get that size plus 40 on each axis, e.g.
                        // 300×52 text gives a 340×92 row.
                        rowSize.y = messageText.preferredHeight;
                        textRect.sizeDelta = rowSize;
                        rowSize.y += 40;
                        rowSize.x += 40;
                        messageRow.sizeDelta = rowSize;
                        messageRow.transform.Find("Bg").GetComponent<RectTransform>().sizeDelta = rowSize;
                    }
                    else
                    {
                        RectTransform messageRow = Instantiate(outGoingSupportMessagePrefab, container).GetComponent<RectTransform>();
                        Text messageText = messageRow.transform.Find("Text").GetComponent<Text>();
                        messageText.text = "" + response["data"][i]["message"];
                        RectTransform textRect = messageText.GetComponent<RectTransform>();
                        Vector2 rowSize = textRect.sizeDelta;
                        rowSize.y = messageText.preferredHeight;
                        textRect.sizeDelta = rowSize;
                        rowSize.y += 40;
                        rowSize.x += 40;
                        messageRow.sizeDelta = rowSize;
                        messageRow.transform.Find("Bg").GetComponent<RectTransform>().sizeDelta = rowSize;
                    }
                    // Waits 0.1 s after indices 0, 10, 20 and so on, so 25 messages pause three
                    // times.
                    if (i % 10 == 0)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }
            // A last 0.1 s wait precedes setting the scrollbar to 0; it also runs when success is
            // not "0" and no rows are built.
            yield return new WaitForSeconds(0.1f);
            if (scrollBar != null)
            {
                scrollBar.value = 0;
            }
        
    }
}
