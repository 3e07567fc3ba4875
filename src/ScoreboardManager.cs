/*
 * Shows the scores of the deals played so far. Start asks SocketController for the last round
 * result; Init takes a JSON reply in which element 0 is an array of deals, each deal an array of
 * per-player entries. Names with user ids and total points are read from the last deal only. Each
 * deal then adds a row numbered from 1 that holds every player's gamePoints. With no deals, Init
 * shows a message and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Linq;

public class ScoreboardManager : MonoBehaviour
{
    public GameObject textObj, playerObj;
    public Transform namesContainer, playersContainer, totalContainer;
    public Button closeButton;
    
    public static ScoreboardManager instance;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        
        SocketController.instance.RequestForLastRoundResult();
        
    }

    public void ClosePanel()
    {
        // The button is disabled first because Destroy only takes effect at the end of the frame.
        closeButton.interactable = false;
        Destroy(gameObject);
    }
    public void Init(string serverResponse)
    {
        var jsonObject = JsonMapper.ToObject(serverResponse);
        
        if (jsonObject[0].Count <= 0)
        {
            InGameUiManager.instance.ShowMessage("No last deal(s) found", null, "OK");
            ClosePanel();
            return;
        }

        var lastDealData = jsonObject[0][jsonObject[0].Count - 1];
       

        for (int nameIterator = 0; nameIterator < lastDealData.Count; nameIterator++)
        {
            //instantiate all player names 
            Instantiate(textObj, namesContainer).GetComponent<Text>().text = lastDealData[nameIterator]["name"].ToString()+ lastDealData[nameIterator]["userId"].ToString();
            Instantiate(textObj, totalContainer).GetComponent<Text>().text = lastDealData[nameIterator]["totalPoints"].ToString();
        }


        for (int dealIterator = 0; dealIterator < jsonObject[0].Count; dealIterator++)
        {
           
            var dealObject = Instantiate(playerObj, playersContainer).transform;
            dealObject.Find("dealNumber").GetComponent<Text>().text = "" + (dealIterator + 1);
            // The row prefab must have children named dealNumber and scoreContainer, since both
            // are looked up by name with Transform.Find.
            for (int pointIterator = 0; pointIterator < jsonObject[0][dealIterator].Count; pointIterator++)
            {
                Instantiate(textObj, dealObject.Find("scoreContainer")).GetComponent<Text>().text =                       
                jsonObject[0][dealIterator][pointIterator]["gamePoints"].ToString();
            }

        }

    }
}
