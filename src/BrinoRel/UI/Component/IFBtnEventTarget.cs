/*
 * Abstract component base whose subclasses handle a button event together with its operation
 * string.
 */
using BrinoRel.UI;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using UnityEngine;

namespace BrinoRel.UI.Component
{
    public abstract class IFBtnEventTarget : IFBaseComponent
    {
        public abstract void OnBtnOper(string op, IFUIEvent evt);
    }
}
