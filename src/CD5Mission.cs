/*
 * Config row: a main or daily task (table CD5Mission).
 */
using System;

/// <summary>
/// 任务配置
/// </summary>
[Serializable]
public class CD5Mission
{
    public int id;
    public string name;
    //类型 1 主线，2 日常
    public int type;
    //统计条件 1001/1002 点击猫爪
    public int condition;
    //目标数量
    public int p1;
    //下一个主线任务
    public int pid;
    //奖励钻石
    public int diamond;
}
