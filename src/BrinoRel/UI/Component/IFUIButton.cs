/*
 * Wraps a Unity Button and turns its clicks into this framework's events. A click must pass the
 * enable flag and a short anti-repeat timer; it then plays a sound and an optional effect. It then
 * runs either a single override callback or the action chosen by BtnHandle. For CUSTOM, an
 * IFUIEvent goes first to a bound high-priority component and then to each IFBtnEventTarget up the
 * parent chain until one marks it done. Pointer handlers track press state and arm a long-press
 * timer, which Update repeats at a shrinking interval while held. Extension listeners run after
 * the chosen action unless the override callback was used.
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
    /// 按钮源，用于触发按钮业务或作为其它UI的触发器
    /// 自定义行为时，会把按钮操作逐个分发给父级的IFBtnEventTarget，直到被处理
    /// </summary>
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    [RequireComponent(typeof(Image), typeof(Button))]
    public class IFUIButton : IFBaseComponent,
        IPointerDownHandler, IEventSystemHandler,
        IPointerExitHandler,
        IPointerUpHandler
    {
        /// <summary>
        /// 按钮对象
        /// </summary>
        [Tooltip("按钮对象")]
        [HeaderName("按钮对象")]
        public Button ButtonObj;

        /// <summary>
        /// 按钮文本对象
        /// </summary>
        [Tooltip("按钮文本对象")]
        [HeaderName("按钮文本对象")]
        public Text ButtonText;

        /// <summary>
        /// 默认按钮对象响应方式
        /// </summary>
        [Tooltip("按钮的默认行为\r\nDEBUG(调试，默认点击会输出调试信息),\r\nBLANK(不响应,阻止点击穿透)\r\nCLOSEPANEL(默认关闭窗口),\r\nCUSTOM(自定义)")]
        [HeaderName("按钮的默认行为")]
        public IFBtnHandle BtnHandle = IFBtnHandle.CUSTOM;

        /// <summary>
        /// 是否启用按钮
        /// </summary>
        [HeaderName("启用按钮")]
        public bool mEnable = true;

        /// <summary>
        /// 是否允许快速点击
        /// </summary>
        [Tooltip("是否允许快速点击\r\n不允许快速点击则会启用时间检查,最多允许每秒点击10次\r\n快速点击默认会忽略两次点击的时间检查,不限制点击速度")]
        [HeaderName("快速点击")]
        public bool CanQuickPress;

        /// <summary>
        /// 长按识别时间
        /// </summary>
        [HeaderName("长按识别时间")]
        public float mLongPressTick = 0.2f;

        /// <summary>
        /// mLongPressCT counts down to the next long-press repeat; mLongPressCTInterval is the
        /// repeat period, which shrinks by 0.01 s after each repeat.
        /// </summary>
        private float mLongPressCT = 0.2f;
        private float mLongPressCTInterval = 0.2f;

        /// <summary>
        /// 快速点击时间检查(A点击之后,必须时间超过0.1秒才能响应B点击)
        /// </summary>
        [HideInInspector]
        protected float QuickPressTick;

        /// <summary>
        /// 长按识别时间
        /// </summary>
        private float mLongPressCurrentTick;

        /// <summary>
        /// 长按回调对象
        /// </summary>
        protected Action mOnLongPress;

        /// <summary>
        /// 按钮按下状态
        /// </summary>
        protected bool mPressDown;

        /// <summary>
        /// 扩展监听
        /// </summary>
        protected Action mPressDownCallBack;

        /// <summary>
        /// 扩展监听
        /// </summary>
        protected Action mPressUpCallBack;

        /// <summary>
        /// 绑定其它事件处理对象(高优先级)
        /// </summary>
        [Tooltip("绑定其它事件处理对象(高优先级)")]
        [HeaderName("高优先级事件处理对象")]
        public IFBaseBtnOperComponent IFBaseBtnOperComponent;

        /// <summary>
        /// 按钮点击动画或特效
        /// </summary>
        [HeaderName("按钮点击特效(粒子)")]
        public GameObject mClickedEffectObject;

        /// <summary>
        /// 特效父节点定义
        /// </summary>
        [HeaderName("按钮点击特效父节点")]
        public Transform mClickedEffectObjectParent;

        /// <summary>
        /// 按钮点击的扩展监听
        /// 可以增加多个点击监听
        /// </summary>
        protected Action<GameObject> mOnClickedCallBack;

        /// <summary>
        /// 扩充回调
        /// </summary>
        protected List<Action<GameObject>> mOnClickedCallBackExtList;

        public void SetButtonHandleCustom()
        {
            BtnHandle = IFBtnHandle.CUSTOM;
        }

        protected void Start()
        {
            base.Start();

            if (ButtonObj == null)
            {
                ButtonObj = GetOrCreateComponent<Button>();
            }

            if (ButtonText == null)
            {
                ButtonText = GetComponentInChildren<Text>();
            }

            // The listener is added in Start, after ButtonObj has been resolved above.
            ButtonObj.onClick.AddListener(() =>
            {
                if (mEnable)
                {
                    // Each accepted click sets QuickPressTick to 0.1 s, and Update counts it down,
                    // so with CanQuickPress off, clicks at 0 s and 0.05 s produce one action.
                    if (CanQuickPress || QuickPressTick <= 0)
                    {
                        // Sound and effect play only for real clicks; SimButtonClicked goes
                        // straight to the handler.
                        if (IFSoundManager.Instance != null)
                        {
                            IFSoundManager.Instance.PlayButtonSound();
                        }

                        //按钮点击动画
                        PlayClickedEffect();

                        OnButtonClickedListenerCB();
                    }
                }
            });
        }

        /// <summary>
        /// 快速设置按钮状态
        /// </summary>
        public void SetEnable(bool enabled)
        {
            this.mEnable = enabled;
        }

        /// <summary>
        /// 快速设置长按回调
        /// </summary>
        public void SetButtonLongPressCB(Action cb)
        {
            mOnLongPress = cb;
        }

        /// <summary>
        /// 快速设置按下回调
        /// </summary>
        public void SetButtonPressDownCallBack(Action cb)
        {
            mPressDownCallBack = cb;
        }

        public void SetButtonPressUpCallBack(Action cb)
        {
            mPressUpCallBack = cb;
        }

        /// <summary>
        /// The long-press deadline is armed only if a long-press callback is already set at press
        /// time.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (mOnLongPress != null)
            {
                // Time.time is scaled time, so while timeScale is 0 the deadline is not reached
                // and no long press fires.
                mLongPressCurrentTick = Time.time + mLongPressTick;
            }
            mPressDown = true;

            if (mPressDownCallBack != null)
            {
                mPressDownCallBack();
            }
        }

        /// <summary>
        /// Leaving the button counts as a release: press state and long-press timing are cleared
        /// and the release callback runs, so a later pointer-up runs it again.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            mPressDown = false;
            mLongPressCurrentTick = 0f;

            if (mPressUpCallBack != null)
            {
                mPressUpCallBack();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            mPressDown = false;
            mLongPressCurrentTick = 0f;

            if (mPressUpCallBack != null)
            {
                mPressUpCallBack();
            }
        }

        /// <summary>
        /// OnMouseExit is Unity's collider-based mouse message, so it only arrives if the object
        /// has a collider; it clears the same state as the pointer handlers.
        /// </summary>
        public void OnMouseExit()
        {
            mPressDown = false;
            mLongPressCurrentTick = 0f;

            if (mPressUpCallBack != null)
            {
                mPressUpCallBack();
            }
        }

        protected void Update()
        {
            base.Update();

            float dt = Time.unscaledDeltaTime;

            // Unscaled delta keeps the anti-repeat timer running while the game is paused.
            if (!CanQuickPress && QuickPressTick > 0)
            {
                QuickPressTick -= dt;
            }

            // After the deadline, repeats fire at gaps of 0.2, 0.2, 0.19, 0.18 s and so on,
            // because the interval is copied into the countdown before it is reduced; it stops
            // shrinking near 0.01 s.
            if (mOnLongPress != null && mLongPressCurrentTick > 0 && Time.time >= mLongPressCurrentTick)
            {
                mLongPressCT -= Time.deltaTime;
                if (mLongPressCT <= 0)
                {
                    mLongPressCT = mLongPressCTInterval;
                    if (mLongPressCTInterval > 0.01f)
                    {
                        mLongPressCTInterval -= 0.01f;
                    }
                    mOnLongPress();
                }
            }
            else
            {
                // Only the interval is reset here; mLongPressCT keeps any leftover value into the
                // next press.
                mLongPressCTInterval = 0.2f;
            }
        }

        /// <summary>
        /// 点击按钮事件
        /// </summary>
        /// <param name="evt"></param>
        public virtual void OnButtonClicked(IFUIEvent evt)
        {
            // The bound component gets the event first; the parent search runs only if it leaves
            // the event not done.
            if (this.IFBaseBtnOperComponent != null)
            {
                this.IFBaseBtnOperComponent.OnBtnOper(evt);

                if (evt.IsDone)
                {
                    return;
                }
            }

            // The search starts on this GameObject and goes up through its parents, so the nearest
            // target gets the first chance.
            BrinoRel.UI.Component.IFBtnEventTarget[] iFBtnEventTargets = GetComponentsInParent<BrinoRel.UI.Component.IFBtnEventTarget>();
            if (iFBtnEventTargets != null && iFBtnEventTargets.Length > 0)
            {
                // The op comes from the "op" entry of ComponentParams, defaulting to "", so a
                // button without it sends an empty op, which IFUIPanel passes on to
                // OnBtnOperPanel.
                string op = GetStringParamKV("op", ComponentParams, "");
                for (int i = 0; i < iFBtnEventTargets.Length; i++)
                {
                    iFBtnEventTargets[i].OnBtnOper(op, evt);
                    if (evt.IsDone)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches a caller-chosen op straight to the parent targets, bypassing the bound
        /// component, BtnHandle, sound, effect and the anti-repeat timer.
        /// </summary>
        public void OnButtonEvent(string op)
        {
            IFUIEvent evt = new IFUIEvent();
            evt.EventTarget = gameObject;
            evt.EventType = IFUIEventType.ButtonTouch;
            evt.TargetParams = ComponentParams;

            BrinoRel.UI.Component.IFBtnEventTarget[] iFBtnEventTargets = GetComponentsInParent<BrinoRel.UI.Component.IFBtnEventTarget>();
            if (iFBtnEventTargets != null && iFBtnEventTargets.Length > 0)
            {
                for (int i = 0; i < iFBtnEventTargets.Length; i++)
                {
                    iFBtnEventTargets[i].OnBtnOper(op, evt);
                    if (evt.IsDone)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// A programmatic click that respects the anti-repeat timer but does not check mEnable, and
        /// plays no sound or effect.
        /// </summary>
        public void SimButtonClicked()
        {
            if (CanQuickPress || QuickPressTick <= 0)
            {
                OnButtonClickedListenerCB();
            }
        }

        /// <summary>
        /// 按钮点击消息监听
        /// </summary>
        protected virtual void OnButtonClickedListenerCB()
        {
            if (!CanQuickPress)
            {
                // The anti-repeat window is armed here, so a simulated click also blocks real
                // clicks for 0.1 s.
                QuickPressTick = 0.1f;//快速点击时间间隔
            }

            if (mOnClickedCallBack != null)
            {
                // A set click callback replaces BtnHandle handling entirely and also skips the
                // extension list below.
                mOnClickedCallBack(gameObject);
                return;
            }
            else
            {
                //针对IFBtnHandle暂时处理的部分操作
                if (BtnHandle == IFBtnHandle.CLOSEPANEL)
                {
                    //关闭最近的父级窗口
                    Component.IFUIPanel[] components = GetComponentsInParent<Component.IFUIPanel>();
                    if (components != null && components.Length > 0)
                    {
                        // Index 0 is the nearest IFUIPanel, which may be on this GameObject
                        // itself.
                        components[0].Close();
                    }
                }
                else if (BtnHandle == IFBtnHandle.CUSTOM)
                {
                    //自定义按钮操作
                    OnButtonClicked(new IFUIEvent { EventTarget = gameObject, EventType = IFUIEventType.ButtonTouch, TargetParams = ComponentParams });
                }
                else if (BtnHandle == IFBtnHandle.DEBUG)
                {
                    string str = ComponentParams.ToString();
                    Debug.Log(gameObject.name + ",Button OnClicked:" + str);
                }
            }

            //回调扩展监听
            if (mOnClickedCallBackExtList != null)
            {
                for (int i = 0; i < mOnClickedCallBackExtList.Count; i++)
                {
                    mOnClickedCallBackExtList[i](gameObject);
                }
            }
        }

        /// <summary>
        /// 播放按钮点击动画
        /// </summary>
        public void PlayClickedEffect()
        {
            if (mClickedEffectObject != null)
            {
                // Without a parent, the effect becomes a child of the button at the prefab's local
                // position; with one, it is moved to the button's world position.
                if (mClickedEffectObjectParent == null)
                {
                    //作为子对象添加
                    GameObject.Instantiate(this.mClickedEffectObject, transform);
                }
                else
                {
                    //添加进指定对象
                    var newObj = GameObject.Instantiate(this.mClickedEffectObject, mClickedEffectObjectParent);
                    newObj.transform.position = this.transform.position;
                }
            }
        }

        /// <summary>
        /// 快速设置按钮点击回调
        /// </summary>
        public void SetButtonOnClickedCallBack(Action<GameObject> cb)
        {
            // Assigning null returns control to BtnHandle.
            mOnClickedCallBack = cb;
        }
        public void AddExtButtonOnClickedCallBack(Action<GameObject> cb)
        {
            if (mOnClickedCallBackExtList == null)
            {
                mOnClickedCallBackExtList = new List<Action<GameObject>>();
            }
            // The same delegate can be added twice and then runs twice; Remove drops one
            // occurrence.
            mOnClickedCallBackExtList.Add(cb);
        }
        public void RemoveExtButtonOnClickedCallBack(Action<GameObject> cb)
        {
            if (mOnClickedCallBackExtList != null)
            {
                mOnClickedCallBackExtList.Remove(cb);
            }
        }
        public void ClearExtButtonOnClickedCallBack()
        {
            if (mOnClickedCallBackExtList != null)
            {
                mOnClickedCallBackExtList.Clear();
            }
        }

        /// <summary>
        /// 快速设置按钮文本
        /// </summary>
        /// <param name="value"></param>
        public void SetButtonTextValue(string value)
        {
            if (ButtonText != null)
            {
                ButtonText.text = value;
            }
        }
    }
}
