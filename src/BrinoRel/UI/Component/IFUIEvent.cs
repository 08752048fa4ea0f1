using BrinoRel.UI.Component.D;
using UnityEngine;
using System.Collections.Generic;

namespace BrinoRel.UI.Component
{
    /// <summary>
    /// 事件类型
    /// </summary>
    public class IFUIEvent
    {
        /// <summary>
        /// 事件类型
        /// </summary>
        public IFUIEventType EventType { get; set; } = IFUIEventType.ButtonTouch;

        /// <summary>
        /// 事件目标
        /// </summary>
        public GameObject EventTarget;

        /// <summary>
        /// 按钮参数
        /// </summary>
        public List<IFBtnParam> TargetParams;

        /// <summary>
        /// 是否已经处理
        /// </summary>
        public bool IsDone { get; set; }

        /// <summary>
        /// 完成处理
        /// </summary>
        public void Done()
        {
            IsDone = true;
        }
    }
}
