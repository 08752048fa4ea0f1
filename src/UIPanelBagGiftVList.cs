/*
 * Scroll list of the player's gift items, those with config type it 101 or 102, sorted by
 * descending rarity. InitGift fills the entry list once; after that, only callers change it, such
 * as the panel removing used-up gifts. ClearAll empties it so the next rebuild reads the player's
 * items again. Each rebuild, requested through NeedUpdateItem, sets the row count, redraws rows
 * through OnUpdateItem and shows the empty tip when there are no gifts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using BrinoRel.UI.Component;

public class UIPanelBagGiftVList : IFUIScrollListVX
{
    [HeaderName("没有道具提示")]
    public GameObject mUINoItemTip;


    public List<DItem> mGiftList;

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

            // The base list's item updates are switched off during the rebuild and back on once
            // the rows are redrawn.
            mCanUpdateItems = false;
            InitGift();
            UpdateGift();
            UpdateContentHeight();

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


    public void UpdateGift()
    {
        mMaxItemCount = mGiftList.Count;
    }

    public void ClearAll()
    {
        inited = false;
        mNeedUpdateItem = true;

        if (mGiftList != null)
        {
            mGiftList.Clear();
        }
    }

    protected bool inited = false;
    //盒子类型
    public void InitGift()
    {
        if(inited)
        {
            return;
        }

        if (mGiftList == null)
        {
            mGiftList = new List<DItem>();
        }

        List<DItem> allitem = DPlayerHelper.Instance.ItemList;
        if (allitem == null)
        {
            return;
        }

        // inited is set only once the player's item list exists, so a null list is tried again on
        // the next rebuild.
        inited = true;

        int total = allitem.Count;
        
        List<DItem> allGiftList = new List<DItem>();

        for (int i = 0; i < total; i++)
        {
            DItem item = allitem[i];
            CD2Item cd = CfgDataHelper.Instance.GetCD2ItemByID(item.id);
            if (cd != null && cd.id > 0)
            {
                if (cd.it == 101 || cd.it == 102)
                {
                    allGiftList.Add(item);
                }
            }
        }

        // Higher rarity comes first. For i1 of rarity 5 and i2 of rarity 2, 2 - 5 = -3 puts i1
        // first. Pairs where either config is missing compare equal.
        allGiftList.Sort((i1, i2) =>
        {
            CD2Item cd1 = CfgDataHelper.Instance.GetCD2ItemByID(i1.id);
            CD2Item cd2 = CfgDataHelper.Instance.GetCD2ItemByID(i2.id);

            if (cd1 != null && cd2 != null)
            {

                return cd2.rarity - cd1.rarity;
            }

            return 0;
        });

        for (int i = 0; i < allGiftList.Count; i++)
        {
            DItem item = allGiftList[i];
            mGiftList.Add(item);
        }

    }


    protected override void OnUpdateItem(GameObject obj, int index)
    {
        // index comes from the base list and stays below mMaxItemCount, which was set from
        // mGiftList.Count.
        DItem item = mGiftList[index];
        if (item != null)
        {
            UIPanelBagGiftItem shopItem = obj.GetComponent<UIPanelBagGiftItem>();
            if (shopItem != null)
            {
                shopItem.GiftId = item.id;
                shopItem.UpdateUI();
            }
            obj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
