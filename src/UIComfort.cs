/*
 * Shows the player's comfort level, comfort value and progress, refreshed from DPlayerHelper on a
 * 0.2 s tick registered in Start. A button toggles a UIComfortTip popup.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIComfort : IFBaseComponent
{
    [BrinoRel.HeaderName("等级Text")]
    public Text mLvText;

    [BrinoRel.HeaderName("舒适度Text")]
    public Text mComfortText;

    [BrinoRel.HeaderName("舒适度进度条")]
    public IFProgressBar mComfortProgressBar;

    [BrinoRel.HeaderName("舒适度按钮")]
    public IFUIButton mButtonComfort;

    [BrinoRel.HeaderName("舒适度提示")]
    public UIComfortTip mComfortGameobject;

    protected new void Start()
    {
        base.Start();

        // Each target is null-checked, so any of the three can be left unassigned.
        AddUpdateTickEvent("update", 0.2f, new ActionWithParams(() =>
        {
            if (mLvText != null)
            {
                mLvText.text = DPlayerHelper.Instance.ComfortLvString;
            }
            if (mComfortText != null)
            {
                mComfortText.text = DPlayerHelper.Instance.ComfortString;
            }
            if (mComfortProgressBar != null)
            {
                mComfortProgressBar.SetProgress(DPlayerHelper.Instance.ComfortProgress);
            }
        }), 0);

        // A visible tip is hidden at once; otherwise Show restarts its one-second timer. Both
        // mButtonComfort and mComfortGameobject must be assigned, since neither is null-checked.
        mButtonComfort.SetButtonOnClickedCallBack((GameObject obj) => {
            if(mComfortGameobject.gameObject.activeInHierarchy)
            {
                mComfortGameobject.gameObject.SetActive(false);
            }
            else
            {
                mComfortGameobject.Show();
            }
        });
    }
}
