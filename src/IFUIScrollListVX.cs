/*
 * Shows a long list through a few recycled rows. A subclass sets mMaxItemCount, calls
 * UpdateContentHeight to size the content and learn the row height, then calls UpdateContentItems
 * to place only the rows near the scroll position. Rows come from the GameObjectPool on the same
 * object, and a row is free again once it is inactive. Each row's IFUIScrollItem index ties it to
 * a data position, and OnUpdateItem fills it. Scrolling re-runs placement only once
 * mCanUpdateItems is true.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
/**
 *  可复用滚动显示的对象池
 */
public abstract class IFUIScrollListVX : MonoBehaviour
{
    [HeaderName("滚动对象")]
    public ScrollRect mScrollRect;
    [HeaderName("滚动区域")]
    public GameObject mScrollContent;
    [HeaderName("显示数量")]
    public int mShowCount = 5;
    [HeaderName("顶边距")]
    public float mPaddingTop = 15;
    [HeaderName("底边距")]
    public float mPaddingBottom = 15;
    [HeaderName("每一行的个数")]
    public int mItemHSize = 1;
    [HeaderName("对象池")]
    public GameObjectPool mOjectPool;

    /// <summary>
    /// Set by UpdateContentHeight from a pooled row's height and used for every row's Y, so it
    /// stays 0 until that method has run.
    /// </summary>
    protected float mItemHeight;
    protected int mMaxItemCount;
    protected bool mCanUpdateItems = false;
    public List<GameObject> mItemList = new List<GameObject>();
    protected abstract void OnUpdateItem(GameObject obj, int index);
    protected void Awake()
    {
        // Both references are taken from this GameObject and replace anything set in the
        // inspector, so the ScrollRect and the pool must sit here.
        mScrollRect = GetComponent<ScrollRect>();
        mOjectPool = GetComponent<GameObjectPool>();
        mScrollRect.onValueChanged.AddListener(OnScrollValueChanged);
    }

    // Start is called before the first frame update
    protected void Start()
    {
       
    }
    protected void OnScrollValueChanged(Vector2 v)
    {
        if (mCanUpdateItems)
        {
            UpdateContentItems();
        }
    }
    /**
     *  刷新item的显示列表
     */
    public void UpdateContentItems()
    {
        RectTransform contentRect = mScrollContent.GetComponent<RectTransform>();
        int count = mMaxItemCount;
        float percent = 0;
        if (contentRect.offsetMin.y != 0)
        {
            // Scroll fraction taken from the content's offsets: offsetMax.y 300 and offsetMin.y
            // -700 give 300/1000 = 0.3.
            percent = contentRect.offsetMax.y / (Mathf.Abs(contentRect.offsetMin.y) + contentRect.offsetMax.y);
        }
        float width = contentRect.rect.width;
        float startX = -width / 2.0f;
        float spaceX = width / mItemHSize; //每个Item的宽度

        // With 0.3 of 50 items at one per row, showMin is 15-1 = 14 and showMax is 19. The range
        // is inclusive, so mShowCount+1 rows are shown.
        int showMin = (int)(percent * count) - mItemHSize;
        if (showMin < 0)
        {
            showMin = 0;
        }
        int showMax = showMin + mShowCount;
        if (showMax >= count)
        {
            showMax = count - 1;
        }
        // Near the end the window slides back: with 3 items showMax becomes 2 and showMin -3
        // clamps to 0, so all three rows show.
        if (showMax - showMin < mShowCount)
        {
            showMin = showMax - mShowCount;
            if (showMin < 0)
            {
                showMin = 0;
            }
        }

        /*  删除内容 */
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < mItemList.Count; i++)
        {
            GameObject go = mItemList[i];
            IFUIScrollItem item = go.GetComponent<IFUIScrollItem>();

            // Rows whose index is outside the window are hidden and dropped from mItemList, which
            // frees them for the pool.
            if (item == null || item.index < showMin || item.index > showMax)
            {
                list.Add(item.gameObject);
            }

        }
        for (int i = 0; i < list.Count; i++)
        {
            mItemList.Remove(list[i]);
            list[i].SetActive(false);
        }


        Transform parent = mScrollContent.transform;
        for (int i = showMin; i <= showMax; i++)
        {
            // Rows that already show their index are kept as they are, and only missing indexes
            // take a pool object.
            GameObject tmpObj = mItemList.FirstOrDefault(d =>
            {
                IFUIScrollItem item = d.GetComponent<IFUIScrollItem>();
                if (item != null && item.index == i)
                {
                    return true;
                }
                return false;
            });
            if (tmpObj == null)//未找到对应的数据
            {
                tmpObj = mOjectPool.GetPoolObject();
                if (tmpObj != null)
                {
                    tmpObj.transform.SetParent(parent);
                    IFUIScrollItem item = tmpObj.GetComponent<IFUIScrollItem>();
                    if (item == null)
                    {
                        item = tmpObj.AddComponent<IFUIScrollItem>();
                    }
                    item.index = i;
                    tmpObj.name = "n" + i;
                    OnUpdateItem(tmpObj, i);
                    /*  计算坐标 */
                    RectTransform itemRect = tmpObj.GetComponent<RectTransform>();
                    // Column and row come from the index. With mItemHSize 2 and width 400, startX
                    // is -200 and spaceX is 200, so index 5 sits at X 0 and Y
                    // -2*mItemHeight-mPaddingTop.
                    int indexSize = i % mItemHSize;
                    itemRect.SetX(startX + indexSize * spaceX);
                    itemRect.SetY(-(i / mItemHSize) * mItemHeight - mPaddingTop);
                    mItemList.Add(tmpObj);
                }
            }
        }
        /*  重新排序 */
        for (int i = 0; i < mItemList.Count; i++)
        {
            // Sibling order follows mItemList, where kept rows come first and new rows are
            // appended; it is not sorted by index.
            mItemList[i].transform.SetSiblingIndex(i);
        }
        for (int i = 0; i < mItemList.Count; i++)
        {
            mItemList[i].SetActive(true);
        }
    } 
    /**
     *  直接隐藏所有ITEM  
     */
    protected  void ClearAllItem()
    {
        // Hidden rows become free in the pool again.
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
        RectTransform contentRect = mScrollContent.GetComponent<RectTransform>();
        contentRect.SetY(0);
    }

    protected void UpdateContentHeight()
    {
        int count = mMaxItemCount;
        // Takes one row only to measure its height, then hides it so the pool can hand it out
        // again.
        GameObject go = mOjectPool.GetPoolObject();
        if(go != null)
        {
            RectTransform itemRect = go.GetComponent<RectTransform>();
            float iheight = 0;
            itemRect.GetHeight(ref iheight);
            mItemHeight = iheight;
            // Rows are rounded up: 7 items at 2 per row make 4 rows, and with height 100 and both
            // paddings 15 the content becomes 430.
            int size = count / mItemHSize;
            if (count % mItemHSize > 0)
            {
                size++;
            }
            float cheight = size * iheight + mPaddingTop + mPaddingBottom;
            mScrollContent.GetComponent<RectTransform>().SetHeight(cheight);
            go.SetActive(false);
        }
    }

}
