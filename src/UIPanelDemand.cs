/*
 * Runs the petting interaction for a cat's demand: the player drags over the screen to fill a
 * ring, the cat jumps, the panel fades out, and the game scene is told the demand for catId is
 * complete. Update drives this as a state machine that moves once through WAIT_FORTOUCH, PLAYJUMP,
 * TOUCH_COMPLETE, HIDDING and HIDE. SetCatId only clears mInitCat; Update loads the cat once the
 * player's data has it, and Show resets the ring and arms a single completion.
 */
using BrinoRel;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//点击右下角需求
public class UIPanelDemand : IFUIPanel
{
	//动画组件
	public Animator mAnimator;
	protected AnimatorOverrideController mAnimatorOverrideController;
	protected static readonly string ANI_FadeIn = "demand_in";
	protected static readonly string ANI_FadeOut = "demand_out";

	#region 猫咪被抚摸的动画
	[HeaderName("猫咪抚摸手动画")]
	public GameObject mCatTouchedGameObject;
	[HeaderName("猫咪动画控制器")]
	public SpineCatAnimationController mSpineCatAnimationController;
	protected bool isTouchDown;
	//鼠标或者手指按下位置
	protected Vector3 mMouseV3;
	[HeaderName("绿色圈圈")]
	public Image mProgressImage;
	//按下移动的距离
	protected float mProgressPercent;
	//是否初始化猫猫数据
	protected bool mInitCat;
	/// <summary>
	/// TOUCH_COMPLETE waits for the jump callback; HIDE is left only when Start or a later cat load
	/// in Update sets WAIT_FORTOUCH again.
	/// </summary>
	protected enum EventState
	{
		WAIT_FORTOUCH = 1,
		PLAYJUMP = 2,
		TOUCH_COMPLETE = 3,
		HIDDING = 4,
		HIDE = 5,
	}
	protected EventState state = EventState.WAIT_FORTOUCH;
	#endregion

	[HeaderName("猫咪")]
	public SpineCat mSpineCat;

	protected int catId;
	void Awake()
	{
		base.Awake();

		mAnimator = mAnimator ?? GetComponent<Animator>();
		if (mAnimator) if (!mAnimatorOverrideController)
		{
			mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);
			AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeIn, "OnAniClipInFinished");
			AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, ANI_FadeOut, "OnAniClipOutFinished");
			mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
		}

		// Expects the animation controller to share its object with a SpineCat; that cat's
		// position is not saved.
		mSpineCatAnimationController.GetComponent<SpineCat>().SaveCatPosition = false;
	}

	void Start()
	{
		base.Start();

		mProgressPercent = 0;
		if (mProgressImage != null)
		{
			mProgressImage.fillAmount = 0;
		}
		state = EventState.WAIT_FORTOUCH;
		mCatTouchedGameObject.SetActive(false);
	}

	internal void SetCatId(int id)
	{
		this.catId = id;
		mInitCat = false;
    }

    void Update()
    {
        base.Update();

		// Retried every frame until the player's data returns the cat; loading puts the cat lying
		// in idle and restarts the touch wait.
		if (!mInitCat && mSpineCat)
		{
			DMiao miao = DPlayerHelper.Instance.GetCatById(this.catId);
			if (miao != null)
			{
				mInitCat = true;
				mSpineCat.RandomCatState = false;
				mSpineCat.SetCatData(miao,false);
				mSpineCatAnimationController.mCurrentShowParentSlot = SpineCatAnimationController.STATENAME_Lie;
				mSpineCatAnimationController.PlayAnimationIdle1();
				mSpineCat.UpdateSkin();

				this.state = EventState.WAIT_FORTOUCH;
			}
		}

		if (state == EventState.WAIT_FORTOUCH)
		{
			// A press stores the pointer position and shows the hand; a release hides it but keeps
			// the ring's progress, so separate strokes add up.
			if (!isTouchDown)
			{
				if (GameUtil.Instance.IsTouchDown())
				{
					isTouchDown = true;
					mMouseV3 = Input.mousePosition;
					mCatTouchedGameObject.SetActive(true);
				}
			}
			else
			{
				if (GameUtil.Instance.IsTouchUp())
				{
					isTouchDown = false;
					mCatTouchedGameObject.SetActive(false);
				}
				
			}
			//进度条增加值
			if(isTouchDown)
            {
				Vector3 currMouseV3 = Input.mousePosition;
				float touchDist = Vector3.Distance(currMouseV3,mMouseV3);
				mMouseV3 = currMouseV3;
				// Each pixel of drag adds 0.01 to the percent and the fill is percent / 100, so
				// 10000 pixels fill the ring; e.g. a 50-pixel move adds 0.005 to the fill.
				mProgressPercent += touchDist / 100;
				float progress = mProgressPercent / 100;
				if (mProgressImage != null)
                {
					mProgressImage.fillAmount = progress;
				}
				// Completion fires only while mStartTouch is set; Show sets it and this branch
				// clears it, so one Show gives one jump.
				if(progress >= 0.9999f)
                {
					if(mStartTouch)
                    {
						this.state = EventState.PLAYJUMP;
						isTouchDown = false;
						mStartTouch = false;
						mCatTouchedGameObject.SetActive(false);
					}
				}
				else
                {
					//猫咪播放表情状态,
					mSpineCatAnimationController.PlayAnimationIdle4();
					//猫咪抚摸手动画
					mCatTouchedGameObject.transform.position = currMouseV3;
				}
			}

		}
		else if(state == EventState.PLAYJUMP)
        {
			// State moves on before the jump starts so this branch runs once; the jump's callback
			// moves on to HIDDING.
			state = EventState.TOUCH_COMPLETE;
			//播放跳跃动画
			mSpineCatAnimationController.PlayAnimationJump(() =>
			{
				state = EventState.HIDDING;
			});
		}
		else if (state == EventState.TOUCH_COMPLETE)
		{

		}
		else if(state == EventState.HIDDING)
        {
			// Runs once because state becomes HIDE right after; the completion report waits until
			// the fade-out has finished.
			IFSoundManager.Instance.PlayerSound_Done();
			Hide(() =>
			{
				//触发接受新的猫咪，或者右侧直接跳出新的提示界面框
				GameScene.instance.UpdateCatDemandComplated(catId);
			});
			state = EventState.HIDE;
        }
	}

	protected bool mStartTouch;
    public void Show(Action cb = null)
	{
		base.Show(cb);
		// Each display starts with an empty ring.
		mProgressPercent = 0;
		if (mProgressImage != null)
		{
			mProgressImage.fillAmount = 0;
		}
		mStartTouch = true;
	}


	protected Action mCallBackHide;
	//隐藏
	public void Hide(Action cb = null)
	{
		// When an Animator exists, the callback is held until OnAniClipOutFinished; otherwise it
		// runs here at once.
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
		}
	}

	//进场动画结束
	public void OnAniClipInFinished()
	{

	}
	//出场动画结束
	public void OnAniClipOutFinished()
	{
		this.gameObject.SetActive(false);
		if (mCallBackHide != null)
			mCallBackHide();
	}

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
    }
}
