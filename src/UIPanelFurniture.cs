/*
 * A bottom panel that hosts the furniture list and a gold widget. It turns the list's buyitem and
 * upgradeitem button ops into purchases and upgrades for the id given in the event parameters.
 * ShowNew refreshes the list and picks which target the gold widget follows. The widget itself is
 * switched on in the following Update.
 */
using System;
using System.Numerics;
using BrinoRel.UI.Component;
using UnityEngine;

public class UIPanelFurniture : PanelBottom
{
    [HeaderName("滚动面板")]
    public UIFurnitureScrollList mScrollView;
    [HeaderName("金币提示组件")]
    public UIGold mUIGold;
    [HeaderName("金币提示组件位置")]
    public Transform mUIGoldTargetTransform;
    [HeaderName("金币提示组件位置(无动画)")]
    public Transform mUIGoldTargetTransformNoAni;

    protected bool mNeedUpdate;

    protected void Start()
    {
        base.Start();
        if (mScrollView == null)
        {
            // If no list is assigned, the first one found among the children is used.
            mScrollView = this.GetComponentInChildren<UIFurnitureScrollList>();
        }
    }

    protected void Update()
    {
        base.Update();
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            mUIGold.gameObject.SetActive(true);
        }
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "buyitem")
        {
            // A missing id falls back to 0, and the op is then ignored.
            int id = GetIntParamKV("id", evt.TargetParams, 0);
            if (id > 0)
            {
                // Buying always uses the level-1 config.
                var cfg = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(id, 1);
                if (cfg != null)
                {
                    IFSoundManager.Instance.PlayerSound_New_furniture();
                    DPlayerHelper.Instance.BuyFurniture(cfg);
                }
            }
        }
        if (op == "upgradeitem")
        {
            int id = GetIntParamKV("id", evt.TargetParams, 0);
            if (id > 0)
            {
                IFSoundManager.Instance.PlayerSound_Upgrade();
                // The effect plays only if the upgrade reports success and the row is currently
                // built.
                if (DPlayerHelper.Instance.UpgradeFurniture(id))
                {
                    var comp = mScrollView.GetFurnitureItem(id);
                    if (comp != null)
                    {
                        comp.PlayUpgradeEffect();
                    }
                }
            }
        }
    }

    public override void ShowNew(Action cb = null, bool ani = true)
    {
        Show(() =>
            {
                if (cb != null) cb();
            });
        if (mScrollView != null)
        {
            mScrollView.Show();
        }
        if (ani)
        {
            mUIGold.mFollowTargetTransform = mUIGoldTargetTransformNoAni;
        }
        else
        {
            mUIGold.mFollowTargetTransform = mUIGoldTargetTransform;
        }
        mNeedUpdate = true;
    }

    public override void HideNew(Action cb = null)
    {
        // This calls the base Hide directly, so unlike Hide below it leaves the gold widget
        // active.
        base.Hide(cb);
    }

    public void Hide(Action cb = null)
    {
        mUIGold.gameObject.SetActive(false);
        base.Hide(cb);
    }

    public UIFurnitureItem FindFirstFurniture()
    {
        // Returns null while no row has been built.
        return mScrollView.GetFirstFurniture();
    }
}
