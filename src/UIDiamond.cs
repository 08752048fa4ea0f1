/*
 * Keeps a text label in step with the player's diamond string, refreshed every 0.5 s; no tick is
 * registered when the label is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIDiamond : IFBaseComponent
{
    [BrinoRel.HeaderName("钻石Text")]
    public Text mDiamondText;

    protected new void Start()
    {
        base.Start();
        if (mDiamondText != null)
        {
            AddUpdateTickEvent("update", 0.5f, new ActionWithParams(() =>
            {
                mDiamondText.text = DPlayerHelper.Instance.DiamondString;
            }), 0);
        }
    }
}
