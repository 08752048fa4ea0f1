/*
 * Shows the free-video button only while the SDK reports a rewarded video ready, and asks the SDK
 * to load one every 30 seconds while the button is hidden. Start hides the button and routes its
 * click to ShowVideoAd. Playing a video hides the button and delays both timers by a random
 * cooldown; the reward, a random number of diamonds, goes through the item panel.
 */
using System;
using UnityEngine;

public class VideoAd : MonoBehaviour
{
    public FreeVideoBtn mIFUIButton;

    /// <summary>
    /// The first readiness check comes 5 seconds after start; later checks run every second.
    /// </summary>
    float mAdShowTick = 5;
    float mAdLoadTick = 30;

    private Action<bool> mAdLoadedCB;
    private Action mAdPlayCB;
    void Start()
    {
        mIFUIButton.gameObject.SetActive(false);
        mIFUIButton.SetClickedCallBack(() =>
        {
            ShowVideoAd();
        });
    }

    void Update()
    {
        mAdShowTick -= Time.deltaTime;
        if (mAdShowTick < 0)
        {
            mAdShowTick = 1;
            if (!mIFUIButton.gameObject.activeInHierarchy)
            {
                if (SDKManager.Instance != null && SDKManager.Instance.CanPlayRewardVideoLoaded)
                {
                    mIFUIButton.gameObject.SetActive(true);
                }
            }
            else
            {
                if (SDKManager.Instance != null && !SDKManager.Instance.CanPlayRewardVideoLoaded)
                {
                    mIFUIButton.gameObject.SetActive(false);
                }
            }
        }
       
        // Runs every frame: while the button is visible, it is hidden as soon as no video is
        // ready, without waiting for the one-second check.
        if (!mIFUIButton.gameObject.activeInHierarchy)
        {
            if (SDKManager.Instance != null)
            {
                // The load timer counts down only while the button is hidden and an SDK instance
                // exists.
                mAdLoadTick -= Time.deltaTime;
                if (mAdLoadTick < 0)
                {
                    mAdLoadTick = 30;
                    if (SDKManager.Instance.CanPlayRewardVideoLoaded)
                    {
                        mIFUIButton.gameObject.SetActive(true);
                    }
                    else
                    {
                        // Requests a load with no callback; the button appears on a later check
                        // once the SDK reports a video ready.
                        SDKManager.Instance.LoadRewardVideo(null);
                    }
                }
            }
        }
        else
        {
            if (SDKManager.Instance != null && !SDKManager.Instance.CanPlayRewardVideoLoaded)
            {
                mIFUIButton.gameObject.SetActive(false);
            }
        }

    }

    void ShowVideoAd()
    {
        if (SDKManager.Instance != null && SDKManager.Instance.CanPlayRewardVideoLoaded)
        {
            // The integer form of Random.Range excludes its maximum, so the cooldown is 150 to 599
            // seconds.
            mAdShowTick = UnityEngine.Random.Range(150, 600);
            mAdLoadTick = mAdShowTick; // the load timer waits out the same cooldown
            SDKManager.SendEventS("Freegift_Show");

            mIFUIButton.gameObject.SetActive(false);
            SDKManager.Instance.ShowRewardVideo(() =>
            {
                OnShowGetDiamondTip();
            });
        }
    }

    private void OnShowGetDiamondTip()
    {
        // The maximum of 9 is excluded, so the reward is 3 to 8 diamonds.
        int diamond = UnityEngine.Random.Range(3, 9);
        GMainGame.Instance.mUIPanelGetItem.AddShowItemDiamond(diamond);
        // The tip and the diamond credit sit in the panel callback, so they happen only when the
        // panel invokes it.
        GMainGame.Instance.mUIPanelGetItem.ShowUIPanelGetItem(false, () =>
        {
            GetItemTipHelper.Instance.TipGetDiamond(diamond);
            DPlayerHelper.Instance.AddDiamond(diamond);
        }, null);
    }
}
