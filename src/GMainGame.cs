/*
 * Drives the main game screen. It holds the bottom menu and the pop-up panels, opens them from
 * named button operations, and routes the Escape key through them in a fixed priority before
 * offering to quit. Start chains the offline-earnings panel into the daily sign-in panel.
 * Application pause, resume and quit are forwarded to the offline panel. Each frame it also
 * advances player item and gift timers and, every half second, refreshes the red-dot badges on the
 * bottom buttons.
 */
using DG.Tweening;
using BrinoRel.UI.Component;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示主界面
/// </summary>
public class GMainGame : IFUIPanel
{
    public static bool MSHOW_GM_BUTTON = false;

    [HeaderName("相机控制")]
    public SCameraController mSCameraController;

    [HeaderName("底部按钮弹出层")]
    public MenuButton mMenuButton;

    [HeaderName("猫咪互动")]
    public UIPanelDemand mUIPanelDemand;


    [HeaderName("猫咪互动UI组件")]
    public GameObject mUIDemandPopupPrefab;


    [HeaderName("猫咪故事详情")]
    public UIPanelCatLike mUIPanelCatLike;


    [HeaderName("金币提示")]
    public UIGold mUIGold;


    [HeaderName("每日签到界面")]
    public UIPanelDailySign mUIPanelDailySign;


    [HeaderName("离线收益界面")]
    public UIPanelOffLine mUIPanelOffLine;


    [HeaderName("设置界面")]
    public UIPanelSetting mUIPanelSetting;


    [HeaderName("新猫咪界面")]
    public UIPanelGetNewCat mUIPanelGetNewCat;


    [HeaderName("开宝箱(礼包)")]
    public UIPanelAwardGetGift mUIPanelAwardGetGift;


    [HeaderName("开宝箱(钻石宝箱)")]
    public UIPanelAwardGet mUIPanelAwardGet;

    [HeaderName("获得奖励提示窗口")]
    public UIPanelGetItem mUIPanelGetItem;

    [HeaderName("红点签到")]
    public GameObject mDotBtnSign;
    [HeaderName("红点家具")]
    public GameObject mDotBtnFurniture;
    [HeaderName("红点猫咪")]
    public GameObject mDotBtnCat;
    [HeaderName("红点背包")]
    public GameObject mDotBtnBag;
    [HeaderName("红点商店")]
    public GameObject mDotBtnShop;

    [HeaderName("钻石按钮")]
    public IFUIButton mButtonDiamond;


    protected static GMainGame _instance = null;
    public static GMainGame Instance { get { return _instance; } }

    protected void Awake()
    {
        base.Awake();
        // Instance points at the most recently awakened screen and is null before any Awake.
        _instance = this;

        // The menu starts hidden; the touch_* operations and the diamond button show it.
        mMenuButton.gameObject.SetActive(false);
        CfgDataHelper.Instance.InitData();
    }

    protected void Start()
    {
        base.Start();

        // 离线收益界面的关闭回调
        mUIPanelOffLine.SetCloseCallBack(() =>
        {
            // Runs when the offline panel closes: it opens daily sign-in if comfort level exceeds
            // 1 and today's sign-in is still open. It is registered before OnResume below, so it
            // is in place first.
            if (DPlayerHelper.Instance.ComfortLv > 1 && mUIPanelDailySign.CanSignToday())
            {
                ShowPanelDailySign();
            }
        });

        // When OnResume returns false, the same sign-in check runs at once. When it returns true,
        // the decision is left to the close callback.
        if (!mUIPanelOffLine.OnResume())
        {
            if (DPlayerHelper.Instance.ComfortLv > 1 && mUIPanelDailySign.CanSignToday())
            {
                ShowPanelDailySign();
            }
        }

        // Opens the menu straight on the shop tab with the FILTER_DIAMOND filter.
        mButtonDiamond.SetButtonOnClickedCallBack((obj) =>
        {
            mMenuButton.Show();
            mMenuButton.SelectShop(false, UIPanelShop.FILTER_DIAMOND);
        });
    }

    // 标记为退出
    bool mExitB = false;
    // 退出定时器，归0前再按一次执行退出，归0后取消退出标记
    float mExitTime = 0;

    protected void Update()
    {
        base.Update();
        // 每秒计时
        if (mExitB)
        {
            // Counts the exit window down with scaled time. Once it drops below 0, the next Escape
            // starts a new window instead of quitting.
            mExitTime -= Time.deltaTime;
            if (mExitTime < 0) mExitB = false;
        }

        // Escape acts on the first match in order: the menu, then each panel. Demand, demand
        // popup, offline and both chest panels swallow the key without closing. The other panels
        // close. Only when nothing is visible does it reach the quit step. Each early return also
        // skips the three per-frame player and red-dot updates below for that frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // 打开菜单 - 关闭菜单
            if (mMenuButton.IsShown())
            {
                HideMenuButton();
                return;
            }

            // 猫咪需求 - 关闭
            if (mUIPanelDemand != null && mUIPanelDemand.gameObject.activeInHierarchy)
            {
                return;
            }

            // 点猫弹窗 - 关闭
            if (mUIDemandPopupPrefab != null && mUIDemandPopupPrefab.gameObject.activeInHierarchy)
            {
                return;
            }

            // 猫详情- 关闭
            if (mUIPanelCatLike != null && mUIPanelCatLike.gameObject.activeInHierarchy)
            {
                mUIPanelCatLike.Close();
                return;
            }

            // 猫咪签到 - 关闭
            if (mUIPanelDailySign != null && mUIPanelDailySign.gameObject.activeInHierarchy)
            {
                mUIPanelDailySign.Close();
                return;
            }

            // 离线收益 - 关闭
            if (mUIPanelOffLine != null && mUIPanelOffLine.gameObject.activeInHierarchy)
            {
                return;
            }

            // 设置界面 - 关闭
            if (mUIPanelSetting != null && mUIPanelSetting.gameObject.activeInHierarchy)
            {
                mUIPanelSetting.Close();
                return;
            }

            // 获得新猫咪 - 关闭
            if (mUIPanelGetNewCat != null && mUIPanelGetNewCat.gameObject.activeInHierarchy)
            {
                mUIPanelGetNewCat.Close();
                return;
            }

            // 开宝箱(礼包) - 关闭
            if (mUIPanelAwardGetGift != null && mUIPanelAwardGetGift.gameObject.activeInHierarchy)
            {
                return;
            }

            // 开宝箱(钻石宝箱) - 关闭
            if (mUIPanelAwardGet != null && mUIPanelAwardGet.gameObject.activeInHierarchy)
            {
                return;
            }

            // 最后是退出游戏
            if (!Application.isEditor)
            {
                // In the editor the quit step does nothing. With an SDK manager, exiting is handed
                // to it. Otherwise two presses within about a second quit: a press at t=0 sets
                // mExitTime to 1, and a press at t=0.6 quits. A press at t=1.2 only restarts the
                // window and the tip.
                if (SDKManager.Instance != null)
                {
                    SDKManager.Instance.Exit();
                }
                else
                {
                    if (mExitB == true)
                    {
                        if (mExitTime >= 0)
                        {
                            Application.Quit();
                        }
                    }
                    else
                    {
                        mExitB = true;
                        mExitTime = 1;
                        MessageTipHelper.Instance.ShowTipMessage("再按一次退出！");
                    }
                }
            }
        }

        // 物品道具使用更新秒数刷新
        DPlayerHelper.Instance.UpdateUsingSkillItemList();
        // 检查并更新礼包
        DPlayerHelper.Instance.UpdateItemGiftList();
        // 主界面更新红点
        UpdateDot();
    }


    /// <summary>
    /// Handles named operations from the screen's buttons. Each handled branch marks the event done
    /// and returns; unknown operations fall through without calling Done.
    /// </summary>
    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        // 首页金币点击
        if (op == "touch_gold")
        {
            // Each tap earns 1 plus p2 of every active skill whose stp is 2. For example, two such
            // skills with p2 of 3 and 5 give 9.
            int addGold = 1;
            List<CD4Skill> skillList = DPlayerHelper.Instance.GetUsingSkillList();
            if (skillList != null)
            {
                for (int i = 0; i < skillList.Count; i++)
                {
                    CD4Skill skill = skillList[i];
                    if (skill.stp == 2)
                    {
                        addGold += skill.p2;
                    }
                }
            }
            DPlayerHelper.Instance.AddGoldByPlus(addGold);
            // The tip shows mGoldcoinPlus as read after the add, formatted with a unit, not
            // addGold itself.
            BigInteger goldPlus = DPlayerHelper.Instance.Data.mGoldcoinPlus.Value;

            mUIGold.AddCoinTip(BigInt.GetIntNumberAndUnit(goldPlus, 0));
            evt.Done();
            return;
        }

        // 首页点击开启菜单
        if (op == "touch_furniture")
        {
            mMenuButton.Show();
            mMenuButton.SelectFurniture();
            evt.Done();
            return;
        }

        if (op == "touch_cat")
        {
            mMenuButton.Show();
            mMenuButton.SelectCat();
            evt.Done();
            return;
        }

        if (op == "touch_bag")
        {
            mMenuButton.Show();
            mMenuButton.SelectBag();
            evt.Done();
            return;
        }

        if (op == "touch_shop")
        {
            mMenuButton.Show();
            mMenuButton.SelectShop();
            evt.Done();
            return;
        }

        // 猫咪需求
        if (op == "catdemand")
        {
            // 关闭猫咪菜单
            GameScene.instance.HideCatTouchMenu();
            // Unlike catdetails and catupgrade, the touch menu is hidden before this id check, so
            // a non-positive id still closes it. A positive id opens the demand panel and hides
            // that cat's demand marker.
            int id = GetIntParamKV("id", evt.TargetParams);
            if (id > 0)
            {
                mUIPanelDemand.SetCatId(id);
                mUIPanelDemand.Show();
                GameScene.instance.HideCatDemand(id);
            }
            evt.Done();
            return;
        }

        // 猫咪故事
        if (op == "catdetails")
        {
            // A non-positive id changes nothing but still consumes the event.
            int id = GetIntParamKV("id", evt.TargetParams);
            if (id > 0)
            {
                // 关闭猫咪菜单
                GameScene.instance.HideCatTouchMenu();
                ShowCatLike(id);
            }
            evt.Done();
            return;
        }

        // 猫咪升级跳转
        if (op == "catupgrade")
        {
            int id = GetIntParamKV("id", evt.TargetParams);
            if (id > 0)
            {
                // 关闭猫咪菜单
                GameScene.instance.HideCatTouchMenu();
                ShowCatUpgrade(id);
            }
            evt.Done();
            return;
        }

        // 每日签到
        if (op == "Menu_DailySign")
        {
            ShowPanelDailySign();
            evt.Done();
            return;
        }

        // 设置界面
        if (op == "Menu_Setting")
        {
            ShowPanelSetting();
            evt.Done();
            return;
        }
    }

    /// <summary>
    /// Opens the menu on the cat tab, passing the cat id to SelectCat; id defaults to 0.
    /// </summary>
    public void ShowCatUpgrade(int id = 0)
    {
        mMenuButton.Show();
        mMenuButton.SelectCat(false, id);
    }


    public void ShowCatLike(int id)
    {
        mUIPanelCatLike.SetCatId(id);
        mUIPanelCatLike.Show();
    }

    // 显示签到界面
    public void ShowPanelDailySign()
    {
        // 关闭猫咪菜单
        GameScene.instance.HideCatTouchMenu();
        // Falls back to a child search that includes inactive objects and caches the result in the
        // field. If nothing is found, nothing is shown.
        if (mUIPanelDailySign == null)
        {
            mUIPanelDailySign = gameObject.GetComponentInChildren<UIPanelDailySign>(true);
        }
        if (mUIPanelDailySign != null)
        {
            mUIPanelDailySign.Show();
        }
    }

    // 显示设置界面
    public void ShowPanelSetting()
    {
        // 关闭猫咪菜单
        GameScene.instance.HideCatTouchMenu();
        if (mUIPanelSetting == null)
        {
            // Same lazy lookup and caching as the sign-in panel.
            mUIPanelSetting = gameObject.GetComponentInChildren<UIPanelSetting>(true);
        }
        if (mUIPanelSetting != null)
        {
            mUIPanelSetting.Show();
        }
    }

    // 显示新猫咪界面
    public void ShowGetNewCat(int id)
    {
        // 关闭猫咪菜单
        GameScene.instance.HideCatTouchMenu();
        // The touch menu closes now, while the panel appears only after a half-second coroutine
        // delay.
        StartCoroutine(ShowGetNewCatPanel(id));
    }

    private IEnumerator ShowGetNewCatPanel(int id)
    {
        // 稍微等待0.5秒显示
        yield return new WaitForSeconds(0.5f);
        // WaitForSeconds runs on scaled time. If this object is deactivated before the wait ends,
        // the coroutine stops and the panel never shows.
        mUIPanelGetNewCat.SetCatId(id);
        mUIPanelGetNewCat.Show();
    }

    float mUpdateDotTick = 0;
    /// <summary>
    /// 更新红点
    /// </summary>
    public void UpdateDot()
    {
        // Throttled with scaled time: badges refresh at most every 0.5 seconds. Because the tick
        // starts at 0, the first call refreshes at once.
        mUpdateDotTick -= Time.deltaTime;
        if (mUpdateDotTick < 0f)
        {
            mUpdateDotTick = 0.5f;
            mDotBtnFurniture.SetActive(DPlayerHelper.Instance.CanFurnitureBuyOrUpgrade());
            mDotBtnCat.SetActive(DPlayerHelper.Instance.CanCatGetOrUpgrade());
            mDotBtnSign.SetActive(mUIPanelDailySign.CanSignToday());
            // The bag dot lights when the bag panel reports a dot or a gift is waiting to be
            // opened. Until the bag panel exists, InitComponent runs instead and the bag dot keeps
            // its current state.
            if (mMenuButton != null && mMenuButton.mUIPanelBag != null)
            {
                // 更新背包相关界面上的红点
                mDotBtnBag.SetActive(mMenuButton.mUIPanelBag.IsShowRedDot() || DPlayerHelper.Instance.HaveWaitOpenGift());
            }
            else
            {
                mMenuButton.InitComponent();
            }
        }
    }

    /// <summary>
    /// Forwards a per-tab bag dot request to the menu and does nothing without one.
    /// </summary>
    public void ShowBagDot(int tab)
    {
        if (mMenuButton != null)
        {
            mMenuButton.ShowBagTabDot(tab);
        }
    }

    /// <summary>
    /// 是否有面板开启着
    /// </summary>
    /// <returns></returns>
    public bool IsAnyPanelPop()
    {
        // 打开菜单 - 关闭菜单
        if (mMenuButton.IsShown())
        {
            return true;
        }

        // 猫咪需求 - 关闭
        if (mUIPanelDemand != null && mUIPanelDemand.gameObject.activeInHierarchy)
        {
            return true;
        }

        // 点猫弹窗 - 关闭
        if (mUIDemandPopupPrefab != null && mUIDemandPopupPrefab.gameObject.activeInHierarchy)
        {
            return true;
        }

        // 猫详情- 关闭
        if (mUIPanelCatLike != null && mUIPanelCatLike.gameObject.activeInHierarchy)
        {
            return true;
        }

        // 猫咪签到 - 关闭
        if (mUIPanelDailySign != null && mUIPanelDailySign.gameObject.activeInHierarchy)
        {
            return true;
        }

        // 离线收益 - 关闭
        if (mUIPanelOffLine != null && mUIPanelOffLine.gameObject.activeInHierarchy)
        {
            return true;
        }

        // 设置界面 - 关闭
        if (mUIPanelSetting != null && mUIPanelSetting.gameObject.activeInHierarchy)
        {
            return true;
        }

        // 获得新猫咪 - 关闭
        if (mUIPanelGetNewCat != null && mUIPanelGetNewCat.gameObject.activeInHierarchy)
        {
            return true;
        }

        // 开宝箱(礼包) - 关闭
        if (mUIPanelAwardGetGift != null && mUIPanelAwardGetGift.gameObject.activeInHierarchy)
        {
            return true;
        }

        // 开宝箱(钻石宝箱) - 关闭
        if (mUIPanelAwardGet != null && mUIPanelAwardGet.gameObject.activeInHierarchy)
        {
            return true;
        }

        // Reached only when the menu and every listed panel are hidden. The list and order match
        // the Escape chain in Update, so the two stay consistent only if changed together.
        return false;
    }


    /// <summary>
    /// Pausing calls the offline panel's OnPause. Resuming shows an interstitial when an SDK
    /// manager exists, then calls OnResume; unlike in Start, its result is ignored here.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            mUIPanelOffLine.OnPause();
        }
        else
        {
            // 重新回到游戏 看一下插屏
            if (SDKManager.Instance != null)
            {
                SDKManager.Instance.ShowInterstitial();
            }
            mUIPanelOffLine.OnResume();
        }

    }

    /// <summary>
    /// Quitting calls the same OnPause as going to the background.
    /// </summary>
    private void OnApplicationQuit()
    {
        mUIPanelOffLine.OnPause();
    }

    // 点击屏幕
    protected override void OnTouchedScreen()
    {
        // 取消首页菜单
        if (mMenuButton.IsShown())
        {
            mMenuButton.Hide();
        }
        // Unity's object test is false both for an unassigned field and for a destroyed
        // controller.
        if (mSCameraController)
        {
            mSCameraController.OnTouchedScreen();
        }
    }

    // 关闭菜单按钮
    public void HideMenuButton()
    {
        // Unlike a screen touch, this does not notify the camera controller.
        if (mMenuButton.IsShown())
        {
            mMenuButton.Hide();
        }
    }
}
