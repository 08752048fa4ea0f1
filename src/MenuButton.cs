/*
 * Drives a bottom menu bar with four toggle buttons, each paired with a panel (furniture, cat,
 * bag, shop). Button clicks arrive in OnBtnOperPanel, which either closes the whole menu or calls
 * the matching Select method. Each Select method clears the other three buttons, hides any open
 * panel, and shows its own panel sliding in from the side of the panel it replaced. Show and Hide
 * play the bar animation and use two flags, cleared in the animation callbacks, to ignore repeated
 * calls while an animation runs.
 */
using UnityEngine;
using System;
using BrinoRel.UI.Component;
using BrinoRel.CMD;
using BrinoRel.EventCenter;

public class MenuButton : IFUIPanel {
	[HeaderName("底部家具按钮")]
	public IFUISelectButton mBtnFurniture;
	[HeaderName("家具面板")]
	public UIPanelFurniture mUIPanelFurniture;

	[HeaderName("底部猫咪按钮")]
	public IFUISelectButton mBtnCat;
	[HeaderName("猫咪面板")]
	public UIPanelCat mUIPanelCat;

	[HeaderName("底部背包按钮")]
	public IFUISelectButton mBtnBag;
	[HeaderName("背包面板")]
	public UIPanelBag mUIPanelBag;

	[HeaderName("底部商店按钮")]
	public IFUISelectButton mBtnShop;
	[HeaderName("商店面板")]
	public UIPanelShop mUIPanelShop;

	[HeaderName("动画控制器")]
	public MenuBottomAnimation mMenuBottomAnimation;

	[HeaderName("Buff节点")]
	public UISkillBuff mUISkillBuff;
	[HeaderName("BUFF节点1")]
	public Transform mBuffTransform1;
	[HeaderName("BUFF节点商店")]
	public Transform mBuffTransformShop;

	/// <summary>
	/// Both flags are set when an animation starts and both are cleared in either completion
	/// callback, so a finished show also releases a hide lock and the reverse.
	/// </summary>
	private bool mShowing;
	private bool mHiding;

	/// <summary>
	/// One-shot callback run after the next show animation completes, then cleared.
	/// </summary>
	private Action mGuideLv1ShowCB;

	protected void Awake(){
		base.Awake ();
		InitComponent();
	}

	public void InitComponent ()
	{
		// Panel references may stay null after this, so every use below checks for null first.
		this.GetOrNullCheckComponentOrInChindren(ref mUIPanelFurniture);
		this.GetOrNullCheckComponentOrInChindren(ref mUIPanelCat);
		this.GetOrNullCheckComponentOrInChindren(ref mUIPanelBag);
		this.GetOrNullCheckComponentOrInChindren(ref mUIPanelShop);
	}

	protected void Update(){
		base.Update ();
	}

	public bool IsShown(){
		return this.gameObject.activeSelf;
	}

	/// <summary>
	/// cb runs at once, right after activation, not when the animation ends; only the guide
	/// callback waits for the animation to finish.
	/// </summary>
	public void Show(Action cb = null){
		if (mShowing) {
			return;
		}
		mShowing = true;

		if (mUIPanelBag != null) {
			mUIPanelBag.HideTip ();
		}
		mMenuBottomAnimation.Show (delegate() {
			mShowing = false;
			mHiding  = false;

			if (mGuideLv1ShowCB != null) {
				mGuideLv1ShowCB();
				mGuideLv1ShowCB = null;
			}
		});

		gameObject.SetActive (true);

		IFSoundManager.Instance.PlayerSound_Bt_Pop ();
		if (cb != null) {
			cb ();
		}
	}

	/// <summary>
	/// Only mHiding is checked here, so a hide can start while a show animation is still running.
	/// </summary>
	public void Hide(Action cb = null){
		if (mHiding) {
			return;
		}
		mHiding = true;

		if (mUIPanelBag != null) {
			mUIPanelBag.HideTip ();
		}
		IFSoundManager.Instance.PlayerSound_Bt_Close ();
		// Open cat, bag and shop panels are hidden with type 0 only after the bar's hide animation
		// has finished, and then the base hide runs.
		mMenuBottomAnimation.Hide (delegate() {
			//MenuButton隐藏之前先隐藏面板
			if(mUIPanelCat != null && mUIPanelCat.gameObject.activeInHierarchy){
				mUIPanelCat.HideAni(0);
			}
			if(mUIPanelBag != null && mUIPanelBag.gameObject.activeInHierarchy){
				mUIPanelBag.HideAni(0);
			}
			if(mUIPanelShop != null && mUIPanelShop.gameObject.activeInHierarchy){
				mUIPanelShop.HideAni(0);
			}
			mHiding = false;
			mShowing = false;
			base.Hide(null);
		});
	}

	/// <summary>
	/// A button that reads unselected after its click means the current tab was tapped again, so
	/// the whole menu closes instead of switching panels.
	/// </summary>
	public override void OnBtnOperPanel(string op, IFUIEvent evt){
		if (op == "btngroup_furniture") {
			if (mUIPanelBag != null) {
				mUIPanelBag.HideTip ();
			}
			if (!mBtnFurniture.Select) {
				Hide ();
			} else {
				SelectFurniture ();
			}
		} else if (op == "btngroup_cat") {
			if (mUIPanelBag != null) {
				mUIPanelBag.HideTip ();
			}
			if (!mBtnCat.Select) {
				Hide ();
			} else {
				SelectCat ();
			}
		} else if (op == "btngroup_bag") {
			if (mUIPanelBag != null) {
				mUIPanelBag.HideTip ();
			}
			if (!mBtnBag.Select) {
				Hide ();
			} else {
				SelectBag ();
			}
		} else if (op == "btngroup_shop") {
			if (mUIPanelBag != null) {
				mUIPanelBag.HideTip ();
			}
			if (!mBtnShop.Select) {
				Hide ();
			} else {
				SelectShop ();
			}
		}else if (op == "hide"){
			if (mUIPanelBag != null) {
				mUIPanelBag.HideTip ();
			}
			Hide ();
		}
	}

	public void SelectFurniture(bool ani = true){
		GameScene.instance.HideCatTouchMenu ();

		// Every panel except the shop makes the buff display follow mBuffTransform1.
		mUISkillBuff.mFollowTargetTransform = mBuffTransform1;

		// The direction follows the tab order furniture, cat, bag, shop: a panel left of the new
		// tab hides with -1 and one to its right with 1, and the new panel shows with the last
		// value set. Here furniture is leftmost, so any open panel gives 1. If no panel is open,
		// the value stays 0.
		int aniType = 0;
		mBtnCat.Select = false;
		mBtnBag.Select = false;
		mBtnShop.Select = false;
		if (ani) {
			//左侧滑动
			if(mUIPanelCat != null && mUIPanelCat.gameObject.activeInHierarchy){
				mUIPanelCat.HideAni(1);
				aniType = 1;
			}
			if(mUIPanelBag != null && mUIPanelBag.gameObject.activeInHierarchy){
				mUIPanelBag.HideAni(1);
				aniType = 1;
			}
			if(mUIPanelShop != null && mUIPanelShop.gameObject.activeInHierarchy){
				mUIPanelShop.HideAni(1);
				aniType = 1;
			}
		} else {
			// Without animation, open panels hide with type 0 and aniType stays 0, so the new
			// panel also shows with 0.
			if(mUIPanelCat != null && mUIPanelCat.gameObject.activeInHierarchy){
				mUIPanelCat.HideAni(0);
			}
			if(mUIPanelBag != null && mUIPanelBag.gameObject.activeInHierarchy){
				mUIPanelBag.HideAni(0);
			}
			if(mUIPanelShop != null && mUIPanelShop.gameObject.activeInHierarchy){
				mUIPanelShop.HideAni(0);
			}
		}
		mBtnFurniture.Select = true;
		if (mUIPanelFurniture != null) {
			mUIPanelFurniture.ShowAni (aniType);
		}
	}

	public void SelectCat(bool ani = true, int id = 0){
		GameScene.instance.HideCatTouchMenu ();
		
		mUISkillBuff.mFollowTargetTransform = mBuffTransform1;

		// Example: choosing cat while bag is open calls bag HideAni(1), and cat then shows with
		// ShowAni(1). If furniture and bag were both active, bag is checked later, so the value
		// would be 1.
		int aniType = 0;
		mBtnFurniture.Select = false;
		mBtnBag.Select = false;
		mBtnShop.Select = false;
		if (ani) {
			if(mUIPanelFurniture != null && mUIPanelFurniture.gameObject.activeInHierarchy){
				mUIPanelFurniture.HideAni(-1);
				aniType = -1;
			}
			if(mUIPanelBag != null && mUIPanelBag.gameObject.activeInHierarchy){
				mUIPanelBag.HideAni(1);
				aniType = 1;
			}
			if(mUIPanelShop != null && mUIPanelShop.gameObject.activeInHierarchy){
				mUIPanelShop.HideAni(1);
				aniType = 1;
			}
		} else {
			if(mUIPanelFurniture != null && mUIPanelFurniture.gameObject.activeInHierarchy){
				mUIPanelFurniture.HideAni(0);
			}
			if(mUIPanelBag != null && mUIPanelBag.gameObject.activeInHierarchy){
				mUIPanelBag.HideAni(0);
			}
			if(mUIPanelShop != null && mUIPanelShop.gameObject.activeInHierarchy){
				mUIPanelShop.HideAni(0);
			}
		}
		mBtnCat.Select = true;
		if (mUIPanelCat != null) {
			mUIPanelCat.ShowAni (aniType);
			// id defaults to 0 and is passed to SelectCatById on every cat selection.
			mUIPanelCat.SelectCatById(id);
		}
	}

	public void SelectBag(bool ani = true){
		GameScene.instance.HideCatTouchMenu ();
		
		mUISkillBuff.mFollowTargetTransform = mBuffTransform1;

		// Bag sits third, so furniture or cat hides with -1 and shop hides with 1.
		int aniType = 0;
		mBtnFurniture.Select = false;
		mBtnCat.Select = false;
		mBtnShop.Select = false;
		if (ani) {
			if(mUIPanelFurniture != null && mUIPanelFurniture.gameObject.activeInHierarchy){
				mUIPanelFurniture.HideAni(-1);
				aniType = -1;
			}
			if(mUIPanelCat != null && mUIPanelCat.gameObject.activeInHierarchy){
				mUIPanelCat.HideAni(-1);
				aniType = -1;
			}
			if(mUIPanelShop != null && mUIPanelShop.gameObject.activeInHierarchy){
				mUIPanelShop.HideAni(1);
				aniType = 1;
			}
		} else {
			if(mUIPanelFurniture != null && mUIPanelFurniture.gameObject.activeInHierarchy){
				mUIPanelFurniture.HideAni(0);
			}
			if(mUIPanelCat != null && mUIPanelCat.gameObject.activeInHierarchy){
				mUIPanelCat.HideAni(0);
			}
			if(mUIPanelShop != null && mUIPanelShop.gameObject.activeInHierarchy){
				mUIPanelShop.HideAni(0);
			}
		}
		mBtnBag.Select = true;
		if (mUIPanelBag != null) {
			mUIPanelBag.ShowAni (aniType);
		}
	}

	public void SelectShop(bool ani = true, string tab = null){
		GameScene.instance.HideCatTouchMenu ();
		
		// The shop is the only panel that moves the buff display to mBuffTransformShop.
		mUISkillBuff.mFollowTargetTransform = mBuffTransformShop;

		// The shop is the rightmost tab, so every open panel hides with -1, and the shop shows
		// with -1 when any panel was open.
		int aniType = 0;
		mBtnFurniture.Select = false;
		mBtnCat.Select = false;
		mBtnBag.Select = false;
		if (ani) {
			if(mUIPanelFurniture != null && mUIPanelFurniture.gameObject.activeInHierarchy){
				mUIPanelFurniture.HideAni(-1);
				aniType = -1;
			}
			if(mUIPanelCat != null && mUIPanelCat.gameObject.activeInHierarchy){
				mUIPanelCat.HideAni(-1);
				aniType = -1;
			}
			if(mUIPanelBag != null && mUIPanelBag.gameObject.activeInHierarchy){
				mUIPanelBag.HideAni(-1);
				aniType = -1;
			}
		} else {
			if(mUIPanelFurniture != null && mUIPanelFurniture.gameObject.activeInHierarchy){
				mUIPanelFurniture.HideAni(0);
			}
			if(mUIPanelCat != null && mUIPanelCat.gameObject.activeInHierarchy){
				mUIPanelCat.HideAni(0);
			}
			if(mUIPanelBag != null && mUIPanelBag.gameObject.activeInHierarchy){
				mUIPanelBag.HideAni(0);
			}
		}
		mBtnShop.Select = true;
		if (mUIPanelShop != null) {
			mUIPanelShop.ShowAni (aniType);
			// With a null tab, the shop only plays its show animation. Otherwise the same string
			// both opens that sub-panel and marks its filter button.
			if (tab != null) {
				mUIPanelShop.ShowPanel(tab);
				mUIPanelShop.SelectedFilterButton(tab);
			}
		}
	}

	/// <summary>
	/// Replaces any callback that was set before but has not yet run.
	/// </summary>
	public void SetGuideLv1ShowCB(Action cb){
		mGuideLv1ShowCB = cb;
	}

	/// <summary>
	/// Does nothing when no bag panel was found.
	/// </summary>
	public void ShowBagTabDot(int tab){
		if (mUIPanelBag != null) {
			mUIPanelBag.ShowTabDot (tab);
		}
	}
}
