/*
 * Drives the private-room flow across screens chosen by casting a PlayWithFriendsScreen value to
 * an index into screens. On Start, a creator (GlobalGameManager.IsRoomJoiner false) copies the
 * room details from GlobalGameManager and asks the socket for a room, while a joiner is shown the
 * code-entry screen. OnSocketResponseFound takes the socket reply and stores its tableId as
 * roomCode; a creator then sees the code screen, and a joiner records roomId, values and
 * playersCount and fetches room details through WebServices. OnServerResponseFound fills roomData
 * from the matching entry, works out the entry amount and shows the details screen, after which
 * the "play" event builds the join request from roomData and roomCode. ToggleLoadingScreen(true)
 * comes before the room and details requests, and the reply handlers turn it off again.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayWithFriendsModeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so it points at the most recently awakened
    /// manager until that one is destroyed.
    /// </summary>
    public static PlayWithFriendsModeManager instance;

    public InputField roomCodeInputField;

    /// <summary>
    /// Each PlayWithFriendsScreen value cast to int is used as an index here, so the inspector
    /// order must match the enum.
    /// </summary>
    public GameObject[] screens;
    public GameObject loadingScreen;

    /// <summary>
    /// Holds the code the joiner typed on submit, then is overwritten by the server's tableId in
    /// OnSocketResponseFound; it is the text shown, shared and sent as tableId.
    /// </summary>
    private string roomCode;
    /// <summary>
    /// Creators replace this in Start with GlobalGameManager's room details; joiners build it up in
    /// OnSocketResponseFound and then OnServerResponseFound.
    /// </summary>
    private RoomData roomData = new RoomData();


    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the first active screen as its enum value; with none active it logs an error and
    /// falls back to RoomCode.
    /// </summary>
    private PlayWithFriendsScreen GetActiveScreen()
    {
        for (int i = 0; i < screens.Length; i++)
        {
            if (screens[i].activeInHierarchy)
            {
                return (PlayWithFriendsScreen)i;
            }
        }
        Debug.LogError("No Active Screen Found in PlayWithFriendsManager");
        return PlayWithFriendsScreen.RoomCode;
    }

    /// <summary>
    /// The click sound plays before the lock check, so a press while the global button lock is held
    /// still sounds but dispatches nothing; past the check the lock is taken for every event name,
    /// including unknown ones.
    /// </summary>
    public void HandleEvents(string eventName)
    {
        SoundManager.instance.PlayClickSound();
        if (InGameUiManager.instance.IsButtonLock())
        {
            Debug.LogError("Button is lock");
            return;
        }
        InGameUiManager.instance.ToggleButtonLock(true);
        if (eventName == "close")
        {
            InGameUiManager.instance.GoToMainMenu(true);
        }
        else if (eventName == "share")
        {
            NativeFunctionalityIntegration.SharedInstance.ShareRoomCode(roomCode);
        }
        else if (eventName == "play")
        {
            // Copies the joiner flag into GlobalGameManager's room details before the join request
            // is built.
            GlobalGameManager.instance.GetRoomDetails().isRoomJoiner = GlobalGameManager.IsRoomJoiner;
            // Only joiners are checked: the required entry amount must not exceed the first
            // gamePoints entry. Both sides go through float.Parse, so non-numeric text throws
            // FormatException.
            if (GlobalGameManager.IsRoomJoiner && float.Parse(roomData.requireAmountForEntry) > float.Parse(GlobalGameManager.instance.GetPlayerPersonalDetails().gamePoints[0]))
            {
                // With too few coins, no join request is sent and OK returns to the main menu.
                InGameUiManager.instance.ShowMessage("You don't have sufficent coins to play this game", () =>
                {
                    InGameUiManager.instance.GoToMainMenu(true);
                }, "OK");
                return;
            }
            // roomId, playersCount and values come from the socket reply handled in
            // OnSocketResponseFound, and tableId is the server's table id, not the raw text that
            // was typed.
            JoinPrivateTableData joinPrivateTableData = new JoinPrivateTableData();
            joinPrivateTableData.roomId = roomData.roomId;
            joinPrivateTableData.players = roomData.playersCount;
            joinPrivateTableData.value = roomData.values;
            joinPrivateTableData.userId = string.Empty + GlobalGameManager.USER_ID;
            joinPrivateTableData.tableId = roomCode;
            joinPrivateTableData.privateAvatarIndex = GlobalGameManager.instance.privateAvtarIndex;
            joinPrivateTableData.privateName = GlobalGameManager.instance.privateUserName;
            // The loading overlay is shown and this screen is handed to DestroyOldScreen before
            // the join request goes out; no handler here hides the overlay again.
            ToggleLoadingScreen(true);
            InGameUiManager.instance.DestroyOldScreen(InGameScreens.PLAY_WITH_FRIENDS, false);
            SocketController.instance.SendPrivateTableJoinRequest(joinPrivateTableData);
        }
        else if (eventName == "submit")
        {
            roomCode = roomCodeInputField.text;
            // An empty or null code shows a prompt and sends nothing.
            if (string.IsNullOrEmpty(roomCode))
            {
                InGameUiManager.instance.ShowMessage("Please enter room Id", null, "OK");
                return;
            }
            // The true flag marks a join with the typed code; Start's creator branch passes false
            // and an empty code instead.
            SocketController.instance.RequestForRoom(true, roomCode);
            ToggleLoadingScreen(true);
        }
        else
        {
            Debug.LogError("unhandled event name found = " + eventName);
        }
    }

    /// <summary>
    /// Uses the same enum-to-index mapping as ShowScreen.
    /// </summary>
    private bool IsScreenActive(PlayWithFriendsScreen screenName)
    {
        return screens[(int)screenName].activeInHierarchy;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Callback handed to WebServices.SendRequest; it hides the loading overlay first, and a
    /// non-empty error message takes priority over the request type.
    /// </summary>
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in OnServerResponseFound ");
        ToggleLoadingScreen(false);
        if (isShowErrorMessage && errorMessage.Length > 0)
        {
            InGameUiManager.instance.ShowMessage(errorMessage, null, "OK");
        }
        else if (requestCode == RequestType.GetRoomDetails)
        {
            // A reply of zero or one character is ignored, leaving no screen change after the
            // overlay is hidden.
            if (serverResponse.Length > 1)
            {
                LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(serverResponse);
                // Every userObject entry whose roomId equals the roomId stored from the socket
                // reply is applied; duplicate matches overwrite roomData in turn, and no match
                // leaves the screen unchanged.
                for (int i = 0; i < jsonData["userObject"].Count; i++)
                {
                    if (jsonData["userObject"][i]["roomId"].ToString() == roomData.roomId)
                    {
                        roomData.roomId = jsonData["userObject"][i]["roomId"].ToString();
                        // The game mode comes from GlobalGameManager, not from the reply.
                        roomData.gameMode = GlobalGameManager.instance.GetGameMode();
                        // Each of these checks catches a JSON null, logs it and stores a fallback,
                        // e.g. a null adminCommission gives commission "0".
                        if (jsonData["userObject"][i]["adminCommission"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room adminCommission is null");
                            roomData.commission = "0";
                        }
                        else
                            roomData.commission = jsonData["userObject"][i]["adminCommission"].ToString();

                        if (jsonData["userObject"][i]["valueType"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room value is null");
                            roomData.valueType = "Points";
                        }
                        else
                            roomData.valueType = jsonData["userObject"][i]["valueType"].ToString();

                        if (jsonData["userObject"][i]["roomTitle"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room title is null");
                            roomData.title = "";
                        }
                        else
                            roomData.title = jsonData["userObject"][i]["roomTitle"].ToString();

                        if (jsonData["userObject"][i]["roomSubTitle"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room subtitle is null ");
                            roomData.subtitle = "";
                        }
                        else
                            roomData.subtitle = jsonData["userObject"][i]["roomSubTitle"].ToString();

                        // Drop is enabled only when isDropPoint's text contains "Yes"; null or any
                        // other text gives false.
                        if (jsonData["userObject"][i]["isDropPoint"] != null && jsonData["userObject"][i]["isDropPoint"].ToString().Contains("Yes"))
                            roomData.isDropAvailable = true;
                        else
                            roomData.isDropAvailable = false;

                        if (jsonData["userObject"][i]["maxPointLimit"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room maxPointLimit is null ");
                            // A null limit falls back to GameConstants.MAX_CARDS_POINT as a
                            // string, which then feeds the POINT entry calculation below.
                            roomData.maxPointLimit = (GameConstants.MAX_CARDS_POINT) + "";
                        }
                        else
                            roomData.maxPointLimit = jsonData["userObject"][i]["maxPointLimit"].ToString();

                        if (jsonData["userObject"][i]["gameOrpoint"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room gameOrPoint is null");
                            roomData.gameOrPoint = 0;
                        }
                        else
                            roomData.gameOrPoint = int.Parse(jsonData["userObject"][i]["gameOrpoint"].ToString());

                        if (jsonData["userObject"][i]["firstDropPoint"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room firstDropPoint is null");
                            roomData.firstDrop = "0";
                        }
                        else
                            roomData.firstDrop = jsonData["userObject"][i]["firstDropPoint"].ToString();

                        if (jsonData["userObject"][i]["middleDropPoint"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room middleDropPoint is null");
                            roomData.middleDrop = "0";
                        }
                        else
                            roomData.middleDrop = jsonData["userObject"][i]["middleDropPoint"].ToString();

                        string[] playersArray, valuesArray;
                        // A null gameType, or an unrecognised one, leaves roomData.gameType at its
                        // earlier value, so the switch below and the headers use that value.
                        if (jsonData["userObject"][i]["gameType"] == null)
                        {
                            roomData.isDropAvailable = false;
                        }
                        else
                        {
                            string gameType = jsonData["userObject"][i]["gameType"].ToString();
                            if (gameType == "Bestof")
                            {
                                roomData.gameType = GameType.BEST_OF;
                            }
                            else if (gameType == "Pool")
                            {
                                roomData.gameType = GameType.POOL;
                            }
                            else if (gameType == "Point")
                            {
                                roomData.gameType = GameType.POINT;
                            }
                            else
                            {
                                Debug.LogError("Game type not found = " + jsonData["userObject"][i]["gameType"] + "  inplay with friends manager");
                            }
                        }

                        playersArray = new string[jsonData["userObject"][i]["players"].Count];
                        for (int j = 0; j < playersArray.Length; j++)
                        {
                            playersArray[j] = jsonData["userObject"][i]["players"][j].ToString();
                        }

                        valuesArray = new string[jsonData["userObject"][i]["values"].Count];
                        for (int j = 0; j < valuesArray.Length; j++)
                        {
                            valuesArray[j] = jsonData["userObject"][i]["values"][j].ToString();
                        }

                        //set the required amount for roommember join request


                        switch (roomData.gameType)
                        {
                            case GameType.POINT:
                                // values times maxPointLimit, e.g. values "2" with maxPointLimit
                                // "80" gives "160"; HandleEvents compares this string against
                                // gamePoints[0].
                                roomData.requireAmountForEntry = (float.Parse(roomData.values) * float.Parse(roomData.maxPointLimit)) + "";
                                break;
                            case GameType.BEST_OF:
                                // Best-of and pool rooms need only the table value itself as the
                                // entry amount.
                                roomData.requireAmountForEntry = roomData.values;
                                break;
                            case GameType.POOL:
                                roomData.requireAmountForEntry = roomData.values;
                                break;
                            // An unhandled type leaves requireAmountForEntry as it was.
                            default:
                                Debug.LogError("Unhandled GameType found in room script.");
                                break;
                        }

                        // roomData is published to GlobalGameManager before the details screen
                        // reads it.
                        GlobalGameManager.instance.SetRoomData(roomData);
                        ShowScreen(PlayWithFriendsScreen.RoomDetails);
                    }
                }
            }
        }
        else
        {
            // Replies to any other request type are only logged.
            Debug.LogError("Something went wrong request code is different = " + requestCode);
        }
    }

    /// <summary>
    /// Expects a JSON array and reads only its first element.
    /// </summary>
    public void OnSocketResponseFound(string serverResponse)
    {
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(serverResponse);
        // success is parsed as a float and truncated, so "1" and "1.0" both count as success while
        // "0" shows the server's message and hides the overlay.
        if ((int)float.Parse(jsonData[0]["success"].ToString()) != 1)
        {
            InGameUiManager.instance.ShowMessage(jsonData[0]["message"].ToString(), null, "OK");
            ToggleLoadingScreen(false);
        }
        else
        {
            // Both roles adopt the server's tableId as roomCode before SetTableId is called with
            // it.
            roomCode = jsonData[0]["tableId"].ToString();

            SocketController.instance.SetTableId(roomCode, 1);
            if (!GlobalGameManager.IsRoomJoiner)
            {
                // A creator's room is ready, so the code screen is shown using the details copied
                // in Start.
                ToggleLoadingScreen(false);
                ShowScreen(PlayWithFriendsScreen.RoomCode);
            }
            else
            {
                // These three values are kept for the join request, and roomId is what
                // OnServerResponseFound matches entries against.
                roomData.values = jsonData[0]["value"].ToString();
                roomData.playersCount = jsonData[0]["players"].ToString();
                roomData.roomId = jsonData[0]["roomId"].ToString();
                // The body is a freshly constructed RoomData, so picking this room out of the
                // returned list happens in OnServerResponseFound by roomId.
                WebServices.instance.SendRequest(RequestType.GetRoomDetails, LitJson.JsonMapper.ToJson(new RoomData()), true, true, OnServerResponseFound);
            }
        }

    }

    /// <summary>
    /// Hides every screen, shows the chosen one and fills its texts through child paths; a missing
    /// child path makes Find return null and GetComponent throw NullReferenceException.
    /// </summary>
    private void ShowScreen(PlayWithFriendsScreen screenName)
    {
        for (int i = 0; i < screens.Length; i++)
        {
            screens[i].SetActive(false);
        }
        screens[(int)screenName].SetActive(true);
        switch (screenName)
        {
            case PlayWithFriendsScreen.RoomCode:
                //set private table code
                int index = (int)screenName;
                screens[index].transform.Find("RoomCode/Text").GetComponent<Text>().text = roomCode;
                string headerText = "";
                // Header examples: BEST_OF with gameOrPoint 3 gives "BEST OF 3", POOL with 101
                // gives "POOL-101".
                switch (roomData.gameType)
                {
                    case GameType.POINT:
                        headerText = "POINT";
                        break;
                    case GameType.BEST_OF:
                        headerText = "BEST OF " + roomData.gameOrPoint;
                        break;
                    case GameType.POOL:
                        headerText = "POOL-" + roomData.gameOrPoint;
                        break;
                    default:
                        headerText = "UNKNOWN";
                        Debug.LogError("UNKNOWN game type found  = " + roomData.gameType);
                        break;
                }
                screens[index].transform.Find("Heading").GetComponent<Text>().text = headerText + "";
                screens[index].transform.Find("Players").GetComponent<Text>().text = "Players : " + roomData.playersCount;
                // For example, valueType "Points" and values "5" show "Points : 5".
                screens[index].transform.Find("Entry").GetComponent<Text>().text = roomData.valueType + " : " + roomData.values;
                break;
            case PlayWithFriendsScreen.JoinRoom:
                //need to edit nothing
                break;
            case PlayWithFriendsScreen.RoomDetails:
                //set room details
                index = (int)screenName;
                headerText = "";
                switch (roomData.gameType)
                {
                    case GameType.POINT:
                        headerText = "POINT";
                        break;
                    case GameType.BEST_OF:
                        headerText = "BEST OF " + roomData.gameOrPoint;
                        break;
                    case GameType.POOL:
                        headerText = "POOL-" + roomData.gameOrPoint;
                        break;
                    default:
                        headerText = "UNKNOWN";
                        Debug.LogError("UNKNOWN game type found  = " + roomData.gameType);
                        break;
                }
                screens[index].transform.Find("Heading").GetComponent<Text>().text = headerText + "";
                screens[index].transform.Find("Players").GetComponent<Text>().text = "Players : " + roomData.playersCount;
                screens[index].transform.Find("Entry").GetComponent<Text>().text = roomData.valueType + " : " + roomData.values;
                break;
            default:
                Debug.LogError("unhandled screen name found = " + screenName);
                break;
        }
    }

    private void Start()
    {
        
        // A joiner starts on the code-entry screen with no request pending, so the overlay is
        // hidden.
        if (GlobalGameManager.IsRoomJoiner)
        {          
            ShowScreen(PlayWithFriendsScreen.JoinRoom);
            ToggleLoadingScreen(false);
        }
        else
        {
            // A creator takes the room setup already chosen elsewhere and asks the socket for a
            // new room with an empty code.
            roomData = GlobalGameManager.instance.GetRoomDetails();
            ToggleLoadingScreen(true);
            SocketController.instance.RequestForRoom(GlobalGameManager.IsRoomJoiner, "");
        }
    }

    private void ToggleLoadingScreen(bool isShow)
    {
        loadingScreen.SetActive(isShow);
    }
}
