/*
 * Lets the player cycle through table sprites with wraparound, showing the chosen one in the
 * centre and its neighbours at the sides. The index is loaded from player prefs on Start and
 * written back only by OnSelectTable, which also notifies the main menu. Start also picks the logo
 * sprite by game package.
 */
using UnityEngine;
using UnityEngine.UI;
public class TableSelectionManager : MonoBehaviour
{
    public Image tableImage;
    public Sprite[] tableSprites;
    public Image rightTableImage;
    public Image leftTableImage;

    private int currentSelectedTableIndex;
    public Image logo;
    public Sprite thunder, fair, rock;
    void AssignTableSprite()
    {
        tableImage.sprite = tableSprites[currentSelectedTableIndex];
        ChangeSideTables();
    }
    void ChangeSideTables()
    {
        // Neighbours wrap around: with 3 sprites, index 2 shows 0 on the right and 1 on the left,
        // and index 0 shows 1 on the right and 2 on the left.
        int rightIndex = currentSelectedTableIndex + 1;
        Debug.LogError("rightIndex = " + rightIndex);
        if (rightIndex >= tableSprites.Length)
        {
            rightIndex = 0;
        }
        if (rightIndex < 0)
        {
            rightIndex = tableSprites.Length - 1;
        }
        rightTableImage.sprite = tableSprites[rightIndex];
        int leftIndex = currentSelectedTableIndex - 1;

        if (leftIndex >= tableSprites.Length)
        {
            leftIndex = 0;
        }
        if (leftIndex < 0)
        {
            leftIndex = tableSprites.Length - 1;
        }
        Debug.LogError("leftIndex = " + leftIndex);
        leftTableImage.sprite = tableSprites[leftIndex];
    }
    /// <summary>
    /// Steps one table forward or back, wrapping past either end, then redraws all three images;
    /// the choice is not saved here.
    /// </summary>
    public void ChangeTable(bool isShowNext)
    {
        SoundManager.instance.PlayClickSound();
        if (isShowNext)
        {
            currentSelectedTableIndex++;
            if (currentSelectedTableIndex >= tableSprites.Length)
            {
                currentSelectedTableIndex = 0;
            }
        }
        else
        {
            currentSelectedTableIndex--;
            if (currentSelectedTableIndex < 0)
            {
                currentSelectedTableIndex = tableSprites.Length - 1;
            }
        }
        AssignTableSprite();
    }
    public void OnClickOnPlay()
    {
        SoundManager.instance.PlayClickSound();
        MainMenuController.instance.LoadInGameScene();
    }
    public void OnSelectTable()
    {
        PlayerPrefsData.SaveData(PrefsKey.SelectedTableIndex, currentSelectedTableIndex);
        MainMenuController.instance.SetTableImageIcon();
        MainMenuController.instance.HandleUiEvents(MainMenuButtonEvent.SELECT_TABLE);
    }
    void Start()
    {
        // Defaults to 0 when no index has been saved.
        currentSelectedTableIndex = PlayerPrefsData.GetInt(PrefsKey.SelectedTableIndex, 0);
        AssignTableSprite();
        // Packages not listed keep the logo's current sprite.
        switch (GlobalGameManager.instance.gamePackage)
        {
            case GamePackage.ThunderRummy:
                logo.sprite = thunder;
                break;
            case GamePackage.FairRummy:
                logo.sprite = fair;
                break;
            case GamePackage.RockRummy:
                logo.sprite = rock;
                break;
        }
    }
}
