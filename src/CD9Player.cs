/*
 * Config row: a comfort level of the home (table CD9Player).
 */
using System;

/// <summary>
/// 家园舒适度等级
/// </summary>
[Serializable]
public class CD9Player
{
    public int lv;
    //舒适度达到此值进入下一级
    public int exp;
}
