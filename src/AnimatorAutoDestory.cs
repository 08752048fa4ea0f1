/*
 * Destroys its own GameObject once a named animation clip finishes. Awake wraps the Animator's
 * controller in an AnimatorOverrideController and passes it to AnimatorHelper.AddAnimationEvent
 * with the clip name and the method name OnAniClipInFinished. It then installs the wrapper as the
 * active controller.
 */
using BrinoRel.Util;
using UnityEngine;

public class AnimatorAutoDestory : MonoBehaviour
{
    public Animator mAnimator;
    protected AnimatorOverrideController mAnimatorOverrideController = null;
    public string AnimationName = "";
    void Awake()
    {
        mAnimator = mAnimator == null ? GetComponent<Animator>() : mAnimator;
        // This is skipped when no Animator is found or AnimationName is null or empty, and the
        // object then stays alive.
        if (mAnimator != null && AnimationName != null && AnimationName.Length>0 && mAnimatorOverrideController == null)
        {
            mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, AnimationName, "OnAniClipInFinished");
            mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
        }

    }

    public void OnAniClipInFinished()
    {
        Destroy(this.gameObject);
    }
}
