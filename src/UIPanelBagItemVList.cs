/*
 * Scroll list of the player's ordinary items: entries with id and count above zero and config type
 * it 201, kept in player order. Every refresh rebuilds mBagItemList from player data and scrolls
 * back to the top. GetBagItemById lets the panel reach the row object shown for an item.
 */
using UnityEngine;
using System.Collections.Generic;

using BrinoRel.UI.Component;
using System.Linq;

public class UIPanelBagItemVList : IFUIScrollListVX
{
    [HeaderName("没有道具提示")]
    public GameObject mUINoItemTip;


    public List<DItem> mBagItemList;

    protected bool mNeedUpdateItem = true;


    protected void Start()
    {
        base.Start();
        mNeedUpdateItem = true;
    }
    void Update()
    {
        if (mNeedUpdateItem)
        {
            mNeedUpdateItem = false;

            mCanUpdateItems = false;
            InitAllBagItem();
            UpdateShopItem();
            UpdateContentHeight();
            ScrollToTop();

            //刷新
            ClearAllItem();
            UpdateContentItems();
            mUINoItemTip.SetActive(mMaxItemCount < 1);
            mCanUpdateItems = true;
        }
    }

    public void NeedUpdateItem()
    {
        mNeedUpdateItem = true;
    }


    public void UpdateShopItem()
    {
        mMaxItemCount = mBagItemList.Count;
    }

    public void InitAllBagItem()
    {
        if (mBagItemList == null)
        {
            mBagItemList = new List<DItem>();
        }

        // The list is cleared each time, so items used up since the last refresh drop out.
        mBagItemList.Clear();

        List<DItem> allitem = DPlayerHelper.Instance.ItemList;
        if (allitem == null)
        {
            return;
        }

        int total = allitem.Count;
        for (int i = 0; i < total; i++)
        {
            DItem item = allitem[i];

            if (item.id > 0 && item.count > 0)
            {
                CD2Item cd = CfgDataHelper.Instance.GetCD2ItemByID(item.id);
                if (cd != null)
                {
                    if (cd.it == 201)
                    {
                        mBagItemList.Add(item);
                    }
                }

            }
        }
    }


    public UIPanelBagItemItem GetBagItemById(int id)
    {
        GameObject findlist = mItemList.FirstOrDefault(d =>
        {
            // Inactive row objects are skipped, so only rows currently shown can match; the method
            // returns null when none does.
            if (d.activeInHierarchy)//判断是激活
            {
                UIPanelBagItemItem item = d.GetComponent<UIPanelBagItemItem>();
                if (item != null)
                {
                    return item.itemId == id;
                }
            }

            return false;
        });

        if (findlist != null)
        {
            return findlist.GetComponent<UIPanelBagItemItem>();
        }

        return null;
    }



    protected override void OnUpdateItem(GameObject obj, int index)
    {
        DItem item = mBagItemList[index];
        if (item != null)
        {
            UIPanelBagItemItem bagitem = obj.GetComponent<UIPanelBagItemItem>();
            if (bagitem != null)
            {
                // This only stores the data; the row redraws itself in its own Update.
                bagitem.SetItem(item.id, item.count, index);
            }
            obj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
