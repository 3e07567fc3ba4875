/*
 * Fills a panel with one row per player listing that player's discarded cards. In offline mode
 * Start builds the rows straight from DiscardedCardHistoryManager. Otherwise RequestForData asks
 * the socket server and arms a five-second timeout, which OnServerResponseFound cancels when the
 * JSON reply arrives. Both builders clear the existing rows first and skip any user id that
 * InGameManager cannot resolve. OnTimeOver and ShowErrorMessage replace the loading screen with a
 * text message.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class OpenCardHistoryUIManager : MonoBehaviour
{
    public static OpenCardHistoryUIManager instance;
    public Button closeButton;
    public GameObject playerRecordsPrefab;
    public GameObject cardsRecordPrefab;
    public GameObject loadingScreen;
    public Transform playerRecordsParentTransform;
    public Text messageField;
    /// <summary>
    /// Seconds RequestForData waits before OnTimeOver shows the "Response not found" message.
    /// </summary>
    const float MAX_WAITING_TIME_FOR_RESPONSE = 5.0f;
    private void Awake()
    {
        instance = this;
    }
    public void ClosePanel()
    {
        // Disabled first so further taps do nothing while the in-game UI manager removes this
        // screen.
        closeButton.interactable = false;
        InGameUiManager.instance.DestroyOldScreen(InGameScreens.OpenCardHistory,false);
    }

    private void DestroyAllChild(Transform transformObject)
    {
        // Unity defers Destroy to the end of the frame, so the child count does not drop mid-loop
        // and every child is visited.
        for (int i = 0; i < transformObject.childCount; i++)
        {
            Destroy(transformObject.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Expects the reply's first element to be an array of entries, each with a userId and a
    /// disCards array whose items carry cardType and cardTitle. Each card's sprite is looked up
    /// from the icon and number derived from those two strings. Unlike ShowCardHistory, this sets
    /// no profile photo and no discarded tint. A reply arriving after the timeout still builds the
    /// rows and hides the error text.
    /// </summary>
    public void OnServerResponseFound(string serverResponse)
    {
        ToggleLoadingScreen(false);
        messageField.gameObject.SetActive(false);
        // Cancelling the pending OnTimeOver keeps the error message from appearing over a reply
        // that arrived in time.
        if (IsInvoking("OnTimeOver"))
            CancelInvoke("OnTimeOver");
        JsonData jsonData = JsonMapper.ToObject(serverResponse);
        DestroyAllChild(playerRecordsParentTransform);
        for (int i = 0; i < jsonData[0].Count; i++)
        {
            // userId is read as text and parsed to int, so a non-numeric id throws here rather
            // than being skipped.
            Player player = InGameManager.instance.GetPlayerObject(int.Parse(jsonData[0][i]["userId"].ToString()));
            if (player == null)
            {
                Debug.LogError("Null Reference exception found player not available with id = " + jsonData[0][i]["userId"]);
                continue;
            }
            GameObject playerRecord = Instantiate(playerRecordsPrefab, playerRecordsParentTransform);
            playerRecord.transform.Find("Name").gameObject.GetComponent<Text>().text = player.GetPlayerData().userName;
            Transform cardsParent = playerRecord.transform.Find("ScrollRect/Cards");
            DestroyAllChild(cardsParent);
            for (int j = 0; j < jsonData[0][i]["disCards"].Count; j++)
            {
                GameObject cardObject = Instantiate(cardsRecordPrefab, cardsParent);
                CardData cardData = new CardData();
                cardData.cardIcon = CardsManager.GetCardIcon(jsonData[0][i]["disCards"][j]["cardType"].ToString());
                cardData.cardNumber = CardsManager.GetCardNumber(jsonData[0][i]["disCards"][j]["cardTitle"].ToString());
                cardData.cardsSprite = CardsManager.GetCardSprite(cardData);
                cardObject.GetComponent<Image>().sprite = cardData.cardsSprite;
            }
        }
    }

    public void OnTimeOver()
    {
        Debug.Log("Time is over");
        ShowErrorMessage("Response not found");
    }

    public void RequestForData()
    {
        messageField.gameObject.SetActive(false);
        ToggleLoadingScreen(true);
        SocketController.instance.SendDiscardedCardDataRequest();
        // If no reply cancels this within five seconds, OnTimeOver hides the loading screen and
        // shows the error text.
        Invoke("OnTimeOver", MAX_WAITING_TIME_FOR_RESPONSE);
    }

    public void ShowCardHistory()
    {
        ToggleLoadingScreen(false);
        DestroyAllChild(playerRecordsParentTransform);
        DiscardedCardHistoryData discardedCardHistory = DiscardedCardHistoryManager.instance.GetDiscardedCardHistoryData();
        for (int i = 0; i < discardedCardHistory.playerDiscardedCardHistory.Count; i++)
        {
            Player player = InGameManager.instance.GetPlayerObject(discardedCardHistory.playerDiscardedCardHistory[i].userId);
            if (player == null)
            {
                Debug.LogError("Null Reference exception found player not available with id = " + discardedCardHistory.playerDiscardedCardHistory[i].userId);
                continue;
            }
            GameObject playerRecord = Instantiate(playerRecordsPrefab, playerRecordsParentTransform);
            if (player.GetPlayerData().profileTexture != null)
                playerRecord.transform.Find("Profile/Photo").gameObject.GetComponent<RawImage>().texture = player.GetPlayerData().profileTexture;
            playerRecord.transform.Find("Name").gameObject.GetComponent<Text>().text = player.GetPlayerData().userName;
            Transform cardsParent = playerRecord.transform.Find("ScrollRect/Cards");
            DestroyAllChild(cardsParent);
            for (int j = 0; j < discardedCardHistory.playerDiscardedCardHistory[i].cards.Count; j++)
            {
                GameObject cardObject = Instantiate(cardsRecordPrefab, cardsParent);
                cardObject.GetComponent<Image>().sprite = discardedCardHistory.playerDiscardedCardHistory[i].cards[j].cardsSprite;
                // Cards flagged isDiscarded get CardsManager's discardedCardColor tint; the rest
                // keep the prefab's colour.
                if (discardedCardHistory.playerDiscardedCardHistory[i].cards[j].isDiscarded)
                {
                    cardObject.GetComponent<Image>().color = CardsManager.instance.discardedCardColor;
                }
            }
        }
    }

    public void ShowErrorMessage(string messageToShow)
    {
        messageField.gameObject.SetActive(true);
        messageField.text = messageToShow;
        ToggleLoadingScreen(false);
    }

    private void Start()
    {
        messageField.gameObject.SetActive(false);
    
        // Offline games have local history to draw at once; every other mode waits on the server.
        if(GlobalGameManager.instance.GetGameMode()== GameMode.OFFLINE)
            ShowCardHistory();
        else
            RequestForData();
    }

    private void ToggleLoadingScreen(bool isShow)
    {
        loadingScreen.SetActive(isShow);
    }
}
