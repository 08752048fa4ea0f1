/*
 * Diamond tab of the shop: refreshes its list of diamond items and handles their "buydiamond" ops
 * by buying the shop item whose id comes from the button parameters. It also offers a rewarded
 * video with a 120 s cooldown that, once watched, buys the first shop config entry whose r2 is 5.
 * mNextVideoTime counts down every frame, and a video is allowed only after it drops below 0.
 */
using BrinoRel.UI.Component;
using BrinoRel.Util;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static BrinoRel.Event.EventKit;

public class UIPanelShopDiamond : IFUIPanel
{
    [HeaderName("钻石界面看视频按钮")]
    public IFUIButton mButtonDiamondWatchVideo;
    [HeaderName("钻石购买组件")]
    public List<UIPanelShopDiamondItem> mDiamondItemList;
    private bool mNeedUpdate;
    /// <summary>
    /// Starts at 0, so after the first Update it is negative and the first video is allowed.
    /// </summary>
    private float mNextVideoTime = 0;
    protected new void Start()
    {
        base.Start();
        mButtonDiamondWatchVideo.UpdateParamOP("diamond_watchvideo");
        mButtonDiamondWatchVideo.SetButtonHandleCustom();
        this.UpdateUI();
        mNeedUpdate = true;
    }
    protected new void Update()
    {
        base.Update();
        mNextVideoTime -= Time.deltaTime;
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            this.UpdateUI();
        }
    }
    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "buydiamond")
        {
            int shopItemId = GetIntParamKV("id", evt.TargetParams, 0);
            // Ids of 0 or less, including a missing "id" parameter, are ignored.
            if (shopItemId > 0)
            {
                IFSoundManager.Instance.PlayerSound_Bt_shop_buy();
                DPlayerHelper.Instance.BuyShopItem(shopItemId);
            }
        }else if(op == "diamond_watchvideo")
        {
            if (SDKManager.Instance != null)
            {
                if (this.mNextVideoTime < 0)
                {
                    // The cooldown is set before the video shows, so repeated taps during playback
                    // are rejected; it is set again when the reward arrives.
                    this.mNextVideoTime = 2 * 60;
                    SDKManager.Instance.ShowRewardVideo(() =>
                    {
                        this.mNextVideoTime = 2 * 60;
                        // When no entry has r2 == 5, the video grants nothing.
                        CD7ItemShop? cd7 = CfgDataHelper.Instance.CfgCD7ItemShopList.FirstOrDefault(d => d.r2 == 5);
                        if (cd7 != null)
                        {
                            DPlayerHelper.Instance.BuyShopItem(cd7.id);
                        }
                    });
                }
            }
        }
    }

    protected void UpdateUI()
    {
        for(int i=0;i< mDiamondItemList.Count; i++)
        {
            UIPanelShopDiamondItem item = mDiamondItemList[i];
            item.UpdateUI();
        }
    }
}
