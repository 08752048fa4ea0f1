/*
 * A window that marks every op except "close" as done, so buttons inside it do not reach panels
 * further up.
 */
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
    /// 空白窗口
    /// 所有按钮操作直接标记为已处理
    /// </summary>
    public class IFUIPanelBlank : IFUIPanel
    {
        public override void OnBtnOperPanel(string op, IFUIEvent evt)
        {
            evt.Done();
        }
    }
}
