/*
 * Config row: one cat at one level (table CD1Miao).
 */
using System;

/// <summary>
/// 猫咪配置（每个等级一行）
/// </summary>
[Serializable]
public class CD1Miao
{
    public int id;
    public int lv;
    //名字（语言表ID）
    public int name;
    //稀有度 1..5 = D,C,B,A,S
    public int r1;
    //性格（语言表ID）
    public int r2;
    //描述（语言表ID）
    public int r3;
    //图标资源ID
    public int r4;
    //需要的家具ID
    public int r5;
    //需要的家具等级，0 为拥有即可
    public int r6;
    //需要的房间（舒适度）等级
    public int r7;
    //每次产出增加的猫爪币
    public long gain;
    //升到下一级需要的猫爪币
    public long updatecost;

    public string Name { get { return CfgDataHelper.Instance.GetCfgCDLangByID(name); } }

    public string R2 { get { return CfgDataHelper.Instance.GetCfgCDLangByID(r2); } }

    public string Detail { get { return CfgDataHelper.Instance.GetCfgCDLangByID(r3); } }
}
