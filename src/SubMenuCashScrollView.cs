/*
 * A FancyScrollView carousel of game types. Start turns the inspector list of name-and-sprite
 * pairs into CashGameTypeItemData that carry their list index and this view, then hands them to
 * the base view and the scroller. Each cell shows its sprite and name and drives a paused animator
 * clip by scroll position. The clip's frames therefore set how the cell looks along the scroll,
 * and its button reports the cell's index back to the scroll view.
 */
using UnityEngine.UI;
using FancyScrollView;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SubMenuCashGameTypeCell : FancyCell<CashGameTypeItemData>
{
    [SerializeField] Animator animator = default;
    [SerializeField] Image image = default;
    [SerializeField] Text text = default;

    static class AnimatorHash
    {
        public static readonly int Scroll = Animator.StringToHash("ScrollAnimation");
    }
    /// <summary>
    /// Stays -1 until UpdateContent gives the cell an item.
    /// </summary>
    int index = -1;
    SubMenuCashScrollView scrollView;
    float currentPosition = 0;

    public override void UpdateContent(CashGameTypeItemData itemData)
    {
        image.sprite = itemData.sprite;
        text.text = itemData.name;
        index = itemData.index;
        scrollView = itemData.scrollView;
    }

    /// <summary>
    /// The scroll position is used as the clip's normalized time, and speed 0 freezes that frame,
    /// so only scrolling moves the animation. Play is skipped while the animator is inactive, so
    /// the position is stored.
    /// </summary>
    public override void UpdatePosition(float position)
    {
        currentPosition = position;

        if (animator.isActiveAndEnabled)
        {
            animator.Play(AnimatorHash.Scroll, -1, position);
        }

        animator.speed = 0;
    }

    /// <summary>
    /// Re-applies the stored position when the cell is enabled again.
    /// </summary>
    void OnEnable() => UpdatePosition(currentPosition);

    public void OnContinueButtonClicked() => scrollView.OnItemButtonClicked(index);
}

public class SubMenuCashScrollView : FancyScrollView<CashGameTypeItemData>
{
    [SerializeField] Scroller scroller = default;
    [SerializeField] GameObject cellPrefab = default;
    [SerializeField] private List<GameTypeStruct> gameTypeList = default;
    [SerializeField] bool IsCash = default;

    [Serializable]
    public struct GameTypeStruct
    {
        public string gameName;
        public Sprite image;
    }


    protected override GameObject CellPrefab => cellPrefab;

    void Start()
    {
        // Each item gets its list index, which the cell later passes back to OnItemButtonClicked.
        CashGameTypeItemData[] itemDataArray = new CashGameTypeItemData[gameTypeList.Count];

        for (int i = 0; i < gameTypeList.Count; i++)
        {
            itemDataArray[i] = new CashGameTypeItemData(gameTypeList[i].image, gameTypeList[i].gameName, i, this);
        }

        UpdateData(itemDataArray);
    }

    public void UpdateData(IList<CashGameTypeItemData> items)
    {
        // Sets the cell contents and then the scroller's total, so both match items.Count.
        UpdateContents(items);
        scroller.SetTotalCount(items.Count);
    }

    public void OnItemButtonClicked(int itemIndex)
    {
        switch (itemIndex)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }
}
