/*
 * Tracks rows added to a vertical ScrollRect and sizes their content to fit them. Start
 * locks scrolling to vertical only, and AddItem records rows. UpdateItemList counts the active
 * rows and sets the content's height, and ClearItemList destroys every recorded row instead of
 * pooling it.
 */
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/*  IFUIScrollViewV.cs
 *  
 *  纵向滚动控制器
 *
 */
public class IFUIScrollViewV : IFBaseComponent
{
    [HeaderName("内容组件高度")]
    public int mHeight = 10;
    [HeaderName("内容组件边距")]
    public int mMargin = 10;
    [HeaderName("每行个数")]
    public int mHSize = 1;
    [HeaderName("滚动内容区域")]
    public GameObject ScrollViewContent;
    [HideInInspector]
    protected ScrollRect mScrollRect;

    protected List<GameObject> mItemList = new List<GameObject>();

    // Start is called before the first frame update
    protected void Awake()
    {
        base.Awake();
        if(ScrollViewContent == null)
        {
            ScrollViewContent = gameObject.transform.Find("mScrollView.ScrollViewContent")?.gameObject;
        }
        this.GetOrNullCheckComponentOrInChindren(ref mScrollRect);
    }
    protected void Start()
    {
        base.Start();
        if(mScrollRect != null)
        {
            mScrollRect.horizontal = false;
            mScrollRect.vertical = true;
        }
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();
    }

    /**
     *  获得列表
     */
    public int ItemCount
    {
        get
        {
            return mItemList.Count;
        }

    }
    /**
     *  显示列表
     */
    public void UpdateItemList()
    {
        RectTransform contentRect = ScrollViewContent.GetComponent<RectTransform>();

        //计算ITEM 个数
        int contentCount = 0;
        // Only active rows are counted, so hidden rows take no space.
        mItemList.ForEach(gobj =>
        {
            if (gobj.activeSelf)
            {
                contentCount++;
            }
        });
        int tmpSize = contentCount / mHSize;
        if (contentCount % mHSize > 0)
        {
            tmpSize++;
        }
        // Rows are rounded up, and gaps fall only between rows. For example, 5 active items at 2
        // per row make 3 rows, so height 10 and margin 10 give 30+20 = 50; no rows give 0.
        float contentHeight = tmpSize > 0 ? tmpSize * mHeight + (tmpSize - 1) * mMargin : 0;
        contentRect.SetHeight(contentHeight);
    }
    public void AddItem(GameObject obj)
    {
        mItemList.Add(obj);
    }
    /**
     *  清空列表
     */
    public void ClearItemList()
    {
        for(int i = 0; i < mItemList.Count; i++)
        {
            // Rows are destroyed, not hidden, so they cannot be reused after clearing.
            Destroy(mItemList[i].gameObject);
        }
        mItemList.Clear();
    }

}
