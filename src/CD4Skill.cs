/*
 * Config row: a skill that a skill item grants (table CD4Skill).
 */
using System;

/// <summary>
/// 技能配置
/// </summary>
[Serializable]
public class CD4Skill
{
    public int id;
    //类型 1 自动点击，2 产出倍数，3 立即获得猫爪币
    public int stp;
    //持续分钟数（类型3为倍数）
    public int p1;
    //每分钟点击次数（类型1）或增加的倍数（类型2）
    public int p2;
    //持续秒数，0 为立即生效
    public int ct;

    //使用中的道具ID（运行时由 DPlayerHelper 写入）
    [NonSerialized]
    public int itemid;
}
