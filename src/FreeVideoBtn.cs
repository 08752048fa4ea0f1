/*
 * Button that forwards each click to the callback set by SetClickedCallBack, and does nothing
 * while none is set.
 */
using System;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;

public class FreeVideoBtn : IFUIButton
{
    private Action mClickedCallBack;
    protected override void OnButtonClickedListenerCB()
    {
        mClickedCallBack?.Invoke();
    }

    internal void SetClickedCallBack(Action cb)
    {
        mClickedCallBack = cb;
    }
}
