/*
 * Loads and displays the leaderboard when this component starts. Start shows the loading screen
 * and sends a Leaderboard request, and OnServerResponseFound handles the reply. The reply is
 * parsed with LitJson. If its status is true, one row is instantiated under container for each
 * entry in data, showing rank, name and winnings; an empty list shows dataEmptyObj instead. Errors
 * and failed statuses are shown through MainMenuController.ShowMessage.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Facebook.Unity;
using LitJson;

public class LeaderboardScreen : MonoBehaviour
{
    public GameObject leaderboardObj;
    public Transform container;
    public GameObject dataEmptyObj;

    private void GetLeaderboard()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING);
        // The reply arrives later through the OnServerResponseFound callback, which takes the
        // loading screen down on the error, empty and Leaderboard paths.
        WebServices.instance.SendRequest(RequestType.Leaderboard, "{}", true, true, OnServerResponseFound);
    }

    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in method OnServerResponseFound serverResponse = " + serverResponse + " requestCode = " + requestCode);
        // A non-empty errorMessage wins over any serverResponse, and the loading screen is removed
        // whether or not the message is shown.
        if (!string.IsNullOrEmpty(errorMessage))
        {
            if (isShowErrorMessage)
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    errorMessage = "Server response not found.";
                }
                MainMenuController.instance.ShowMessage(errorMessage);
            }
            MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
        }
        else
        {
            if (!string.IsNullOrEmpty(serverResponse))
            {
                if (requestCode == RequestType.Leaderboard)
                {
                    MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                    JsonData response = JsonMapper.ToObject(serverResponse);
                    // Rows are built only when status holds true; any other status shows the
                    // server's message field instead.
                    if (response["status"].Equals(true))
                    {
                        // Rank shown in the sr column, starting at 1 and following the server's
                        // order, so the third entry reads "3".
                        int count = 1;

                        // An empty data array shows the placeholder and returns before any row is
                        // created.
                        if (response["data"].Count == 0)
                        {                            
                            dataEmptyObj.SetActive(true);
                            return;
                        }

                        for (int i = 0; i < response["data"].Count; i++)
                        {
                            // Each row is a new copy of leaderboardObj under container, and it
                            // must have children named sr, name, winnings and glow.
                            Transform row = Instantiate(leaderboardObj, container).transform;

                            row.Find("sr").GetComponent<Text>().text = "" + count;
                            row.Find("name").GetComponent<Text>().text = response["data"][i]["name"].ToString();
                            row.Find("winnings").GetComponent<Text>().text = response["data"][i]["winamt"].ToString();

                            // The row glows only when its name text equals the player's name.
                            bool isPlayerRow = response["data"][i]["name"].ToString() == GlobalGameManager.instance.GetPlayerPersonalDetails().userName;
                            row.Find("glow").gameObject.SetActive(isPlayerRow);
                            count++;
                        }



                    }
                    else
                    {
                        MainMenuController.instance.ShowMessage(response["message"].ToString());
                    }
                }
                else
                {
                    // Other request types are only logged.
                    Debug.LogError("Unhandled Server response " + requestCode);
                }
            }
            else
            {
                MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING);
                MainMenuController.instance.ShowMessage("Server response not found.");
            }
        }
    }
    void Start()
    {
        GetLeaderboard();
    }
}
