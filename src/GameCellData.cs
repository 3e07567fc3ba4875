/*
 * Holds one room category's settings and its room variants, split into a two-player list and a
 * six-player list. GetGamePlayerData creates the requested list on first use. The selection flag
 * and the two per-list indices record which variant is shown, and GameTypeCell reads and changes
 * these fields directly.
 */
using System.Collections.Generic;

public class GameCellData
{
    public int RUMMYROOM_TYPE;
    public int RUMMYROOM_SUBTYPE;
    public int RUMMYROOM_ISPRACTICE;
    public GameScrollView ScrollView;
    
    public List<GamePlayerData> TwoPlayerData;
    public List<GamePlayerData> SixPlayerData;

    public bool isTwoPlayerSelected;
    public int TwoPlayerDataIndex = 0;
    public int SixPlayerDataIndex = 0;
    

    /// <summary>
    /// Any player count other than 2 returns the six-player list. Asking for 2 also marks the
    /// two-player list as selected.
    /// </summary>
    internal List<GamePlayerData> GetGamePlayerData(int player)
    {
        if (player == 2)
        {
            if (TwoPlayerData == null)
            {
                TwoPlayerData = new List<GamePlayerData>();
            }

            isTwoPlayerSelected = true;
            return TwoPlayerData;
        }

        if (SixPlayerData == null)
        {
            SixPlayerData = new List<GamePlayerData>();
        }

        return SixPlayerData;
    }
}

public class GamePlayerData
{
    public int RUMMYROOM_ID;
    public int ADMIN_ID;
    public string RUMMYROOM_TITLE;
    public string RUMMYROOM_DESC;
    public int RUMMYROOM_ADMINCOMM;
    public int RUMMYROOM_WAITINGTIME;
    public int RUMMYROOM_CARDDROPTIME;
    public int RUMMYROOM_ENTRYAMT;
    public int RUMMYROOM_POINTVALUE;
    public int RUMMYROOM_CANDROP;
    public int RUMMYROOM_FIRSTDROPPOINT;
    public int RUMMYROOM_MIDDLEDROPPOINT;
    public int RUMMYROOM_STATUS;
    public string RUMMYROOM_TT;

    public bool IsDropAvailable => RUMMYROOM_CANDROP == 1;
}
