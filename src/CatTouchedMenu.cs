/*
 * Drives the menu shown above a touched cat: it passes the cat id to its two buttons, keeps itself
 * at the screen point 0.3 world units above the followed cat each frame, and plays fade-in and
 * fade-out clips. Awake registers animation events on both clips that call OnAniClipInFinished and
 * OnAniClipOutFinished. These run the callback stored by the latest FadeIn or FadeOut call; with
 * no Animator, the callback runs at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using System;

public class CatTouchedMenu : MonoBehaviour
{
    public Animator mAnimator;
    public IFUIButton mButtonLike;
    public IFUIButton mButtonUpgrade;

    protected SpineCatAnimationController mCatTarget;

    protected AnimatorOverrideController mAnimatorOverrideController;
    protected readonly static string ANI_FadeIn = "Cat_details_IN";
    protected readonly static string ANI_FadeOut = "Cat_details_out";

    protected Action mFadeInCB;
    protected Action mFadeOutCB;

    private void Awake()
    {
        mAnimator = mAnimator ?? GetComponent<Animator>();
        // The null check on the override controller keeps the controller from being wrapped and
        // the events from being added more than once.
        if(mAnimator != null && mAnimatorOverrideController == null)
        {
            mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeIn, "OnAniClipInFinished");
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeOut, "OnAniClipOutFinished");
            mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
        }
    }

    public void SetCatId(int id)
    {
        mButtonLike.UpdateParam("id", id);
        mButtonUpgrade.UpdateParam("id", id);
    }

    internal void FollowCat(SpineCatAnimationController cat)
    {
        mCatTarget = cat;
    }

    // Update is called once per frame
    void Update()
    {
        if (mCatTarget != null)
        {
            Vector3 NewPosition = mCatTarget.transform.position;
            NewPosition.y += 0.3f;
            NewPosition.z = 0.0f;
            transform.position = Camera.main.WorldToScreenPoint(NewPosition);
        }
    }

    public void FadeIn(Action cb = null)
    {
        if(mAnimator != null)
        {
            // Only one pending callback is kept per direction, so a second FadeIn before the first
            // clip's event replaces the earlier callback.
            mFadeInCB = cb;
            // Layer 0 at normalized time 0 restarts the clip from its start, and Update(0) applies
            // its first frame now instead of on the next animator tick.
            mAnimator.Play(ANI_FadeIn, 0, 0);
            mAnimator.Update(0);
        }
        else
        {
            cb?.Invoke();
        }
    }

    public void OnAniClipInFinished()
    {
        mFadeInCB?.Invoke();
    }

    public void FadeOut(Action cb)
    {
        if(mAnimator != null)
        {
            mFadeOutCB = cb;
            mAnimator.Play(ANI_FadeOut, 0, 0);
            mAnimator.Update(0);
        }
        else
        {
            cb?.Invoke();
        }
    }

    IEnumerator PlayFadeIn(Action cb)
    {
        yield return new WaitForEndOfFrame();
      
        if (mAnimator != null)
        {
            mFadeOutCB = cb;
            // 先将动画状态置为结束状态 
            mAnimator.enabled = false;
            mAnimator.Play(ANI_FadeOut);
            mAnimator.Update(0);
            //发现animator驱动的上dotween动画需要等待
            StartCoroutine(StartAnimator());
          
        }
    }

    public void OnAniClipOutFinished()
    {
        mFadeOutCB?.Invoke();
    }

    protected IEnumerator StartAnimator()
    {
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        mAnimator.enabled = true;
    }
}
