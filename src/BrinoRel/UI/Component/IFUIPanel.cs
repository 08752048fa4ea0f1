/*
 * Base class for UI windows that receive button ops from child IFUIButtons. It handles "close"
 * itself and hands every other op to the subclass. Show and Close prefer an IFIAnimationController
 * on the same object, then a DOTween scale on mAnimationTransform, and otherwise switch the object
 * directly. Hide has no tween step and never destroys. Closing runs the caller's callback, then
 * the stored close callback, then deactivates and, if mDestoryNode is set, destroys. Update also
 * passes screen taps that land outside any UI element to OnTouchedScreen.
 */
using System;
using UnityEngine;

using DG.Tweening;
using Spine.Unity;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BrinoRel.UI.I;

namespace BrinoRel.UI.Component
{
    /// <summary>
    /// UI窗口基类
    /// 提供了通用的关闭动画
    /// （也可以直接关闭播放）
    /// </summary>
    public abstract class IFUIPanel : IFBtnEventTarget
    {
        /// <summary>
        /// 关闭窗口是否自动销毁
        /// </summary>
        [Tooltip("关闭窗口时自动销毁对象")]
        [HeaderName("关闭时自动销毁")]
        public bool mDestoryNode = false;

        /// <summary>
        /// 窗口动画控制器
        /// </summary>
        [Tooltip("动画控制器组件")]
        [HeaderName("动画控制器组件")]
        protected IFIAnimationController AnimationController;

        /// <summary>
        /// 关闭动画节点
        /// </summary>
        [HeaderName("通用弹窗动画节点")]
        public Transform mAnimationTransform;

        /// <summary>
        /// Persistent callback, run by every Hide and Close after the per-call callback.
        /// </summary>
        private System.Action mCloseCB;

        /// <summary>
        /// 扩展回调（只有UIButton按钮）
        /// </summary>
        public abstract void OnBtnOperPanel(string op, IFUIEvent evt);

        protected new void Awake()
        {
            base.Awake();
            // Resolved here; Show looks again if it is still null, but Hide, Close and
            // StopAnimation use whatever was found.
            AnimationController = GetComponent<IFIAnimationController>();
        }

        /// <summary>
        /// 当用户在屏幕上面点击
        /// </summary>
        protected virtual void OnTouchedScreen()
        {

        }

        protected new void Update()
        {
            base.Update();

            //用户在屏幕上面点击的话
            if (BrinoRel.Util.GameUtil.Instance.IsTouchDown() == true)
            {
                //判断是否点击在UI上面了
                if (EventSystem.current.IsPointerOverGameObject())
                    return;//点击在Button上面了，return
                           //判断是否点击在 UGUI 上面了，针对移动端（手指触摸）
                foreach (Touch touch in Input.touches)
                {
                    // The per-finger check covers touch input, since the parameterless overload
                    // tests the mouse pointer.
                    if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                        return;//点击在Button上面了，return
                }

                // Reached only for taps that hit no UI element.
                BrinoRel.Util.GameUtil.Instance.TouchDown();

                //输入回调
                OnTouchedScreen();
            }
        }

        /// <summary>
        /// 快速设置关闭回调
        /// </summary>
        /// <param name="cb"></param>
        public void SetCloseCallBack(System.Action cb)
        {
            mCloseCB = cb;
        }

        /// <summary>
        /// 默认弹窗动画
        /// </summary>
        public void Show(System.Action cb = null)
        {
            gameObject.SetActive(true);

            if (AnimationController == null)
            {
                AnimationController = GetComponent<IFIAnimationController>();
            }
            if (AnimationController != null)
            {
                // The controller takes over the callback; IFAnimatorPlayer calls it when the enter
                // clip ends, or at once if it has no enter clip.
                AnimationController.PlayClipIn(cb);
                return;
            }

            if (mAnimationTransform != null)
            {
                //播放弹窗动画
                Transform animatorTransform = mAnimationTransform;
                // Killing first stops an earlier close tween, so its OnComplete cannot deactivate
                // the panel being reopened.
                animatorTransform.DOKill();
                animatorTransform.localScale = Vector3.zero;
                // Scales from (0,0,1) up to 1 over 0.2 s; z stays at 1 throughout.
                animatorTransform.DOScale(new Vector3(1, 1, 1), 0.2f)
                         .SetEase(Ease.OutSine)
                         .From(new Vector3(0, 0, 1), true);
            }

            // The callback runs right away, while the scale tween is still playing.
            if (cb != null)
            {
                cb();
            }
        }

        public void StopAnimation()
        {
            if (AnimationController != null)
            {
                AnimationController.StopAnimation();
            }
        }

        /// <summary>
        /// 快捷事件监听(ButtonEvent)
        /// op:按钮命名
        /// </summary>
        /// <param name="op"></param>
        /// <param name="evt"></param>
        public override void OnBtnOper(string op, IFUIEvent evt)
        {
            // Marking done before closing stops IFUIButton from passing "close" on to outer
            // targets as well.
            if (op == "close")
            {
                evt.Done();
                Close();
                return;
            }
            //窗口扩展方法响应
            OnBtnOperPanel(op, evt);
        }

        /// <summary>
        /// 快捷关闭窗口（供外部调用）
        /// </summary>
        /// <param name="cb"></param>
        public virtual void Hide(System.Action cb = null)
        {
            if (AnimationController != null)
            {
                // The callbacks and deactivation run inside the controller's exit-finished
                // handler, in that order.
                AnimationController.PlayClipOut(() =>
                {
                    if (cb != null)
                    {
                        cb();
                    }
                    if (mCloseCB != null)
                    {
                        mCloseCB();
                    }
                    this.gameObject.SetActive(false);
                });
            }
            else
            {
                if (cb != null)
                {
                    cb();
                }
                if (mCloseCB != null)
                {
                    mCloseCB();
                }
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 快捷关闭窗口
        /// </summary>
        /// <param name="cb"></param>
        public virtual void Close(System.Action cb = null)
        {
            if (AnimationController != null)
            {
                AnimationController.PlayClipOut(() =>
                {
                    if (cb != null)
                    {
                        cb();
                    }
                    if (mCloseCB != null)
                    {
                        mCloseCB();
                    }
                    this.gameObject.SetActive(false);

                    if (mDestoryNode)
                    {
                        GameObject.Destroy(this.gameObject);
                    }
                });
            }
            else if (mAnimationTransform != null)
            {
                //播放消失动画
                Transform animatorTransform = mAnimationTransform;
                // Shrinks to (0,0,1) in 0.2 s; everything in OnComplete waits for the tween to
                // finish.
                animatorTransform.DOScale(new Vector3(0, 0, 1), 0.2f)
                         .SetEase(Ease.OutSine)
                         .OnComplete(() =>
                         {
                             if (cb != null)
                             {
                                 cb();
                             }
                             if (mCloseCB != null)
                             {
                                 mCloseCB();
                             }
                             gameObject.SetActive(false);

                             if (mDestoryNode)
                             {
                                 GameObject.Destroy(this.gameObject);
                             }
                         });
            }
            else
            {
                // Without any animation, both callbacks run synchronously before the object is
                // deactivated.
                if (cb != null)
                {
                    cb();
                }
                if (mCloseCB != null)
                {
                    mCloseCB();
                }

                //动画不存在的话
                gameObject.SetActive(false);

                if (mDestoryNode)
                {
                    GameObject.Destroy(this.gameObject);
                }
            }
        }
    }
}
