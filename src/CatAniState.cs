/// <summary>
/// 猫咪的动画状态(存档中以数值保存, 顺序不可改)
/// </summary>
public enum CatAniState
{
    /// <summary>
    /// Saved as its number, so new states belong after STATE_LeiSupine.
    /// </summary>
    STATE_Stand,
    STATE_Move,
    STATE_Run,
    STATE_Jump,
    STATE_SitUp,
    STATE_Lei,
    STATE_Sit,
    STATE_CuddleUp,
    STATE_LeiSupine,
}
