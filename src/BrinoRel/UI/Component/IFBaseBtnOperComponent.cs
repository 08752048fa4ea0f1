/*
 * Abstract component base whose subclasses must each handle a button operation event.
 */
using BrinoRel.UI;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using UnityEngine;

namespace BrinoRel.UI.Component
{
    public abstract class IFBaseBtnOperComponent : IFBaseComponent
    {
        public abstract void OnBtnOper(IFUIEvent evt);
    }
}
