/*
 * Shop panel that slides in as a PanelBottom and switches between three sub-panels (gift, diamond,
 * video diamond) through filter buttons. ShowNew shows the panel, resets the tab to gift, picks
 * which transform the gold widget follows, and sets mNeedUpdate so the next Update activates that
 * widget. A "filter" op reads the button's "ft" parameter and shows the matching sub-panel while
 * selecting the matching button.
 */
using BrinoRel.UI.Component;
using BrinoRel.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using static BrinoRel.Event.EventKit;

public class UIPanelShop : PanelBottom
{
    [HeaderName("金币提示组件")]
    public UIGold mUIGold;
    [HeaderName("金币提示组件位置")]
    public Transform mUIGoldTargetTransform;
    [HeaderName("金币提示组件位置(无动画)")]
    public Transform mUIGoldTargetTransformNoAni;
    [HeaderName("过滤按钮")]
    public List<IFUISelectButton> mIFUISelectButton_Filter;
    [HeaderName("礼包界面")]
    public UIPanelShopGift mUIPanelShopGift;
    [HeaderName("钻石界面")]
    public UIPanelShopDiamond mUIPanelShopDiamond;
    [HeaderName("免费钻石界面")]
    public UIPanelShopDiamondVideo mUIPanelShopDiamondVideo;
    /// <summary>
    /// Set by ShowNew and consumed once in Update to turn the gold widget on.
    /// </summary>
    protected bool mNeedUpdate;
    protected new void Start()
    {
        base.Start();
        // Fields left empty in the inspector are filled from this object or its children.
        if (mUIPanelShopGift == null)
        {
            mUIPanelShopGift = this.GetComponentOrInChindren<UIPanelShopGift>();
        }
        if (mUIPanelShopDiamond == null)
        {
            mUIPanelShopDiamond = this.GetComponentOrInChindren<UIPanelShopDiamond>();
        }
        if (mUIPanelShopDiamondVideo == null)
        {
            mUIPanelShopDiamondVideo = this.GetComponentOrInChindren<UIPanelShopDiamondVideo>();
        }
    }



    protected new void Update()
    {
        base.Update();
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            this.mUIGold.gameObject.SetActive(true);
        }
    }



    public static readonly string FILTER_GIFT = "gift";
    public static readonly string FILTER_DIAMOND = "diamond";
    public static readonly string FILTER_VIDEODIAMOND = "videodiamond";

    public override void ShowNew(Action cb = null, bool ani=true)
    {

        this.Show(cb);
        this.ShowPanel(FILTER_GIFT);
        this.SelectedFilterButton(FILTER_GIFT);
        // ani true selects the NoAni target and false selects the other; the branches are kept as
        // written.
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
    /// <summary>
    /// Calls the base Hide directly, not this class's Hide, so mUIGold is not deactivated on this
    /// path.
    /// </summary>
    public override void HideNew(Action cb = null)
    {

        base.Hide(cb);
    }
    public void Hide(Action cb = null)
    {
        this.mUIGold.gameObject.SetActive(false);
        base.Hide(cb);
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "filter")
        {
            // A missing "ft" parameter leaves the tabs unchanged.
            string? ft = GetStringParamKV("ft", evt.TargetParams);
            if (ft != null)
            {
                this.ShowPanel(ft);
                this.SelectedFilterButton(ft);
            }
        }
    }

    internal void InitAll()
    {
    }
    /// <summary>
    /// Selects only the buttons whose "ft" parameter equals ft and deselects every other one; an
    /// unknown ft deselects all of them.
    /// </summary>
    public void SelectedFilterButton(string ft)
    {
        for (int i = 0; i < mIFUISelectButton_Filter.Count; i++)
        {
            IFUISelectButton filterButton = mIFUISelectButton_Filter[i];
            string? buttonFilter = filterButton.GetStringParamKV("ft");
            filterButton.Select = buttonFilter == ft;
        }
    }
    /// <summary>
    /// Shows one sub-panel and hides the other two; a value matching none of the three constants
    /// changes nothing.
    /// </summary>
    public void ShowPanel(string ft)
    {
        if (ft == FILTER_GIFT)
        {
            mUIPanelShopGift.Show();
            mUIPanelShopDiamond.Hide();
            mUIPanelShopDiamondVideo.Hide();
        }
        else if (ft == FILTER_DIAMOND)
        {
            mUIPanelShopGift.Hide();
            mUIPanelShopDiamond.Show();
            mUIPanelShopDiamondVideo.Hide();
        }
        else if (ft == FILTER_VIDEODIAMOND)
        {
            mUIPanelShopGift.Hide();
            mUIPanelShopDiamond.Hide();
            mUIPanelShopDiamondVideo.Show();   
        }
    }

}
