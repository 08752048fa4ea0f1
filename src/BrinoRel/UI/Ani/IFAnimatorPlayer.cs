/*
 * Drives a three-stage enter, standby and exit sequence on a Unity Animator. It swaps the
 * configured clips into an AnimatorOverrideController and sets an integer parameter that the
 * controller's transitions read. On Awake each assigned clip gets an end-of-clip animation event
 * that calls the matching finished handler. That handler resets the parameter to stop and then
 * runs the callback stored by the Play call; the enter handler falls through to standby when no
 * callback was given. When the animator or a clip is missing, the Play methods call their callback
 * at once, so callers still get it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BrinoRel.UI.Component.D;
using DG.Tweening;
using Spine.Unity;
using BrinoRel.UI.I;
using BrinoRel.Util;
using Spine;

namespace BrinoRel.UI.Ani
{
    [RequireComponent(typeof(Animator))]
    public class IFAnimatorPlayer : Component.IFBaseComponent, I.IFIAnimationController
    {
        [HeaderName("入场动画")]
        public AnimationClip AniClip_In;
        /// <summary>
        /// 入场动画参数
        /// </summary>
        private readonly string KeyAnimationClipIn = "ClipIn";

        [HeaderName("呼吸动画")]
        public AnimationClip AniClip_Standby;
        /// <summary>
        /// 待机动画参数
        /// </summary>
        private readonly string KeyAnimationClipStandby = "ClipStandby";

        [HeaderName("离场动画")]
        public AnimationClip AniClip_Out;
        /// <summary>
        /// 离场动画参数
        /// </summary>
        private readonly string KeyAnimationClipOut = "ClipOut";

        [HeaderName("是否自动播放动画")]
        public bool AutoPlayAnimation = true;


        [HeaderName("控制动画的参数")]
        public string ClipState = "ClipState";

        [HideInInspector]
        public Animator mAnimator;

        /// <summary>
        /// 动态动画控制器
        /// </summary>
        [HideInInspector]
        protected AnimatorOverrideController mAnimatorOverrideController;

        /// <summary>
        /// Values written to ClipState: 0 stop, 1 enter, 2 standby, 3 exit. The controller's
        /// transitions must test the same numbers.
        /// </summary>
        public static readonly int ANIMATOR_STOP = 0;
        public static readonly int ANIMATOR_PLAY_CLIPIN = 1;
        public static readonly int ANIMATOR_PLAY_CLIPSTANDBY = 2;
        public static readonly int ANIMATOR_PLAY_CLIPOUT = 3;

        /// <summary>
        /// Each Play call overwrites its slot, and the matching finished handler runs whatever is
        /// stored when the clip's end event fires.
        /// </summary>
        protected Action mClipInCB;
        protected Action mClipStandbyCB;
        protected Action mClipOutCB;

        protected new void Awake()
        {
            base.Awake();

            if (mAnimator == null)
            {
                mAnimator = GetOrCreateComponent<Animator>();
            }

            if (mAnimator != null && mAnimatorOverrideController == null)
            {
                //动态生成动画控制器             
                mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);

                //动态填充动画事件
                if (AniClip_In != null)
                {
                    // The event sits at the clip's full length so it fires on the last frame; the
                    // Animator invokes the named method on this GameObject by name, which is why
                    // the handler method names must stay exactly as written.
                    var animationEvent = new AnimationEvent
                    {
                        time = AniClip_In.length,
                        functionName = "OnAniClipInFinished"
                    };
                    // Clips are shared assets, so without this check every instance's Awake would
                    // add another identical event and the handler would run several times per
                    // play.
                    if (!Array.Exists(AniClip_In.events, e => e.functionName == animationEvent.functionName))
                    {
                        AniClip_In.AddEvent(animationEvent);
                    }
                    mAnimatorOverrideController[KeyAnimationClipIn] = AniClip_In;
                }
                if (AniClip_Standby != null)
                {
                    var animationEvent = new AnimationEvent
                    {
                        time = AniClip_Standby.length,
                        functionName = "OnAniClipStandbyFinished"
                    };
                    if (!Array.Exists(AniClip_Standby.events, e => e.functionName == animationEvent.functionName))
                    {
                        AniClip_Standby.AddEvent(animationEvent);
                    }
                    mAnimatorOverrideController[KeyAnimationClipStandby] = AniClip_Standby;
                }
                if (AniClip_Out != null)
                {
                    var animationEvent = new AnimationEvent
                    {
                        time = AniClip_Out.length,
                        functionName = "OnAniClipOutFinished"
                    };
                    if (!Array.Exists(AniClip_Out.events, e => e.functionName == animationEvent.functionName))
                    {
                        AniClip_Out.AddEvent(animationEvent);
                    }
                    mAnimatorOverrideController[KeyAnimationClipOut] = AniClip_Out;
                }

                // Until this assignment the Animator keeps running the original controller with
                // its placeholder clips.
                mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
            }
        }

        protected new void Start()
        {
            base.Start();

            if (AutoPlayAnimation)
            {
                // Passing null keeps AutoPlayAnimation true and leaves mClipInCB empty, so
                // finishing the enter clip continues into standby.
                this.PlayClipIn(null);
            }
        }

        protected new void Update()
        {
            base.Update();
        }

        public void StopAnimation()
        {
            if (mAnimator != null)
            {
                // Setting the parameter back to ANIMATOR_STOP is what the controller's transitions
                // see; StopPlayback alone does not change ClipState.
                mAnimator.StopPlayback();
                mAnimator.SetInteger(ClipState, IFAnimatorPlayer.ANIMATOR_STOP);
            }
        }

        public virtual void PlayClipIn(Action cb = null)
        {
            if (mAnimator == null)
            {
                if (cb != null)
                {
                    cb();
                }
                return;
            }
            // Clearing AutoPlayAnimation only matters if Start has not run yet; it keeps Start
            // from replacing this explicit call with an auto-play one.
            mClipInCB = cb;
            if (cb != null)
            {
                AutoPlayAnimation = false;
            }

            if (AniClip_In != null)
            {
                mAnimator.SetInteger(ClipState, IFAnimatorPlayer.ANIMATOR_PLAY_CLIPIN);
            }
            else
            {
                // Without an enter clip the callback runs immediately and standby still starts.
                // This differs from the animated path, where a callback replaces standby.
                if (cb != null)
                {
                    cb();
                }

                PlayClipStandby();
            }
        }

        protected void OnAniClipInFinished()
        {
            if (mAnimator != null)
            {
                mAnimator.SetInteger(ClipState, IFAnimatorPlayer.ANIMATOR_STOP);
            }

            //如果存在回调函数,则优先以回调函数处理
            if (mClipInCB != null)
            {
                // A caller that passes a callback to PlayClipIn must therefore start standby
                // itself if it wants it.
                mClipInCB();
            }
            else
            {
                PlayClipStandby();
            }
        }

        public virtual void PlayClipStandby(Action cb = null)
        {
            mClipStandbyCB = cb;

            if (mAnimator == null)
            {
                if (cb != null)
                {
                    cb();
                }
                return;
            }

            if (AniClip_Standby != null)
            {
                mAnimator.SetInteger(ClipState, IFAnimatorPlayer.ANIMATOR_PLAY_CLIPSTANDBY);
            }
            else
            {
                if (cb != null)
                {
                    cb();
                }
            }
        }

        protected void OnAniClipStandbyFinished()
        {
            if (mAnimator != null)
            {
                // The end of standby resets the parameter to stop, so continuing or looping is
                // left to the stored callback.
                mAnimator.SetInteger(ClipState, IFAnimatorPlayer.ANIMATOR_STOP);
            }

            if (mClipStandbyCB != null)
            {
                mClipStandbyCB();
            }
        }

        public virtual void PlayClipOut(Action cb = null)
        {
            mClipOutCB = cb;

            if (mAnimator == null)
            {
                if (cb != null)
                {
                    cb();
                }
                return;
            }

            if (AniClip_Out != null)
            {
                if (mAnimator != null)
                {
                    mAnimator.SetInteger(ClipState, IFAnimatorPlayer.ANIMATOR_PLAY_CLIPOUT);
                }
            }
            else
            {
                if (cb != null)
                {
                    cb();
                }
            }
        }

        protected void OnAniClipOutFinished()
        {
            if (mAnimator != null)
            {
                mAnimator.SetInteger(ClipState, IFAnimatorPlayer.ANIMATOR_STOP);
            }

            // IFUIPanel passes a callback here that deactivates the panel, so hiding happens from
            // inside the animation event.
            if (mClipOutCB != null)
            {
                mClipOutCB();
            }
        }
    }
}
