// Stand-in for FancyScrollView (a scroll-view library): the base classes that the game's scroll views and cells
// derive from, with only the members they override and call. UpdateContents makes one cell per item from CellPrefab.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FancyScrollView
{
    public abstract partial class FancyScrollView<TItemData> : MonoBehaviour
    {
        [SerializeField] protected float cellInterval = 0.2f;
        [SerializeField] protected float scrollOffset = 0.5f;
        [SerializeField] protected Transform cellContainer = default;
        protected readonly List<FancyCell<TItemData>> pool = new List<FancyCell<TItemData>>();

        protected abstract GameObject CellPrefab { get; }
        protected IList<TItemData> ItemsSource { get; set; } = new List<TItemData>();

        /// <summary>Keeps the items and gives each its cell (made from CellPrefab when missing), content and position.</summary>
        protected virtual void UpdateContents(IList<TItemData> itemsSource)
        {
            ItemsSource = itemsSource;
            while (pool.Count < itemsSource.Count)
            {
                FancyCell<TItemData> cell = Instantiate(CellPrefab, cellContainer).GetComponent<FancyCell<TItemData>>();
                cell.Index = pool.Count;
                pool.Add(cell);
            }
            for (int i = 0; i < pool.Count; i++)
            {
                pool[i].SetVisible(i < itemsSource.Count);
                if (i >= itemsSource.Count) continue;
                pool[i].UpdateContent(itemsSource[i]);
                pool[i].UpdatePosition(scrollOffset + i * cellInterval);
            }
        }
    }

    public abstract partial class FancyCell<TItemData> : MonoBehaviour
    {
        public int Index { get; set; } = -1;
        public virtual void SetVisible(bool visible) => gameObject.SetActive(visible);
        public abstract void UpdateContent(TItemData itemData);
        public abstract void UpdatePosition(float position);
    }

    public partial class Scroller : UIBehaviour
    {
        int totalCount;
        public void SetTotalCount(int totalCount) => this.totalCount = totalCount;
    }
}
