/*
 * Plays a one-shot upgrade animation on a spawned effect object, then destroys that object when
 * the clip's event calls OnAniClipInFinished or about two seconds after Start, whichever comes
 * first.
 */
using BrinoRel.UI.Component;
using BrinoRel.Util;
using UnityEngine;

public class UICatItemUpgrade : IFBaseComponent
{
    protected static readonly string ANI_upgrade = "cat_upgrade";
    public Animator mAnimator;
    protected AnimatorOverrideController mAnimatorOverrideController;

    private void Start()
    {
        base.Start();
        mAnimator = mAnimator ?? GetComponent<Animator>();
        if (mAnimator != null)
        {
            if (mAnimatorOverrideController == null)
            {
                mAnimatorOverrideController = new  AnimatorOverrideController(mAnimator.runtimeAnimatorController);
                AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController,
                    ANI_upgrade, "OnAniClipInFinished");
                mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
            }
           
            mAnimator.StopPlayback();
        }

        // The timeout uses unscaled real time, so it still runs out while game time is paused or
        // slowed.
        mCurrentUpdateTick = Time.realtimeSinceStartup + 2;
    }

    public void OnAniClipInFinished()
    {
        Destroy(gameObject);
    }

    private float mCurrentUpdateTick = 0;
    private void Update()
    {
        if(Time.realtimeSinceStartup > mCurrentUpdateTick)
        {
            OnAniClipInFinished();
        }
    }
    
    /// <summary>
    /// UICatItem calls this right after Instantiate, before Start has run, so it relies on
    /// mAnimator being set on the prefab. Play restarts the clip at time 0 on layer 0, and
    /// Update(0) applies its first frame at once.
    /// </summary>
    internal void PlayUpgradeEffect()
    {
        if (mAnimator != null)
        {
            mAnimator.Play(ANI_upgrade, 0, 0);
            mAnimator.Update(0);
        }
    }
}
