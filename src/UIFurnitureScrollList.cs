/*
 * A vertical list of furniture config entries. Show only raises a flag. The next Update builds the
 * source list once, filters it, resizes the content, scrolls to the top and rebuilds the rows, and
 * OnUpdateItem binds each row to its entry. GuideLv1 and the furniture panel read the built rows
 * to find a row by position or by id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIFurnitureScrollList : IFUIScrollListV
{
    protected int mCatFilter;

    protected List<CD3Furniture> mAllItemList;
    protected List<CD3Furniture> mShowItemList;
    protected bool inited;
    protected bool mNeedUpdateItem = true;

    private void Update()
    {
        if (mNeedUpdateItem)
        {
            mNeedUpdateItem = false;
            // mCanUpdateItems stays false for the whole rebuild and is restored at the end.
            mCanUpdateItems = false;
            InitAllUIItem();
            UpdateItem();
            UpdateContentHeight();
            ScrollToTop();
            ClearAllItem();
            UpdateContentItems();
            mCanUpdateItems = true;
        }
    }

    public void UpdateItem()
    {
        // This does nothing until InitAllUIItem has created the lists.
        if (mShowItemList != null)
        {
            mShowItemList.Clear();
            if (mAllItemList != null)
            {
                for (var i = 0; i < mAllItemList.Count; i++)
                {
                    var one = mAllItemList[i];
                    // A filter of 0 keeps every entry; any other value keeps only the entries
                    // whose r1 equals it.
                    if (mCatFilter == 0 || one.r1 == mCatFilter)
                    {
                        mShowItemList.Add(one);
                    }
                }              
            }
            mMaxItemCount = mShowItemList.Count;
        }
    }

    private void InitAllUIItem()
    {
        // The source list is built only once, so later Show calls reuse it.
        if (inited)
        {
            return;
        }
        inited = true;
        mAllItemList = new List<CD3Furniture>();
        mShowItemList = new List<CD3Furniture>();
        var srclist = CfgDataHelper.Instance.CfgCD3FurnitureList;
        if (srclist == null)
        {
            return;
        }
        var len = srclist.Count;

        for (var i = 0; i < len; i++)
        {
            var one = srclist[i];
            // Only entries with an id above 0 and an lv of 1 are listed.
            if (one.id > 0 && one.lv == 1)
            {
                mAllItemList.Add(one);
            }
        }
    }

    internal void Show()
    {
        mNeedUpdateItem = true;
    }

    protected override void OnUpdateItem(GameObject obj, int index)
    {
        var cfg = mShowItemList[index];
        if (cfg != null)
        {
            var item = obj.GetComponent<UIFurnitureItem>();
            if (item != null)
            {
                item.SetId(cfg.id);
                item.UpdateUI();
            }
            // The row's scale is reset to 1 on each bind.
            obj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }

    public UIFurnitureItem GetFirstFurniture()
    {
        var list = ItemList;
        if (list.Count > 0)
        {
            return list[0].GetComponent<UIFurnitureItem>();
        }
        return null;
    }

    /// <summary>
    /// Only rows that currently exist are searched, so an id without a row gives null.
    /// </summary>
    public UIFurnitureItem GetFurnitureItem(int id)
    {
        if (mItemList != null)
        {
            var go = mItemList.FirstOrDefault(d =>
                {
                    var comp = d.GetComponent<UIFurnitureItem>();
                    return comp != null && comp.id == id;
                });
            if (go != null)
            {
                return go.GetComponent<UIFurnitureItem>();
            }
        }
        return null;
    }
}
