/*
 * A toggle button. Each click flips a selected flag whose setter swaps the Image sprite. It then
 * either reports the new state to a registered handler or stores it in the "Select" param and
 * continues with normal button dispatch.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BrinoRel.UI.Component.D;
using BrinoRel.Util;

namespace BrinoRel.UI.Component
{
    /// <summary>
    /// 可选择状态的按钮
    /// </summary>
    public class IFUISelectButton : IFUIButton
    {
        /// <summary>
        /// 正常状态的图片
        /// </summary>
        [Tooltip("正常状态的图片")]
        [HeaderName("正常状态的图片")]
        public Sprite NormalSpriteFrame;

        /// <summary>
        /// 选中状态的图片
        /// </summary>
        [Tooltip("选中状态的图片")]
        [HeaderName("选中状态的图片")]
        public Sprite SelectSpriteFrame;

        /// <summary>
        /// 是否处于选中状态
        /// </summary>
        [Tooltip("是否处于选中状态")]
        [HeaderName("是否处于选中状态")]
        protected bool select = false;


        /// <summary>
        /// 回调函数
        /// </summary>
        protected ActionWithParams<bool> OnSelectedChangedHandle;

        /// <summary>
        /// 是否已选中
        /// </summary>
        public bool Select
        {
            get { return select; }
            set
            {
                select = value;
                // The sprite is reassigned on every set, even when the value is unchanged; an
                // unassigned sprite field leaves the Image without a sprite.
                Image renderer = GetComponent<Image>();
                if (renderer)
                {
                    if (select)
                    {
                        renderer.sprite = SelectSpriteFrame;
                    }
                    else
                    {
                        renderer.sprite = NormalSpriteFrame;
                    }
                }
            }
        }

        protected void Start()
        {
            base.Start();

            // Reassigning the current value runs the setter, so the Image shows the sprite that
            // matches the Inspector value at start.
            Select = Select;
        }

        /// <summary>
        /// 设置选中状态变化回调
        /// </summary>
        public void SetSelectedChangedHandle(ActionWithParams<bool> handle)
        {
            OnSelectedChangedHandle = handle;
        }

        public override void OnButtonClicked(IFUIEvent evt)
        {
            // The flag flips before anything is notified, so a change from false to true passes
            // true.
            Select = !Select;

            //内部处理，如果没有外部处理，就自己处理
            if (OnSelectedChangedHandle != null)
            {
                // With a handler set, the click is not dispatched to parent targets at all.
                OnSelectedChangedHandle(Select);
            }
            else
            {
                // The state is stored before base dispatch, so it is already in place when the
                // parent targets run.
                UpdateParam("Select", Select);
                base.OnButtonClicked(evt);
            }
        }
    }
}
