/*
 * Runs the bag screen's three tabs, keyed by the codes 101 for gifts, 201 for items and 601 for
 * skills. A filter button press switches the visible subpanel, marks the matching button as
 * selected and clears that tab's red dot. ShowTabDot lights dots, and IsShowRedDot reports whether
 * any of them is lit. Opening the panel always starts on the skill tab and activates the gold
 * widget on the following frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BrinoRel.UI.Component;

public class UIPanelBag : PanelBottom
{
  public static readonly int FILTER_GIFT = 101;
  public static readonly int FILTER_ITEM = 201;
  public static readonly int FILTER_SKILL = 601;
  [HeaderName("金币提示组件")]
  public UIGold mUIGold;
  [HeaderName("金币提示组件位置")]
  public Transform mUIGoldTargetTransform;
  [HeaderName("金币提示组件位置(无动画)")]
  public Transform mUIGoldTargetTransformNoAni;
  [HeaderName("过滤按钮")]
  public List<IFUISelectButton> mIFUISelectButton_Filter;

  [HeaderName("没有道具提示")]
  public GameObject mUINoItemTip;

  [HeaderName("技能面板")]
  public UIPanelBagSkill mUIPanelBagSkill;
  [HeaderName("礼包面板")]
  public UIPanelBagGift mUIPanelBagGift;
  [HeaderName("道具面板")]
  public UIPanelBagItem mUIPanelBagItem;

  [HeaderName("红点技能")]
  public GameObject mRedDotSkill;
  /// <summary>
  /// Each dot's state is kept in a flag so IsShowRedDot can report it without checking the object.
  /// </summary>
  [HideInInspector]
  public bool mRedDotSkillShow;
  [HeaderName("红点礼包")]
  public GameObject mRedDotGift;
  [HideInInspector]
  public bool mRedDotGiftShow;
  [HeaderName("红点消耗品")]
  public GameObject mRedDotItem;
  [HideInInspector]
  public bool mRedDotItemShow;

  protected bool mNeedUpdate;

  protected int mCurrentFilter;

  public bool IsShowRedDot()
  {
    return mRedDotSkillShow || mRedDotItemShow || mRedDotGiftShow;
  }

  protected void Start()
  {
    base.Start();
    CheckComponents();
  }
  /// <summary>
  /// Fills in any subpanel not set in the Inspector from this object or its children.
  /// </summary>
  private void CheckComponents()
  {
    if (mUIPanelBagSkill == null)
    {
      mUIPanelBagSkill = this.GetComponentOrInChindren<UIPanelBagSkill>();
    }
    if (mUIPanelBagGift == null)
    {
      mUIPanelBagGift = this.GetComponentOrInChindren<UIPanelBagGift>();
    }
    if (mUIPanelBagItem == null)
    {
      mUIPanelBagItem = this.GetComponentOrInChindren<UIPanelBagItem>();
    }
  }
  protected void Update()
  {
    base.Update();
    if(mNeedUpdate)
    {
      mNeedUpdate = false;
      mUIGold.gameObject.SetActive(true);
    }
  }
  public override void OnBtnOperPanel(string op, IFUIEvent evt)
  {
    if (op == "filter")
    {
      // A button without ft yields 0, which matches no tab: no subpanel changes, and only a filter
      // button tagged 0 would be selected.
      int filter = GetIntParamKV("ft", evt.TargetParams, 0);
      SelectBag(filter);
      SelectedFilterButton(filter);
    }
  }

  public override void ShowNew(System.Action cb=null, bool ani=true)
  {
    Show(cb);
    // Resolves the subpanels again because Start may not have run yet when the panel is first
    // shown.
    CheckComponents();
    SelectBag(FILTER_SKILL);
    SelectedFilterButton(FILTER_SKILL);
    if (ani)
    {
      mUIGold.mFollowTargetTransform = mUIGoldTargetTransformNoAni;
    }else{
      mUIGold.mFollowTargetTransform = mUIGoldTargetTransform;
    }
    // The gold widget is switched on in the next Update.
    mNeedUpdate = true;


    // Checked after the skill tab is selected, so SelectBag does not clear the gift dot again.
    if(DPlayerHelper.Instance.HaveWaitOpenGift())
    {
      ShowTabDot(FILTER_GIFT);
    }
  }

  public override void HideNew(System.Action cb=null)
  {
    // Goes straight to the base Hide, so unlike Hide below, it leaves the gold widget active.
    base.Hide(cb);
  }

  public void Hide(System.Action cb=null)
  {
    mUIGold.gameObject.SetActive(false);
    base.Hide(cb);
  }
  public void HideTip()
  {
    if(mUIPanelBagItem!=null)
    {
      mUIPanelBagItem.HideTip();
    }
  }

  private void SelectBag(int ft)
  {
    mCurrentFilter = ft;
    if (ft == FILTER_SKILL)
    {
      mUIPanelBagGift.Hide();
      mUIPanelBagItem.Hide();
      mUIPanelBagSkill.Show();

      mRedDotSkill.SetActive(false);
      mRedDotSkillShow = false;
    }else if (ft == FILTER_GIFT)
    {
      mUIPanelBagItem.Hide();
      mUIPanelBagSkill.Hide();
      mUIPanelBagGift.ShowNew();

      mRedDotGift.SetActive(false);
      mRedDotGiftShow = false;
    }else if(ft == FILTER_ITEM)
    {
      mUIPanelBagSkill.Hide();
      mUIPanelBagGift.Hide();
      mUIPanelBagItem.ShowNew();

      mRedDotItem.SetActive(false);
      mRedDotItemShow = false;
    }
  }

  private void SelectedFilterButton(int filter)
  {
    if (mIFUISelectButton_Filter != null)
    {
      for (int i = 0; i < mIFUISelectButton_Filter.Count; i++)
      {
        IFUISelectButton btn = mIFUISelectButton_Filter[i];
        // Buttons without an ft parameter read -1 and are never selected.
        int bfilter = btn.GetIntParamKV("ft", -1);
        btn.Select = bfilter == filter;
      }
    }
  }
  public void ShowTabDot(int tab)
  {
    // Code 102 also lights the gift dot; other unknown codes do nothing.
    if(tab == FILTER_GIFT || tab == 102){
      mRedDotGift.SetActive(true);
      mRedDotGiftShow = true;
    }else if(tab == FILTER_ITEM){
      mRedDotItem.SetActive(true);
      mRedDotItemShow = true;
    }else if(tab == FILTER_SKILL){
      mRedDotSkill.SetActive(true);
      mRedDotSkillShow = true;
    }
  }
}
