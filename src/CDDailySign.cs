/*
 * Config row: the reward of one sign-in day (table CDDailySign).
 */
using System;

/// <summary>
/// 每日签到奖励
/// </summary>
[Serializable]
public class CDDailySign
{
    public int day;
    //钻石，大于0时不发道具
    public int diamond;
    public int itemid;
    public int itemc;
}
