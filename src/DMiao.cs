/*
 * Serializable cat record with level, home or outside state, intimacy counters, position, facing
 * and animation state; each new instance draws a runtime-only gid from a shared counter.
 */
using UnityEngine;

[System.Serializable]
public class DMiao
{
    public static readonly int MIAO_STATE_HOME = 1;
    public static readonly int MIAO_STATE_OUTSIDE = 2;

    /// <summary>
    /// Starts at 1 and every constructor call, including the one inside Clone, takes the next
    /// value, so a clone gets a new gid.
    /// </summary>
    protected static int RGID = 1;

    [System.NonSerialized]
    public int gid;
    public int id;
    public int lv;
    public int mMiaoState = MIAO_STATE_HOME;
    public int mMiaoLastOutsideTick;
    public int mIntimacy;
    public int mNextIntimacyActionTick;
    public float px;
    public float py;
    public int mLeftRight;
    public CatAniState mCatAniState;

    public DMiao()
    {
        this.gid = RGID++;
    }
    /// <summary>
    /// The copy leaves px and py at zero.
    /// </summary>
    internal DMiao Clone()
    {
        DMiao dmc = new DMiao();
        dmc.id = this.id;
        dmc.lv = this.lv;
        dmc.mMiaoState = mMiaoState;
        dmc.mMiaoLastOutsideTick = mMiaoLastOutsideTick;
        dmc.mIntimacy = mIntimacy;
        dmc.mNextIntimacyActionTick = mNextIntimacyActionTick;
        dmc.mCatAniState = mCatAniState;
        dmc.mLeftRight = mLeftRight;
        return dmc;
    }
}
