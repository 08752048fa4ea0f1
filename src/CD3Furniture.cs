/*
 * Config row: one furniture piece at one level (table CD3Furniture).
 */
using System;

/// <summary>
/// 家具配置（每个等级一行）
/// </summary>
[Serializable]
public class CD3Furniture
{
    public int id;
    //等级，0 为默认摆放（未购买）
    public int lv;
    //名字（语言表ID）
    public int name;
    //分类
    public int r1;
    //图标资源ID
    public int r3;
    //需要的家具ID
    public int r4;
    //需要的家具等级
    public int r5;
    //此等级的舒适度
    public int comfort;
    //购买（1级）或升到下一级需要的猫爪币
    public long updatecost;
}
