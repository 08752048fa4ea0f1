/*
 * Test driver. It loads config data and a saved player from testdata.json, then clicks the gold
 * button every 0.1 s of real time.
 */
using UnityEngine;

using BrinoRel.Res;
using BrinoRel.Util;
using BrinoRel.UI.Component;
using BrinoRel.UI;

public class AutoTest : MonoBehaviour 
{
    [HeaderName("主场景")]
    public GMainGame mGMainGame;

    float mNextTouchTick = 0;
    [HeaderName("金币点击按钮")]
    public BtnTouchGold mBtnTouchGold;
    

    float mNextCheckTick = 0;

    void Start () 
    {
        CfgDataHelper.Instance.InitData();
        DPlayer data = GameSaveLoadHelper.Load<DPlayer>("testdata.json");
        // If the load returns null, the existing player data is kept.
        if (data != null)
        {
            DPlayerHelper.Instance.Data = data;
        }
    }

    void Update () {
        // Unscaled time keeps the click rate steady when timeScale is changed or set to zero.
        float dt = Time.unscaledDeltaTime;
        mNextTouchTick -= dt;
        if (mNextTouchTick <= 0)
        {
            mNextTouchTick = 0.1f;
            mBtnTouchGold.OnButtonClicked();
        }
    }
}
