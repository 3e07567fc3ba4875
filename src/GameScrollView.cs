/*
 * Loads room definitions from the server and shows them in a FancyScrollView list. Each room in
 * the response is grouped into a GameCellData keyed by practice flag, type and subtype, and is
 * added to the player list that cell returns for the room's player count. Cells are then sorted by
 * those three keys, each cell's TwoPlayerData and SixPlayerData lists by entry amount, and the
 * result goes to the base view and the scroller. The request is sent on Start and on each
 * ActivateScreen call, and each valid response replaces the whole list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class GameScrollView : FancyScrollView.FancyScrollView<GameCellData>
{

    /// <summary>
    /// Its total count must match the item count given to UpdateContents; UpdateData sets both
    /// together.
    /// </summary>
    [SerializeField] FancyScrollView.Scroller scroller = default;
    [SerializeField] GameObject cellPrefab = default;

    /// <summary>
    /// Rebuilt from scratch on each successful response, so rooms missing from a later reply
    /// disappear.
    /// </summary>
    List<GameCellData> gameCellDataList = null;

    protected override GameObject CellPrefab => cellPrefab;

    void Start()
    {
        ActivateScreen();
    }

    public void ActivateScreen()
    {
        MainMenuController.instance.ToggleScreen(ScreenType.LOADING, true);
        WebServices.instance.SendRequest(RequestType.GetRoomDetails, "{}", true, true, OnServerResponseFound);
    }

    private void OnServerResponseFound(RequestType requestCode, string serverResponse, bool isShowErrorMessage, string errorMessage)
    {
        // The loading screen is closed first, so every branch below, including early returns,
        // leaves it closed.
        MainMenuController.instance.DestroyOldScreens(ScreenType.LOADING, true);
        // An error is shown only when isShowErrorMessage is set and the message is non-empty; the
        // screen then returns to the main menu.
        if (isShowErrorMessage)
        {
            if (errorMessage.Length > 0)
            {
                MainMenuController.instance.ShowMessage(errorMessage, null, "OK");
                MainMenuController.instance.ToggleScreen(ScreenType.MAIN_MENU, true);
                return;
            }
        }

        if (requestCode == RequestType.GetRoomDetails)
        {
            // Responses of length 0 or 1 are ignored, leaving the current list on screen.
            if (serverResponse.Length > 1)
            {
                JsonData response = JsonMapper.ToObject(serverResponse);
                // A message other than "Success" is shown and the existing list stays as it was.
                if (response["message"].ToString() != "Success")
                {
                    MainMenuController.instance.ShowMessage(response["message"].ToString(), null, "OK");
                    return;
                }

                gameCellDataList = new List<GameCellData>();

                for (int i = 0; i < response["result"].Count; i++)
                {
                    JsonData roomJson = response["result"][i];

                    // Numeric fields are read through LitJson's explicit int conversion.
                    int isPracticeMatch = (int)roomJson["RUMMYROOM_ISPRACTICE"];
                    int roomType = (int)roomJson["RUMMYROOM_TYPE"];
                    int subRoomType = (int)roomJson["RUMMYROOM_SUBTYPE"];
                    // Example: two rooms that both have practice 0, type 1 and subtype 2 land in
                    // one cell and differ only in their player entries.
                    GameCellData gameCellData = GetGameCellData(isPracticeMatch, roomType, subRoomType, gameCellDataList);
                    gameCellData.ScrollView = this;
                    int playerSet = (int)roomJson["RUMMYROOM_PLAYER"];
                    List<GamePlayerData> playerDataList = gameCellData.GetGamePlayerData(playerSet);

                    GamePlayerData gamePlayerData = new GamePlayerData();
                    gamePlayerData.RUMMYROOM_ID = (int)roomJson["RUMMYROOM_ID"];
                    gamePlayerData.ADMIN_ID = (int)roomJson["ADMIN_ID"];
                    gamePlayerData.RUMMYROOM_TITLE = roomJson["RUMMYROOM_TITLE"].ToString();
                    gamePlayerData.RUMMYROOM_DESC = roomJson["RUMMYROOM_DESC"].ToString();
                    gamePlayerData.RUMMYROOM_ADMINCOMM = (int)roomJson["RUMMYROOM_ADMINCOMM"];
                    gamePlayerData.RUMMYROOM_WAITINGTIME = (int)roomJson["RUMMYROOM_WAITINGTIME"];
                    gamePlayerData.RUMMYROOM_CARDDROPTIME = (int)roomJson["RUMMYROOM_CARDDROPTIME"];
                    gamePlayerData.RUMMYROOM_ENTRYAMT = (int)roomJson["RUMMYROOM_ENTRYAMT"];
                    gamePlayerData.RUMMYROOM_POINTVALUE = (int)roomJson["RUMMYROOM_POINTVALUE"];
                    gamePlayerData.RUMMYROOM_CANDROP = (int)roomJson["RUMMYROOM_CANDROP"];
                    gamePlayerData.RUMMYROOM_FIRSTDROPPOINT = (int)roomJson["RUMMYROOM_FIRSTDROPPOINT"];
                    gamePlayerData.RUMMYROOM_MIDDLEDROPPOINT = (int)roomJson["RUMMYROOM_MIDDLEDROPPOINT"];
                    gamePlayerData.RUMMYROOM_STATUS = (int)roomJson["RUMMYROOM_STATUS"];
                    gamePlayerData.RUMMYROOM_TT = roomJson["RUMMYROOM_TT"].ToString();

                    playerDataList.Add(gamePlayerData);


                }

                // Cells order by practice flag, then type, then subtype, e.g. (0,2,1) before
                // (1,0,0).
                gameCellDataList.Sort(new GameCellSorting());

                for (int i = 0; i < gameCellDataList.Count; i++)
                {
                    // The null checks allow a cell to hold only one of the two player-count lists.
                    if (gameCellDataList[i].TwoPlayerData != null)
                    {
                        gameCellDataList[i].TwoPlayerData.Sort(new GamePlayDataSort());
                    }
                    if (gameCellDataList[i].SixPlayerData != null)
                    {
                        gameCellDataList[i].SixPlayerData.Sort(new GamePlayDataSort());
                    }
                }

                UpdateData(gameCellDataList);


            }
        }
        else
        {
            Debug.LogError("Something went wrong request code is different = " + requestCode);
        }

    }

    /// <summary>
    /// Linear search on the three keys; on no match a new cell is created and appended, so each key
    /// combination appears once.
    /// </summary>
    GameCellData GetGameCellData(int isPracticeMatch, int roomType, int subRoomType, List<GameCellData> gameCellDataList)
    {
        GameCellData gameCellData = gameCellDataList.Find(delegate (GameCellData x)
        {
            return x.RUMMYROOM_ISPRACTICE == isPracticeMatch && x.RUMMYROOM_TYPE == roomType && x.RUMMYROOM_SUBTYPE == subRoomType;
        });

        if (gameCellData == null)
        {
            gameCellData = new GameCellData();
            gameCellData.RUMMYROOM_ISPRACTICE = isPracticeMatch;
            gameCellData.RUMMYROOM_TYPE = roomType;
            gameCellData.RUMMYROOM_SUBTYPE = subRoomType;
            gameCellDataList.Add(gameCellData);
        }

        return gameCellData;
    }

    /// <summary>
    /// Public so a caller can push its own item list; the scroller count is set from the same list.
    /// </summary>
    public void UpdateData(IList<GameCellData> items)
    {
        UpdateContents(items);
        scroller.SetTotalCount(items.Count);
    }

    class GameCellSorting : IComparer<GameCellData>
    {
        public int Compare(GameCellData one, GameCellData two)
        {
            if (one.RUMMYROOM_ISPRACTICE != two.RUMMYROOM_ISPRACTICE)
                return one.RUMMYROOM_ISPRACTICE.CompareTo(two.RUMMYROOM_ISPRACTICE);
            if (one.RUMMYROOM_TYPE != two.RUMMYROOM_TYPE)
                return one.RUMMYROOM_TYPE.CompareTo(two.RUMMYROOM_TYPE);
            return one.RUMMYROOM_SUBTYPE.CompareTo(two.RUMMYROOM_SUBTYPE);
        }
    }

    class GamePlayDataSort : IComparer<GamePlayerData>
    {
        public int Compare(GamePlayerData x, GamePlayerData y)
        {
            // Ascending entry amount; List.Sort is unstable, so rooms with equal amounts keep no
            // fixed order.
            return x.RUMMYROOM_ENTRYAMT.CompareTo(y.RUMMYROOM_ENTRYAMT);
        }
    }
}
