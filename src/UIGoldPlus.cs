/*
 * Binds a Text on the same GameObject (unless one is already set) to the player's gold string and
 * refreshes it every 0.2 s; without a Text, nothing is scheduled.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIGoldPlus : IFBaseComponent
{
    protected Text mText;

    protected new void Start()
    {
        base.Start();
        if (mText == null)
        {
            mText = GetComponent<Text>();
        }
        if (mText != null)
        {
            AddUpdateTickEvent("update", 0.2f, new ActionWithParams(() =>
            {
                mText.text = DPlayerHelper.Instance.GoldcoinString;
            }), 0);
        }
    }
}
