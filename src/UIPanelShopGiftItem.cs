/*
 * One gift card in the gift list. GiftId selects a CD7ItemShop entry, and Update reloads the
 * cached entry when the id changes. Every 0.2 seconds Update rereads the "vtick_{id}" cooldown,
 * and it redraws through UpdateUI whenever mNeedUpdate is set. For a type 5 gift that is cooling
 * down, the flag is set again every frame so the countdown ticks. UpdateUI picks which of the buy,
 * watch and waiting buttons is visible and grays the watch button when no reward video is loaded.
 * It fills the box art, name and contents from the CD2Item that r1 points to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Base;
using BrinoRel.Util;

public class UIPanelShopGiftItem : IFBaseComponent
{
    [HeaderName("礼包购买按钮")]
    public IFUIButton mButton_buy;
    [HeaderName("礼包看视频立即获得按钮")]
    public IFUIButton mButton_WatchADBtn;
    [HeaderName("礼包看视频立即获得按钮图标")]
    public Image mButton_WatchADBtnIcon;
    [HeaderName("礼包等待看视频按钮")]
    public IFUIButton mButton_WaitWatchADBtn;
    [HeaderName("礼包等待看视频时间")]
    public Text mWaiWatchAdText;
    [HeaderName("礼包价格")]
    public Text mBuyPrice;

    protected int _GiftId = 0;

    [HeaderName("道具名字")]
    public Text mItemName;

    [HeaderName("篮子图标列表")]
    public List<Sprite> mGiftIconList;
    [HeaderName("道具图标列表")]
    public List<Sprite> mItemIconList;
    [HeaderName("箱子盖图标")]
    public Image mImage_Lib;
    [HeaderName("箱子图标")]
    public Image mImage_Box;

    [HeaderName("篮子道具信息")]
    public List<UIPanelShopGiftItem_Describe> mDescribeList;

    CD7ItemShop mCD7ItemShop;
    CD2Item mCD2Item;
    /// <summary>
    /// Stored "vtick" value compared with CurrentTimeStamp; 0 when no cooldown has been stored or
    /// it fails to parse.
    /// </summary>
    long mWaitTime;

    public int GiftId
    {
        get
        {
            return _GiftId;
        }
        set
        {
            _GiftId = value;
            mNeedUpdate = true;
            // Reading the cooldown here means a card reused for another gift shows that gift's
            // state at once, not after the next 0.2-second poll.
            long.TryParse(PlayerPrefs.GetString(string.Format("vtick_{0}", _GiftId), "0"), out mWaitTime);
        }
    }

    protected bool mNeedUpdate = true;

    private void Awake()
    {
        base.Awake();

        var btnImg = mButton_WatchADBtn.GetComponent<Image>();
        var icon = mButton_WatchADBtnIcon;

        // Copies give this card its own _GrayscaleAmount; setting it on a shared material would
        // change every button using that material.
        btnImg.material = UnityEngine.Object.Instantiate(btnImg.material);
        icon.material = UnityEngine.Object.Instantiate(icon.material);
    }

    private void OnDestroy()
    {
        // Destroys the material copies made in Awake, which are separate assets from the
        // component.
        Destroy(mButton_WatchADBtn.GetComponent<Image>().material);
        Destroy(mButton_WatchADBtnIcon.material);
    }

    // Start is called before the first frame update
    void Start()
    {
        mButton_buy.SetButtonHandleCustom();
        mButton_buy.UpdateParamOP("buygift");
        mButton_WatchADBtn.SetButtonHandleCustom();
        mButton_WatchADBtn.UpdateParamOP("watch");
        mButton_WatchADBtn.SetButtonOnClickedCallBack((obj) =>
        {
            // The click is forwarded as a ButtonTouch event with the button's own params only when
            // a video is loaded; otherwise the tap does nothing.
            if (SDKManager.Instance != null && SDKManager.Instance.CanPlayRewardVideoLoaded)
            {
                mButton_WatchADBtn.OnButtonClicked(new IFUIEvent()
                    {
                        EventTarget = mButton_WatchADBtn.gameObject,
                        EventType = IFUIEventType.ButtonTouch,
                        TargetParams = mButton_WatchADBtn.ComponentParams
                    } );
                mNeedUpdate = true;
            }
        });

        mButton_WaitWatchADBtn.SetButtonHandleCustom();
        mButton_WaitWatchADBtn.UpdateParamOP("waitWatch");
        
        // mCD7ItemShop is still null here, so this first draw only sets the ids and hides the
        // rows; the flag makes the first Update redraw with the entry loaded.
        UpdateUI();
        mNeedUpdate = true;
    }

    private float mUpdateTime = 0;

    // Update is called once per frame
    void Update()
    {


        mUpdateTime -= Time.deltaTime;
        if (mUpdateTime < 0)
        {
            mUpdateTime = 0.2f;
            long.TryParse(PlayerPrefs.GetString(string.Format("vtick_{0}", _GiftId), "0"), out mWaitTime);
            mNeedUpdate = true;
        }
        
        // Looks up again only when the id changes or the last lookup failed, which is retried
        // every frame.
        if (mCD7ItemShop == null || mCD7ItemShop.id != _GiftId)
        {
            mCD7ItemShop = CfgDataHelper.Instance.GetCD7ItemShopByID(_GiftId);
        }
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            UpdateUI();
        }

        // Keeps the countdown redrawing every frame while the stored time is still ahead.
        if (mCD7ItemShop != null && mCD7ItemShop.r2 == 5 && mWaitTime > GameUtil.Instance.CurrentTimeStamp)
        {
            mNeedUpdate = true;
        }

    }


    /// <summary>
    /// Draws from the cached mCD7ItemShop, which only Update refreshes, so a call right after
    /// GiftId changes redraws with the previously cached entry until the next Update.
    /// </summary>
    public void UpdateUI()
    {
        mButton_buy.UpdateParam("id", _GiftId);
        mButton_WatchADBtn.UpdateParam("id", _GiftId);

        // All rows are hidden first, so rows beyond this gift's contents stay hidden.
        for (int i = 0; i < mDescribeList.Count; i++)
        {
            mDescribeList[i].gameObject.SetActive(false);
        }

        var itemShop = mCD7ItemShop;
        if (itemShop != null)
        {
            // 类型 1、購買道具 2、領獎勵道具 3、禮包（廣告）4、禮包（鑽石）5、禮包（看影片免費）'

            if (itemShop.r2 == 3)
            {
                // Type 3 shows only the diamond buy button; for types other than 3 and 5, button
                // visibility is left as it was.
                mButton_buy.gameObject.SetActive(true);
                mButton_WatchADBtn.gameObject.SetActive(false);
                mButton_WaitWatchADBtn.gameObject.SetActive(false);
                
            }
            else if (itemShop.r2 == 5)
            {
                // 钻石礼包广告
                mButton_buy.gameObject.SetActive(false);

                var la = GameUtil.Instance.CurrentTimeStamp;


                // Cooling down while the stored time is later than now; for example, stored
                // 1,000,000 and now 994,000 give x = 6 seconds.
                if (mWaitTime > la)
                {
                    // 冷却中
                    float x = ((long)mWaitTime - la) / 1000f;


                    mButton_WatchADBtn.gameObject.SetActive(false);
                    mButton_WaitWatchADBtn.gameObject.SetActive(true);

                    int h = 0;
                    int m = 0;
                    int s = 0;
                    float t = x;
                    // Splits seconds into hours, minutes and seconds; 3725.4 gives h = 1, leaving
                    // 125.4, then m = 2, leaving 5.4, then s = 5, shown as "01:02:05".
                    if (t >= 3600)
                    {
                        h = ((int) (t / 3600));
                        t = t % 3600;
                    }
                    if (t >= 60)
                    {
                        m = (int) (t / 60);
                        t = t % 60;
                    }
                    s = (int) t;

                    mWaiWatchAdText.text = string.Format("{0:d2}:{1:d2}:{2:d2}", h, m , s);
                }
                else
                {
                    // 可领取
                    mButton_WatchADBtn.gameObject.SetActive(true);
                    mButton_WaitWatchADBtn.gameObject.SetActive(false);

                    var btnImg = mButton_WatchADBtn.GetComponent<Image>();
                    var icon = mButton_WatchADBtnIcon;

                    // Zero grayscale and enabled when a video is loaded; otherwise fully gray and
                    // disabled. This is rechecked on each redraw, so the button becomes usable
                    // once a video loads.
                    if (SDKManager.Instance != null && SDKManager.Instance.CanPlayRewardVideoLoaded)
                    {
                        btnImg.materialForRendering.SetFloat("_GrayscaleAmount", 0);
                        icon.materialForRendering.SetFloat("_GrayscaleAmount", 0);
                        mButton_WatchADBtn.SetEnable(true);
                    }
                    else
                    {
                        btnImg.materialForRendering.SetFloat("_GrayscaleAmount", 1);
                        icon.materialForRendering.SetFloat("_GrayscaleAmount", 1);
                        mButton_WatchADBtn.SetEnable(false);
                    }


                }
            }

            // The price is written for every type, from r4.
            mBuyPrice.text = string.Format("{0}", itemShop.r4);

            if (mCD2Item == null || mCD2Item.id != itemShop.r1)
            {
                mCD2Item = CfgDataHelper.Instance.GetCD2ItemByID(itemShop.r1);
            }

            var cd2 = mCD2Item;
            if (cd2 != null)
            {
                // 设置箱子图标
                int boxId = 1;
                // Rarity 5 and 4 use box 1, 3 uses 2, 2 uses 3 and 1 uses 4; any other rarity
                // keeps box 1. A missing "lid_N" or "award_N" sprite sets the image to null.
                if (cd2.rarity == 5)
                    boxId = 1;
                else if (cd2.rarity == 4)
                    boxId = 1;
                else if (cd2.rarity == 3)
                    boxId = 2;
                else if (cd2.rarity == 2)
                    boxId = 3;
                else if (cd2.rarity == 1)
                    boxId = 4;
                var sprite_lid = string.Format("lid_{0}", boxId);
                var sprite_box = string.Format("award_{0}", boxId);
                mImage_Lib.sprite = mGiftIconList.FirstOrDefault((d) => { return d.name == sprite_lid; });
                mImage_Box.sprite = mGiftIconList.FirstOrDefault((d) => { return d.name == sprite_box; });

                mItemName.text = CfgDataHelper.Instance.GetCfgCDLangByID(cd2.name);

                // 解析包含的道具
                var itemconts = cd2.p4.Split(',');
                List<TDSItem> tdsitems = new List<TDSItem>();
                // Reads p4 as rarity,count pairs starting at index 1. For "x,s,2,e,1,s,3" it gives
                // s = 5 and e = 1 in order of first appearance. Counts that fail to parse or are
                // not positive are skipped, and a trailing unpaired value is ignored.
                for (int i = 1; i < itemconts.Length - 1; i+=2)
                {
                    string rarity = itemconts[i];
                    int count = 0;
                    try {
                        count = int.Parse(itemconts[i + 1]);
                    }
                    catch (Exception)
                    {
                    }
                    if (count > 0)
                    {
                        var r = tdsitems.FirstOrDefault(d => {
                            return d.rarity == rarity;
                        });
                        if (r == null)
                        {
                            r = new TDSItem();
                            r.rarity = rarity;
                            tdsitems.Add(r);
                        }
                        r.count = r.count + count;
                    }
                }

                for (int i = 0; i < tdsitems.Count; i++)
                {
                    TDSItem r = tdsitems[i];
                    // Only as many kinds as there are rows are shown; further kinds are dropped.
                    if (r.count > 0 && i < mDescribeList.Count)
                    {
                        mDescribeList[i].UpdateUI(mItemIconList, r.rarity, r.count);
                        mDescribeList[i].gameObject.SetActive(true);
                    }
                }
            }
        }
        

    }

    /// <summary>
    /// Running total for one rarity code while p4 is parsed.
    /// </summary>
    public class TDSItem
    {
        public string rarity;
        public int count;
    }
}
