/*
 * One free-diamond pack earned by watching rewarded videos. Each watched video adds to a per-item
 * counter in PlayerPrefs. When the counter reaches the config's r7, the watch button is replaced
 * by a get button that grants r6 diamonds and resets the counter to 0. A global cooldown on
 * SDKManager (mFreeDiamondVideoTime) hides both buttons and shows the seconds left. A local 2 s
 * waitTick limits repeated taps. Update refreshes the display every 0.2 s so the countdown stays
 * current.
 */
using BrinoRel.UI.Component;
using BrinoRel.UI.Component.D;
using BrinoRel.Util;
using UnityEngine;
using static BrinoRel.Event.EventKit;
using static UnityEngine.UI.GridLayoutGroup;

public class UIPanelShopDiamondItemVideo : MonoBehaviour
{
    [HeaderName("获得钻石")]
    public UnityEngine.UI.Text mDiamondCount;
    [HeaderName("看视频按钮")]
    public  IFUIButton mButtonWatch;
    [HeaderName("获取按钮")]
    public  IFUIButton mButtonGet;
    [HeaderName("看视频进度")]
    public UnityEngine.UI.Text mVideoCount;
    [HeaderName("看视频进度")]
    public IFProgressBar mVideoProgressBar;
    [HeaderName("备货状态")]
    public GameObject mVideoWait;
    [HeaderName("备货剩余时间")]
    public UnityEngine.UI.Text mVideoWaitTime;
    [HeaderName("商品ID")]
    public int mShopItemId;
    protected bool mNeedUpdate = true;
    /// <summary>
    /// Local tap throttle in seconds; a watch click is accepted only while it is below 0.
    /// </summary>
    float waitTick = 0;
    /// <summary>
    /// Refresh timer; each time it drops below 0, a UI refresh is flagged and it is reset to 0.2 s.
    /// </summary>
    float mUpdateTick=0;
    // Start is called before the first frame update
    void Start()
    {
        mButtonWatch.BtnHandle = IFBtnHandle.CUSTOM;
        mButtonWatch.UpdateParam("op", "watch");
        mButtonGet.BtnHandle = IFBtnHandle.CUSTOM;
        mButtonGet.UpdateParam("op", "buydiamond");
        mNeedUpdate = true;
        mButtonWatch.SetButtonOnClickedCallBack((obj) =>
        {
            // The global cooldown blocks watching with a tip before any other check.
            if (SDKManager.Instance.mFreeDiamondVideoTime > 0)
            {
                MessageTipHelper.Instance.ShowTipMessage("看视频太频繁了，休息一下！");
                return;
            }
            if(CfgDataHelper.Instance.GetCD7ItemShopByID(mShopItemId) != null && SDKManager.Instance != null && ((waitTick < 0)))
            {
                // Arms the 2 s throttle before the asynchronous load or show, so rapid taps cannot
                // start a second request.
                waitTick = 2;
                if (!SDKManager.Instance.IsRewardVideoLoaded)
                {
                    SDKManager.SendEventS("Click_pack", "itemid", mShopItemId);

                    // When no video is loaded, it loads one first and shows it from the load
                    // callback; the boolean result b is not checked.
                    SDKManager.Instance.LoadRewardVideo((b) =>
                    {
                        SDKManager.Instance.ShowRewardVideo(() =>
                        {
                            SDKManager.Instance.UpdateFreeDiamondVideoTime();
                            OnWatchedVideo();
                        });
                    });
                }
                else
                {
                    SDKManager.SendEventS("Click_pack", "itemid", mShopItemId);

                    SDKManager.Instance.ShowRewardVideo(() =>
                    {
                        SDKManager.Instance.UpdateFreeDiamondVideoTime();
                        OnWatchedVideo();
                    });
                }
            }
        });
        mButtonGet.SetButtonOnClickedCallBack((obj) =>
        {
            GetDiamond();
        });
    }
    /// <summary>
    /// Claims the pack: resets the watch counter to 0 first, then adds r6 diamonds if the config
    /// exists, and refreshes the buttons.
    /// </summary>
    private void GetDiamond()
    {
        SDKManager.SendEventS("Get_pack", "itemid", mShopItemId);
        PlayerPrefs.SetInt("dwatch_video_c_" + mShopItemId, 0);
        CD7ItemShop cd7ItemShop = CfgDataHelper.Instance.GetCD7ItemShopByID(mShopItemId);
        if (cd7ItemShop != null)
        {
            DPlayerHelper.Instance.AddDiamond(cd7ItemShop.r6);
            GetItemTipHelper.Instance.TipGetDiamond(cd7ItemShop.r6);
        }
        UpdateUI();
    }

    /// <summary>
    /// Runs from the reward callback; adds one to the stored counter and refreshes, which switches
    /// to the get button once the count reaches r7.
    /// </summary>
    private void OnWatchedVideo()
    {
        int c = GetWatchCount(mShopItemId);
        c++;
        SetWatchCount(mShopItemId, c);
        UpdateUI();
    }
    public int itemid
    {
        get
        {
            return mShopItemId;
        }
        set
        {
            mShopItemId = value;
            mNeedUpdate = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        waitTick -= Time.deltaTime;
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            this.UpdateUI();
        }
        mUpdateTick -= Time.deltaTime;
        if (mUpdateTick < 0)
        {
            mUpdateTick = 0.2f;
            mNeedUpdate = true;
        }
    }

    /// <summary>
    /// Chooses the buttons by progress: 3 of r7 = 5 shows the watch button, "3/5" and a 60% bar; 5
    /// of 5 shows the get button instead. An active cooldown overrides both and shows the whole
    /// seconds left, e.g. 42.7 → "42s".
    /// </summary>
    public void UpdateUI()
    {
        mButtonWatch.UpdateParam("id", mShopItemId);
        mButtonGet.UpdateParam("id", mShopItemId);
        CD7ItemShop cd7ItemShop = CfgDataHelper.Instance.GetCD7ItemShopByID(mShopItemId);
        if (cd7ItemShop != null)
        {
            int c = GetWatchCount(mShopItemId);
            if (c < cd7ItemShop.r7)
            {
                mButtonWatch.gameObject.SetActive(true);
                mButtonGet.gameObject.SetActive(false);
            }
            else
            {
                mButtonWatch.gameObject.SetActive(false);
                mButtonGet.gameObject.SetActive(true);
            }

            mDiamondCount.text = string.Format("{0}", cd7ItemShop.r6);
            mVideoCount.text = string.Format("{0}/{1}",c, cd7ItemShop.r7);
            mVideoProgressBar.SetProgress((c * 100.0f / cd7ItemShop.r7), true);

            float waitTime = 0;
            if (SDKManager.Instance != null)
            {
                waitTime = SDKManager.Instance.mFreeDiamondVideoTime;
            }
            if(waitTime > 0)
            {
                mButtonWatch.gameObject.SetActive(false);
                mButtonGet.gameObject.SetActive(false);
                mVideoWait.SetActive(true);
                mVideoWaitTime.text = string.Format("{0}s", (int)waitTime);
            }
            else
            {
                mVideoWait.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Reads the stored watch counter for this pack; it is 0 when nothing was saved.
    /// </summary>
    public int GetWatchCount(int id)
    {
        return PlayerPrefs.GetInt("dwatch_video_c_" + mShopItemId, 0);
    }
    public void SetWatchCount(int id, int count)
    {
        PlayerPrefs.SetInt("dwatch_video_c_" + mShopItemId, count);
    }
}
