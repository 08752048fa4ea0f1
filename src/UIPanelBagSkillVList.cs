/*
 * Scroll list of the player's skill items, sorted by descending rarity. It lists entries with id
 * above zero, config type it 601 and a skill config found through p1. The list rebuilds from
 * player data whenever mNeedUpdateItem is set, whether through NeedUpdate, a row's remove callback
 * or a half-second timer. Each rebuild sets the row count, redraws every row through OnUpdateItem
 * and shows the empty tip when nothing is listed. OnUpdateItem also gives each row a callback that
 * drops its entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using BrinoRel.UI.Component;
using System.Linq;

public class UIPanelBagSkillVList : IFUIScrollListV
{
    [HeaderName("没有道具提示")]
    public GameObject mUINoItemTip;

    protected List<DItem> mSkillItemList;

    protected bool mNeedUpdateItem = true;
    /// <summary>
    /// Seconds until the next timed rebuild. It starts at 0, so the timer fires on the first
    /// Update.
    /// </summary>
    float mUpdateTick = 0f;
    protected void Start()
    {
        base.Start();
        mNeedUpdateItem = true;
    }

    private void Update()
    {
        mUpdateTick -= Time.deltaTime;

        // A rebuild caused only by the timer keeps the scroll position. If a rebuild was already
        // requested when the timer fires, tick stays false and the list scrolls to the top.
        bool tick = false;//定时刷新不回到顶部
        if (mUpdateTick < 0)
        {
            mUpdateTick = 0.5f;
            tick = !mNeedUpdateItem;
            mNeedUpdateItem = true;
        }

        if (mNeedUpdateItem)
        {
            mNeedUpdateItem = false;


            mCanUpdateItems = false;
            InitAllSkillItem();
            UpdateShopItem();
            UpdateContentHeight();
            if (!tick) ScrollToTop();

            //刷新
            ClearAllItem();
            UpdateContentItems();
            mUINoItemTip.SetActive(mMaxItemCount < 1);
            mCanUpdateItems = true;
        }
    }


    public bool NeedUpdate
    {
        get
        {
            return mNeedUpdateItem;
        }
        set
        {
            mNeedUpdateItem = value;
        }
    }

    public void UpdateShopItem()
    {
        mMaxItemCount = mSkillItemList.Count;
    }

    public void InitAllSkillItem()
    {
        if (mSkillItemList == null)
        {
            mSkillItemList = new List<DItem>();
        }

        mSkillItemList.Clear();

        List<DItem> allitem = DPlayerHelper.Instance.ItemList;
        if (allitem == null)
        {
            return;
        }

        int total = allitem.Count;

        List<DItem> allSkillItem = new List<DItem>();

        for (int i = 0; i < total; i++)
        {
            DItem item = allitem[i];
            CD2Item cfg = CfgDataHelper.Instance.GetCD2ItemByID(item.id);

            // The skill lookup goes through the item config's p1, the same way the row finds its
            // skill config.
            if (item.id > 0 && cfg != null && cfg.it == 601 && CfgDataHelper.Instance.GetCD4SkillByID(cfg.p1) != null)
            {
                allSkillItem.Add(item);
            }
        }

        // Higher rarity comes first; pairs where either config is missing compare equal.
        allSkillItem.Sort((i1, i2) =>
        {
            CD2Item cd1 = CfgDataHelper.Instance.GetCD2ItemByID(i1.id);
            CD2Item cd2 = CfgDataHelper.Instance.GetCD2ItemByID(i2.id);
            if (cd1 != null && cd2 != null)
            {

                return cd2.rarity - cd1.rarity;
            }
            return 0;
        });

        for (int i = 0; i < allSkillItem.Count; i++)
        {
            DItem item = allSkillItem[i];
            mSkillItemList.Add(item);
        }
    }


    protected override void OnUpdateItem(GameObject obj, int index)
    {
        DItem item = mSkillItemList[index];
        if (item != null)
        {
            UIPanelBagSkillItem skillItem = obj.GetComponent<UIPanelBagSkillItem>();
            if (skillItem != null)
            {
                skillItem.SkillId = item.id;
                skillItem.UpdateUI();

                // The callback removes the entry by id and flags a rebuild, which reads the
                // player's items again.
                skillItem.SetRemoveCallBack((id) =>
                {
                    DItem findItem = mSkillItemList.FirstOrDefault(d =>
                    {
                        return d.id == id;
                    });

                    if (findItem != null)
                    {
                        mSkillItemList.Remove(findItem);
                        mNeedUpdateItem = true;
                    }
                });
            }
            obj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        }
    }

}
