/*
 * Computes and shows an offline-earnings reward. OnPause stores the current timestamp in
 * PlayerPrefs. OnResume measures the gap, caps it at 24 hours, turns it into a gold amount, fills
 * the hour/minute/second texts and pops the panel in. The player then takes the base amount
 * directly, or double the amount after a rewarded video. UpdateUI shows the double button only
 * when a reward video is ready, and grays it through per-instance materials created in Awake.
 */
using DG.Tweening;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using System;
using System.Numerics;
using System.Text;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using UnityEngine.UI;
using static BrinoRel.Event.EventKit;
using static UnityEngine.UI.GridLayoutGroup;

public class UIPanelOffLine : IFUIPanel
{
    [HeaderName("领取按钮")]
    public IFUIButton mButton_Get;
    [HeaderName("领取双倍按钮")]
    public IFUIButton mButton_Getx2;
    [HeaderName("领取双倍按钮图标")]
    public Image mButton_Getx2Icon;
    [HeaderName("离线获取的猫爪币")]
    public Text mGetCoin;
    [HeaderName("时")]
    public Text mTimeHour;
    [HeaderName("分")]
    public Text mTimeMinute;
    [HeaderName("秒")]
    public Text mTimeSeconds;
    [HeaderName("猫爪币的领取位置")]
    public Transform mCoinPosition;

    /// <summary>
    /// Starts true, so the first Update refreshes the buttons once more after Start.
    /// </summary>
    private bool mNeedUpdateUI = true;
    /// <summary>
    /// Base reward set by OnResume; both claim paths read it, and the double path multiplies it by
    /// 2.
    /// </summary>
    private BigInteger mGetCoinInteger;

    protected new void Awake()
    {
        base.Awake();

        {
            // Copies the materials so the _GrayscaleAmount writes in UpdateUI change only this
            // button and icon, not everything else sharing the asset.
            Image btnimg = mButton_Getx2.GetComponent<Image>();
            btnimg.material = Instantiate<Material>(btnimg.material);
            Image icon = mButton_Getx2Icon;
            icon.material = Instantiate<Material>(icon.material);
        }
        {
            mButton_Getx2.SetButtonOnClickedCallBack(
                (GameObject obj) =>
                {
                    ShowAdx2();
                });
        }
    }

    protected new void Start()
    {
        base.Start();
        UpdateUI();
    }

    protected new void Update()
    {
        base.Update();
        if (mNeedUpdateUI)
        {
            mNeedUpdateUI = false;
            UpdateUI();
        }
    }

    /// <summary>
    /// Ignores cb and always passes null to the base Close.
    /// </summary>
    public new void Close(Action cb = null)
    {
        base.Close(null);
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        // Base claim: credits gold, plays the reward sound, shows the tip, then closes the panel.
        if (op == "get_awart")
        {
            {
                SDKManager.SendEventS("Offline_Get");
                DPlayerHelper.Instance.AddGold(mGetCoinInteger);
                IFSoundManager.Instance.PlayerSound_Get_reward();
                GetItemTipHelper.Instance.TipGetCoin(mGetCoinInteger);
                this.Close(null);
            }
        }
        else if (op == "get_awartx2")
        {
            ShowAdx2();
        }
    }
    /// <summary>
    /// The gold is credited only inside the reward-video callback; if the video never calls back,
    /// the panel stays open and nothing is granted.
    /// </summary>
    private void ShowAdx2()
    {
        SDKManager.SendEventS("Offline_2X");
        SDKManager.Instance.ShowRewardVideo(() =>
        {
            DPlayerHelper.Instance.AddGold(mGetCoinInteger * 2);
            IFSoundManager.Instance.PlayerSound_Get_reward();
            GetItemTipHelper.Instance.TipGetCoin(mGetCoinInteger * 2);
            this.Close(null);
        });
    }

    /// <summary>
    /// Binds the op strings the base panel dispatches to OnBtnOperPanel. It also enables, shows and
    /// ungrays the double button only when SDKManager exists and reports a loaded reward video;
    /// otherwise it disables, hides and grays the button.
    /// </summary>
    public void UpdateUI()
    {
        mButton_Get.SetButtonHandleCustom();
        mButton_Get.UpdateParamOP("get_awart");
        mButton_Getx2.SetButtonHandleCustom();
        mButton_Getx2.UpdateParamOP("get_awartx2");

        Image btnimg = mButton_Getx2.GetComponent<Image>();
        Image icon = mButton_Getx2Icon.GetComponent<Image>();
        if (SDKManager.Instance != null && SDKManager.Instance.CanPlayRewardVideoLoaded)
        {
            mButton_Getx2.SetEnable(true);
            mButton_Getx2.gameObject.SetActive(true);
            btnimg.materialForRendering.SetFloat("_GrayscaleAmount", 0.0f);
            icon.materialForRendering.SetFloat("_GrayscaleAmount", 0.0f);
        }
        else
        {
            mButton_Getx2.SetEnable(false);
            mButton_Getx2.gameObject.SetActive(false);
            btnimg.materialForRendering.SetFloat("_GrayscaleAmount", 1.0f);
            icon.materialForRendering.SetFloat("_GrayscaleAmount", 1.0f);
        }
    }

    /// <summary>
    /// 用于计算离线收益
    /// </summary>
    public void OnPause()
    {
        long timestamp = GameUtil.Instance.CurrentTimeStamp;
        // Stored as a string; OnResume parses it back.
        PlayerPrefs.SetString("LastPauseTime", timestamp + "");
    }
    /// <summary>
    /// Returns true only when a reward was computed and the panel shown. A missing or unparsable
    /// value leaves the timestamp at 0, and nothing happens. The gap is divided by 1000 and used as
    /// seconds; gaps of 120 s or less give no reward.
    /// </summary>
    public bool OnResume()
    {
        string lastPauseTimeStr = PlayerPrefs.GetString("LastPauseTime", "0");
        long lastPauseTimeStamp = 0;
        try
        {
            lastPauseTimeStamp = long.Parse(lastPauseTimeStr);
        }
        catch { }

        if (lastPauseTimeStamp > 0)
        {
            long timestamp = GameUtil.Instance.CurrentTimeStamp;
            int offlineTime = (int)((timestamp - lastPauseTimeStamp) / 1000);

            if (offlineTime > 120)
            {
                if (offlineTime > 24 * 60 * 60) // 最大离线时间
                {
                    offlineTime = 24 * 60 * 60;
                }
                // One reward unit per full 50 s: 3725 s gives cnt 74. The cap of 86400 s limits it
                // to 1728.
                int cnt = offlineTime / 50;
                if (cnt > 0)
                {
                    int hour = 0, min = 0;
                    // Splits the remaining seconds for display: 3725 → hour 1, remainder 125 → min
                    // 2, leaving 5 s, shown as 01:02:05.
                    if (offlineTime >= 60 * 60)
                    {
                        hour = offlineTime / (60 * 60);
                        offlineTime %= (60 * 60);
                    }
                    if (offlineTime >= 60)
                    {
                        min = offlineTime / 60;
                        offlineTime %= 60;
                    }

                    mTimeHour.text = string.Format("{0:d2}", hour);
                    mTimeMinute.text = string.Format("{0:d2}", min);
                    mTimeSeconds.text = string.Format("{0:d2}", offlineTime);
                    // Reward is the player's per-unit gold (mGoldcoinPlus) times the unit count.
                    mGetCoinInteger = DPlayerHelper.Instance.Data.mGoldcoinPlus.Value * cnt;
                    mGetCoin.text = string.Format("{0}", BigInt.GetIntNumberAndUnit(mGetCoinInteger));

                    // Resets the stored time so the next resume measures only from this moment and
                    // the same gap is not paid again.
                    PlayerPrefs.SetString("LastPauseTime", timestamp + "");
                    this.gameObject.SetActive(true);
                    // Pops the panel in by scaling from (0,0,1) to full size over 0.2 s.
                    mAnimationTransform.DOScale(new Vector3(1, 1, 1), 0.2f).SetEase(Ease.OutExpo).From(new Vector3(0, 0, 1));
                    return true;
                }
            }
        }
        return false;
    }
}
