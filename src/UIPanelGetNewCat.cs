/*
 * Presents a newly obtained cat with its name and rarity sprite, which SetCatId sets up before the
 * panel is shown. Show plays the fade-in, whose end event starts the standby clip. Hide, or the
 * fadeout button op, plays the fade-out, whose end event deactivates the panel and runs the hide
 * callback and then the guide callback. Without an Animator, Hide closes the panel at once and
 * runs both callbacks directly.
 */
using BrinoRel.UI.Component;
using BrinoRel.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelGetNewCat : IFUIPanel
{
	//动画组件
	public Animator mAnimator;
	protected AnimatorOverrideController mAnimatorOverrideController;
	protected static readonly string ANI_FadeIn = "getcat_in";
	protected static readonly string ANI_Standby = "getcat_standby";
	protected static readonly string ANI_FadeOut = "getcat_out";

	public SpineCat mSpineCat;

	[HeaderName("猫咪品质图片")]
	public Image mCatLvImage;
	[HeaderName("猫咪名字")]
	public Text mCatNameText;
	[HeaderName("猫咪品质图片")]
	public List<Sprite> mCatLvSpriteList;


	protected int catId;
	void Awake()
    {
        base.Awake();

		mAnimator = mAnimator ?? GetComponent<Animator>();
		if (mAnimator) if (!mAnimatorOverrideController)
		{
			mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
			AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeIn, "OnAniClipInFinished");
			AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_Standby, null);
			AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeOut, "OnAniClipOutFinished");
			mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
		}
	}

	void Start()
    {
        base.Start();
		// Keeps this display cat from saving its position or changing pose on its own.
		this.mSpineCat.SaveCatPosition = false;
		this.mSpineCat.RandomCatState = false;
	}

	internal void SetCatId(int id)
	{
		this.catId = id;

		CD1Miao miao = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(id,1);
		if (miao != null)
		{
			this.mCatNameText.text = miao.Name;
			// Rarity is 1-based here, e.g. an r1 of 3 picks sprite 2; an out-of-range index, such
			// as from an r1 of 0, falls back to sprite 0.
			int imageIndex = miao.r1 - 1;
			if (imageIndex < 0 || imageIndex >= mCatLvSpriteList.Count)
                imageIndex = 0;
			mCatLvImage.sprite = mCatLvSpriteList[imageIndex];
		}

		// Only the id is set on the spine view before the skin update, not a player cat record.
		mSpineCat.id = id;
		mSpineCat.RandomCatState = false;//猫猫不自动转移状态
		mSpineCat.UpdateSkin();

		SpineCatAnimationController catAnimationController = mSpineCat.GetComponent<SpineCatAnimationController>();
		// When the controller exists, the cat is put in the standing pose.
		if (catAnimationController != null)
		{
			//把猫咪的展示花草坐立切换成站立
			catAnimationController.mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_Stand;
		}
	}

	//显示
	public void Show(Action cb = null)
	{
		this.gameObject.SetActive(true);
        if (mAnimator)
		{
			// Restarts the fade-in from its first frame each time; Update(0) applies that frame at
			// once.
			mAnimator.Play(ANI_FadeIn, 0, 0);
			mAnimator.Update(0);
        }
    }

    protected Action mCallBackHide;
	//隐藏
	public void Hide(Action cb = null)
	{
		if (mAnimator)
		{
			mCallBackHide = cb;
			mAnimator.Play(ANI_FadeOut, 0, 0);
			mAnimator.Update(0);
		}
		else
		{
			this.gameObject.SetActive(false);
			if (cb != null)
				cb();
			if(mGuidePanelCloseCallBack != null)
	        {
				mGuidePanelCloseCallBack();
	        }
		}
	}

	//进场动画结束
	public void OnAniClipInFinished()
	{
		// The end of the fade-in chains into the standby clip.
		if (mAnimator)
		{
			mAnimator.Play(ANI_Standby, 0, 0);
			mAnimator.Update(0);
        }
	}
	//出场动画结束
	public void OnAniClipOutFinished()
	{
		this.gameObject.SetActive(false);
		if (mCallBackHide != null)
			mCallBackHide();
		// The guide callback runs after the hide callback on every close, since it is never
		// cleared.
		if (mGuidePanelCloseCallBack != null)
			mGuidePanelCloseCallBack();
	}


	public override void OnBtnOperPanel(string op, IFUIEvent evt)
	{
        if (op == "fadeout")
        {
            Hide(null);
        }
    }

	Action mGuidePanelCloseCallBack;
    /// <summary>
    /// Stores one callback, replacing any earlier one.
    /// </summary>
    public void SetGuidePanelCloseCB(Action cb)
    {
		mGuidePanelCloseCallBack = cb;
	}
}
