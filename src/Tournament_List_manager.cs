/*
 * Downloads the rummy room list for the current user, turns each server record into a RoomData,
 * and shows one tournament row per room under container. OnEnable runs gettournaments every time
 * the component is enabled, while Start runs get_my_joinned_tournament once; Unity calls OnEnable
 * first, so both requests are in flight together and neither waits for the other. gettournaments
 * parses the records, filters them by the global game type, merges records sharing a roomId, sorts
 * them by sortingOrder and then calls SpawnRoomPrefabs. The buttons on those rows lead either to
 * join_tournament or to OnClickOnPlay, and downloadedRoomDetails is the list they index into.
 */
using Facebook.Unity;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Tournament_List_manager : MonoBehaviour
{
    public Transform container;
    public GameObject Prefab;
    /// <summary>
    /// Holds the parsed rooms that match the global game type, before records with the same roomId
    /// are merged.
    /// </summary>
    public List<RoomData> temp_downloadedRoomDetails = new List<RoomData>();
    /// <summary>
    /// Holds the merged, sorted rooms; row i in container and the Play button index i both refer to
    /// entry i here.
    /// </summary>
    public List<RoomData> downloadedRoomDetails = new List<RoomData>();
    /// <summary>
    /// Filled by get_my_joinned_tournament with one RoomData per registration, carrying only the
    /// registration id in roomId; this class only appends to it.
    /// </summary>
    public List<RoomData> myJoinnedTournament = new List<RoomData>();
    private void Start()
    {
        StartCoroutine(get_my_joinned_tournament());
    }
    private void OnEnable()
    {
        // Runs on every enable, so reopening the panel downloads the list again and rebuilds the
        // rows.
        StartCoroutine(gettournaments());
    }
    public IEnumerator get_my_joinned_tournament()
    {
        Debug.LogError("joinned Tournament List start");
        WWWForm form = new WWWForm();
        form.AddField("userId", GlobalGameManager.USER_ID);
        var request = UnityWebRequest.Post(WebsiteURL.Resolve("https://203.0.113.10:3001/getmyrummytournament"),form);
        yield return request.SendWebRequest();
        Debug.LogError("My JOinned Tournament List  = " + request.downloadHandler.text);
        string response = request.downloadHandler.text;
        request.Dispose();
        // A body of zero or one character is treated as no data and skipped; anything longer must
        // be JSON with a message field.
        if (response.Length > 1)
        {
            JsonData itemData = JsonMapper.ToObject(response);
            if (itemData["message"].ToString() == "Success")
            {
                // Runs only when message is exactly Success; each result element becomes a
                // RoomData with only roomId set.
                for (int j = 0; j < itemData["result"].Count; j++)
                {
                    RoomData itemToAdd = new RoomData() { roomId = itemData["result"][j]["tournamentRegtrationId"].ToString() };
                    myJoinnedTournament.Add(itemToAdd);
                }
            }
        }
    }
    /// <summary>
    /// Posts a join request for tournamentid. txt is the label inside the row's button, used to
    /// show the outcome and to reach the Button itself.
    /// </summary>
    public IEnumerator join_tournament(string tournamentid,Text txt)
    {
        Debug.LogError("joinned Tournament List start");
        WWWForm form = new WWWForm();
        form.AddField("userId", GlobalGameManager.USER_ID);
        form.AddField("tournamentId",tournamentid);
        var request = UnityWebRequest.Post(WebsiteURL.Resolve("https://203.0.113.10:3001/postjointournament"), form);
        yield return request.SendWebRequest();
        Debug.LogError("Join Tournament Tournament List  = " + request.downloadHandler.text);
        string response = request.downloadHandler.text;
        request.Dispose();
        if (response.Length > 1)
        {
            JsonData itemData = JsonMapper.ToObject(response);
            if (itemData["message"].ToString() != "Success")
            {
                // On any message other than Success, the menu data is refreshed and the server's
                // message is shown with an OK button; the row is left as it was, so the user can
                // try again.
                MainMenuController.instance.refersh_all_data();
                MainMenuController.instance.ShowMessage(itemData["message"].ToString(), null, "OK");
            }
            else {
                txt.text = "Joinned";
                MainMenuController.instance.refersh_all_data();
                // Removing every listener from the label's parent Button stops further join
                // requests from this row. No Play listener is added here, so Play appears only
                // when SpawnRoomPrefabs next builds the row from data with isjoined 1 and canjoin
                // 1.
                txt.transform.parent.GetComponent<Button>().onClick.RemoveAllListeners();
            }
        }
        
    }
    public IEnumerator gettournaments() {
        // Both lists are replaced before the request, so they are empty while the download is
        // pending, though the old rows stay in container until SpawnRoomPrefabs runs.
        temp_downloadedRoomDetails = new List<RoomData>();
        downloadedRoomDetails = new List<RoomData>();
        Debug.LogError("request Tournament List start");

        WWWForm form = new WWWForm();
        form.AddField("userId", GlobalGameManager.USER_ID);
        var request = UnityWebRequest.Post(WebsiteURL.Resolve("https://203.0.113.10:3001/getrummyroomstourna"), form);
        yield return request.SendWebRequest();
        Debug.LogError("request Tournament List  = " + request.downloadHandler.text);
        string response = request.downloadHandler.text;
        request.Dispose();
        // With an empty or one-character body, parsing is skipped but grouping, sorting and
        // SpawnRoomPrefabs still run, so outside fun mode the "Room details not found" message
        // appears.
        if (response.Length > 1)
        {
            JsonData itemData = JsonMapper.ToObject(response);
            RoomData itemToAdd;
            // A message other than Success is shown to the user, and no rooms are added.
            if (itemData["message"].ToString() != "Success")
            {
                MainMenuController.instance.ShowMessage(itemData["message"].ToString(), null, "OK");
            }
            else
            {
                for (int j = 0; j < itemData["result"].Count; j++)
                {
                    // Each record starts as an ONLINE room with sortingOrder 0; the regions below
                    // fill the other fields and use a default whenever a field's value is null.
                    itemToAdd = new RoomData() { roomId = itemData["result"][j]["RUMMYROOM_ID"].ToString(), gameMode = GameMode.ONLINE, sortingOrder = 0 };

                    #region  Check and Set Room Commision
                    if (itemData["result"][j]["RUMMYROOM_ADMINCOMM"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room adminCommission is null");
                        itemToAdd.commission = "0";
                    }
                    else
                    {
                        itemToAdd.commission = itemData["result"][j]["RUMMYROOM_ADMINCOMM"].ToString();
                    }

                    #endregion
                    #region Check and Set Room Value Type
                    if (itemData["result"][j]["RUMMYROOM_POINTVALUE"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room value is null");
                        itemToAdd.valueType = "Points";
                    }
                    else
                    {
                        itemToAdd.valueType = itemData["result"][j]["RUMMYROOM_POINTVALUE"].ToString();
                    }

                    #endregion

                    #region Check and Set Room Title
                    if (itemData["result"][j]["RUMMYROOM_TITLE"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room title is null");
                        itemToAdd.title = "";
                    }
                    else
                    {
                        itemToAdd.title = itemData["result"][j]["RUMMYROOM_TITLE"].ToString();
                    }

                    #endregion
                    #region Check and Set Subtitle

                    if (itemData["result"][j]["RUMMYROOM_TITLE"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room subtitle is null ");
                        itemToAdd.subtitle = "";
                    }
                    else
                    {
                        itemToAdd.subtitle = itemData["result"][j]["RUMMYROOM_TITLE"].ToString();
                    }
                    #endregion
                    #region Check and Set Room Can Drop

                    // Drop is allowed when the value's text contains a 1 anywhere: "1" or "10"
                    // enables it, and "0" disables it.
                    if (itemData["result"][j]["RUMMYROOM_CANDROP"] == null || !itemData["result"][j]["RUMMYROOM_CANDROP"].ToString().Contains("1"))
                    {
                        itemToAdd.isDropAvailable = false;
                    }
                    else
                    {
                        itemToAdd.isDropAvailable = true;
                    }
                    #endregion

                    #region Check and Set Max Point Limit
                    // The maximum point limit is fixed at 80 for every room, whatever the server
                    // sends.
                    itemToAdd.maxPointLimit = "80";

                    #endregion
                    #region will decide that game is points or games
                    if (itemData["result"][j]["RUMMYROOM_POINTVALUE"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room gameOrPoint is null");
                        itemToAdd.gameOrPoint = 0;
                    }
                    else
                    {
                        // RUMMYROOM_POINTVALUE is read twice, as the valueType text above and here
                        // as an integer. Convert.ToInt32 needs whole-number text, so "0.5" would
                        // raise a FormatException and end the coroutine. gameOrPoint later decides
                        // which list fields receive the grouped values.
                        itemToAdd.gameOrPoint = System.Convert.ToInt32(itemData["result"][j]["RUMMYROOM_POINTVALUE"].ToString());
                    }

                    Debug.Log("game or point value = " + itemToAdd.gameOrPoint);
                    #endregion

                    #region Check and Set drop values
                    if (itemData["result"][j]["RUMMYROOM_FIRSTDROPPOINT"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room firstDropPoint is null");
                        itemToAdd.firstDrop = "0";
                    }
                    else
                    {
                        itemToAdd.firstDrop = itemData["result"][j]["RUMMYROOM_FIRSTDROPPOINT"].ToString();
                    }

                    // isjoined and canjoin are 1/0 flags that SpawnRoomPrefabs reads to choose
                    // between the Joined, Play and Join button states.
                    if (itemData["result"][j]["isjoined"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room middleDropPoint is null");
                        itemToAdd.isjoined = 0;
                    }
                    else
                    {
                        itemToAdd.isjoined = System.Convert.ToInt32(itemData["result"][j]["isjoined"].ToString());
                    }

                    if (itemData["result"][j]["canjoin"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room middleDropPoint is null");
                        itemToAdd.canjoin = 0;
                    }
                    else
                    {
                        itemToAdd.canjoin = System.Convert.ToInt32(itemData["result"][j]["canjoin"].ToString());
                    }

                    if (itemData["result"][j]["RUMMYROOM_MIDDLEDROPPOINT"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room middleDropPoint is null");
                        itemToAdd.middleDrop = "0";
                    }
                    else
                    {
                        itemToAdd.middleDrop = itemData["result"][j]["RUMMYROOM_MIDDLEDROPPOINT"].ToString();
                    }
                    #endregion
                    #region Check and find the game type
                    // Type and sort order are reset to POINT and 0 before the RUMMYROOM_TYPE
                    // switch; a record with no type keeps these values and also has drop turned
                    // off.
                    itemToAdd.gameType = GameType.POINT;
                    itemToAdd.sortingOrder = 0;

                    if (itemData["result"][j]["RUMMYROOM_TYPE"] == null)
                    {
                        itemToAdd.isDropAvailable = false;
                    }
                    else
                    {
                        string roomType = itemData["result"][j]["RUMMYROOM_TYPE"].ToString();
                        // Type "3" is BEST_OF: entry_or_value and sortingOrder both come from the
                        // entry amount, and the title becomes Bo2 for subtype "2" and Bo3
                        // otherwise.
                        if (roomType == "3")
                        {
                            itemToAdd.gameType = GameType.BEST_OF;
                            itemToAdd.entry_or_value = itemData["result"][j]["RUMMYROOM_ENTRYAMT"].ToString();
                            itemToAdd.sortingOrder = System.Convert.ToInt32(itemData["result"][j]["RUMMYROOM_ENTRYAMT"].ToString());
                            if (itemData["result"][j]["RUMMYROOM_SUBTYPE"].ToString() == "2")
                            {
                                itemToAdd.title = "Bo2";
                            }
                            else
                            {
                                itemToAdd.title = "Bo3";
                            }

                        }
                        else if (roomType == "2")
                        {
                            // Type "2" is POOL and is sorted by entry amount; subtype "101" gives
                            // the title 101, and any other subtype gives 201.
                            itemToAdd.gameType = GameType.POOL;
                            itemToAdd.entry_or_value = itemData["result"][j]["RUMMYROOM_ENTRYAMT"].ToString();
                            itemToAdd.sortingOrder = System.Convert.ToInt32(itemData["result"][j]["RUMMYROOM_ENTRYAMT"].ToString());
                            if (itemData["result"][j]["RUMMYROOM_SUBTYPE"].ToString() == "101")
                            {
                                itemToAdd.title = "101";
                            }
                            else
                            {
                                itemToAdd.title = "201";
                            }

                        }
                        else if (roomType == "1")
                        {
                            // Type "1" is the only branch that sets the entry fee, start time and
                            // first prize shown on the row, and it sorts by point value rather
                            // than entry amount.
                            itemToAdd.gameType = GameType.POINT;
                            itemToAdd.sortingOrder = System.Convert.ToInt32(itemData["result"][j]["RUMMYROOM_POINTVALUE"].ToString());

                            itemToAdd.tournamententry = itemData["result"][j]["RUMMYROOM_ENTRYAMT"].ToString();
                            // Convert.ToDateTime parses STARTDATETIME using the current culture,
                            // so the server's date text must match the device's date format.
                            itemToAdd.tournamnetstartdatetime = System.Convert.ToDateTime(itemData["result"][j]["STARTDATETIME"].ToString());
                            itemToAdd.tournamentfirstwinner = itemData["result"][j]["WINNER_1"].ToString();

                            itemToAdd.entry_or_value = itemData["result"][j]["RUMMYROOM_POINTVALUE"].ToString();
                            itemToAdd.values = itemToAdd.entry_or_value;
                            if (itemData["result"][j]["RUMMYROOM_SUBTYPE"].ToString() == "0")
                            {
                                itemToAdd.title = "POINTS";
                            }
                            else
                            {
                                itemToAdd.title = "POINTS";
                            }
                        }
                        else
                        {
                            // Unknown types are logged and keep the POINT defaults set above; this
                            // loop does not assign entry_or_value for them.
                            Debug.LogError("Game type not found = " + roomType);
                        }
                    }
                    #endregion
                    #region Calculate required ammount for entry

                    // The entry requirement is the parsed entry_or_value multiplied by
                    // GameConstants.MAX_CARDS_POINT and stored as text, so "2.5" gives 2.5 ×
                    // MAX_CARDS_POINT. float.Parse follows the current culture, so the decimal
                    // separator must match it.
                    itemToAdd.requireAmountForEntry = (float.Parse(itemToAdd.entry_or_value) * GameConstants.MAX_CARDS_POINT).ToString();

                    #region Set Player Count
                    itemToAdd.playersCount = itemData["result"][j]["RUMMYROOM_PLAYER"].ToString();
                    #endregion

                    // Only rooms whose gameType equals the global game type are kept; with the
                    // global type set to POOL, for example, BEST_OF and POINT records are dropped
                    // here.
                    if (GlobalGameManager.instance.gameType == itemToAdd.gameType)
                    {
                        temp_downloadedRoomDetails.Add(itemToAdd);
                    }
                    #endregion
                }
            }
        }
        // GroupBy keeps first-appearance order, so each roomId yields one group whose first record
        // stands for the room. Example: two records with roomId "7", playersCount "2" and "6", and
        // entry values "10" and "20" give the first record totalPlayers2 ["10"] and totalPlayers6
        // ["20"].
        foreach (var roomGroup in temp_downloadedRoomDetails.GroupBy(x => x.roomId))
        {
            List<RoomData> rooms = roomGroup.ToList();
            string[] values = new string[roomGroup.ToList().Count];
            string[] playerCount = new string[roomGroup.ToList().Count];
            var totalPlayers2 = new List<string>();
            var totalPlayers6 = new List<string>();
            var totalRoomValues2 = new List<string>();
            var totalRoomValues2_pool_101 = new List<string>();
            var totalRoomValues6 = new List<string>();
            var totalRoomValues6_pool_101 = new List<string>();
            for (int j = 0; j < rooms.Count; j++)
            {
                // Only a count of exactly "2" is treated as a two-player table; every other count,
                // such as "4" or "6", goes to the six-player lists.
                if (rooms[j].playersCount == "2")
                {
                    totalPlayers2.Add(rooms[j].entry_or_value);
                    totalRoomValues2.Add(rooms[j].roomId);
                    totalRoomValues2_pool_101.Add(rooms[j].entry_or_value);
                }
                else
                {
                    totalPlayers6.Add(rooms[j].entry_or_value);
                    totalRoomValues6.Add(rooms[j].roomId);
                    totalRoomValues6_pool_101.Add(rooms[j].entry_or_value);
                }
                values[j] = rooms[j].entry_or_value;
                playerCount[j] = rooms[j].playersCount;
            }

            // A gameOrPoint of 0 or 1 stores the lists in the regular fields, and 101 stores them
            // in the pool_101 fields; the RoomValues fields receive entry values, not room ids.
            // Any other gameOrPoint attaches no lists, but the room is still added.
            if (rooms[0].gameOrPoint == 1 || rooms[0].gameOrPoint == 0)
            {
                rooms[0].totalPlayers2 = totalPlayers2;
                rooms[0].totalPlayers6 = totalPlayers6;
                rooms[0].totalRoomValues2 = totalRoomValues2_pool_101;
                rooms[0].totalRoomValues6 = totalRoomValues6_pool_101;
            }
            else if (rooms[0].gameOrPoint == 101)
            {
                rooms[0].totalPlayers2_pool_101 = totalPlayers2;
                rooms[0].totalPlayers6_pool_101 = totalPlayers6;
                rooms[0].totalRoomValues2_pool_101 = totalRoomValues2_pool_101;
                rooms[0].totalRoomValues6_pool_101 = totalRoomValues6_pool_101;
            }
            downloadedRoomDetails.Add(rooms[0]);
        }
        // OrderBy is stable, so rooms with equal sortingOrder keep their grouping order, and the
        // lowest entry or point value comes first.
        downloadedRoomDetails = downloadedRoomDetails.OrderBy(s => s.sortingOrder).ToList();
        SpawnRoomPrefabs();

        // Schedules the method named ChangeSliderValue on this component 0.2 seconds later, after
        // the rows exist.
        Invoke("ChangeSliderValue", 0.2f);
    }
        
    /// <summary>
    /// Rebuilds the rows from downloadedRoomDetails. Destroy only takes effect at the end of the
    /// frame, so the old rows still exist alongside the new ones until then.
    /// </summary>
    void SpawnRoomPrefabs()
    {
        foreach (Transform item in container)
        {
            Destroy(item.gameObject);
        }

        // Fun mode shows a single offline Room initialised with null and ignores the downloaded
        // list.
        if (GlobalGameManager.instance.GetGameMode() == GameMode.FUN_MODE)
        {

            GameObject roomObject = Instantiate(Prefab, container);
            Room offlineRoom = roomObject.GetComponent<Room>();
            offlineRoom.isOffline = true;
            offlineRoom.Init(null);
            return;
        }
        Debug.LogError("Room List Count = " + downloadedRoomDetails.Count);

        
        // With no rooms, the old rows are still cleared and a message is shown in their place.
        if (downloadedRoomDetails.Count <= 0)
        {
            MainMenuController.instance.ShowMessage("Room details not found",null,"OK");
            return;
        }
        for (int i = 0; i < downloadedRoomDetails.Count; i++)
        {

            GameObject tournamentRow = Instantiate(Prefab, container);

            // roomId and i are copied into locals because the listeners below run later; a lambda
            // that captured the for variable i would see its final value, which is the list count.
            string tournamentId = downloadedRoomDetails[i].roomId;
            int roomIndex = i;
            // Each child is found by name, so the prefab must contain PrizeAmount, Super 11,
            // WinnerCount, EntryCount, StartWhenTourneyFull and Button/Text; if a child is
            // missing, Find returns null and GetComponent throws.
            tournamentRow.transform.Find("PrizeAmount").GetComponent<Text>().text = "₹"+downloadedRoomDetails[i].tournamentfirstwinner;
            tournamentRow.transform.Find("Super 11").GetComponent<Text>().text = downloadedRoomDetails[i].subtitle;
            tournamentRow.transform.Find("WinnerCount").GetComponent<Text>().text = downloadedRoomDetails[i].playersCount;
            tournamentRow.transform.Find("EntryCount").GetComponent<Text>().text ="₹"+ downloadedRoomDetails[i].tournamententry;
            tournamentRow.transform.Find("StartWhenTourneyFull").GetComponent<Text>().text = "Start Time: "+ downloadedRoomDetails[i].tournamnetstartdatetime.ToString("MM/dd/yyyy HH:mm");
            // A joined room with canjoin 1 shows Play. A joined room with any other canjoin shows
            // Joined and gets no listener. A room not yet joined shows Join, which posts a join
            // request.
            if (downloadedRoomDetails[i].isjoined == 1)
            {
                tournamentRow.transform.Find("Button/Text").GetComponent<Text>().text = "Joined";
                Debug.Log("can join " + downloadedRoomDetails[i].canjoin);
                if (downloadedRoomDetails[i].canjoin == 1)
                {
                    tournamentRow.transform.Find("Button/Text").GetComponent<Text>().text = "Play";
                    tournamentRow.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => { OnClickOnPlay(roomIndex); });
                }
            }
            else
            {
                tournamentRow.transform.Find("Button/Text").GetComponent<Text>().text = "Join";
                // The listener passes this row's own button label, so join_tournament can update
                // the label and remove the button's listeners.
                tournamentRow.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => { StartCoroutine(join_tournament(tournamentId,tournamentRow.transform.Find("Button/Text").GetComponent<Text>())); });
            }
        }
    }

    /// <summary>
    /// index is the row position captured when the rows were spawned and refers to
    /// downloadedRoomDetails as it was then. The method switches the global mode to TOURNAMENT
    /// before handing the room to StartGame.
    /// </summary>
    public void OnClickOnPlay(int index)
    {
        GlobalGameManager.instance.SetGameMode(GameMode.TOURNAMENT);
        GlobalGameManager.instance.is_Tournament_play = true;
        Debug.LogError("Game Mode = " + GlobalGameManager.instance.GetGameMode());
        SoundManager.instance.PlayClickSound();
        MainMenuController.instance.StartGame(downloadedRoomDetails[index]);
    }
}
