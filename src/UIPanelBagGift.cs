/*
 * Handles the gift bag panel's button operations and keeps the UIPanelBagGiftVList scroll list in
 * step with them. Each handler reads the gift id from the pressed button. A timed gift, one whose
 * config p3 is above zero, goes through DItem.Open, and then only the matching row is redrawn.
 * Every other open grants the reward at once, takes one from the player's stock, saves, shows the
 * award tip and asks the list to refresh. ShowNew clears the list so it is rebuilt from player
 * data on its next Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI; //UGUI
using DG.Tweening;
using TMPro;
using System.Linq;

using BrinoRel.UI.Component;


public class UIPanelBagGift : IFUIPanel
{
    [HeaderName("礼包滚动面板")]
    public UIPanelBagGiftVList mUIPanelBagGiftVList;

    /// <summary>
    /// Set at the end of Start so UpdateUI runs once more on the first Update after Start.
    /// </summary>
    bool mNeedUpdate = false;


    // Use this for initialization
    void Start()
    {
        base.Start();
        UpdateUI();

        mNeedUpdate = true;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        if(mNeedUpdate)
        {
            mNeedUpdate = false;
            UpdateUI();
        }
    }

    public void ShowNew(System.Action cb = null)
    {
        Show(cb);

        // Clearing resets the list's init flag, so InitGift reads the player's items again when
        // the list next updates instead of keeping entries from an earlier showing.
        mUIPanelBagGiftVList.ClearAll();
    }


    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "gift_open")
        {
            // Ids of zero or below are ignored, and a missing "id" parameter defaults to 0.
            int itemid = GetIntParamKV("id", evt.TargetParams, 0);
            if (itemid > 0)
            {
                CD2Item cfg2 = CfgDataHelper.Instance.GetCD2ItemByID(itemid);
                if (cfg2 != null)
                {
                    // A positive p3 marks a gift that takes time to open, and the row shows it as
                    // p3 minutes; zero or less is granted at once.
                    if (cfg2.p3 > 0)
                    {
                        //开启礼包
                        DItem ditem = DPlayerHelper.Instance.GetItemByID(itemid);
                        if (ditem != null)
                        {
                            ditem.Open();

                            // Only the row currently bound to this gift is redrawn, so its state
                            // nodes change without rebuilding the whole list.
                            GameObject findobj = mUIPanelBagGiftVList.mItemList.FirstOrDefault(d =>
                            {
                                UIPanelBagGiftItem uigift = d.GetComponent<UIPanelBagGiftItem>();
                                if (uigift != null)
                                {
                                    return itemid == uigift.GiftId;
                                }

                                return false;
                            });

                            if(findobj != null)
                            {
                                UIPanelBagGiftItem uigift = findobj.GetComponent<UIPanelBagGiftItem>();
                                if(uigift != null)
                                {
                                    uigift.UpdateUI();
                                }
                            }
                        }
                    }
                    else
                    {
                        //立即开启                      
                        OpenGiftImmediately(itemid);
                    }
                }
            }
        }
        else if (op == "gift_openim")
        {
            int giftid = GetIntParamKV("id", evt.TargetParams, 0);
            if (giftid > 0)
            {
                // The 200-diamond price is deducted only after the item is found, so a missing
                // item costs nothing.
                if(DPlayerHelper.Instance.HasEnoughDiamond(200))
                {
                    //立即获得奖励
                    DItem itemgift = DPlayerHelper.Instance.GetItemByID(giftid);
                    if (itemgift != null)
                    {
                        DPlayerHelper.Instance.AddDiamond(-200);

                        OpenGiftImmediately(giftid);
                    }

                }
            }
        }
        else if (op == "gift_get")
        {
            int giftid = GetIntParamKV("id", evt.TargetParams, 0);
            if (giftid > 0)
            {
                //立即获得奖励
                OpenGiftImmediately(giftid);
            }
        }
    }

    /// <summary>
    /// Grants one gift: it sends the CDBox_open event, gives the reward, removes one from the
    /// player's stock and saves. When the player has no such item, only the event is sent.
    /// </summary>
    private void OpenGiftImmediately(int itemid)
    {
        SDKManager.SendEventS("CDBox_open", "id", itemid);

        DItem itemgift = DPlayerHelper.Instance.GetItemByID(itemid);
        if (itemgift != null)
        {
            itemgift.GetGift();
            DPlayerHelper.Instance.AddItem(itemid, -1);
            DPlayerHelper.Instance.SaveDPlayer(false);

            // The gift list is built once per showing and is not re-read on refresh, so a used-up
            // gift must be removed here or its row would stay.
            if (itemgift.count < 1)
            {
                //删除UI列表
                DItem finditem = mUIPanelBagGiftVList.mGiftList.FirstOrDefault(d =>
                {
                    return d.id == itemid;
                });

                if (finditem != null)
                {
                    mUIPanelBagGiftVList.mGiftList.Remove(finditem);
                }
            }

            CD2Item item2 = CfgDataHelper.Instance.GetCD2ItemByID(itemid);
            if (item2 != null)
            {
                UIPanelAwardGetGift awardtip = GMainGame.Instance.mUIPanelAwardGetGift;
                awardtip.SetItem(item2);
                awardtip.Show(null);

            }
            // Redraws the rows from the updated mGiftList on the list's next Update.
            mUIPanelBagGiftVList.NeedUpdateItem();
        }
    }


    public void UpdateUI()
    {

    }
}
