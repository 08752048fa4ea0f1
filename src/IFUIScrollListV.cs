/*
 * Shows a long vertical list through a small window of pooled rows. mMaxItemCount must hold the
 * row count, then UpdateContentHeight sizes the content and measures the row height, and
 * UpdateContentItems builds the window; scrolling reruns it while mCanUpdateItems is true. Each
 * update maps the content's scroll offset to a first row, hides rows outside the window, takes new
 * rows from the pool, lets the subclass fill them through OnUpdateItem, and places each one in its
 * fixed height slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 无限循环-纵向滚动列表
/// </summary>
public abstract class IFUIScrollListV : MonoBehaviour
{
    [HeaderName("滚动对象")]
    public ScrollRect mScrollRect;
    [HeaderName("滚动区域")]
    public GameObject mScrollContent;
    [HeaderName("对象池")]
    public GameObjectPool mOjectPool;
    [HeaderName("显示数量")]
    public int mShowCount = 5;
    [HeaderName("顶边距")]
    public float mPaddingTop = 15;   
    [HeaderName("底边距")]
    public float mPaddingBottom = 15;   
    /// <summary>
    /// Set only by UpdateContentHeight; while it is 0, every row is placed at -mPaddingTop.
    /// </summary>
    protected float mItemHeight = 0;
    protected int mMaxItemCount = 0;
    protected List<GameObject> mItemList = new List<GameObject>();
    /// <summary>
    /// Gates the scroll listener, so scrolling does nothing until this is set.
    /// </summary>
    protected bool mCanUpdateItems = false;

    /// <summary>
    /// 当前显示的项目列表
    /// </summary>
    public List<GameObject> ItemList
    {
        get
        {
            return mItemList;
        }
    }

    protected virtual void Awake()
    {
        mScrollRect = GetComponent<ScrollRect>();
        mOjectPool = GetComponent<GameObjectPool>();
        mScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
    }

    protected virtual void Start()
    {

    }
    /// <summary>
    /// 更新项目
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="index"></param>
    protected abstract void OnUpdateItem(GameObject obj, int index);
    protected void OnScrollValueChanged(Vector2 v)
    {
        if (mCanUpdateItems)
        {
            UpdateContentItems();
        }
    }
    /// <summary>
    /// 更新内容
    /// </summary>
    protected void UpdateContentItems()
    {
        var content_rt = mScrollContent.GetComponent<RectTransform>();

        float t = 0;

        // 防止差值为0的情况下除以除数为0
        if (content_rt.offsetMin.y != 0)
        {
            // Scroll fraction: offsetMax.y is how far the content has moved up. For example, 300
            // over (700 + 300) gives 0.3, which maps to row 15 of 50.
            t = content_rt.offsetMax.y / (Mathf.Abs(content_rt.offsetMin.y) + content_rt.offsetMax.y);
        }
        var index = (int)(t * mMaxItemCount);

        if (index < 0)
        {
            index = 0;
        }

        // The window runs from index to bottom inclusive, so it holds mShowCount + 1 rows unless
        // it is clamped.
        var bottom = index + mShowCount;

        if (bottom >= mMaxItemCount)
        {
            bottom = mMaxItemCount - 1;
        }
        // Near the end the window is shifted up to keep its size. With 18 rows and index 15,
        // bottom clamps to 17 and index becomes 12.
        if (bottom - index < mShowCount)
        {
            index = bottom - mShowCount;
            if (index < 0)
            {
                index = 0;
            }
        }

        var remove_items = new List<GameObject>();
        foreach (var item in mItemList)
        {
            var comp = item.GetComponent<IFUIScrollItem>();
            // Rows outside the window, or entries without a tag, are hidden and dropped from the
            // list.
            if (comp == null || comp.index < index || comp.index > bottom)
            {
                remove_items.Add(comp.gameObject);
            }
        }
        foreach (var item in remove_items)
        {
            mItemList.Remove(item);
            item.SetActive(false);
        }
        var content_trans = mScrollContent.transform;
        for (var i = index; i <= bottom; i++)
        {
            // A row already shown for index i is kept as it is and is not filled again.
            var find = mItemList.FirstOrDefault(d =>
            {
                var scrollComp = d.GetComponent<IFUIScrollItem>();
                return scrollComp != null && scrollComp.index == i;
            });
            if (find == null)
            {
                var obj = mOjectPool.GetPoolObject();
                if (obj != null)
                {
                    obj.transform.SetParent(content_trans);
                    var scroll_item_comp = obj.GetComponent<IFUIScrollItem>();

                    if (scroll_item_comp == null)
                    {
                        scroll_item_comp = obj.AddComponent<IFUIScrollItem>();
                    }
                    scroll_item_comp.index = i;
                    obj.name = "n" + i;
                    OnUpdateItem(obj, i);
                    var rt = obj.GetComponent<RectTransform>();
                    rt.SetLeft(0).SetRight(0);
                    // Rows are stacked from the top. Row 3 with a height of 80 and a top padding
                    // of 15 sits at y = -255.
                    rt.SetY(-i * mItemHeight - mPaddingTop);

                    mItemList.Add(obj);
                }
            }
        }
        // Rows added at the end are sorted back into row order, and sibling order then follows the
        // list, so the hierarchy matches the data.
        mItemList.Sort((a, b) =>
        {
            var aComp = a.GetComponent<IFUIScrollItem>();
            var bComp = b.GetComponent<IFUIScrollItem>();
            if (aComp != null && bComp != null)
            {
                return aComp.index - bComp.index;
            }
            return 0;
        });
        for (var i = 0; i < mItemList.Count; i++)
        {
            mItemList[i].transform.SetSiblingIndex(i);
        }
        for (var i = 0; i < mItemList.Count; i++)
        {
            // Pooled objects are activated only after they are placed and ordered.
            mItemList[i].SetActive(true);
        }
    }
    /// <summary>
    /// 清空所有的Item
    /// </summary>
    protected void ClearAllItem()
    {
        if (mItemList != null)
        {
            for (int i = 0; i < mItemList.Count; i++)
            {
                mItemList[i].SetActive(false);
            }
            mItemList.Clear();
        }
    }
    protected void ScrollToTop()
    {
        var content_rt = mScrollContent.GetComponent<RectTransform>();
        content_rt.SetY(0);
    }
    /// <summary>
    /// 更新内容的高度
    /// </summary>
    protected void UpdateContentHeight()
    {
        var max_count = mMaxItemCount;
        // One pooled object serves only to measure the row height, and it is deactivated
        // afterwards.
        var item_obj = mOjectPool.GetPoolObject();
        if (item_obj != null)
        {
            var rect = item_obj.GetComponent<RectTransform>();
            float item_height = 0;
            rect.GetHeight(ref item_height);
            mItemHeight = item_height;
            // For example, 20 rows of height 80 with padding of 15 at the top and bottom give
            // 1630.
            var content_height = max_count * item_height + mPaddingTop + mPaddingBottom;
            mScrollContent.GetComponent<RectTransform>().SetHeight(content_height);
            item_obj.SetActive(false);
        }
    }
}
