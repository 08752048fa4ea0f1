/*
 * Diamond shop panel that refreshes its item list in Start and again on the first Update. On
 * "buydiamond" it buys the shop item by id. On "diamond_watchvideo" it plays a reward video with a
 * 120-second cooldown, then buys the first configured shop entry whose r2 is 5.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Base;
using BrinoRel.Util;

public class UIPanelShopDiamondVideo : IFUIPanel
{

    [HeaderName("钻石购买组件")]
    public List<UIPanelShopDiamondItem> mDiamondItemList;

    bool mNeedUpdate = false;
    /// <summary>
    /// Counts down every frame with no floor; any value below zero allows a video request, so after
    /// the first frame the button works.
    /// </summary>
    float mNextVideoTime = 0;

    // Start is called before the first frame update
    protected void Start()
    {
        base.Start();
        UpdateUI();
        mNeedUpdate = true;
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();

        mNextVideoTime = mNextVideoTime - Time.deltaTime;
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            UpdateUI();
        }
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "buydiamond")
        {
            int id = GetIntParamKV("id", evt.TargetParams, 0);
            if (id > 0)
            {
                // 播放购买音效
                IFSoundManager.Instance.PlayerSound_Bt_shop_buy();
                DPlayerHelper.Instance.BuyShopItem(id);
            }
        }
        else if (op == "diamond_watchvideo")
        {
            if (SDKManager.Instance != null && mNextVideoTime < 0)
            {
                // Set before the video starts, so repeated taps during playback are refused; the
                // callback sets it again so the cooldown counts from the reward.
                mNextVideoTime = 120;

                SDKManager.Instance.ShowRewardVideo(() =>
                {
                    mNextVideoTime = 120;
                    // If no entry has r2 == 5, the video plays but nothing is granted.
                    CD7ItemShop itemShop = CfgDataHelper.Instance.CfgCD7ItemShopList.FirstOrDefault(d => {
                        return d.r2 == 5;
                    });
                    if (itemShop != null)
                    {
                        DPlayerHelper.Instance.BuyShopItem(itemShop.id);
                    }
                });
            }
        }
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    protected void UpdateUI()
    {
        for (int i = 0; i < mDiamondItemList.Count; i++)
        {
            mDiamondItemList[i].UpdateUI();
        }
    }

}
