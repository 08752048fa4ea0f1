/*
 * Config row: an item, gift box or skill item (table CD2Item).
 */
using System;

/// <summary>
/// 道具配置
/// </summary>
[Serializable]
public class CD2Item
{
    public int id;
    //名字（语言表ID）
    public int name;
    //类型 101 猫咪果子礼盒，102 礼盒，201 道具，601 技能
    public int it;
    //品质 1..5 = s,a,b,c,d；技能 6..8 = e,f,g
    public int rarity;
    //技能ID（CD4Skill）
    public int p1;
    //描述（语言表ID）
    public int p2;
    //礼盒开启需要的分钟数
    public int p3;
    //礼盒内容 "n,品质,数量,品质,数量..."
    public string p4;
}
