/*
 * Keeps a Socket.IO connection to the game server through BestHTTP's SocketManager and moves game
 * traffic through two FIFO lists: socket callbacks turn incoming events into SocketResponse
 * entries, and the public Send/Request methods queue SocketRequest entries. Connect starts two
 * repeating 0.2 s timers that each remove one entry per tick, HandleSocketResponse dispatching it
 * to InGameManager, InGameUiManager and other managers, and SendSocketRequest emitting it.
 * ReConnect replaces the manager and re-registers every handler; a disconnect event starts a
 * coroutine that retries for about 30 seconds before asking the user. The shared tableId, stored
 * in PlayerPrefs by SetTableId, is stamped into most outgoing requests and lets a restart resume a
 * table. The CloseDeckCard and TournamentWinning handlers act straight from the callback instead
 * of going through the response queue.
 */
using BestHTTP.JSON;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using LitJson;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class SocketController : MonoBehaviour
{

    /// <summary>
    /// Shape of the CloseDeckCard payload; Newtonsoft deserializes the JSON as a list of these, and
    /// only the first element's data list is used.
    /// </summary>
    public class CloseDeckCard_responce
    {
        public List<CloseDeckCards_data> data;
    }
    /// <summary>
    /// The numeric fields arrive as strings and may carry a fractional part such as "12.0";
    /// CloseDeckCard_datafound keeps the text before the first dot and parses that.
    /// </summary>
    public class CloseDeckCards_data
    {
        public string cardId;
        public string cardIndex;
        public string cardValue;
        public string cardType;
        public string cardTitle;
    }




    /// <summary>
    /// Set in Awake, so when more than one instance exists the last one to wake is the one
    /// reachable through this field.
    /// </summary>
    public static SocketController instance;
	/// <summary>
	/// Interval in seconds of HandleSocketResponse; since one response is handled per tick, at most
	/// about five responses are processed per second.
	/// </summary>
	private const float RESPONSE_READ_DELAY = 0.2f;
	/// <summary>
	/// Interval in seconds of SendSocketRequest, which also handles one request per tick, so a
	/// burst of five requests takes about one second to leave.
	/// </summary>
	private const float REQUEST_SEND_DELAY = 0.2f;
	/// <summary>
	/// Replaced by a new instance on every ReConnect; it is null before the first connection and
	/// while ReConnect is building its successor.
	/// </summary>
	private SocketManager socketManager;
	/// <summary>
	/// Incoming queue: socket callbacks append and HandleSocketResponse removes from index 0.
	/// ResetConnection clears it, so responses not yet handled at a reset are dropped.
	/// </summary>
	private List<SocketResponse> socketResponse = new List<SocketResponse>();
	/// <summary>
	/// Outgoing queue: every Send/Request method appends and SendSocketRequest removes from index
	/// 0. ResetConnection clears it, so requests queued before a reconnect are never sent.
	/// </summary>
	private List<SocketRequest> socketRequest = new List<SocketRequest>();
	[SerializeField]
	private SocketState socketState;
	private string lastServerRequest;
	/// <summary>
	/// Written only by SetTableId and returned by GetRoundNo.
	/// </summary>
	private int roundNo;
	/// <summary>
	/// Empty until SetTableId runs; copied into most outgoing requests, so requests built before it
	/// is set carry an empty table id.
	/// </summary>
	private string tableId = "";
	/// <summary>
	/// Holds the data string of the latest dispatched response for most game events; the turn
	/// countdown, bot, toss, chat, room, rematch and result events in HandleSocketResponse leave it
	/// unchanged.
	/// </summary>
	private string lastServerResponse = "";
	/// <summary>
	/// True while WaitAndCheckSocketState runs; RequestForRoom refuses to start a second copy while
	/// it is set.
	/// </summary>
	private bool isRunningSocketStateRoutine;
	/// <summary>
	/// Set and cleared by WaitForReconnect so that StartReconnectProcedure never starts two
	/// overlapping retry loops.
	/// </summary>
	private bool isProcedureRunning;//reconnecting procedure
	
	/// <summary>
	/// Handled at once in the callback instead of being queued. args is serialized by LitJson into
	/// a JSON array, parsed back with Newtonsoft into a list, and only root[0] is read; an empty
	/// list or empty data list makes the log lines at index 0 throw before any card is built.
	/// </summary>
	private void CloseDeckCard_datafound(Socket socket, Packet packet, params object[] args)
    {
        string json = LitJson.JsonMapper.ToJson(args);

        Debug.Log("CloseDeckCard = " + json + "  Time = " + DateTime.Now);

        List<CloseDeckCard_responce> root = JsonConvert.DeserializeObject<List<CloseDeckCard_responce>>(json);
        Debug.Log("resp " + root.Count);
        Debug.Log("resp " + root[0].data[0].cardType);
       List< CardData> resp_Close_Deck_card_data = new List<CardData>();
       
        // Each server card becomes a CardData; cardId and cardIndex are stored both on the inner
        // ServerCardObject and on the CardData itself.
        foreach (CloseDeckCards_data item in root[0].data)
        {
            Debug.Log("resp " + root[0].data[0].cardId);

            CardData data = new CardData
            {
                serverCardObject = new ServerCardObject()
                {
                    cardId = int.Parse(item.cardId.Split('.')[0]),
                    cardIndex = int.Parse(item.cardIndex.Split('.')[0]),
                    cardTitle = item.cardTitle,
                    cardType = item.cardType,
                    cardValue = int.Parse(item.cardValue.Split('.')[0])
                },
                cardId = int.Parse(item.cardId.Split('.')[0]),
                cardIndex = int.Parse(item.cardIndex.Split('.')[0]),
                cardIcon = CardsManager.GetCardIcon(item.cardType),
                cardNumber = CardsManager.GetCardNumber(item.cardTitle),
            };

            // The sprite is looked up after the initializer because the lookup reads the icon and
            // number that the initializer has just set.
            data.cardsSprite = CardsManager.GetCardSprite(data);

            resp_Close_Deck_card_data.Add(data);
            Debug.Log("card data count =  " + resp_Close_Deck_card_data.Count);
        }
        // The converted list is handed on only when that receiver exists; otherwise it is
        // discarded.
        if (card_managment_hack.instance != null)
            card_managment_hack.instance.Set_Closed_Deck_mycards(resp_Close_Deck_card_data);




    }



    /// <summary>
    /// Sets the state to NULL before Start runs, so the first CONNECT response is treated as a
    /// fresh connection and not as a reconnect.
    /// </summary>
    private void Awake()
	{
		SocketController.instance = this;
		this.SetSocketState(SocketState.NULL);
	}

	/// <summary>
	/// Restores the saved table id before connecting so that the CONNECT handler can resume it
	/// through RequestForMatchStatus. Offline mode skips the connection, but the internet check
	/// coroutine starts in every mode.
	/// </summary>
	private void Start()
	{
		if (GlobalGameManager.instance.IsPreviousTableAvailable())
		{
			// The round number restarts at 0 here; SetTableId also writes the id and the current
			// room details back to PlayerPrefs.
			this.SetTableId(PlayerPrefsData.GetString(PrefsKey.TableId, ""), 0);
		}
		if (GlobalGameManager.instance.GetGameMode() != GameMode.OFFLINE)
		{
			this.Connect(false);
		}
		base.StartCoroutine(this.WaitAndCheckInternetConnection());
	}

	private void Update()
	{
		// Each frame in which J goes down queues one oldMatchResult request for the current table.
		if (Input.GetKeyDown(KeyCode.J))
		{
			this.RequestForLastRoundResult();
		}
	}

	/// <summary>
	/// Runs for the life of the object. Every INTERNET_CHECK_INTERVAL seconds, and only in
	/// Game_Running, a failed internet check closes the current manager; other states are left
	/// alone.
	/// </summary>
	private IEnumerator WaitAndCheckInternetConnection()
	{
		while (true)
		{
			yield return new WaitForSeconds(GameConstants.INTERNET_CHECK_INTERVAL);
			if (this.GetSocketState() == SocketState.Game_Running)
			{
				if (!WebServices.instance.IsInternetAvailable())
				{
					if (this.socketManager != null)
					{
						this.socketManager.Close();
					}
				}
			}
		}
	}

	/// <summary>
	/// The order matters: ResetConnection closes the old socket and clears both queues (on a fresh
	/// connect it also stops the timers and sets NULL), then the state is set, the timers are
	/// started, and ReConnect opens a new manager whose Connect event later lands in the response
	/// queue.
	/// </summary>
	public void Connect(bool isReconnecting = false)
	{
		this.ResetConnection(isReconnecting);
		if (isReconnecting)
		{
			// The socket message is shown only when no earlier table is being resumed and the mode
			// is not play-with-friends; the same condition guards the empty message on a fresh
			// connect.
			if (!GlobalGameManager.instance.IsPreviousTableAvailable() && GlobalGameManager.instance.GetGameMode() != GameMode.PLAY_WITH_FRIENDS)
			{
				InGameUiManager.instance.ShowSocketMessage("ReConnecting...");
			}
			this.SetSocketState(SocketState.ReConnecting);
		}
		else
		{
			if (!GlobalGameManager.instance.IsPreviousTableAvailable() && GlobalGameManager.instance.GetGameMode() != GameMode.PLAY_WITH_FRIENDS)
			{
				InGameUiManager.instance.ShowSocketMessage("");
			}
			this.SetSocketState(SocketState.Connecting);
		}
		// The IsInvoking checks keep a repeated Connect from adding second timers, which would
		// double the rate at which each queue drains.
		if (!base.IsInvoking("HandleSocketResponse"))
		{
			base.InvokeRepeating("HandleSocketResponse", RESPONSE_READ_DELAY, RESPONSE_READ_DELAY);
		}
		if (!base.IsInvoking("SendSocketRequest"))
		{
			base.InvokeRepeating("SendSocketRequest", REQUEST_SEND_DELAY, REQUEST_SEND_DELAY);
		}
		this.ReConnect();
	}

	/// <summary>
	/// Only one WaitAndCheckSocketState can run at a time; a call made while one is active is
	/// logged and ignored.
	/// </summary>
	public void RequestForRoom(bool isJoiner, string roomCode)
	{
		if (this.isRunningSocketStateRoutine)
		{
			UnityEngine.Debug.LogError("Cannot run same coroutine multiple times =  WaitAndCheckSocketState ");
		}
		else
		{
			base.StartCoroutine(this.WaitAndCheckSocketState(isJoiner, roomCode));
		}
	}

	/// <summary>
	/// Polls every 2 s while the socket is missing or closed, up to 30 failed checks (about 60 s),
	/// calling ReConnect when the counter reaches 10, 20 and 30. Once the socket is open it queues
	/// createPrivateRoom for a host or getPrivateRoomDetails for a joiner and stops; if it never
	/// opens, nothing is queued.
	/// </summary>
	private IEnumerator WaitAndCheckSocketState(bool isJoiner, string roomCode)
	{
		this.isRunningSocketStateRoutine = true;
		int counter = 0;
		while (counter < 30)
		{
			// The null test comes first because reading Socket from a null manager would throw;
			// the short-circuit skips it.
			if (this.socketManager == null || !this.socketManager.Socket.IsOpen)
			{
				counter++;
				if (counter % 10 == 0)
				{
					this.ReConnect();
				}
				yield return new WaitForSeconds(2f);
			}
			else
			{
				if (!isJoiner)
				{
					string requestDataStructure = JsonMapper.ToJson(new RoomCodeRequestData
					{
						roomId = GlobalGameManager.instance.GetRoomDetails().roomId,
						players = GlobalGameManager.instance.GetRoomDetails().playersCount,
						value = GlobalGameManager.instance.GetRoomDetails().values
					});
					// Json.Decode turns the JSON text into the object graph passed to Emit; the
					// text itself is kept on the request only for logging.
					object jsonDataToBeSend = Json.Decode(requestDataStructure);
					SocketRequest request = new SocketRequest
					{
						emitEvent = "createPrivateRoom",
						plainDataToBeSend = null,
						jsonDataToBeSend = jsonDataToBeSend,
						requestDataStructure = requestDataStructure
					};
					this.socketRequest.Add(request);
				}
				else
				{
					// A joiner sends the room code as the tableId field of a one-field JSON
					// object, for example {"tableId":"AB12"}.
					string requestDataStructure = "{\"tableId\":\"" + roomCode + "\"}";
					object jsonDataToBeSend = Json.Decode(requestDataStructure);
					SocketRequest request = new SocketRequest
					{
						emitEvent = "getPrivateRoomDetails",
						plainDataToBeSend = null,
						jsonDataToBeSend = jsonDataToBeSend,
						requestDataStructure = requestDataStructure
					};
					this.socketRequest.Add(request);
				}
				break;
			}
		}
		// The flag is cleared only after the end of the frame, so a second RequestForRoom in the
		// same frame is still refused.
		yield return new WaitForEndOfFrame();
		this.isRunningSocketStateRoutine = false;
		yield break;
	}

	/// <summary>
	/// Called from the DISCONNECT case of HandleSocketResponse; the flag check stops a second
	/// disconnect from starting another retry loop while one is active.
	/// </summary>
	private void StartReconnectProcedure()
	{
		if (this.isProcedureRunning)
		{
			return;
		}
		base.StartCoroutine(this.WaitForReconnect());
	}

	/// <summary>
	/// Shows the network warning, sets ReConnecting and reconnects at once, then checks once per
	/// second for up to 30 s. ReConnect runs again whenever i % 5 == 0, that is after 1, 6, 11, 16,
	/// 21 and 26 seconds. On success the queued CONNECT response sends userReconnect because the
	/// state is ReConnecting.
	/// </summary>
	private IEnumerator WaitForReconnect()
	{
		this.isProcedureRunning = true;//reconnecting procedure
		if (InGameUiManager.instance != null)
		{
			InGameUiManager.instance.ShowMessage("Poor Network connection, Please check your internet connection", null, "OK");
		}
		if (InGameUiManager.instance != null)
		{
			InGameUiManager.instance.ShowSocketMessage("ReConnecting");
		}
		this.SetSocketState(SocketState.ReConnecting);
		this.ReConnect();
		int reconnectTryCount = 30;//0.5 min.
		int reconnectRetryFrequency = 5;
		for (int i = 0; i < reconnectTryCount; i++)
		{
			yield return new WaitForSeconds(1f);
			// socketManager was assigned by the ReConnect calls above, so it is expected to be
			// non-null here.
			if (this.socketManager.Socket.IsOpen)
			{
				i = reconnectTryCount;
				break;
			}
			if (i % reconnectRetryFrequency == 0)
			{
				this.ReConnect();
			}
		}
		// After 30 failed checks the socket message is removed and the user picks Retry, which
		// starts this coroutine again directly, or Cancel, which returns to the main menu.
		if (!this.socketManager.Socket.IsOpen && InGameUiManager.instance != null)
		{
			InGameUiManager.instance.DestroyOldScreen(InGameScreens.SocketMessage, false);
			InGameUiManager.instance.ShowMessage("ReConnect Attempt failed, please check your network connection", delegate
			{
				base.StartCoroutine(this.WaitForReconnect());
			}, delegate
			{
				InGameUiManager.instance.GoToMainMenu(false);
			}, "Retry", "Cancel");
		}
		// Cleared on success and on failure, so a later disconnect can start the procedure again.
		this.isProcedureRunning = false;
		yield break;
	}

	public SocketState GetSocketState()
	{
		return this.socketState;
	}

	/// <summary>
	/// A plain setter with no side effects; changing the state from outside changes how the next
	/// CONNECT response and the internet check behave.
	/// </summary>
	public void SetSocketState(SocketState state)
	{
		this.socketState = state;
	}

	/// <summary>
	/// Closes and drops the old manager, then builds a new one with a 4 s timeout, the library's
	/// own reconnection turned off and AutoConnect off, so every retry comes from this class and
	/// the handlers are registered before Open.
	/// </summary>
	private void ReConnect()
	{
		if (this.socketManager != null)
		{
			this.socketManager.Close();
		}
		// Cleared before the new manager is built, so if building it throws, socketManager stays
		// null instead of pointing at a closed manager.
		this.socketManager = null;
		SocketOptions socketOptions = new SocketOptions
		{
			Timeout = new TimeSpan(0, 0, 4),
			Reconnection = false,
			AutoConnect = false,
			ReconnectionDelayMax = new TimeSpan(0, 0, 4)
		};
		{


            // The tournament flag forces TOURNAMENT mode before the endpoint is chosen; the
            // CONNECT handler repeats the same forcing before picking the join request.
            if (GlobalGameManager.instance.is_Tournament_play == true)
                GlobalGameManager.instance.SetGameMode(GameMode.TOURNAMENT);

			// Tournament mode connects to a different port from every other online mode; both URLs
			// go through WebsiteURL.Resolve.
			if (GlobalGameManager.instance.GetGameMode() != GameMode.TOURNAMENT)
			{
                Debug.LogError("URL calling");
				this.socketManager = new SocketManager(new Uri(WebsiteURL.Resolve("https://203.0.113.10:3006/socket.io/")), socketOptions);
			}
			else
			{
				this.socketManager = new SocketManager(new Uri(WebsiteURL.Resolve("https://203.0.113.10:3007/socket.io/")), socketOptions);
			}
		}
		// Handlers belong to this manager instance, so they must be registered again each time
		// ReConnect creates a new one.
		this.socketManager.Socket.On(SocketIOEventTypes.Connect, new SocketIOCallback(this.OnServerConnect));
		this.socketManager.Socket.On(SocketIOEventTypes.Disconnect, new SocketIOCallback(this.OnServerDisconnect));
		this.socketManager.Socket.On(SocketIOEventTypes.Error, new SocketIOCallback(this.OnError));
		this.socketManager.Socket.On("reconnect", new SocketIOCallback(this.OnReconnect));
		this.socketManager.Socket.On("reconnecting", new SocketIOCallback(this.OnReconnecting));
		this.socketManager.Socket.On("reconnect_attempt", new SocketIOCallback(this.OnReconnectAttempt));
		this.socketManager.Socket.On("reconnect_failed", new SocketIOCallback(this.OnReconnectFailed));
		// Game event handlers from here on only serialize their arguments and queue a response,
		// apart from CloseDeckCard and TournamentWinning, which act inside the callback.
		this.socketManager.Socket.On("playerObject", new SocketIOCallback(this.PlayGame));
		this.socketManager.Socket.On("remainingCardsAndTurn", new SocketIOCallback(this.OnTurnChange));
		this.socketManager.Socket.On("waitingCountdown", new SocketIOCallback(this.MatchCountDown));
		this.socketManager.Socket.On("cardDropTimeCount", new SocketIOCallback(this.PlayerCountDown));
		this.socketManager.Socket.On("jocker", new SocketIOCallback(this.JokerCardDetails));
		this.socketManager.Socket.On("showCardTime", new SocketIOCallback(this.OnShowCardTimeFound));
		this.socketManager.Socket.On("tableResults", new SocketIOCallback(this.OnGotTableResult));
		this.socketManager.Socket.On("nextRoundTime", new SocketIOCallback(this.OnNextRoundTimerFound));
		this.socketManager.Socket.On("LobbyWating", new SocketIOCallback(this.OnLobbyWaiting));
		this.socketManager.Socket.On("gameOverTime", new SocketIOCallback(this.OnGameOverTimerFound));
		this.socketManager.Socket.On("getDiscardDetails", new SocketIOCallback(this.OnDiscardedCardDataFound));
		this.socketManager.Socket.On("userReconnectMsg", new SocketIOCallback(this.OnReconnected));
		this.socketManager.Socket.On("getBotPoints", new SocketIOCallback(this.OnBotsDetailsFound));
		this.socketManager.Socket.On("tosData", new SocketIOCallback(this.OnTossDataFound));
		this.socketManager.Socket.On("sendMessage", new SocketIOCallback(this.OnChatDataFound));
		this.socketManager.Socket.On("getPrivateRoomDetails", new SocketIOCallback(this.OnPrivateRoomDetailsFound));
		this.socketManager.Socket.On("reMatchDetails", new SocketIOCallback(this.OnRematchDetailsFound));
		this.socketManager.Socket.On("forceLeft", new SocketIOCallback(this.OnForceLeftResponseFound));
		this.socketManager.Socket.On("oldMatchResult", new SocketIOCallback(this.OnLastRoundResultFound));
        this.socketManager.Socket.On("CloseDeckCard", new SocketIOCallback(this.CloseDeckCard_datafound));
        this.socketManager.Socket.On("TournamentWinning", new SocketIOCallback(this.on_tournament_winning));
        // Opened only after every handler is registered, so the Connect event cannot arrive before
        // OnServerConnect is listening.
        this.socketManager.Open();
	}

	public string GetTableId()
	{
		return this.tableId;
	}

	/// <summary>
	/// Saves the id to PlayerPrefs; a non-empty id also saves a JSON snapshot of the current room
	/// details as the previous match. An empty id clears the saved table id but leaves the earlier
	/// snapshot in place.
	/// </summary>
	public void SetTableId(string id, int roundNoToSet)
	{
		this.tableId = id;
		PlayerPrefsData.SaveData(PrefsKey.TableId, id);
		if (id.Length > 0)
		{
			PlayerPrefsData.SaveData(PrefsKey.PreviousMatchDetails, JsonUtility.ToJson(GlobalGameManager.instance.GetRoomDetails()));
		}
		this.roundNo = roundNoToSet;
	}

	public int GetRoundNo()
	{
		return this.roundNo;
	}

	/// <summary>
	/// Handles at most one response per 0.2 s tick in arrival order; for example, five queued
	/// responses take about a second to dispatch.
	/// </summary>
	private void HandleSocketResponse()
	{
		if (this.socketResponse.Count <= 0)
		{
			return;
		}
		// The entry is removed before it is dispatched, so a handler that throws does not make the
		// same response run again on every tick.
		SocketResponse socketResponse = this.socketResponse[0];
		this.socketResponse.RemoveAt(0);
		SocketEvetns eventType = socketResponse.eventType;
		switch (eventType)
		{
		// NULL or Connecting means a fresh connection: the state moves to WaitingForOpponent, then
		// a saved table is resumed with userReconnect, ONLINE sends joinRoom and TOURNAMENT sends
		// joinlobby. Other modes send nothing here and rely on RequestForRoom. ReConnecting also
		// sends userReconnect, and any other state only hides the socket message.
		case SocketEvetns.CONNECT:
		{
			SocketState socketState = this.socketState;
			if (socketState != SocketState.NULL && socketState != SocketState.Connecting)
			{
				if (socketState == SocketState.ReConnecting)
				{
					this.RequestForMatchStatus();
				}
				else
				{
					InGameUiManager.instance.ToggleScreen(InGameScreens.SocketMessage, false, false, null, default(Vector3));
				}
			}
			else
			{
				this.SetSocketState(SocketState.WaitingForOpponent);
				if (!GlobalGameManager.instance.IsPreviousTableAvailable() && GlobalGameManager.instance.GetGameMode() != GameMode.PLAY_WITH_FRIENDS)
				{
					InGameUiManager.instance.ShowSocketMessage("");
				}
				if (GlobalGameManager.instance.IsPreviousTableAvailable())
				{
					this.RequestForMatchStatus();
				}
				else
				{
                    if (GlobalGameManager.instance.is_Tournament_play == true)
                        GlobalGameManager.instance.SetGameMode(GameMode.TOURNAMENT);
                    Debug.LogError("Game Mode = " + GlobalGameManager.instance.GetGameMode());

                    if (GlobalGameManager.instance.GetGameMode() == GameMode.ONLINE)
					{
                        SendGameJoinRequest();
                    }
                    else if (GlobalGameManager.instance.GetGameMode() == GameMode.TOURNAMENT)
					{
                        send_Lobby_join_request();                        
                    }
				}
			}
			break;
		}
		// Reconnect attempts are queued but need no action here.
		case SocketEvetns.RECONNECT_ATTEMPT:
			break;
		// Every disconnect, in any state, starts the reconnect procedure, which ignores it while a
		// retry loop is already running.
		case SocketEvetns.DISCONNECT:
			this.StartReconnectProcedure();
			return;
		// This branch is the only place shown that moves the state to Game_Running, and it does so
		// only after a reconnect; the internet check acts only in that state.
		case SocketEvetns.PLAY_GAME:
			if (this.GetSocketState() == SocketState.ReConnecting)
			{
				this.SetSocketState(SocketState.Game_Running);
				InGameUiManager.instance.DestroyOldScreen(InGameScreens.SocketMessage, false);
			}
			InGameManager.instance.OnPlayerDataFound(socketResponse.data);
			this.lastServerResponse = socketResponse.data;
			return;
		case SocketEvetns.ON_TURN_CHANGE:
			InGameManager.instance.OnNextTurnDataFound(socketResponse.data);
			this.lastServerResponse = socketResponse.data;
			return;
		// MatchCountDown queues this event only while the state is WaitingForOpponent.
		case SocketEvetns.MATCH_MAKING_COUNT_DOWN:
			InGameManager.instance.OnMatchCountDownChanged(socketResponse.data);
			this.lastServerResponse = socketResponse.data;
			return;
		// The lobby wait update also removes the socket message before the countdown is shown.
		case SocketEvetns.ON_Lobby_waiting:
			InGameUiManager.instance.DestroyOldScreen(InGameScreens.SocketMessage, false);
			InGameManager.instance.OnLobbyCountDownChanged(socketResponse.data);
			this.lastServerResponse = socketResponse.data;
			return;
		case SocketEvetns.PLAYER_TURN_COUNT_DOWN:
			InGameManager.instance.OnPlayerCountDownFound(socketResponse.data);
			return;
		case SocketEvetns.JOKER_CARD_DETAILS:
			CardsManager.SetWildJokerCard(socketResponse.data);
			this.lastServerResponse = socketResponse.data;
			return;
		case SocketEvetns.SHOW_CARD_TIME:
			InGameManager.instance.OnCardSubmitCountDownFound(socketResponse.data);
			this.lastServerResponse = socketResponse.data;
			return;
		case SocketEvetns.TABLE_RESULT:
			InGameManager.instance.OnResultFound(socketResponse.data);
			this.lastServerResponse = socketResponse.data;
			return;
		case SocketEvetns.NEXT_ROUND_COUNT_DOWN:
			InGameManager.instance.OnNextMatchCountDownFound(socketResponse.data, false);
			this.lastServerResponse = socketResponse.data;
			return;
		case SocketEvetns.GAME_OVER_COUNT_DOWN:
			InGameManager.instance.OnNextMatchCountDownFound(socketResponse.data, true);
			this.lastServerResponse = socketResponse.data;
			return;
		case SocketEvetns.DISCARDED_CARD_DATA:
			InGameManager.instance.OnDiscardedCardDataFound(socketResponse.data);
			this.lastServerResponse = socketResponse.data;
			return;
		case SocketEvetns.BOTS_DETAILS:
			InGameManager.instance.OnBotDataFound(socketResponse.data);
			return;
		// Any userReconnectMsg payload whose text lacks "Reconnect Success" makes the player leave
		// the table after a 2 s delay.
		case SocketEvetns.OnReconnected:
			if (!socketResponse.data.Contains("Reconnect Success"))
			{
				InGameManager.instance.WaitAndLeaveTable("Match Data not found.", 2f);
			}
			return;
		case SocketEvetns.TOSS_DATA:
			InGameManager.instance.OnTossDataFound(socketResponse.data);
			return;
		case SocketEvetns.ON_CHAT_RESPONSE_FOUND:
			SupportManager.OnChatDataFound(socketResponse.data);
			return;
		// When the friends-mode manager is not present, the response is logged and dropped.
		case SocketEvetns.ON_PRIVATE_ROOM_DETAILS_FOUND:
			if (PlayWithFriendsModeManager.instance == null)
			{
				UnityEngine.Debug.LogError("Null reference exception found playWithFriendsManager is null in socketController");
			}
			else
			{
				PlayWithFriendsModeManager.instance.OnSocketResponseFound(socketResponse.data);
			}
			return;
		case SocketEvetns.ON_REMATCH_DETAILS_FOUND:
			InGameManager.instance.OnRematchDetailsFound(socketResponse.data);
			return;
		case SocketEvetns.ON_FORCE_LEFT_RESPONSE_FOUND:
			InGameManager.instance.OnFoceLeftResponseFound();
			return;
		case SocketEvetns.ON_LAST_ROUND_RESULT_FOUND:
			InGameManager.instance.OnScoreboardDetailsFound(socketResponse.data);
			return;
		// Any event value without its own case ends here and is only logged with its data.
		default:
			UnityEngine.Debug.LogError("UnHandlled EventType Found in response eventType = " + socketResponse.eventType + "   responseStructure = " + socketResponse.data);
			return;
		}
	}

	/// <summary>
	/// args arrives as an array, so data is JSON array text wrapping the payload. In tournament
	/// play a player who is not a tournament winner gets the timer as GAME_OVER_COUNT_DOWN, which
	/// the handler shows as game over; everyone else gets NEXT_ROUND_COUNT_DOWN.
	/// </summary>
	private void OnNextRoundTimerFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);

        UnityEngine.Debug.Log("OnNextRoundTimerFound = " + data + "  Time = " + DateTime.Now+ GlobalGameManager.instance.is_tournament_winner);
        if (GlobalGameManager.instance.is_Tournament_play == true && GlobalGameManager.instance.is_tournament_winner == false)
        {
            SocketResponse item_eleminator = new SocketResponse
            {
                eventType = SocketEvetns.GAME_OVER_COUNT_DOWN,
                data = data
            };
            this.socketResponse.Add(item_eleminator);
        }
        else
        {
            SocketResponse response = new SocketResponse
            {
                eventType = SocketEvetns.NEXT_ROUND_COUNT_DOWN,
                data = data
            };
            this.socketResponse.Add(response);
        }

	}



	/// <summary>
	/// Queued as a game-over countdown, which HandleSocketResponse passes on with the game-over
	/// flag set to true.
	/// </summary>
	private void OnGameOverTimerFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnGameOverTimerFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.GAME_OVER_COUNT_DOWN,
			data = data
		};
		this.socketResponse.Add(response);
	}


	/// <summary>
	/// A matchmaking countdown that arrives in any state other than WaitingForOpponent is dropped.
	/// </summary>
	private void MatchCountDown(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		if (this.socketState == SocketState.WaitingForOpponent)
		{
			SocketResponse response = new SocketResponse
			{
				eventType = SocketEvetns.MATCH_MAKING_COUNT_DOWN,
				data = data
			};
			this.socketResponse.Add(response);
		}
	}

	/// <summary>
	/// Queued without a log line, since this countdown fires often during a turn.
	/// </summary>
	private void PlayerCountDown(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.PLAYER_TURN_COUNT_DOWN,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void JokerCardDetails(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("JokerCardDetails = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.JOKER_CARD_DETAILS,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnShowCardTimeFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnShowCardTimeChanged = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.SHOW_CARD_TIME,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnLobbyWaiting(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
        

		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.ON_Lobby_waiting,
			data = data
		};
		this.socketResponse.Add(response);
	}


    /// <summary>
    /// Passed to InGameManager straight from the callback, so it can be handled before responses
    /// that arrived earlier but are still waiting in the queue.
    /// </summary>
    void on_tournament_winning(Socket socket, Packet packet, params object[] args)
    {
        string data = JsonMapper.ToJson(args);                
        UnityEngine.Debug.Log("ontournamentwinnnig responce  = " + data + "  Time = " + System.DateTime.Now);
        InGameManager.instance.On_Tournament_ResultFound(data);


    }

    private void OnGotTableResult(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnGotTableResult = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.TABLE_RESULT,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnDiscardedCardDataFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnDiscardedCardDataFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.DISCARDED_CARD_DATA,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void PlayGame(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("PlayGame = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.PLAY_GAME,
			data = data
		};
		this.socketResponse.Add(response);
	}

	/// <summary>
	/// Carries no data; HandleSocketResponse decides from socketState what a connect means.
	/// </summary>
	private void OnServerConnect(Socket socket, Packet packet, params object[] args)
	{
		UnityEngine.Debug.Log("Enter in OnServerConnect Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.CONNECT
		};
		this.socketResponse.Add(response);
	}

	/// <summary>
	/// The arguments are serialized with Newtonsoft only for the log line; the queued entry carries
	/// no data.
	/// </summary>
	private void OnServerDisconnect(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonConvert.SerializeObject(args);
		UnityEngine.Debug.Log("Enter in OnServerDisconnect " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.DISCONNECT
		};
		this.socketResponse.Add(response);
	}

	private void OnReconnectAttempt(Socket socket, Packet packet, params object[] args)
	{
		UnityEngine.Debug.Log("Enter in OnReconnectAttempt Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.RECONNECT_ATTEMPT
		};
		this.socketResponse.Add(response);
	}

	private void OnReconnected(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnReconnected = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.OnReconnected,
			data = data
		};
		this.socketResponse.Add(response);
	}

	/// <summary>
	/// Only logs the error by its code: Internal, User (an exception in an event handler) or
	/// anything else as a server error. It neither queues a response nor reconnects; recovery
	/// starts only from the disconnect event.
	/// </summary>
	private void OnError(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonConvert.SerializeObject(args);
		UnityEngine.Debug.LogError("Disconnect error message = " + data);
		Error error = args[0] as Error;
		SocketIOErrors code = error.Code;
		if (code != SocketIOErrors.Internal)
		{
			if (code != SocketIOErrors.User)
			{
				UnityEngine.Debug.LogError("server error! Time = " + DateTime.Now);
			}
			else
			{
				UnityEngine.Debug.LogError("Exception in an event handler! Time = " + DateTime.Now);
			}
		}
		else
		{
			UnityEngine.Debug.LogError("Internal error! Time = " + DateTime.Now);
		}
	}

	private void OnReconnecting(Socket socket, Packet packet, params object[] args)
	{
		UnityEngine.Debug.Log("Reconnecting Time = " + DateTime.Now);
	}

	private void OnReconnect(Socket socket, Packet packet, params object[] args)
	{
		UnityEngine.Debug.Log("Reconnected Time = " + DateTime.Now);
	}

	private void OnReconnectFailed(Socket socket, Packet packet, params object[] args)
	{
		UnityEngine.Debug.Log("ReconnectFailed Time = " + DateTime.Now);
	}

	private void OnReJoinSuccess(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnReJoinSoccess = " + data + "  Time = " + DateTime.Now);
	}

	private void OnBotsDetailsFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnBotsDetailsFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.BOTS_DETAILS,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnTurnChange(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnTurnChange = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.ON_TURN_CHANGE,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnTossDataFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnTossDataFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.TOSS_DATA,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnTossTimerFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnTossTimerFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.TOSS_TIMER,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnChatDataFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnChatDataFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.ON_CHAT_RESPONSE_FOUND,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnPrivateRoomDetailsFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnPrivateRoomDetailsFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.ON_PRIVATE_ROOM_DETAILS_FOUND,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnRematchTimerFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnRematchTimerFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.ON_REMATCH_TIMER_FOUND,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnRematchDetailsFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnRematchDetailsFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.ON_REMATCH_DETAILS_FOUND,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnForceLeftResponseFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnForceLeftResponseFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.ON_FORCE_LEFT_RESPONSE_FOUND,
			data = data
		};
		this.socketResponse.Add(response);
	}

	private void OnLastRoundResultFound(Socket socket, Packet packet, params object[] args)
	{
		string data = JsonMapper.ToJson(args);
		UnityEngine.Debug.Log("OnForceLeftResponseFound = " + data + "  Time = " + DateTime.Now);
		SocketResponse response = new SocketResponse
		{
			eventType = SocketEvetns.ON_LAST_ROUND_RESULT_FOUND,
			data = data
		};
		this.socketResponse.Add(response);
	}

	/// <summary>
	/// Closes the socket only when it is open and always clears both queues. A fresh connect also
	/// stops the timers and sets NULL, while a reconnect keeps the timers and the state; Connect
	/// restarts the timers right after either way.
	/// </summary>
	public void ResetConnection(bool isReconnecting = false)
	{
		if (this.socketManager != null && this.socketManager.Socket.IsOpen)
		{
			this.socketManager.Close();
		}
		this.socketRequest.Clear();
		this.socketResponse.Clear();
		if (!isReconnecting)
		{
			if (base.IsInvoking("HandleSocketResponse"))
			{
				base.CancelInvoke("HandleSocketResponse");
			}
			if (base.IsInvoking("SendSocketRequest"))
			{
				base.CancelInvoke("SendSocketRequest");
			}
			this.SetSocketState(SocketState.NULL);
		}
	}

	/// <summary>
	/// Like the other send methods it only queues the request, so it leaves when the send timer
	/// runs and a manager exists.
	/// </summary>
	public void LeaveTable()
	{
		string requestDataStructure = JsonMapper.ToJson(new ReconnectData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId
		});
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "leftFromTable",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	public void PrintTotalSocketResponse()
	{
		UnityEngine.Debug.Log("Response count = ");
	}

	/// <summary>
	/// Clears the tournament winner flag, then builds joinRoom from the current room details. The
	/// game type sets valueType, gameType and gameOrpoint: Point sends "0" as gameOrpoint, Pool and
	/// Bestof send the room's gameOrPoint, and any other type leaves the three fields unset.
	/// </summary>
	public void SendGameJoinRequest()
	{

        GlobalGameManager.instance.is_tournament_winner = false;

        JoiningRequestData joiningRequestData = new JoiningRequestData();
		RoomData roomDetails = GlobalGameManager.instance.GetRoomDetails();
		joiningRequestData.userId = GlobalGameManager.USER_ID.ToString();
		joiningRequestData.players = roomDetails.playersCount;
		joiningRequestData.roomId = roomDetails.roomId;
		joiningRequestData.value = roomDetails.values;
		// value and pointvalue are both filled from the room's values.
		joiningRequestData.pointvalue = roomDetails.values;
		if (GlobalGameManager.instance.GetRoomDetails().gameType == GameType.POINT)
		{
			joiningRequestData.valueType = "Point";
			joiningRequestData.gameType = "Point";
			joiningRequestData.gameOrpoint = "0";
		}
		if (GlobalGameManager.instance.GetRoomDetails().gameType == GameType.POOL)
		{
			joiningRequestData.valueType = "Pool";
			joiningRequestData.gameType = "Pool";
			joiningRequestData.gameOrpoint = GlobalGameManager.instance.GetRoomDetails().gameOrPoint.ToString();
		}
		if (GlobalGameManager.instance.GetRoomDetails().gameType == GameType.BEST_OF)
		{
			joiningRequestData.valueType = "Bestof";
			joiningRequestData.gameType = "Bestof";
			joiningRequestData.gameOrpoint = GlobalGameManager.instance.GetRoomDetails().gameOrPoint.ToString();
		}
		// valueSubType and adminCommission are sent as fixed strings.
		joiningRequestData.valueSubType = "1";
		joiningRequestData.coins = GlobalGameManager.instance.GetPlayerPersonalDetails().mainWallet;
		joiningRequestData.ispractice = roomDetails.isPractiseGame.ToString();
		joiningRequestData.adminCommission = "10";
		joiningRequestData.userName = GlobalGameManager.instance.GetPlayerPersonalDetails().userName;
		string requestDataStructure = JsonMapper.ToJson(joiningRequestData);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		UnityEngine.Debug.Log("Sending Joining request");
		SocketRequest request = new SocketRequest
		{
			emitEvent = "joinRoom",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

    /// <summary>
    /// Builds the same tournament payload as SendTournamentJoinRequest but also sets roomId and
    /// emits joinlobby; it is the request the CONNECT handler sends in tournament mode.
    /// </summary>
    public void send_Lobby_join_request()
    {
        TournamentJoinRequest tournamentJoinRequest = new TournamentJoinRequest();
        RoomData roomDetails = GlobalGameManager.instance.GetRoomDetails();
        tournamentJoinRequest.userId = GlobalGameManager.USER_ID.ToString();
        tournamentJoinRequest.tournamentId = roomDetails.roomId;
        tournamentJoinRequest.roomId = roomDetails.roomId;
        tournamentJoinRequest.currentRound = roomDetails.currentRound.ToString();
        // A null remaining time is sent as an empty string.
        tournamentJoinRequest.waitingTime = (roomDetails.tournamentRemainingTime ?? "");
        string requestDataStructure = JsonMapper.ToJson(tournamentJoinRequest);
        object jsonDataToBeSend = Json.Decode(requestDataStructure);
        SocketRequest request = new SocketRequest
        {
            emitEvent = "joinlobby",
            plainDataToBeSend = null,
            jsonDataToBeSend = jsonDataToBeSend,
            requestDataStructure = requestDataStructure
        };
        this.socketRequest.Add(request);
    }


    /// <summary>
    /// The caller's data is serialized as it is, with no table or user id added here.
    /// </summary>
    public void SendPrivateTableJoinRequest(JoinPrivateTableData data)
	{
		string requestDataStructure = JsonMapper.ToJson(data);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "joinPrivateRoom",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// The points value is sent as its decimal string, for example 40 becomes "40".
	/// </summary>
	public void SendRejoinRequest(int point)
	{
		RejoinData rejoinData = new RejoinData();
		rejoinData.userId = GlobalGameManager.USER_ID.ToString();
		rejoinData.tableId = this.tableId;
		rejoinData.points = point.ToString();
		string requestDataStructure = JsonMapper.ToJson(rejoinData);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "userReJoin",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// Unlike send_Lobby_join_request it leaves roomId unset and emits joinTournament.
	/// </summary>
	public void SendTournamentJoinRequest()
	{
		TournamentJoinRequest tournamentJoinRequest = new TournamentJoinRequest();
		RoomData roomDetails = GlobalGameManager.instance.GetRoomDetails();
		tournamentJoinRequest.userId = GlobalGameManager.USER_ID.ToString();
		tournamentJoinRequest.tournamentId = roomDetails.roomId;
		tournamentJoinRequest.currentRound = roomDetails.currentRound.ToString();
		tournamentJoinRequest.waitingTime = (roomDetails.tournamentRemainingTime ?? "");
		string requestDataStructure = JsonMapper.ToJson(tournamentJoinRequest);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "joinTournament",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

    /// <summary>
    /// Only the user and table ids are set; the other CardDropData fields keep their defaults. The
    /// answer arrives as the CloseDeckCard event.
    /// </summary>
    public void Get_closed_deck_cards_request()
    {
        CardDropData sendCardRequest = new CardDropData
        {
            userId = GlobalGameManager.USER_ID.ToString(),
            tableId = this.tableId,
            
        };
        string requestDataStructure = JsonMapper.ToJson(sendCardRequest);
        object jsonDataToBeSend = Json.Decode(requestDataStructure);
        SocketRequest request = new SocketRequest
        {
            emitEvent = "getCloseDeckCard",
            plainDataToBeSend = null,
            jsonDataToBeSend = jsonDataToBeSend,
            requestDataStructure = requestDataStructure
        };
        this.socketRequest.Add(request);
    }
    /// <summary>
    /// A point value of zero or less is replaced by 2 on the caller's own SendCardData object, so a
    /// point of 0 is sent as "2" and the caller sees 2 afterwards.
    /// </summary>
    public void SendCardDropRequest(ServerCardObject cardObject, SendCardData cardData)
	{
		if (cardData.point <= 0)
		{
			cardData.point = 2;
		}
		CardDropData sendCardRequest = new CardDropData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId,
			card = cardObject,
			cardPoint = cardData.point.ToString(),
			userCards = cardData.cards,
			cardGroup = cardData.cardGroup
		};
		string requestDataStructure = JsonMapper.ToJson(sendCardRequest);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "dropCard",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}


    /// <summary>
    /// Sends the card to exchange together with the close-deck index string chosen by the caller.
    /// </summary>
    public void SendCardExchange(ServerCardObject cardObject,String close_deck_cardindex)
    {
        CardDropData sendCardRequest = new CardDropData
        {
            userId = GlobalGameManager.USER_ID.ToString(),
            tableId = this.tableId,
            card = cardObject,
            closeDeckCardIndex = close_deck_cardindex
        };
        string requestDataStructure = JsonMapper.ToJson(sendCardRequest);

        UnityEngine.Debug.LogError("myexchange data = " + requestDataStructure);
        object jsonDataToBeSend = Json.Decode(requestDataStructure);
        SocketRequest request = new SocketRequest
        {
            emitEvent = "exchangeCard",
            plainDataToBeSend = null,
            jsonDataToBeSend = jsonDataToBeSend,
            requestDataStructure = requestDataStructure
        };
        this.socketRequest.Add(request);
    }
    /// <summary>
    /// The source decides cardThrow: "openCard" for a discarded card and "nextcard" for a single
    /// card; any other card type leaves it unset.
    /// </summary>
    public void SendCardGetRequest(ServerCardObject cardObject, CardType cardType)
	{
		CardGetData cardGetData = new CardGetData
		{
			getcard = cardObject,
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId
		};
		if (cardType == CardType.DiscardedCard)
		{
			cardGetData.cardThrow = "openCard";
		}
		else if (cardType == CardType.SingleCard)
		{
			cardGetData.cardThrow = "nextcard";
		}
		string requestDataStructure = JsonMapper.ToJson(cardGetData);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "getCard",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// With only three arguments, C# picks the overload below, which has no optional parameter, so
	/// this one runs only when an emoji index is passed.
	/// </summary>
	public void SendChatMessage(int receiverId, string title, string desc, string emojiIndex = "")
	{
		SendMessageData sendMessageData = new SendMessageData
		{
			from = GlobalGameManager.USER_ID.ToString(),
			to = receiverId.ToString(),
			title = title,
			desc = desc,
			tableId = this.tableId,
			emojiIndex = emojiIndex
		};
		string requestDataStructure = JsonMapper.ToJson(sendMessageData);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "sendMessage",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// Builds the same sendMessage payload but leaves emojiIndex unset.
	/// </summary>
	public void SendChatMessage(int receiverId, string title, string desc)
	{
		SendMessageData sendMessageData = new SendMessageData
		{
			from = GlobalGameManager.USER_ID.ToString(),
			to = receiverId.ToString(),
			title = title,
			desc = desc,
			tableId = this.tableId
		};
		string requestDataStructure = JsonMapper.ToJson(sendMessageData);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "sendMessage",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// The rematch, show-cards, split, discard-details and match-status requests all send the same
	/// user and table id object and differ only in the event name.
	/// </summary>
	public void SendReMatchRequest()
	{
		string requestDataStructure = JsonMapper.ToJson(new ReconnectData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId
		});
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "reMatch",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	public void SendShowCardRequest()
	{
		string requestDataStructure = JsonMapper.ToJson(new ReconnectData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId
		});
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "showCards",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	public void SendSplitRequest()
	{
		string requestDataStructure = JsonMapper.ToJson(new ReconnectData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId
		});
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "splitRequest",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// Mutates the caller's object by setting the table id, user id and isCard, which is true when
	/// point is zero or less. The flag chooses dropRound over sendShowCards.
	/// </summary>
	public void SendAllCards(SendCardData sendCardRequest, bool isSendDropEvent)
	{
		sendCardRequest.tableId = this.tableId;
		sendCardRequest.userId = GlobalGameManager.USER_ID.ToString();
		if (sendCardRequest.point <= 0)
		{
			sendCardRequest.isCard = true;
		}
		else
		{
			sendCardRequest.isCard = false;
		}
		string requestDataStructure = JsonMapper.ToJson(sendCardRequest);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest socketRequest = new SocketRequest();
		if (!isSendDropEvent)
		{
			socketRequest.emitEvent = "sendShowCards";
		}
		else
		{
			socketRequest.emitEvent = "dropRound";
		}
		socketRequest.plainDataToBeSend = null;
		socketRequest.jsonDataToBeSend = jsonDataToBeSend;
		socketRequest.requestDataStructure = requestDataStructure;
		this.socketRequest.Add(socketRequest);
	}

	/// <summary>
	/// The server answers with the oldMatchResult event, which is dispatched to the scoreboard
	/// handler.
	/// </summary>
	public void RequestForLastRoundResult()
	{
		string requestDataStructure = JsonMapper.ToJson(new GetRoundResults
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId
		});
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "oldMatchResult",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// Sets the table id and the sender id on the caller's object before serializing it.
	/// </summary>
	public void SendBotCardPoints(BotsCardData sendCardRequest)
	{
		sendCardRequest.tableId = this.tableId;
		sendCardRequest.senderId = GlobalGameManager.USER_ID.ToString();
		string requestDataStructure = JsonMapper.ToJson(sendCardRequest);
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "getBotPoints",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	public void SendDiscardedCardDataRequest()
	{
		string requestDataStructure = JsonMapper.ToJson(new ReconnectData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId
		});
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "getDiscardDetails",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// Sent on a CONNECT after a reconnect or when a saved table exists; the server answers with
	/// userReconnectMsg, checked in the OnReconnected case.
	/// </summary>
	private void RequestForMatchStatus()
	{
		string requestDataStructure = JsonMapper.ToJson(new ReconnectData
		{
			userId = GlobalGameManager.USER_ID.ToString(),
			tableId = this.tableId
		});
		object jsonDataToBeSend = Json.Decode(requestDataStructure);
		SocketRequest request = new SocketRequest
		{
			emitEvent = "userReconnect",
			plainDataToBeSend = null,
			jsonDataToBeSend = jsonDataToBeSend,
			requestDataStructure = requestDataStructure
		};
		this.socketRequest.Add(request);
	}

	/// <summary>
	/// Emits at most one request per 0.2 s tick in the order they were queued. The request is
	/// removed before Emit, so it is not retried if sending fails.
	/// </summary>
	private void SendSocketRequest()
	{
		if (this.socketRequest.Count <= 0)
		{
			return;
		}
		SocketRequest socketRequest = this.socketRequest[0];
		this.socketRequest.RemoveAt(0);
		// Plain data takes priority over JSON data; a request with neither is removed and never
		// sent. Every request built in this class sets plainDataToBeSend to null, so each one
		// takes the JSON branch.
		if (socketRequest.plainDataToBeSend != null)
		{
			this.socketManager.Socket.Emit(socketRequest.emitEvent, new object[]
			{
				socketRequest.plainDataToBeSend
			});
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"sending Plain request ",
				socketRequest.requestDataStructure,
				"         event = ",
				socketRequest.emitEvent,
				"   Time = ",
				DateTime.Now
			}));
		}
		else if (socketRequest.jsonDataToBeSend != null)
		{
			this.socketManager.Socket.Emit(socketRequest.emitEvent, new object[]
			{
				socketRequest.jsonDataToBeSend
			});
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"sending Json request ",
				socketRequest.requestDataStructure,
				"          emitEvent   ==",
				socketRequest.emitEvent,
				"  Time = ",
				DateTime.Now
			}));
		}
	}
}
