/*
 * Drives a floating task banner through a four-value state in mShowState: 0 hidden, 1 playing the
 * in clip, 2 shown in standby, 3 playing the out clip. Awake wraps the animator's controller in an
 * override controller and registers the three Finished method names against the three clips
 * through AnimatorHelper. ShowTaskFloat and HideTaskFloat start the in and out clips. The in and
 * out callbacks then move the state forward, so a caller polls IsHide and IsShow to learn when a
 * transition has completed.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Base;
using BrinoRel.Util;

public class PTaskFloat : MonoBehaviour
{

    [HeaderName("动画控制器")]
    public Animator mAnimator;
    protected AnimatorOverrideController mAnimatorOverrideController;

    [HeaderName("任务名")]
    public Text mTaskName;

    protected static readonly string ANI_TaskIn = "btn_task_in";
    protected static readonly string ANI_TaskStandby = "btn_task_standby";
    protected static readonly string ANI_TaskOut = "btn_task_out";

    private void Awake()
    {
        mAnimator = mAnimator ?? GetComponent<Animator>();

        if (mAnimator != null && mAnimatorOverrideController == null)
        {
            // Built only once; the null check stops a second Awake from wrapping the controller
            // again.
            mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);

            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController,
                ANI_TaskIn, "OnANI_TaskIn_Finished");

            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController,
                ANI_TaskStandby, "OnANI_TaskStandby_Finished"); ;


            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController,
                ANI_TaskOut, "OnANI_TaskOut_Finished");

            //Set controller
            mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
        }
    }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetTaskName(string taskName)
    {
        mTaskName.text = taskName;
    }

    int mShowState = 0;

    internal bool IsHide()
    {
        return mShowState == 0;
    }

    internal bool IsShow()
    {
        return mShowState == 2;
    }

    public void ShowTaskFloat()
    {
        // Blocks a restart only while the in clip is playing; a call while shown (2) or hiding (3)
        // starts the in clip again.
        if (mShowState == 1)
        {
            return;
        }
        mShowState = 1;

        mAnimator.Play(ANI_TaskIn, 0, 0f);
        // Update(0f) applies the jump to frame zero at once, instead of waiting for the animator's
        // next tick.
        mAnimator.Update(0f);
    }

    public void OnANI_TaskIn_Finished()
    {
        // The state reaches 2 only here, and TaskHelper waits for 2 before it will hide the
        // banner.
        mShowState = 2;
        mAnimator.Play(ANI_TaskStandby, 0, 0f);
        mAnimator.Update(0f);
    }

    public void OnANI_TaskStandby_Finished()
    {
    }

    public void HideTaskFloat()
    {
        if (mShowState == 3)
        {
            return;
        }
        mShowState = 3;

        mAnimator.Play(ANI_TaskOut, 0, 0f);
        mAnimator.Update(0f);
    }

    public void OnANI_TaskOut_Finished()
    {
        // Returning to 0 lets TaskHelper show the next completed task.
        mShowState = 0;
    }
}
