/*
 * Keeps a demand prompt over a cat's screen position and replays its entry clip from the start on
 * every Show. Awake wraps the animator's controller in an override copy so the entry clip gets a
 * finish callback. Follow sets the target Update tracks, and SetCatId tags the button.
 */
using UnityEngine;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UICatDemandPopup : MonoBehaviour
{
    protected static readonly string ANI_FadeIn = "demand_button_in";
    
    public IFUIButton mButton;
    public Animator mAnimator;

    protected AnimatorOverrideController mAnimatorOverrideController;
    protected Transform mFollowTarget;

    private void Awake()
    {
        if (mAnimator == null) mAnimator = GetComponent<Animator>();
        if (mAnimator != null && mAnimatorOverrideController == null)
        {
            // The override controller is assigned only after the event is added, so the animator
            // runs the copy that carries the callback.
            mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeIn, nameof(OnAniClipInFinished));
            mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
        }
    }

    private void Update()
    {
        if (mFollowTarget != null)
        {
            // Converted through the main camera every frame; with no target the popup keeps its
            // last position.
            transform.position = Camera.main.WorldToScreenPoint(mFollowTarget.transform.position);
        }
    }

    public void Follow(Transform target)
    {
        mFollowTarget = target;
    }

    public void SetCatId(int id)
    {
        // Stored under the "id" key so a tap can be matched to its cat.
        mButton.UpdateParam("id", id);
    }

    public void OnAniClipInFinished()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (mAnimator != null)
        {
            mAnimator.Play(ANI_FadeIn, 0, 0f);
            // A zero-length update applies the clip's first frame at once, before the next render.
            mAnimator.Update(0);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
