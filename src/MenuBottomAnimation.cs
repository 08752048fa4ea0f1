/*
 * Plays a fade-in or fade-out clip on an Animator and runs a caller-supplied callback when that
 * clip ends. Awake must run first: it swaps in an override controller that carries end-of-clip
 * events. Those events call OnAniClipInFinished and OnAniClipOutFinished, which invoke whichever
 * callback Show or Hide stored most recently.
 */
using System;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using UnityEngine;

public class MenuBottomAnimation : IFBaseComponent
{
    [HeaderName("动画控制器")]
    public Animator mAnimator;

    protected static readonly string ANI_FadeIn = "Bottom_in";
    protected static readonly string ANI_FadeOut = "Bottom_out";

    protected AnimatorOverrideController mAnimatorOverrideController;

    protected new void Awake()
    {
        base.Awake();

        // The override controller wraps the existing controller so events can be added per clip;
        // it only takes effect once it is assigned below.
        mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);

        AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeIn, "OnAniClipInFinished");
        AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeOut, "OnAniClipOutFinished");

        mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
    }

    public Action mShowAction;
    public Action mHideAction;

    public void Show(Action cb)
    {
        mShowAction = cb;
        mAnimator.Play(ANI_FadeIn, 0, 0f);
        // Update(0f) applies the clip's first frame at once instead of waiting for the next
        // animator tick.
        mAnimator.Update(0f);
    }

    public void Hide(Action cb = null)
    {
        mHideAction = cb;
        mAnimator.Play(ANI_FadeOut, 0, 0f);
        mAnimator.Update(0f);
    }
    
    public void OnAniClipInFinished()
    {
        if (mShowAction != null)
        {
            mShowAction();
        }
    }

    public void OnAniClipOutFinished()
    {
        if (mHideAction != null)
        {
            mHideAction();
        }
    }
}
