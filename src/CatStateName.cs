/// <summary>
/// 猫咪姿势(测试用, 对应SpineCatAnimationController.STATENAME_*)
/// </summary>
public enum CatStateName
{
    /// <summary>
    /// Positions differ from CatAniState: CuddleUp is 1 here but 7 there.
    /// </summary>
    STATENAME_Stand,
    STATENAME_CuddleUp,
    STATENAME_Lie,
    STATENAME_LieSupine,
    STATENAME_Sit,
    STATENAME_Situp,
}
