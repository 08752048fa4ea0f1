/*
 * A floating gold tip that removes itself after its fade-in clip. Awake wraps the Animator's
 * controller in an override, registers OnAniClipInFinished for the clip named by ANI_FadeIn
 * through AnimatorHelper, and installs the wrapper.
 */
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.UI;

public class UIGoldTip : MonoBehaviour
{
    [BrinoRel.HeaderName("金币提示数值")]
    public Text mGoldNum;

    public Animator mAnimator;
    protected static readonly string ANI_FadeIn = "coin_ani1";

    protected AnimatorOverrideController mAnimatorOverrideController = null;
    void Awake()
    {
        mAnimator = mAnimator == null ? GetComponent<Animator>() : mAnimator;
        if(mAnimator!=null && mAnimatorOverrideController==null)
        {
            mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeIn, "OnAniClipInFinished");
            mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
        }
        
    }

    /// <summary>
    /// Destroys the whole tip object, text included.
    /// </summary>
    public void OnAniClipInFinished()
    {
        Destroy(this.gameObject);
    }
}
