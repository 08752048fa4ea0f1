/*
 * Draws one gift row and runs its opening countdown. Setting GiftId looks up the player's item and
 * flags a redraw. UpdateUI binds the three buttons' op and id parameters for the panel's
 * OnBtnOperPanel. It also picks the visible state nodes from the item's mGiftState (0 unopened, 1
 * opening, anything else ready to collect) and sets the name, open time and lid and box sprites.
 * Each frame while the state is 1, Update shows the remaining time, moves to state 2 once the
 * timestamp reaches zero or below, and saves the player periodically.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; //UGUI
using DG.Tweening;
using TMPro;


using BrinoRel.UI.Component;
using System.Linq;

public class UIPanelBagGiftItem : MonoBehaviour
{

    [HeaderName("名字")]
    public Text mName;

    [HeaderName("打开需要时间")]
    public Text mTimeOpen;

    [HeaderName("打开剩余时间")]
    public Text mTimeOpenLast;

    [HeaderName("未打开的状态节点")]
    public GameObject mState0;

    [HeaderName("等待打开的状态节点")]
    public GameObject mState1;

    [HeaderName("礼盒盖子")]
    public Image mImageLid;

    [HeaderName("礼盒盒子")]
    public Image mImageBox;

    [HeaderName("打开按钮")]
    public IFUIButton mButtonOpen;

    [HeaderName("立即打开按钮")]
    public IFUIButton mButtonOpenIm;

    [HeaderName("领取按钮")]
    public IFUIButton mButtonGet;

    [HeaderName("图标列表")]
    public List<Sprite> mIconSpriteList;


    /// <summary>
    /// Player item for the current gift id. When it is null, UpdateUI leaves the row as it was and
    /// Update does nothing.
    /// </summary>
    protected DItem mDitem;

    int _giftId;
    public int GiftId
    {
        get
        {
            return _giftId;
        }
        set
        {
            _giftId = value;
            mDitem = DPlayerHelper.Instance.GetItemByID(value);
            mNeedUpdate = true;
        }
    }

    /// <summary>
    /// Starts true so the row draws on its first Update even if GiftId is never set.
    /// </summary>
    bool mNeedUpdate = true;

    /// <summary>
    /// Frame counter for the periodic save while a gift is opening.
    /// </summary>
    protected int mSaveTick = 0;


    private void Start()
    {
        UpdateUI();
    }

    // Update is called once per frame
    void Update()
    {
        if(mNeedUpdate)
        {
            mNeedUpdate = false;

            UpdateUI();
        }

        if (mDitem != null)
        {
            if (mDitem.mGiftState == 1)
            {
                // The timestamp is read as remaining seconds and is not decreased here, so the row
                // only reacts once it reaches zero or below.
                if (mDitem.mGiftTimeStamp <= 0)
                {
                    //打开完成
                    mDitem.mGiftState = 2;

                    mState0.SetActive(false);
                    mState1.SetActive(false);
                    mButtonGet.gameObject.SetActive(true);
                }

                // The post-increment and strict comparison save once every 102 frames: the check
                // sees 0 to 101, the save happens on 101, and then the counter restarts at 0.
                if (mSaveTick++ > 100)
                {
                    mSaveTick = 0;
                    DPlayerHelper.Instance.SaveDPlayer(false);
                }

                mTimeOpenLast.text = GetLastTimeString((long)mDitem.mGiftTimeStamp);
            }
        }
    }

    public void UpdateUI()
    {
        // Button parameters are rebound on every redraw because the list assigns GiftId to row
        // objects as it refreshes.
        mButtonOpen.SetButtonHandleCustom();
        mButtonOpen.UpdateParam("op", "gift_open");
        mButtonOpen.UpdateParam("id", _giftId);
        
        mButtonOpenIm.SetButtonHandleCustom();
        mButtonOpenIm.UpdateParam("op", "gift_openim");
        mButtonOpenIm.UpdateParam("id", _giftId);

        mButtonGet.SetButtonHandleCustom();
        mButtonGet.UpdateParam("op", "gift_get");
        mButtonGet.UpdateParam("id", _giftId);

        CD2Item item2 = CfgDataHelper.Instance.GetCD2ItemByID(_giftId);
        if(item2 != null)
        {
            if(mDitem != null)
            {
                int giftstate = mDitem.mGiftState;
                if (giftstate == 0)
                {
                    mState1.SetActive(false);
                    mButtonGet.gameObject.SetActive(false);
                    mState0.SetActive(true);
                }
                else if (giftstate == 1)
                {
                    mState0.SetActive(false);
                    mButtonGet.gameObject.SetActive(false);
                    mState1.SetActive(true);
                }
                else
                {
                    mState0.SetActive(false);
                    mState1.SetActive(false);
                    mButtonGet.gameObject.SetActive(true);
                }

                //名字

                mName.text = CfgDataHelper.Instance.GetCfgCDLangByID(item2.name);
                // p3 is shown as minutes; a gift with no timed open gets an empty label.
                if (item2.p3 > 0)
                {
                    mTimeOpen.text = string.Format("需要{0}分钟", item2.p3);
                }
                else
                {
                    mTimeOpen.text = "";
                }


                // 图标                
                string ltlidname = string.Format("gift_lid_{0}", item2.rarity);
                string lbox =  string.Format("gift_box_{0}", item2.rarity);

                // Rarities 1 to 5 are reversed for the art, so rarity r uses sprite number 6 - r.
                // For example, rarity 1 uses gift_lid_5 and gift_box_5, and rarity 3 keeps
                // gift_lid_3. Any other rarity uses its own number.
                if (item2.rarity == 1)
                {
                    ltlidname = "gift_lid_5";
                    lbox = "gift_box_5";
                }
                else if (item2.rarity == 2)
                {
                    ltlidname = "gift_lid_4";
                    lbox = "gift_box_4";
                }
                else if (item2.rarity == 4)
                {
                    ltlidname = "gift_lid_2";
                    lbox = "gift_box_2";
                }
                else if (item2.rarity == 5)
                {
                    ltlidname = "gift_lid_1";
                    lbox = "gift_box_1";
                }


                // FirstOrDefault leaves the sprite null when no sprite in mIconSpriteList has the
                // built name.
                mImageLid.sprite = mIconSpriteList.FirstOrDefault(d =>
                {
                    return d.name == ltlidname;
                });

                mImageBox.sprite = mIconSpriteList.FirstOrDefault(d =>
                {
                    return d.name == lbox;
                });



                // Only a timed gift with time left shows the remaining time here; Update rewrites
                // this label every frame while the state stays 1.
                if (giftstate == 1)
                {
                    if (item2.p3 > 0 && mDitem.mGiftTimeStamp > 0)
                    {
                        mTimeOpenLast.text = GetLastTimeString((long)mDitem.mGiftTimeStamp);
                    }
                    else
                    {
                        mTimeOpenLast.text = "";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds, two digits each, and shows hours only when
    /// they are nonzero. Example: 3725 gives 1 hour with 125 left, then 2 minutes and 5 seconds,
    /// shown as 01:02:05; 125 alone gives 02:05.
    /// </summary>
    public string GetLastTimeString(long seconds)
    {
        long hourseconds = 3600;
        long minutesecond = 60;
        long hour = 0;
        long minute = 0;
        long second = 0;
        if (seconds >= hourseconds)
        {
            hour = seconds / hourseconds;
            seconds = seconds % hourseconds;
        }

        if (seconds >= minutesecond)
        {
            minute = seconds / minutesecond;
            seconds = seconds % minutesecond;
        }

        second = seconds;

        if (hour > 0)
        {
            return string.Format("{0:d2}:{1:d2}:{2:d2}", hour, minute, second);
        }
        else
        {
            return string.Format("{0:d2}:{1:d2}", minute, second);
        }
    }

}
