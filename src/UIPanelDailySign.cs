/*
 * A daily sign-in panel that keeps its progress in PlayerPrefs. currentSignDay counts claimed
 * days, and currentSignTimestamp holds the Unix seconds of local midnight on the last claim day. A
 * claim is allowed only when that stored midnight is earlier than today's, so one claim fits in a
 * calendar day. The buttons send getsignaward or getsignawardx2 to OnBtnOperPanel. The normal path
 * previews the reward in the get-item panel, whose two callbacks claim at 1x or 2x; the x2 path
 * claims double after a reward video. GetSignAward then advances the day, stamps today, grants
 * diamonds or items and refreshes through UpdateUI.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelDailySign : IFUIPanel
{
    [BrinoRel.HeaderName("签到项目")]
    public List<UIPanelDailySignItem> mSignItemList;
    [BrinoRel.HeaderName("获取奖励")]
    public IFUIButton mButtonGetSignAward;
    [BrinoRel.HeaderName("获取双倍奖励")]
    public IFUIButton mButtonGetSignAwardx2;
    [BrinoRel.HeaderName("获取双倍奖励图标")]
    public Image mButtonGetSignAwardx2Icon;
    /// <summary>
    /// Starts true so the first Update runs UpdateUI once more after Start.
    /// </summary>
    private bool mNeedUpdate = true;

    void Awake()
    {
        base.Awake();
        var signAward = mButtonGetSignAward.GetComponent<Image>();
        var signAwardx2 = mButtonGetSignAwardx2.GetComponent<Image>();
        var signAwardx2Icon = mButtonGetSignAwardx2Icon;
        // Each button image and the x2 icon get their own material copy, so setting
        // _GrayscaleAmount on them leaves other users of the shared material untouched.
        signAward.material = Instantiate(signAward.material);
        signAwardx2.material = Instantiate(signAwardx2.material);
        signAwardx2Icon.material = Instantiate(signAwardx2Icon.material);
    }
    void Start()
    {
        base.Start();
        UpdateUI();
    }

    
    /// <summary>
    /// Refreshes on every show because the sign-in state can change between openings, such as after
    /// local midnight.
    /// </summary>
    public void Show(System.Action cb = null)
    {
        base.Show(cb);
        UpdateUI();
    }

    public override void Close(System.Action cb = null)
    {
        base.Close(cb);
    }

    public void OnScaleComplete()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        base.Update();
        if(mNeedUpdate)
        {
            mNeedUpdate = false;
            UpdateUI();
        }
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "getsignaward")
        {
            if(!IsSignedToday())
            {
                // The stored count + 1 is the day about to be claimed, read here only to preview
                // its reward; nothing is saved until GetSignAward runs from a get-item panel
                // callback.
                int day = PlayerPrefs.GetInt("currentSignDay", 0);
                day += 1;
                CDDailySign cDDailySign = CfgDataHelper.Instance.GetCfgCDDailySignByDay(day);
                if(cDDailySign!=null)
                {
                    IFSoundManager.Instance.PlayerSound_Get_reward();
                    if (cDDailySign.diamond > 0)
                    {
                        var diamond = cDDailySign.diamond;
                        // Diamonds take precedence; an item is shown only when diamond is 0 or
                        // less and the item id, count and config entry are all valid.
                        GMainGame.Instance.mUIPanelGetItem.AddShowItemDiamond(diamond);
                    }
                    else if(cDDailySign.itemid>0 && cDDailySign.itemc>0 && CfgDataHelper.Instance.GetCD2ItemByID(cDDailySign.itemid) != null)
                    {
                        var itemCount = cDDailySign.itemc;
                        GMainGame.Instance.mUIPanelGetItem.AddShowItem(cDDailySign.itemid, itemCount);
                    }
                }
                // The panel closes before the get-item panel opens. That panel's first callback
                // claims the normal reward and the second the doubled one, each sending its own
                // SDK event first.
                Close();
                GMainGame.Instance.mUIPanelGetItem.ShowUIPanelGetItem(true, () => { SDKManager.SendEventS("Daily_Get"); GetSignAward(); },
                () => { SDKManager.SendEventS("Daily_2X"); GetSignAward(2); });
            }
        }
        else if (op == "getsignawardx2")
        {
            if (!IsSignedToday())
            {
                SDKManager.SendEventS("Daily_2X");
                // Without an SDK instance, the click only sends the event; the doubled claim and
                // the close happen only in the video callback.
                if (SDKManager.Instance != null)
                {
                    SDKManager.Instance.ShowRewardVideo(() => { GetSignAward(2); Close(); });
                }
            }
        }
    }
    
    /// <summary>
    /// A missing or unparsable timestamp leaves signDayTime at 0, which is before today, so a
    /// first-time player can sign.
    /// </summary>
    public bool CanSignToday()
    {
        long signDayTime;
        long.TryParse(PlayerPrefs.GetString("currentSignTimestamp", "0"), out signDayTime);
        var todayTime = GetTodayTimestamp();
        return signDayTime < todayTime;
    }
    public void UpdateUI()
    {
        // Button handling and op params are reapplied on every refresh.
        mButtonGetSignAward.SetButtonHandleCustom();
        mButtonGetSignAwardx2.SetButtonHandleCustom();
        mButtonGetSignAward.UpdateParam("op", "getsignaward");
        mButtonGetSignAwardx2.UpdateParam("op", "getsignawardx2");
        var signAward = mButtonGetSignAward.GetComponent<Image>();
        var signAwardx2 = mButtonGetSignAwardx2.GetComponent<Image>();
        var signAwardx2Icon = mButtonGetSignAwardx2Icon;
        // A _GrayscaleAmount of 0 shows an image in colour and 1 in gray.
        if (CanSignToday())
        {
            mButtonGetSignAward.SetEnable(true);
            if (SDKManager.Instance != null && SDKManager.Instance.CanPlayRewardVideoLoaded)
            {
                mButtonGetSignAwardx2.gameObject.SetActive(false);
                signAwardx2.materialForRendering.SetFloat("_GrayscaleAmount", 0f);
                signAwardx2Icon.materialForRendering.SetFloat("_GrayscaleAmount", 0f);
            }
            else
            {
                mButtonGetSignAwardx2.SetEnable(false);
                mButtonGetSignAwardx2.gameObject.SetActive(false);
                signAwardx2.materialForRendering.SetFloat("_GrayscaleAmount", 1f);
                signAwardx2Icon.materialForRendering.SetFloat("_GrayscaleAmount", 1f);
            }
            signAward.materialForRendering.SetFloat("_GrayscaleAmount", 0f);
        }
        else
        {
            mButtonGetSignAward.SetEnable(false);
            mButtonGetSignAwardx2.SetEnable(false);
            mButtonGetSignAwardx2.gameObject.SetActive(false);
            signAward.materialForRendering.SetFloat("_GrayscaleAmount", 1f);
            signAwardx2.materialForRendering.SetFloat("_GrayscaleAmount", 1f);
            signAwardx2Icon.materialForRendering.SetFloat("_GrayscaleAmount", 1f);
        }

        long signDayTime;
        long.TryParse(PlayerPrefs.GetString("currentSignTimestamp", "0"), out signDayTime);
        var todayTime = GetTodayTimestamp();
        // signedToday is true once today's midnight, or a later one, has been stored.
        bool signedToday = signDayTime >= todayTime;

        var currentSignDay = PlayerPrefs.GetInt("currentSignDay", 0);
        // When the count reaches the number of items and today is unclaimed, it resets to 0 so the
        // next claim is day 1 again. With 7 items and a count of 7, the next day's claim starts
        // the list over. A count above Count + 1 is also reset, even after a claim today.
        if (!signedToday && currentSignDay >= mSignItemList.Count)
        {
            currentSignDay = 0;
            PlayerPrefs.SetInt("currentSignDay", currentSignDay);
        }
        else if (currentSignDay > mSignItemList.Count+1)
        {
            currentSignDay = 0;
            PlayerPrefs.SetInt("currentSignDay", currentSignDay);
        }
        // Items are numbered from 1, matching the day used for the config lookup.
        for (int i = 0; i < mSignItemList.Count; i++)
        {
            mSignItemList[i].SetSignDay(i + 1, currentSignDay, signedToday);
        }
    }

    /// <summary>
    /// Today's local midnight in Unix seconds. The DateTime has Kind Unspecified, which
    /// DateTimeOffset treats as local time, so the value changes at local midnight.
    /// </summary>
    public long GetTodayTimestamp()
    {
        var now = System.DateTime.Now;
        return new System.DateTimeOffset(new System.DateTime(now.Year, now.Month, now.Day)).ToUnixTimeSeconds();
    }
    bool IsSignedToday()
    {
        long signDayTime;
        long.TryParse(PlayerPrefs.GetString("currentSignTimestamp", "0"), out signDayTime);
        var todayTime = GetTodayTimestamp();
        return signDayTime >= todayTime;
    }
    void GetSignAward(int multiple = 1)
    {
        // The count and timestamp are saved before granting, so a second claim the same day fails
        // the IsSignedToday check.
        int day = PlayerPrefs.GetInt("currentSignDay", 0);
        day += 1;
        PlayerPrefs.SetInt("currentSignDay", day);
        string currentSignTimestamp = string.Format("{0}", GetTodayTimestamp());
        PlayerPrefs.SetString("currentSignTimestamp", currentSignTimestamp);
        CDDailySign cDDailySign = CfgDataHelper.Instance.GetCfgCDDailySignByDay(day);
        if (cDDailySign != null)
        {
            IFSoundManager.Instance.PlayerSound_Get_reward();
            if (cDDailySign.diamond > 0)
            {
                // multiple scales the configured amount: 50 diamonds becomes 100 for the doubled
                // reward.
                var diamond = cDDailySign.diamond * multiple;
                DPlayerHelper.Instance.AddDiamond(diamond);
                if (multiple > 1)
                {
                    GetItemTipHelper.Instance.TipGetDiamond(diamond);
                }
                else
                {
                    GetItemTipHelper.Instance.TipGetDiamond(diamond);
                }
            }
            else if (cDDailySign.itemid > 0 && cDDailySign.itemc > 0 && CfgDataHelper.Instance.GetCD2ItemByID(cDDailySign.itemid) != null)
            {
                var itemCount = cDDailySign.itemc * multiple;
                DPlayerHelper.Instance.AddItem(cDDailySign.itemid, itemCount);
                if (multiple > 1)
                {
                    GetItemTipHelper.Instance.TipGetItem(cDDailySign.itemid, itemCount);
                }
                else
                {
                    GetItemTipHelper.Instance.TipGetItem(cDDailySign.itemid, itemCount);
                }
            }
        }
        // Refreshes after the state change so the buttons gray out and today's cell shows as
        // signed.
        UpdateUI();
    }
}
