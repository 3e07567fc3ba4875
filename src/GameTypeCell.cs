/*
 * Displays one rummy room category as a cell in a FancyScrollView list and lets the player pick
 * the player count and the entry fee before starting. UpdateContent stores the GameCellData
 * reference and redraws. The click handlers change the selection flag or a list index on that
 * shared object, then redraw through UpdateUI, which looks up the current variant again each time.
 * UpdatePosition drives a paused scroll animation from the list position. The Continue handler
 * copies the current variant into a RoomData and passes it to MainMenuController.StartGame.
 */
using FancyScrollView;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameTypeCell : FancyCell<GameCellData>
{
    [SerializeField] Animator animator = default;

    [SerializeField] Text gameTypeText = default;

    [SerializeField] Text gameSubTypeText = default;
    [SerializeField] Text gameSubTypeDescriptionText = default;

    [SerializeField] Text gamePopularityText = default;

    [SerializeField] Text totalPlayerText = default;
    [SerializeField] Text totalPlayerLeftText = default;
    [SerializeField] Text totalPlayerRightText = default;

    [SerializeField] Text entryText = default;
    [SerializeField] Text entryTextLeft = default;
    [SerializeField] Text entryTextRight = default;

    [SerializeField] Button leftPlayerSelectButton;
    [SerializeField] Button rightPlayerSelectButton;

    [SerializeField] Button leftEntryFeeSelectButton;
    [SerializeField] Button rightEntryFeeSelectButton;

    /// <summary>
    /// Refers to the scroll view's data item, since GameCellData is a class, so index and selection
    /// changes made here stay on that item when the cell later shows it again.
    /// </summary>
    GameCellData gameTypeStruct;
    /// <summary>
    /// Last position passed in, kept so OnEnable can reapply it.
    /// </summary>
    float currentPosition = 0;

    static class AnimatorHash
    {
        public static readonly int Scroll = Animator.StringToHash("ScrollAnimation");
    }

    public override void UpdateContent(GameCellData itemData)
    {
        gameTypeStruct = itemData;

        UpdateUI();
    }

    /// <summary>
    /// Plays the scroll animation at a normalized time equal to position, so a position of 0.5
    /// shows the clip's midpoint frame.
    /// </summary>
    public override void UpdatePosition(float position)
    {
        currentPosition = position;

        if (animator.isActiveAndEnabled)
        {
            animator.Play(AnimatorHash.Scroll, -1, position);
        }

        // 位置を固定するためにゼロにしておく
        animator.speed = 0;
    }

    /// <summary>
    /// Play is skipped while the animator is inactive, so re-enabling the cell reapplies the stored
    /// position.
    /// </summary>
    void OnEnable() => UpdatePosition(currentPosition);

    #region UI functions

    /// <summary>
    /// Every value here comes from the selected list and its index, so the selected list must hold
    /// at least one entry or the lookup throws.
    /// </summary>
    void UpdateUI()
    {
        gameTypeText.text = gameTypeStruct.RUMMYROOM_ISPRACTICE == 1 ? "PRACTICE" : "CASH";
        gameSubTypeText.text = GetSubTypeText();
        gameSubTypeDescriptionText.text = GetSubTypeDescriptionText();

        TogglePlayerSelectButton();
        ToggleEntryFeeSelectButton();

        UpdatePlayerSelectionText();
        UpdatePlayerEntryFeeText();
    }

    #endregion

    #region GameCellData

    string GetGameTypeText()
    {
        return GetCurrentGameCellData().RUMMYROOM_TITLE;
    }

    string GetSubTypeDescriptionText()
    {
        return GetCurrentGameCellData().RUMMYROOM_DESC;
    }

    /// <summary>
    /// Points rooms (type 1) show the per-point value, and every other type shows the entry amount.
    /// </summary>
    string GetEntry()
    {
        if (gameTypeStruct.RUMMYROOM_TYPE == 1)//Points
        {
            return GetCurrentGameCellData().RUMMYROOM_POINTVALUE.ToString();
        }

        return GetCurrentGameCellData().RUMMYROOM_ENTRYAMT.ToString();
    }

    /// <summary>
    /// Shows the fee of the previous variant in the selected list, or an empty string when the
    /// current variant is the first.
    /// </summary>
    string GetLeftEntry()
    {
        GamePlayerData leftGameCellData = GetLeftGameCellData();

        if (leftGameCellData == null)
        {
            return "";
        }

        if (gameTypeStruct.RUMMYROOM_TYPE == 1)//Points
        {
            return leftGameCellData.RUMMYROOM_POINTVALUE.ToString();
        }

        return leftGameCellData.RUMMYROOM_ENTRYAMT.ToString();
    }

    /// <summary>
    /// Mirrors GetLeftEntry for the next variant. With three variants and index 2 there is no next
    /// one, so the text is empty.
    /// </summary>
    string GetRightEntry()
    {
        GamePlayerData rightGameCellData = GetRightGameCellData();

        if (rightGameCellData == null)
        {
            return "";
        }

        if (gameTypeStruct.RUMMYROOM_TYPE == 1)//Points
        {
            return rightGameCellData.RUMMYROOM_POINTVALUE.ToString();
        }

        return rightGameCellData.RUMMYROOM_ENTRYAMT.ToString();
    }

    /// <summary>
    /// The selection flag picks the list and that list's own index picks the variant, so each list
    /// keeps its own position.
    /// </summary>
    GamePlayerData GetCurrentGameCellData()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
            return gameTypeStruct.TwoPlayerData[gameTypeStruct.TwoPlayerDataIndex];

        return gameTypeStruct.SixPlayerData[gameTypeStruct.SixPlayerDataIndex];
    }

    /// <summary>
    /// Index 0 has no previous variant and gives null instead of reading index -1.
    /// </summary>
    GamePlayerData GetLeftGameCellData()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
        {
            if (gameTypeStruct.TwoPlayerDataIndex > 0)
                return gameTypeStruct.TwoPlayerData[gameTypeStruct.TwoPlayerDataIndex - 1];
            else
                return null;
        }
        if (gameTypeStruct.SixPlayerDataIndex > 0)
            return gameTypeStruct.SixPlayerData[gameTypeStruct.SixPlayerDataIndex - 1];
        return null;
    }

    /// <summary>
    /// A next variant exists only while the index is below Count - 1. With Count 3 that means
    /// indices 0 and 1.
    /// </summary>
    GamePlayerData GetRightGameCellData()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
        {
            if (gameTypeStruct.TwoPlayerDataIndex < gameTypeStruct.TwoPlayerData.Count - 1)
                return gameTypeStruct.TwoPlayerData[gameTypeStruct.TwoPlayerDataIndex + 1];
            else
                return null;
        }
        if (gameTypeStruct.SixPlayerDataIndex < gameTypeStruct.SixPlayerData.Count - 1)
            return gameTypeStruct.SixPlayerData[gameTypeStruct.SixPlayerDataIndex + 1];
        return null;
    }

    string GetTotalPlayer()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
            return "2";
        else
            return "6";
    }

    /// <summary>
    /// Pool subtype 101 and best-of subtype 2 give the first label and any other subtype gives the
    /// second, as RoomHandler reads them. Types outside 1 to 3 show "UNKNOWN".
    /// </summary>
    string GetSubTypeText()
    {
        switch (gameTypeStruct.RUMMYROOM_TYPE)
        {
            case 1: return "POINTS";
            case 2:
                {
                    if (gameTypeStruct.RUMMYROOM_SUBTYPE == 101)
                    {
                        return "101";
                    }
                    else
                    {
                        return "201";
                    }
                }
            case 3:
                {
                    if (gameTypeStruct.RUMMYROOM_SUBTYPE == 2)
                    {
                        return "BO2";
                    }
                    else
                    {
                        return "BO3";
                    }
                }
        }
        return "UNKNOWN";
    }

    #endregion

    #region OnClick methods

    /// <summary>
    /// The room data is built before the sound and the start call, from whichever variant is
    /// selected at click time.
    /// </summary>
    public void OnContinueButtonClicked()
    {
        RoomData roomData = MakeRoomData();

        SoundManager.instance.PlayClickSound();
        MainMenuController.instance.StartGame(roomData);
    }

    /// <summary>
    /// Switches to the two-player list without touching either index, so the fee chosen earlier in
    /// that list is shown again.
    /// </summary>
    public void OnLeftPlayerSelectButtonClicked()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
            return;

        gameTypeStruct.isTwoPlayerSelected = true;

        SoundManager.instance.PlayClickSound();
        UpdateUI();
    }

    public void OnRightPlayerSelectButtonClicked()
    {
        if (!gameTypeStruct.isTwoPlayerSelected)
            return;

        gameTypeStruct.isTwoPlayerSelected = false;

        SoundManager.instance.PlayClickSound();
        UpdateUI();
    }

    /// <summary>
    /// Stops at the first variant. The sound and redraw run only when the index actually moved.
    /// </summary>
    public void OnLeftEntryFeeSelectButtonClicked()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
        {
            if (gameTypeStruct.TwoPlayerDataIndex == 0)
                return;

            gameTypeStruct.TwoPlayerDataIndex--;
        }

        else
        {
            if (gameTypeStruct.SixPlayerDataIndex == 0)
                return;

            gameTypeStruct.SixPlayerDataIndex--;
        }

        SoundManager.instance.PlayClickSound();
        UpdateUI();
    }

    /// <summary>
    /// Stops at the last variant, Count - 1, so the index never passes the end of the selected
    /// list.
    /// </summary>
    public void OnRightEntryFeeSelectButtonClicked()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
        {
            if (gameTypeStruct.TwoPlayerDataIndex == gameTypeStruct.TwoPlayerData.Count - 1)
                return;

            gameTypeStruct.TwoPlayerDataIndex++;
        }

        else
        {
            if (gameTypeStruct.SixPlayerDataIndex == gameTypeStruct.SixPlayerData.Count - 1)
                return;

            gameTypeStruct.SixPlayerDataIndex++;
        }

        SoundManager.instance.PlayClickSound();
        UpdateUI();
    }

    #endregion

    #region Toggle UI functions

    /// <summary>
    /// A player-count arrow appears only for the other count, and only when that count's list
    /// exists, so a category with a single list shows neither arrow.
    /// </summary>
    void TogglePlayerSelectButton()
    {
        leftPlayerSelectButton.gameObject.SetActive(!gameTypeStruct.isTwoPlayerSelected && gameTypeStruct.TwoPlayerData != null);
        rightPlayerSelectButton.gameObject.SetActive(gameTypeStruct.isTwoPlayerSelected && gameTypeStruct.SixPlayerData != null);
    }

    /// <summary>
    /// The arrows follow the same bounds as the click handlers: left is hidden at index 0 and right
    /// is hidden at the last index.
    /// </summary>
    void ToggleEntryFeeSelectButton()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
        {
            leftEntryFeeSelectButton.gameObject.SetActive((gameTypeStruct.TwoPlayerDataIndex > 0));
            rightEntryFeeSelectButton.gameObject.SetActive((gameTypeStruct.TwoPlayerDataIndex < gameTypeStruct.TwoPlayerData.Count - 1));
        }

        else
        {
            leftEntryFeeSelectButton.gameObject.SetActive((gameTypeStruct.SixPlayerDataIndex > 0));
            rightEntryFeeSelectButton.gameObject.SetActive((gameTypeStruct.SixPlayerDataIndex < gameTypeStruct.SixPlayerData.Count - 1));
        }
    }

    #endregion

    #region Update UI Functions

    /// <summary>
    /// The centre label shows the selected count. The side label shows the other count only when
    /// its list exists, which matches the arrows.
    /// </summary>
    void UpdatePlayerSelectionText()
    {
        if (gameTypeStruct.isTwoPlayerSelected)
        {
            totalPlayerLeftText.text = "";
            totalPlayerText.text = "2";
            totalPlayerRightText.text = (gameTypeStruct.SixPlayerData == null) ? "" : "6";
        }
        else
        {
            totalPlayerLeftText.text = (gameTypeStruct.TwoPlayerData == null) ? "" : "2";
            totalPlayerText.text = "6";
            totalPlayerRightText.text = "";
        }
    }

    /// <summary>
    /// The side labels are empty at either end of the list, because GetLeftEntry and GetRightEntry
    /// return "" there.
    /// </summary>
    void UpdatePlayerEntryFeeText()
    {
        entryTextLeft.text = GetLeftEntry();
        entryText.text = GetEntry();
        entryTextRight.text = GetRightEntry();
    }
    
    #endregion

    #region Utils

    RoomData MakeRoomData()
    {
        // For Points rooms, the chips needed to join are the per-point value times
        // GameConstants.MAX_CARDS_POINT, both parsed as floats, so a point value of 5 needs five
        // times that limit. Other types need just the entry amount. The title is the subtype label
        // and the subtitle is the room title.
        RoomData roomData = new RoomData
        {
            roomId = GetCurrentGameCellData().RUMMYROOM_ID.ToString(),
            title = GetSubTypeText(), 
            subtitle = GetCurrentGameCellData().RUMMYROOM_TITLE,
            playersCount = GetTotalPlayer(),
            values =  GetEntry(),
            valueType = GetCurrentGameCellData().RUMMYROOM_POINTVALUE.ToString(), //how much to deduct on winner
            gameOrPoint = gameTypeStruct.RUMMYROOM_SUBTYPE,
            isDropAvailable = GetCurrentGameCellData().RUMMYROOM_CANDROP.ToString().Contains("1"),
            requireAmountForEntry = (gameTypeStruct.RUMMYROOM_TYPE == 1) ? (float.Parse(GetEntry()) * float.Parse(GetMaxPointLimit)).ToString() : GetEntry(), //how much chip needed to join
            gameMode = GameMode.ONLINE,
            gameType = GetGameType(),
            firstDrop =  GetCurrentGameCellData().RUMMYROOM_FIRSTDROPPOINT.ToString(),
            middleDrop = GetCurrentGameCellData().RUMMYROOM_MIDDLEDROPPOINT.ToString(),
            commission = GetCurrentGameCellData().RUMMYROOM_ADMINCOMM.ToString(),
            isPractiseGame = gameTypeStruct.RUMMYROOM_ISPRACTICE,
        };
        return roomData;
    }

    /// <summary>
    /// Returns the constant as a string so it passes through the same float.Parse as the entry
    /// value.
    /// </summary>
    private string GetMaxPointLimit => GameConstants.MAX_CARDS_POINT+"";

    /// <summary>
    /// Types 1 to 3 map to Point, Pool and Best-of. Any other type falls back to Point, while
    /// GetSubTypeText shows "UNKNOWN" for it.
    /// </summary>
    GameType GetGameType()
    {
        switch (gameTypeStruct.RUMMYROOM_TYPE)
        {
            case 1: return GameType.POINT;
            case 2: return GameType.POOL;
            case 3: return GameType.BEST_OF;
        }

        return GameType.POINT;
    }

    #endregion
}
