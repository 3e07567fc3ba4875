/*
 * Loads the room list from the server and fills a scrolling container with one room card per room
 * group. Start shows the loading screen and sends a GetRoomDetails request. OnServerResponseFound
 * parses the JSON reply into RoomData and keeps only rooms matching the game type and practice
 * flag held by GlobalGameManager. It then merges each group of rooms with equal gameOrPoint into
 * its first room, which carries the entry values split by player count. SpawnRoomPrefabs
 * instantiates roomPrefab for each merged room, or a single offline card in fun mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class RoomHandler : MonoBehaviour
{
    public Slider value_slider;
    public Text value_max_v;
    public Slider value_min_v;
    public Scrollbar scrollBar;
    /// <summary>
    /// Member order matters: each member's value is the index into roomIconSprites that GetRoomIcon
    /// uses, so Points is 0 and Pool201 is 4.
    /// </summary>
    private enum RoomType
    {
        Points, BestOf2, BestOf3, Pool101, Pool201,
    }

    /// <summary>
    /// Set in Awake; if several RoomHandlers exist, the one that woke last is the one reached here,
    /// and OnChangePlayerCount_2_6 also goes through it to change the button sprite.
    /// </summary>
    public static RoomHandler instance;
    private void Awake()
    {
        instance = this;

    }

    /// <summary>
    /// Final list handed to SpawnRoomPrefabs: one representative RoomData per gameOrPoint group,
    /// ordered by sortingOrder. It is serialized, so it shows in the Inspector.
    /// </summary>
    [SerializeField] private List<RoomData> downloadedRoomDetails = new List<RoomData>();
    /// <summary>
    /// Every parsed room that passed the game type and practice filter, before grouping; it is
    /// rebuilt on each response.
    /// </summary>
    private List<RoomData> temp_downloadedRoomDetails = new List<RoomData>();

    public GameObject roomPrefab;
    /// <summary>
    /// Sprites put on playerselect_btn to show whether 2 or 6 players are selected.
    /// </summary>
    public Sprite on_2players_sprite, on_6players_sprite;
    public Transform container;
    public Image  playerselect_btn;
    public Text heading;
    public Button slider_plus_btn, PlayButton, slider_minus_btn;
    public Text curunt_val, curunt_entry, max_val;
    private int currentMode = (int)RoomType.BestOf3;
    private bool isLoadRoomDataAgain;
    /// <summary>
    /// Starts at 2 players and is flipped by OnChangePlayerCount_2_6.
    /// </summary>
    public bool is2player = true;
    private const int DEFAULT_CHILD = 1;

    /// <summary>
    /// Called through Invoke 0.2 s after the cards are spawned, to move the scrollbar back to 0.
    /// </summary>
    void ChangeSliderValue()
    {
        scrollBar.value = 0;
    }
    /// <summary>
    /// Destroys child objects
    /// </summary>
    void DestroyChildObjects()
    {
        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int i = 0; i < container.childCount; i++)
        {
            Destroy(container.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Gets the icon sprite of the room
    /// </summary>
    public Sprite[] roomIconSprites;
    /// <summary>
    /// Maps a room title to a sprite through the RoomType index; the titles are the ones
    /// OnServerResponseFound writes. For example, "101" gives roomIconSprites[3]. Any other title,
    /// including an empty one, falls back to the BestOf2 sprite, so the array needs at least the
    /// five RoomType entries.
    /// </summary>
    public Sprite GetRoomIcon(string roomName)
    {
        if (roomName == "POINTS")
            return roomIconSprites[(int)RoomType.Points];

        if (roomName == "Bo2")
            return roomIconSprites[(int)RoomType.BestOf2];

        if (roomName == "Bo3")
            return roomIconSprites[(int)RoomType.BestOf3];

        if (roomName == "101")
            return roomIconSprites[(int)RoomType.Pool101];

        if (roomName == "201")
            return roomIconSprites[(int)RoomType.Pool201];

        return roomIconSprites[(int)RoomType.BestOf2];


    }

    public void OnClickClose()
    {
        // The shared button lock drops taps while another screen change is under way; the lock is
        // taken before the room selection screen is hidden.
        if (MainMenuController.instance.IsButtonLock())
            return;
        MainMenuController.instance.ToggleButtonLock(true);


        MainMenuController.instance.ToggleScreen(ScreenType.ROOM_SELECTION, false, true);
    }




    /// <summary>
    /// Callback that Start passes to WebServices.SendRequest. It always removes the loading screen
    /// first. An error with text ends here: the message is shown, the main menu comes back, and the
    /// old room cards are left as they were.
    /// </summary>
    public void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        Debug.Log("Enter in OnServerResponseFound ");
        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
        if (isShowErrorMessage && errorMessage.Length > 0)
        {
            MainMenuController.instance.ShowMessage(errorMessage, null);
            MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true, true);
            return;
        }

        // Both lists are cleared before parsing, so each response replaces the rooms instead of
        // adding to them. If the request code is not GetRoomDetails, the lists stay empty and
        // SpawnRoomPrefabs reports that no rooms were found (outside fun mode).
        downloadedRoomDetails.Clear();
        temp_downloadedRoomDetails.Clear();
        if (requestCode == RequestType.GetRoomDetails)
        {
            // A reply of zero or one character counts as no data and likewise ends in empty lists.
            if (serverResponse.Length > 1)
            {
                JsonData jsonObject = JsonMapper.ToObject(serverResponse);
                // The server signals success with the message "Success"; any other message is
                // shown to the player and no rooms are parsed.
                if(jsonObject["message"].ToString() != "Success")
                {
                    MainMenuController.instance.ShowMessage(jsonObject["message"].ToString(),null);
                }
                else
                {
                    for (int i = 0; i < jsonObject["result"].Count; i++)
                    {
                        // Each result entry becomes one RoomData. Missing fields are logged and
                        // get defaults instead of throwing: commission and drop points become "0",
                        // the value type "Points", title and subtitle empty, and gameOrPoint 0.
                        // Drop is allowed only when RUMMYROOM_CANDROP exists and its text contains
                        // "1".
                        RoomData data = new RoomData
                        {
                            roomId = jsonObject["result"][i]["RUMMYROOM_ID"].ToString(),
                            gameMode = GameMode.ONLINE,
                            sortingOrder = 0
                        };

                        //Commission
                        if (jsonObject["result"][i]["RUMMYROOM_ADMINCOMM"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room adminCommission is null");
                            data.commission = "0";
                        }
                        else
                            data.commission = jsonObject["result"][i]["RUMMYROOM_ADMINCOMM"].ToString();

                        //valueType

                        if (jsonObject["result"][i]["RUMMYROOM_POINTVALUE"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room value is null");
                            data.valueType = "Points";
                        }
                        else
                            data.valueType = jsonObject["result"][i]["RUMMYROOM_POINTVALUE"].ToString();



                        //title
                        if (jsonObject["result"][i]["RUMMYROOM_TITLE"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room title is null");
                            data.title = "";
                        }

                        else
                            data.title = jsonObject["result"][i]["RUMMYROOM_TITLE"].ToString();
                    if (jsonObject["result"][i]["RUMMYROOM_TITLE"] == null)
                    {
                        Debug.LogError("Null Reference Exception found ... room subtitle is null ");
                        data.subtitle = "";
                    }
                        else
                            data.subtitle = jsonObject["result"][i]["RUMMYROOM_TITLE"].ToString();
                    

                        //candrop
                        if (jsonObject["result"][i]["RUMMYROOM_CANDROP"] != null && jsonObject["result"][i]["RUMMYROOM_CANDROP"].ToString().Contains("1"))//false is default here
                            data.isDropAvailable = true;
                        else
                            data.isDropAvailable = false;


                        //point limit
                        data.maxPointLimit = "" + GameConstants.MAX_CARDS_POINT;

                        //point or games
                        if (jsonObject["result"][i]["RUMMYROOM_SUBTYPE"] == null)
                        {
                            Debug.LogError("Null Reference Exception found ... room gameOrPoint is null");
                            // gameOrPoint is later the grouping key, so every room without a
                            // subtype falls into group 0. A subtype that is present but not
                            // numeric makes Convert.ToInt32 throw, which ends the parse.
                            data.gameOrPoint = 0;
                        }
                           
                        else
                            data.gameOrPoint = Convert.ToInt32(jsonObject["result"][i]["RUMMYROOM_SUBTYPE"].ToString());
                        Debug.Log("game or point value = " + data.gameOrPoint);


                    //first drop
                    if (jsonObject["result"][i]["RUMMYROOM_FIRSTDROPPOINT"]==null)
                    {
                        Debug.LogError("Null Reference Exception found ... room firstDropPoint is null");
                        data.firstDrop = "0";
                    }
                        else
                            data.firstDrop = jsonObject["result"][i]["RUMMYROOM_FIRSTDROPPOINT"].ToString();


                        //second drop
                        if (jsonObject["result"][i]["RUMMYROOM_MIDDLEDROPPOINT"]==null)
                        {
                            Debug.LogError("Null Reference Exception found ... room middleDropPoint is null");
                            data.middleDrop = "0";
                        }
                            
                        else
                            data.middleDrop = jsonObject["result"][i]["RUMMYROOM_MIDDLEDROPPOINT"].ToString();

                        //gametype
                        data.gameType = GameType.POINT;
                        data.sortingOrder = 0;
                        // A missing room type keeps the defaults set just above, GameType.POINT
                        // and sorting order 0, and turns drop off; entry_or_value stays unset.
                        if (jsonObject["result"][i]["RUMMYROOM_TYPE"] == null)
                        {
                        data.isDropAvailable = false;
                    }

                        else
                        {
                            string roomType = jsonObject["result"][i]["RUMMYROOM_TYPE"].ToString();

                            // Room type codes: "3" is best-of, "2" is pool and "1" is points. Any
                            // other code is logged, keeps the POINT default and gets no entry
                            // value.
                            if (roomType == "3")
                            {
                                data.gameType = GameType.BEST_OF;
                                data.entry_or_value = jsonObject["result"][i]["RUMMYROOM_ENTRYAMT"].ToString();
                                // Best-of and pool rooms sort by their numeric subtype, so 2 comes
                                // before 3 and 101 before 201. Points rooms keep order 0 and sort
                                // first.
                                data.sortingOrder = data.gameOrPoint;
                                // Subtype "2" gets the title Bo2 and every other subtype gets Bo3;
                                // these titles are the keys GetRoomIcon matches.
                                if (jsonObject["result"][i]["RUMMYROOM_SUBTYPE"].ToString() == "2")
                                {
                                    data.title = "Bo2";
                                }

                                else
                                {
                                    data.title = "Bo3";
                                }

                            }
                            else if (roomType == "2")
                            {
                                data.gameType = GameType.POOL;
                                data.entry_or_value = jsonObject["result"][i]["RUMMYROOM_ENTRYAMT"].ToString();
                                data.sortingOrder = data.gameOrPoint;
                                // Subtype "101" gets the title 101 and any other subtype gets 201.
                                if (jsonObject["result"][i]["RUMMYROOM_SUBTYPE"].ToString() == "101")
                                {
                                    data.title = "101";
                                }

                                else
                                {
                                    data.title = "201";
                                }

                            }
                            else if (roomType == "1")
                            {
                                // Points rooms use the point value rather than the entry amount as
                                // entry_or_value, and both subtype branches give the title POINTS.
                                data.gameType = GameType.POINT;
                                data.sortingOrder = 0;
                                data.entry_or_value = jsonObject["result"][i]["RUMMYROOM_POINTVALUE"].ToString();
                                if (jsonObject["result"][i]["RUMMYROOM_SUBTYPE"].ToString() == "0")
                                {
                                    data.title = "POINTS";
                                }

                                else
                                {
                                    data.title = "POINTS";
                                }

                            }
                            else
                                Debug.LogError("Game type not found = " + roomType);

                        }




                        //playerscount
                        data.playersCount = jsonObject["result"][i]["RUMMYROOM_PLAYER"].ToString();
                        // The practice flag is read as an int; the filter below compares it with 1
                        // for practice play and 0 otherwise.
                        data.isPractiseGame = (int)jsonObject["result"][i]["RUMMYROOM_ISPRACTICE"];

                     // Only rooms of the game type and the practice or cash choice made in GlobalGameManager are kept.
                     if (GlobalGameManager.instance.gameType == data.gameType && data.isPractiseGame == (GlobalGameManager.instance.isPractice ? 1 : 0))
                        {

                            temp_downloadedRoomDetails.Add(data);



                        }


                    }
                }
            }
        }
        else
            Debug.LogError("Something went wrong request code is different = " + requestCode);

        // Rooms that share gameOrPoint are merged into one card. Example: a group whose rooms have
        // playersCount "2", "6", "2" and entry values "10", "50", "20" gives totalPlayers2 =
        // ["10","20"] and totalPlayers6 = ["50"]. Any count other than "2" goes to the 6-player
        // lists.
        foreach (var roomGroup in temp_downloadedRoomDetails.GroupBy(room => room.gameOrPoint).ToList())
        {
            var rooms = roomGroup.ToList();
            string[] entryValues = new string[roomGroup.ToList().Count];
            string[] playerCounts = new string[roomGroup.ToList().Count];
            var total2ply = new List<string>();
            var total6ply = new List<string>();
            var rValue6ply = new List<string>();
            var roomIds2 = new List<string>();
            var rValue2ply = new List<string>();
            var roomIds6 = new List<string>();
            for (int i = 0; i < rooms.Count; i++)
            {
                if (rooms[i].playersCount == "2")
                {
                    total2ply.Add(rooms[i].entry_or_value);
                    roomIds2.Add(rooms[i].roomId);
                    rValue2ply.Add(rooms[i].entry_or_value);

                }

                else
                {
                    total6ply.Add(rooms[i].entry_or_value);
                    roomIds6.Add(rooms[i].roomId);
                    rValue6ply.Add(rooms[i].entry_or_value);



                }

                entryValues[i] = rooms[i].entry_or_value;
                playerCounts[i] = rooms[i].playersCount;
            }


            // Every group stores the lists in the plain fields, which Room reads; 101 also in the
            // pool_101 fields.
            {
                // Only rooms[0] of each group gets the lists and is kept; the group's other
                // RoomData objects are dropped.
                rooms[0].totalPlayers2 = total2ply;
                rooms[0].totalPlayers6 = total6ply;
                rooms[0].totalRoomValues2 = rValue2ply;
                rooms[0].totalRoomValues6 = rValue6ply;

            }

            if (rooms[0].gameOrPoint == 101)
            {
                // The same list instances are assigned here, not copies, so the plain fields and
                // the pool_101 fields share them.
                rooms[0].totalPlayers2_pool_101 = total2ply;
                rooms[0].totalPlayers6_pool_101 = total6ply;
                rooms[0].totalRoomValues2_pool_101 = rValue2ply;
                rooms[0].totalRoomValues6_pool_101 = rValue6ply;

            }

            downloadedRoomDetails.Add(rooms[0]);

        }

        // OrderBy is stable, so groups with equal sortingOrder keep the GroupBy order, which is
        // the order in which they first appear in the response.
        downloadedRoomDetails = downloadedRoomDetails.OrderBy(s => s.sortingOrder).ToList();
        SpawnRoomPrefabs();

        Invoke("ChangeSliderValue", 0.2f);
    }
    /// <summary>
    /// Spawns all the room prefabs
    /// </summary>
    void SpawnRoomPrefabs()
    {
        // Cards from an earlier response are cleared first. In fun mode a single offline card is
        // built with null data, and the server list is ignored.
        DestroyChildObjects();
        if (GlobalGameManager.instance.GetGameMode() == GameMode.FUN_MODE)
        {
            var currentRoom = Instantiate(roomPrefab, container).GetComponent<Room>();
            currentRoom.isOffline = true;
            currentRoom.Init(null);
        }
        else
        {
            // An empty list outside fun mode shows a message and leaves the container empty.
            if (downloadedRoomDetails.Count <= 0)
            {
                MainMenuController.instance.ShowMessage("Room details not found", null);
                return;
            }

            for (int i = 0; i < downloadedRoomDetails.Count; i++)
                Instantiate(roomPrefab, container).GetComponent<Room>().Init(downloadedRoomDetails[i]);
        }
    }

    /// <summary>
    /// Plays the click sound, then flips between 2 and 6 players and swaps the button sprite to
    /// match.
    /// </summary>
    public void OnChangePlayerCount_2_6(bool isIncrement)
    {
        SoundManager.instance.PlayClickSound();
        if (is2player)
        {
            {
                is2player = false;
                instance.playerselect_btn.sprite = on_6players_sprite;
            }
        }
        else
        {
            is2player = true;
            instance.playerselect_btn.sprite = on_2players_sprite;
        }
        
        
    }
    /// <summary>
    /// Runs after Awake has set the instance. It shows the loading screen, which
    /// OnServerResponseFound removes, clears the container, and requests room details with an empty
    /// JSON body.
    /// </summary>
    private void Start()
    {
        // The heading shows the name of the game mode enum value.
        heading.text = "" + GlobalGameManager.instance.GetGameMode();

        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true, true);

        DestroyChildObjects();
        WebServices.instance.SendRequest(RequestType.GetRoomDetails, "{}", true, true, OnServerResponseFound);
    }
}
