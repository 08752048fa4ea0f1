/*
 * A panel whose show and hide play named Animator states directly rather than through a parameter.
 * Subclasses register state names with the SetAni methods; InitAnimator then builds an
 * AnimatorOverrideController and attaches completion events through AnimatorHelper. The same
 * registration map is what HaveAnimation checks. Names must be registered before InitAnimator
 * first runs (in Awake or the first Show): later ones still pass HaveAnimation but get no
 * completion event. Enter completion starts standby and runs the show callback; exit completion
 * deactivates the object and runs the hide callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BrinoRel.UI.Component.D;
using DG.Tweening;
using Spine.Unity;
using BrinoRel.UI.I;
using BrinoRel.Util;
using Spine;

namespace BrinoRel.UI.Component
{
    /// <summary>
    /// 带动画窗口控制器
    /// </summary>
    public abstract class IFUIAnimatorPanel : IFUIPanel
    {
        /// <summary>
        /// 动画控制器
        /// </summary>
        [HeaderName("窗口动画控制器")]
        public Animator mAnimator;

        /// <summary>
        /// 动画State机
        /// </summary>
        protected AnimatorOverrideController mAnimatorOverrideController;

        /// <summary>
        /// 入场动画
        /// </summary>
        protected string ANI_FadeIn;

        /// <summary>
        /// 待机动画
        /// </summary>
        protected string ANI_Standby;

        /// <summary>
        /// 离场动画
        /// </summary>
        protected string ANI_FadeOut;

        /// <summary>
        /// 动画控制器是否已初始化
        /// </summary>
        private bool mAnimatorInited;

        /// <summary>
        /// 显示完成回调
        /// </summary>
        protected Action mCallBackShow;

        /// <summary>
        /// 隐藏完成回调
        /// </summary>
        protected Action mCallBackHide;

        /// <summary>
        /// 动画播放事件响应对象
        /// </summary>
        protected Dictionary<string, string> mAnimatorEvents = new Dictionary<string, string>();

        /// <summary>
        /// 快捷设置入场动画
        /// </summary>
        /// <param name="aniname"></param>
        /// <param name="finishedCallBack"></param>
        public void SetAniFadeIn(string aniname, bool finishedCallBack = true)
        {
            // A null entry still registers the state, so Show plays it, but no completion event is
            // attached, so neither standby nor the show callback is triggered by it.
            ANI_FadeIn = aniname;

            if (finishedCallBack)
            {
                // The value is the name of a method on this component that the attached animation
                // event invokes.
                mAnimatorEvents[aniname] = "OnAniClipInFinished";
            }
            else
            {
                mAnimatorEvents[aniname] = null;
            }
        }

        /// <summary>
        /// 快捷设置动画
        /// </summary>
        /// <param name="aniname"></param>
        public void SetAniStandby(string aniname)
        {
            // Standby is not added to mAnimatorEvents, so HaveAnimation(ANI_Standby) is false
            // unless the same name was registered as enter or exit, and OnAniClipInFinished then
            // skips it.
            ANI_Standby = aniname;
        }

        /// <summary>
        /// 快捷设置动画
        /// </summary>
        /// <param name="aniname"></param>
        /// <param name="finishedCallBack"></param>
        public void SetAniFadeOut(string aniname, bool finishedCallBack = true)
        {
            ANI_FadeOut = aniname;

            if (finishedCallBack)
            {
                mAnimatorEvents[aniname] = "OnAniClipOutFinished";
            }
            else
            {
                mAnimatorEvents[aniname] = null;
            }
        }

        /// <summary>
        /// Unity calls this Awake by name even though it is private; because it hides the base one,
        /// base.Awake must be called explicitly.
        /// </summary>
        private new void Awake()
        {
            base.Awake();

            InitAnimator();
        }

        /// <summary>
        /// 动画播放器必须配置
        /// </summary>
        private void InitAnimator()
        {
            if (mAnimatorInited)
            {
                return;
            }
            // The flag is set before any work, so a panel without an Animator or without
            // registered names is not re-examined on each Show.
            mAnimatorInited = true;

            if (mAnimator == null)
            {
                mAnimator = GetComponent<Animator>();
            }

            if (mAnimator != null && mAnimatorOverrideController == null)
            {
                // With no registered names, no override is built and the Animator keeps its
                // original controller.
                if (mAnimatorEvents != null && mAnimatorEvents.Count > 0)
                {
                    //动态生成动画控制器             
                    mAnimatorOverrideController = new AnimatorOverrideController(mAnimator.runtimeAnimatorController);

                    //动态填充动画事件
                    foreach (KeyValuePair<string, string> item in mAnimatorEvents)
                    {
                        // Null and empty method names both reach AnimatorHelper as null.
                        if (item.Value != null && item.Value.Length > 0)
                        {
                            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, item.Key, item.Value);
                        }
                        else
                        {
                            AnimatorHelper.AddAnimationEvent(mAnimator, mAnimatorOverrideController, item.Key, null);
                        }
                    }

                    mAnimator.runtimeAnimatorController = mAnimatorOverrideController;
                }
            }
        }

        /// <summary>
        /// 查询动画是否存在
        /// </summary>
        /// <param name="aniName"></param>
        /// <returns></returns>
        public bool HaveAnimation(string aniName)
        {
            return
                aniName != null
                && aniName.Length > 0
                && mAnimatorEvents != null
                && mAnimatorEvents.Count > 0
                && mAnimatorEvents.ContainsKey(aniName);
        }

        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="cb"></param>
        public void Show(Action cb = null)
        {
            InitAnimator();

            gameObject.SetActive(true);

            // When there is no enter animation, the callback runs synchronously and mCallBackShow
            // keeps whatever an earlier Show stored.
            if (mAnimator != null && HaveAnimation(ANI_FadeIn))
            {
                mCallBackShow = cb;

                // Layer 0 at normalized time 0 restarts the state from its first frame even if it
                // is already playing, and Update(0) applies that pose immediately.
                mAnimator.Play(ANI_FadeIn, 0, 0f);
                mAnimator.Update(0f);
            }
            else
            {
                if (cb != null)
                {
                    cb();
                }
            }
        }

        /// <summary>
        /// 界面关闭
        /// </summary>
        /// <param name="cb"></param>
        public void Hide(Action cb = null)
        {
            if (mAnimator != null)
            {
                // The hide callback is stored whenever an Animator exists, even when no exit
                // animation is found and the callback is run directly below.
                mCallBackHide = cb;

                if (HaveAnimation(ANI_FadeOut))
                {
                    mAnimator.Play(ANI_FadeOut, 0, 0f);
                    mAnimator.Update(0f);

                    return;
                }
            }

            //没有播放的话直接关闭
            gameObject.SetActive(false);
            if (cb != null)
            {
                cb();
            }
        }

        /// <summary>
        /// 入场动画播放完成
        /// </summary>
        public void OnAniClipInFinished()
        {
            //播放待机动画
            if (mAnimator != null && HaveAnimation(ANI_Standby))
            {
                mAnimator.Play(ANI_Standby, 0, 0f);
                mAnimator.Update(0f);
            }

            if (mCallBackShow != null)
            {
                mCallBackShow();
            }
        }

        /// <summary>
        /// 离场动画播放完成
        /// </summary>
        public void OnAniClipOutFinished()
        {
            // Deactivating first means the hide callback already sees the panel hidden.
            gameObject.SetActive(false);

            if (mCallBackHide != null)
            {
                mCallBackHide();
            }
        }

        public override void OnBtnOperPanel(string op, IFUIEvent evt)
        {
            // Only "fadeout" is handled here. Other ops are left not done, so IFUIButton keeps
            // offering the event to targets further up the hierarchy.
            if (op == "fadeout")
            {
                Hide(null);
                evt.Done();

                return;
            }
        }
    }
}
