/*
 * Gift shop panel that handles two button ops. "buygift" buys a type r2 == 3 gift for its r4
 * diamond price, or shows a not-enough-diamonds tip. "watch" plays a reward video; on completion
 * it stores a per-gift cooldown in PlayerPrefs under "vtick_{id}" and grants the gift.
 * UIPanelShopGiftItem reads the same key to draw its countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Base;
using BrinoRel.Util;

public class UIPanelShopGift : IFUIPanel
{
    private float mNextClikTick = 0;

    // Start is called before the first frame update
    protected void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "buygift")
        {
            int id = GetIntParamKV("id", evt.TargetParams, 0);
            if (id > 0)
            {
                // 播放购买音效
                IFSoundManager.Instance.PlayerSound_Bt_shop_buy();
                OnBuyGift(id);
            }
        } else if (op == "watch")
        {
            int id = GetIntParamKV("id", evt.TargetParams, 0);
            if (id > 0)
            {
                OnWatchedAd(id);
            }
        }
    }

    void OnWatchedAd(int id)
    {
        // A missing or unparsable key leaves wt at 0, so the gift counts as available.
        long.TryParse(PlayerPrefs.GetString(string.Format("vtick_{0}", id), "0"), out long wt);
        // Two gates: a 2-second in-session debounce against repeated taps, and the stored
        // cooldown, in the same units as CurrentTimeStamp.
        if (Time.realtimeSinceStartup > mNextClikTick && GameUtil.Instance.CurrentTimeStamp >= wt)
        {
            if (SDKManager.Instance.CanPlayRewardVideoLoaded)
            {
                mNextClikTick = Time.realtimeSinceStartup + 2;
                // SDK上报看视频获得礼包
                SDKManager.SendEventS("WatchForGift");
                SDKManager.Instance.ShowRewardVideo (delegate
                {
                    // Adds 300,000 to CurrentTimeStamp; the item view divides the difference by
                    // 1000 to get seconds, so this is a five-minute wait.
                    var w = GameUtil.Instance.CurrentTimeStamp + 300 * 1000L;
                    PlayerPrefs.SetString (string.Format ("vtick_{0}", id), w + "");
                    GMainGame.Instance.HideMenuButton();
                    DPlayerHelper.Instance.BuyShopItem (id, null);
                });
            }
        }
    }


    void OnBuyGift(int id)
    {
        CD7ItemShop itemShop = CfgDataHelper.Instance.GetCD7ItemShopByID(id);
        // Only type 3 gifts with a positive price are bought here; any other id is ignored without
        // a message.
        if (itemShop != null && itemShop.r2 == 3 && itemShop.r4 > 0)
        {
            // 判断钻石是否足够
            GMainGame.Instance.HideMenuButton();
            if (DPlayerHelper.Instance.HasEnoughDiamond(itemShop.r4))
            {
                DPlayerHelper.Instance.BuyShopItem(id);
            }
            else
            {
                // 提示钻石不足
                MessageTipHelper.Instance.ShowTipNeedDiamondMessage(itemShop.r4);
            }
        }
    }
}
