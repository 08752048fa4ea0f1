/*
 * Button that forwards each click to one Action; clicks before SetClickedCallBack do nothing, and
 * a new callback replaces the old one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Base;
using BrinoRel.Util;

public class PTaskFloatBtn : IFUIButton
{
    private Action mClickedCallBack;

    protected override void OnButtonClickedListenerCB()
    {
        if (mClickedCallBack != null)
        {
            mClickedCallBack();
        }
    }

    internal void SetClickedCallBack(Action cb)
    {
        mClickedCallBack = cb;
    }
}
