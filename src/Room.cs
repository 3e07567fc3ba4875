/*
 * Drives one room card in the lobby. It fills a RoomData either from fixed practice settings or
 * from a server-sent room. It then lets the player switch between 2 and 6 players and step through
 * that count's stake list, keeping roomData's count, stake and entry cost in line with the shared
 * RoomHandler slider, labels and buttons. Init must run before the step and toggle handlers,
 * because it sets the stake lists, playerCount and index_vals that they index into. The selection
 * lives in is2player, currunt_index, valuesIndex and index_vals, and OnClickOnPlay hands the
 * finished roomData to MainMenuController.StartGame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Room : MonoBehaviour
{
    /// <summary>
    /// Chooses which stake list the slider handlers step through: true uses roomValues2 and false
    /// uses roomValues6. OnChangePlayerCount_2_6 flips it, and Init sets it back to true for server
    /// rooms.
    /// </summary>
    public bool is2player = true;
    /// <summary>
    /// When true, Init and Start build a practice RoomData, and the player button cycles
    /// playerCount through OnChangePlayerCount instead of switching stake lists.
    /// </summary>
    public bool isOffline;

    /// <summary>
    /// Labels and icon on this card itself; the slider, stake labels and plus, minus and play
    /// buttons belong to the shared RoomHandler.
    /// </summary>
    public Text title;
    public Text subtitle;

    public Text gameType;
    public Text playerCountText;

    public Text valueText;
    public Text roomId;

    public Image roomIcon;

    /// <summary>
    /// The current room settings; Init and Start replace the whole object, and the handlers change
    /// its fields in place until play.
    /// </summary>
    [SerializeField]
    private RoomData roomData;

    /// <summary>
    /// Index into playerCount, used by OnChangePlayerCount and read by Init and Start; it wraps at
    /// both ends, so with two entries it alternates between 0 and 1.
    /// </summary>
    private int playerIndex;
    /// <summary>
    /// Index of the chosen stake; the step handlers copy currunt_index into it, the toggle resets
    /// it to 0, and Init reads it when picking the starting stake.
    /// </summary>
    private int valuesIndex;

    /// <summary>
    /// Stake strings for 2 and 6 players, referenced from the room's totalPlayers2 and
    /// totalPlayers6; POINT rooms pass them to float.Parse, which throws on non-numeric text.
    /// </summary>
    private List<string> roomValues2;
    private List<string> roomValues6;
    private string[] playerCount;

    /// <summary>
    /// Position of the stake shown on the slider; it indexes both the active stake list and
    /// index_vals, which have equal length for lists of two or more stakes.
    /// </summary>
    public int currunt_index = 0;
    /// <summary>
    /// Slider value for each stake index, from 0 to 1. Init builds it for the 2-player list, and
    /// the toggle rebuilds it for whichever list becomes active.
    /// </summary>
    private List<float> index_vals;

    /// <summary>
    /// Returns the live RoomData object, so callers see later changes made by the handlers.
    /// </summary>
    public RoomData GetRoomData()
    {
        return roomData;
    }

    /// <summary>
    /// Wires the shared RoomHandler buttons to this card and fills roomData, either with built-in
    /// practice settings or with the server-sent room. Each call replaces the buttons' listeners, so
    /// they act on the card set up last.
    /// </summary>
    public void Init(RoomData room)
    {
        RoomHandler r_handler = RoomHandler.instance;

        // Removing the listeners before adding keeps one handler per button; without it, each Init
        // would add another, and one click would run the handlers of every card set up so far.
        r_handler.playerselect_btn.GetComponent<Button>().onClick.RemoveAllListeners();
        r_handler.playerselect_btn.GetComponent<Button>().onClick.AddListener(delegate {
            if (isOffline) OnChangePlayerCount(true); else OnChangePlayerCount_2_6(true);
        });

        r_handler.slider_minus_btn.GetComponent<Button>().onClick.RemoveAllListeners();
        r_handler.slider_minus_btn.GetComponent<Button>().onClick.AddListener(delegate {
            slider_minus_btn_click();
        });

        r_handler.slider_plus_btn.GetComponent<Button>().onClick.RemoveAllListeners();
        r_handler.slider_plus_btn.GetComponent<Button>().onClick.AddListener(delegate {
            slider_plus_btn_click();
        });

        r_handler.PlayButton.GetComponent<Button>().onClick.RemoveAllListeners();
        r_handler.PlayButton.GetComponent<Button>().onClick.AddListener(delegate {
            OnClickOnPlay();
        });

        // In offline mode the room argument is ignored and the stake lists stay empty, so only
        // player-count changes apply afterwards.
        if (isOffline)
        {
            // Both fields share one empty list instance.
            roomValues2 = roomValues6 = new List<string>();
            roomData = new RoomData
            {
                roomId = "1",
                title = "PRACTICE MODE",
                gameMode = GameMode.OFFLINE,
                gameType = GameType.POINT,
                gameOrPoint = 101,
                isDropAvailable = false,

            };

            playerCount = new string[] { "2", "6" };
            // Uses the current playerIndex, so a card set up again after cycling keeps the count
            // it was on.
            roomData.playersCount = playerCount[playerIndex];
            playerCountText.text = roomData.playersCount;

            // The point limit is the MAX_CARDS_POINT constant written as text, since RoomData
            // stores it as a string.
            roomData.maxPointLimit = $"{GameConstants.MAX_CARDS_POINT}";

            // The initializer above leaves both drop fields null, so these checks set each of them
            // to "0".
            if (string.IsNullOrEmpty(roomData.firstDrop))
            {
                roomData.firstDrop = "0";
            }

            if (string.IsNullOrEmpty(roomData.middleDrop))
            {
                roomData.middleDrop = "0";
            }
            // Hides the card's Values child, since an offline card has no stakes to pick.
            transform.Find("Values").gameObject.SetActive(false);
        }
        else
        {
            

            // Missing drop values default to "0" on the passed room itself, which becomes roomData
            // below.
            if (string.IsNullOrEmpty(room.firstDrop))
            {
                room.firstDrop = "0";
            }

            if (string.IsNullOrEmpty(room.middleDrop))
            {
                room.middleDrop = "0";
            }
             // The lists are referenced from the room, not copied, so later edits to either one
             // show in both.
             roomValues2 = room.totalPlayers2;
             roomValues6 = room.totalPlayers6;
             Debug.LogError("player 2 values = "+ roomValues2.Count);
            Debug.LogError("player 6 values = " + roomValues6.Count);

            playerCount = new string[] { "2", "6" };
            // From here roomData is the caller's object, so the changes made later to values,
            // playersCount and requireAmountForEntry are visible through the passed room too.
            roomData = room;
            title.text = room.title;
            gameType.text = room.valueType;
            subtitle.text = room.subtitle;

            roomData.playersCount = playerCount[playerIndex];
            playerCountText.text = roomData.playersCount;

            // Starts on the stake at valuesIndex, which is 0 on a fresh card and otherwise the
            // stake last stepped to.
            roomData.values = roomValues2[valuesIndex];
            valueText.text = roomData.values;
            
            // The raw stake is only a default; the switch below sets the entry cost by game type.
            roomData.requireAmountForEntry = roomValues2[valuesIndex];

            if (roomIcon != null)
            {
                // FindObjectOfType scans the scene for a RoomHandler, which maps the room title to
                // an icon; if none is found, the icon is left as it was.
                if (FindObjectOfType<RoomHandler>() != null)
                {
                    roomIcon.sprite = FindObjectOfType<RoomHandler>().GetRoomIcon(room.title);
                }
            }
            // Entry cost: POINT multiplies the per-point stake by maxPointLimit, so values "0.5"
            // with maxPointLimit "80" gives "40". BEST_OF and POOL charge the stake itself, and
            // any other type keeps the raw stake and logs an error.
            switch (roomData.gameType)
            {
                case GameType.POINT:
                    roomData.requireAmountForEntry = $"{float.Parse(roomData.values) * float.Parse(roomData.maxPointLimit)}";
                    break;
                case GameType.BEST_OF:
                    roomData.requireAmountForEntry = roomData.values;
                    break;
                case GameType.POOL:
                    roomData.requireAmountForEntry = roomData.values;
                    break;
                default:
                    Debug.LogError("Unhandled GameType found in room script.");
                    break;
            }
            // Server rooms always start on the 2-player list with its matching button sprite,
            // whatever the card showed before.
            is2player = true;
            RoomHandler.instance.playerselect_btn.sprite = RoomHandler.instance.on_2players_sprite;

            // Maps each stake index to a slider value. The first entry is always 0 and the last is
            // always 1. With 2 stakes, as with 1, the list is 0, 1.
            int max = roomValues2.Count;
            index_vals = new List<float>();
             index_vals.Add(0);
            // The slider moves to the start and minus is disabled, since nothing lies below the
            // first stop.
            RoomHandler.instance.value_slider.value = 0;
            RoomHandler.instance.slider_minus_btn.interactable = false;
            if (max == 2)
            {
                index_vals.Add(1);
            }
            else if (max == 1)
            {
                index_vals.Add(1);
            }
            else
            {
                // For more than two stakes, max becomes the number of inner stakes, spread evenly:
                // with 5 stakes, max is 3 and def_val is 1 / 4, giving 0, 0.25, 0.5, 0.75, 1.
                max -= 2;
                Debug.Log("Count value  = "+ max);
                float def_val = 1f / (max + 1);
                Debug.Log("def value  = "+def_val);
                float next_val = 0;
                for (int i = 0; i < max; i++)
                {
                    next_val += def_val;
                    index_vals.Add(next_val);
                }
                index_vals.Add(1);

            }

            // The preview reads currunt_index as earlier stepping left it; on a fresh card it is
            // 0.
            RoomHandler.instance.curunt_val.text = roomValues2[currunt_index];
            // The preview branches on GlobalGameManager's game type, not roomData.gameType. For
            // POINT it shows the stake times MAX_CARDS_POINT, so a stake of "2" shows twice that
            // constant.
            if (GlobalGameManager.instance.gameType == GameType.POINT)
            {
                RoomHandler.instance.curunt_entry.text = ((float.Parse(roomValues2[currunt_index]) * GameConstants.MAX_CARDS_POINT)).ToString();
            }
            else
            {
                RoomHandler.instance.curunt_entry.text = roomValues2[currunt_index];
            }
            RoomHandler.instance.value_slider.value = index_vals[currunt_index];
            // The max_val label shows the last entry of the 2-player list.
            RoomHandler.instance.max_val.text = roomValues2[roomValues2.Count - 1];


            // Destroy on the Text removes only that component, not its GameObject, and Unity
            // defers the removal to the end of the frame.
            if (roomId != null)
            {
                Destroy(roomId);
            }
        }
    }

    /// <summary>
    /// Cycles playerIndex through playerCount in either direction with wrap-around, then writes the
    /// count into roomData and its label. With {"2","6"} and index 1, an increment wraps to 0 and
    /// shows "2". It leaves stakes, slider and is2player untouched.
    /// </summary>
    public void OnChangePlayerCount(bool isIncrement)
    {
        SoundManager.instance.PlayClickSound();

        if (!isIncrement)
        {
            playerIndex--;

            if (playerIndex < 0)
            {
                playerIndex = playerCount.Length - 1;
            }
        }
        else
        {
            playerIndex++;

            if (playerIndex >= playerCount.Length)
            {
                playerIndex = 0;
            }
        }

        roomData.playersCount = playerCount[playerIndex];
        playerCountText.text = roomData.playersCount;
    }

    /// <summary>
    /// Moves one stake up in the list chosen by is2player, then updates the preview labels, the
    /// slider and roomData's count, stake and entry cost. On the top stake it only enables minus
    /// and changes nothing else.
    /// </summary>
    public void slider_plus_btn_click()
    {
        if (is2player)
        {
            // Minus is enabled before the bounds check, so it turns on even when no step happens.
            RoomHandler.instance.slider_minus_btn.interactable = true;
            // Steps only while a higher stake is left in the list.
            if (roomValues2.Count > currunt_index + 1)
            {
                currunt_index++;

                // Reaching the last index disables plus; with 4 stakes, moving from index 2 to 3
                // makes 3 + 1 equal 4.
                if (currunt_index + 1 == roomValues2.Count)
                {
                    RoomHandler.instance.slider_plus_btn.interactable = false;
                    RoomHandler.instance.slider_minus_btn.interactable = true;
                }
                RoomHandler.instance.curunt_val.text = roomValues2[currunt_index];

                if (GlobalGameManager.instance.gameType == GameType.POINT)
                {
                    RoomHandler.instance.curunt_entry.text = ((float.Parse(roomValues2[currunt_index]) * GameConstants.MAX_CARDS_POINT)).ToString();
                }
                else
                {
                    RoomHandler.instance.curunt_entry.text = roomValues2[currunt_index];
                }
                // The slider takes the index_vals entry for the new index, such as 0.5 for index 2
                // of 5 stakes.
                RoomHandler.instance.value_slider.value = index_vals[currunt_index];
                Debug.Log("slider value = " + RoomHandler.instance.value_slider.value + " index_vals[currunt_index] " + index_vals[currunt_index]);

                // Keeping valuesIndex equal to currunt_index makes a later Init start from this
                // stake.
                valuesIndex = currunt_index;

                // The count is written as "2" to match the list being stepped, independent of
                // playerIndex.
                roomData.playersCount = "2";
                roomData.values = roomValues2[valuesIndex];
                roomData.requireAmountForEntry = roomValues2[valuesIndex];
                // Same entry-cost rules as in Init.
                switch (roomData.gameType)
                {
                    case GameType.POINT:
                        roomData.requireAmountForEntry = $"{float.Parse(roomData.values) * float.Parse(roomData.maxPointLimit)}";
                        break;
                    case GameType.BEST_OF:

                        roomData.requireAmountForEntry = roomData.values;
                        break;
                    case GameType.POOL:
                        roomData.requireAmountForEntry = roomData.values;
                        break;
                    default:
                        Debug.LogError("Unhandled GameType found in room script.");
                        break;
                }
            }
            
        }
        else
        {
            // The same steps on the 6-player list, writing "6" as the count.
            RoomHandler.instance.slider_minus_btn.interactable = true;
            if (roomValues6.Count > currunt_index + 1)
            {
                currunt_index++;

                if (currunt_index + 1 == roomValues6.Count)
                {
                    RoomHandler.instance.slider_plus_btn.interactable = false;
                    RoomHandler.instance.slider_minus_btn.interactable = true;
                }

                if (GlobalGameManager.instance.gameType == GameType.POINT)
                {
                    RoomHandler.instance.curunt_entry.text = ((float.Parse(roomValues6[currunt_index]) * GameConstants.MAX_CARDS_POINT)).ToString();
                }
                else
                {
                    RoomHandler.instance.curunt_entry.text = roomValues6[currunt_index];
                }
                RoomHandler.instance.curunt_val.text = roomValues6[currunt_index];

                RoomHandler.instance.value_slider.value = index_vals[currunt_index];
                Debug.Log("slider value = " + RoomHandler.instance.value_slider.value + " index_vals[currunt_index] " + index_vals[currunt_index]);

                valuesIndex = currunt_index;

                roomData.playersCount = "6";
                roomData.values = roomValues6[valuesIndex];
                roomData.requireAmountForEntry = roomValues6[valuesIndex];
                switch (roomData.gameType)
                {
                    case GameType.POINT:
                        roomData.requireAmountForEntry = $"{float.Parse(roomData.values) * float.Parse(roomData.maxPointLimit)}";
                        break;
                    case GameType.BEST_OF:

                        roomData.requireAmountForEntry = roomData.values;
                        break;
                    case GameType.POOL:
                        roomData.requireAmountForEntry = roomData.values;
                        break;
                    default:
                        Debug.LogError("Unhandled GameType found in room script.");
                        break;
                }
                
            }
           
        }
    }
    /// <summary>
    /// Mirror of slider_plus_btn_click: moves one stake down in the active list and rewrites the
    /// labels, slider and roomData. At index 0 it does nothing at all.
    /// </summary>
    public void slider_minus_btn_click()
    {
        if (is2player)
        {
            if (currunt_index > 0)
            {
                currunt_index--;

                // Minus is turned off on the first stake; a higher stake is now left, so plus is on.
                if (currunt_index == 0)
                {
                    RoomHandler.instance.slider_minus_btn.interactable = false;
                }
                RoomHandler.instance.slider_plus_btn.interactable = true;
                RoomHandler.instance.curunt_val.text = roomValues2[currunt_index];
                if (GlobalGameManager.instance.gameType == GameType.POINT)
                {
                    RoomHandler.instance.curunt_entry.text = ((float.Parse(roomValues2[currunt_index]) * GameConstants.MAX_CARDS_POINT)).ToString();
                }
                else
                {
                    RoomHandler.instance.curunt_entry.text = roomValues2[currunt_index];
                }
                RoomHandler.instance.value_slider.value = index_vals[currunt_index];
                Debug.Log("slider value = " + RoomHandler.instance.value_slider.value + " index_vals[currunt_index] " + index_vals[currunt_index]);
                valuesIndex = currunt_index;

                // The count is written as "2" because this branch reads the 2-player list.
                roomData.playersCount = "2";
                roomData.values = roomValues2[valuesIndex];
                roomData.requireAmountForEntry = roomValues2[valuesIndex];
                switch (roomData.gameType)
                {
                    case GameType.POINT:
                        roomData.requireAmountForEntry = $"{float.Parse(roomData.values) * float.Parse(roomData.maxPointLimit)}";
                        break;
                    case GameType.BEST_OF:

                        roomData.requireAmountForEntry = roomData.values;
                        break;
                    case GameType.POOL:
                        roomData.requireAmountForEntry = roomData.values;
                        break;
                    default:
                        Debug.LogError("Unhandled GameType found in room script.");
                        break;
                }
            }
           
        }
        else
        {

            // The same steps on roomValues6, writing "6" as the count.
            if (currunt_index > 0)
            {
                currunt_index--;

                if (currunt_index == 0)
                {
                    RoomHandler.instance.slider_minus_btn.interactable = false;
                }
                RoomHandler.instance.slider_plus_btn.interactable = true;
                RoomHandler.instance.curunt_val.text = roomValues6[currunt_index];
                if (GlobalGameManager.instance.gameType == GameType.POINT)
                {
                    RoomHandler.instance.curunt_entry.text = ((float.Parse(roomValues6[currunt_index]) * GameConstants.MAX_CARDS_POINT)).ToString();
                }
                else
                {
                    RoomHandler.instance.curunt_entry.text = roomValues6[currunt_index];
                }
                RoomHandler.instance.value_slider.value = index_vals[currunt_index];
                Debug.Log("slider value = " + RoomHandler.instance.value_slider.value + " index_vals[currunt_index] " + index_vals[currunt_index]);
                valuesIndex = currunt_index;

                roomData.playersCount = "6";
                roomData.values = roomValues6[valuesIndex];
                roomData.requireAmountForEntry = roomValues6[valuesIndex];
                switch (roomData.gameType)
                {
                    case GameType.POINT:
                        roomData.requireAmountForEntry = $"{float.Parse(roomData.values) * float.Parse(roomData.maxPointLimit)}";
                        break;
                    case GameType.BEST_OF:

                        roomData.requireAmountForEntry = roomData.values;
                        break;
                    case GameType.POOL:
                        roomData.requireAmountForEntry = roomData.values;
                        break;
                    default:
                        Debug.LogError("Unhandled GameType found in room script.");
                        break;
                }
            }
            
        }
    }

    /// <summary>
    /// Flips is2player whatever isIncrement says, rebuilds index_vals for the newly active list,
    /// and returns the preview to that list's first stake through ShowFirstStake. It then writes
    /// the count, the first stake and its entry cost into roomData.
    /// </summary>
    public void OnChangePlayerCount_2_6(bool isIncrement)
    {
        SoundManager.instance.PlayClickSound();
        if (is2player == true)
        {
            is2player = false;
            RoomHandler.instance.playerselect_btn.sprite = RoomHandler.instance.on_6players_sprite;

            // Same spacing as Init: 0, evenly spaced inner stops, then 1. With 3 stakes, max
            // becomes 1 and def_val 0.5, giving 0, 0.5, 1.
            int max = roomValues6.Count;
            index_vals = new List<float>();
            // The slider jumps to 0 at once; ShowFirstStake then resets the index, buttons and
            // labels to match.
            RoomHandler.instance.value_slider.value = 0;
            index_vals.Add(0);
            if (max == 2)
            {
                index_vals.Add(1);
            }
            else if (max == 1)
            {
                index_vals.Add(1);
            }
            else
            {
                max -= 2;
                float def_val = 1f / (max + 1);
                Debug.Log("def value  = " + def_val);
                float next_val = 0;
                for (int i = 0; i < max; i++)
                {
                    next_val += def_val;
                    index_vals.Add(next_val);
                }
                index_vals.Add(1);

            }

            // The stake index starts at 0 in the new list, so the earlier selection is dropped.
            valuesIndex = 0;
            // ShowFirstStake reads values[0], so the new list needs at least one stake.
            ShowFirstStake(roomValues6);

            roomData.playersCount = "6";
            roomData.values = roomValues6[valuesIndex];
            roomData.requireAmountForEntry = roomValues6[valuesIndex];
            // Same entry-cost rules as in Init.
            switch (roomData.gameType)
            {
                case GameType.POINT:
                    roomData.requireAmountForEntry = $"{float.Parse(roomData.values) * float.Parse(roomData.maxPointLimit)}";
                    break;
                case GameType.BEST_OF:

                    roomData.requireAmountForEntry = roomData.values;
                    break;
                case GameType.POOL:
                    roomData.requireAmountForEntry = roomData.values;
                    break;
                default:
                    Debug.LogError("Unhandled GameType found in room script.");
                    break;
            }

        }
        else
        {
            // Back to the 2-player list, with the same rebuild as the 6-player branch.
            is2player = true;
            RoomHandler.instance.playerselect_btn.sprite = RoomHandler.instance.on_2players_sprite;

            int max = roomValues2.Count;
            index_vals = new List<float>();
            index_vals.Add(0);

            RoomHandler.instance.value_slider.value = 0;
            if (max == 2)
            {
                index_vals.Add(1);
            }
            else if (max == 1)
            {
                index_vals.Add(1);
            }
            else
            {
                max -= 2;
                float def_val = 1f / (max + 1);
                float next_val = 0;
                for (int i = 0; i < max; i++)
                {
                    next_val += def_val;
                    index_vals.Add(next_val);
                }
                index_vals.Add(1);

            }
           
            valuesIndex = 0;
            ShowFirstStake(roomValues2);

            roomData.playersCount = "2";
            roomData.values = roomValues2[valuesIndex];
            roomData.requireAmountForEntry = roomValues2[valuesIndex];
            switch (roomData.gameType)
            {
                case GameType.POINT:
                    roomData.requireAmountForEntry = $"{float.Parse(roomData.values) * float.Parse(roomData.maxPointLimit)}";
                    break;
                case GameType.BEST_OF:
                    roomData.requireAmountForEntry = roomData.values;
                    break;
                case GameType.POOL:
                    roomData.requireAmountForEntry = roomData.values;
                    break;
                default:
                    Debug.LogError("Unhandled GameType found in room script.");
                    break;
            }
        }
    }

    /// <summary>
    /// Puts the slider, its buttons and the preview back on the first stake of the list, as Init does.
    /// </summary>
    void ShowFirstStake(List<string> values)
    {
        currunt_index = 0;
        RoomHandler.instance.slider_minus_btn.interactable = false;
        // Plus stays enabled only when a second stake exists; with one stake, both buttons are
        // off.
        RoomHandler.instance.slider_plus_btn.interactable = values.Count > 1;
        RoomHandler.instance.curunt_val.text = values[0];
        // Same preview rule as elsewhere: the stake times MAX_CARDS_POINT for POINT, otherwise the
        // stake itself.
        RoomHandler.instance.curunt_entry.text = GlobalGameManager.instance.gameType == GameType.POINT ? (float.Parse(values[0]) * GameConstants.MAX_CARDS_POINT).ToString() : values[0];
        RoomHandler.instance.max_val.text = values[values.Count - 1];
    }

    public void OnChangeValues(bool isIncrement)
    {
    }

    /// <summary>
    /// Hands the live roomData to MainMenuController.StartGame; offline cards first set the global
    /// game mode to OFFLINE.
    /// </summary>
    public void OnClickOnPlay()
    {
        if (isOffline)
        {
            GlobalGameManager.instance.SetGameMode(GameMode.OFFLINE);
        }
        SoundManager.instance.PlayClickSound();
        MainMenuController.instance.StartGame(roomData);
    }

    /// <summary>
    /// Unity calls Start once, before the card's first frame update, and for offline cards it
    /// builds a practice RoomData even when Init is never called. If Init ran first, this replaces
    /// Init's RoomData. It differs from Init's offline setup: gameOrPoint is 0 instead of 101,
    /// requireAmountForEntry is "0", and it neither wires buttons nor hides Values.
    /// </summary>
    void Start()
    {
        if (isOffline)
        {
            roomData = new RoomData
            {
                roomId = "1",
                title = "PRACTICE MODE",
                gameMode = GameMode.OFFLINE,
                gameType = GameType.POINT,
                gameOrPoint = 0,
                requireAmountForEntry = "0",
                isDropAvailable = false,
            };

            playerCount = new string[] { "2", "6" };
            roomData.playersCount = playerCount[playerIndex];
            playerCountText.text = roomData.playersCount;

            roomData.maxPointLimit = $"{GameConstants.MAX_CARDS_POINT}";

            if (string.IsNullOrEmpty(roomData.firstDrop))
            {
                roomData.firstDrop = "0";
            }

            if (string.IsNullOrEmpty(roomData.middleDrop))
            {
                roomData.middleDrop = "0";
            }
        }
    }
}
