/*
 * Two plain holders that pair a sprite, a name and an index with a scroll view. The first refers
 * to a GameScrollView and the second to a SubMenuCashScrollView, and both constructors just store
 * their four arguments.
 */
using UnityEngine;

public class GameTypeItemData
{
    public Sprite sprite;
    public string name;
    public int index;
    public GameScrollView scrollView;

    public GameTypeItemData(Sprite sprite, string name, int index, GameScrollView scrollView)
    {
        this.sprite = sprite;
        this.name = name;
        this.index = index;
        this.scrollView = scrollView;
    }
}

public class CashGameTypeItemData
{
    public Sprite sprite;
    public string name;
    public int index;
    public SubMenuCashScrollView scrollView;

    public CashGameTypeItemData(Sprite sprite, string name, int index, SubMenuCashScrollView scrollView)
    {
        this.sprite = sprite;
        this.name = name;
        this.index = index;
        this.scrollView = scrollView;
    }
}
