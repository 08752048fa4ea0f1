/*
 * Config row: a shop entry (table CD7ItemShop).
 */
using System;

/// <summary>
/// 商店配置
/// </summary>
[Serializable]
public class CD7ItemShop
{
    public int id;
    //道具ID
    public int r1;
    //类型 2 看视频领钻石，3 礼包（钻石），4 钻石，5 礼包（看视频免费）
    public int r2;
    //钻石价格
    public int r4;
    //人民币价格
    public int r5;
    //获得钻石
    public int r6;
    //需要看视频的次数
    public int r7;
}
