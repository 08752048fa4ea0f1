/*
 * Config row: the items one intimacy level of a cat costs (table CD2CatLike).
 */
using System;

/// <summary>
/// 猫咪亲密度升级消耗
/// </summary>
[Serializable]
public class CD2CatLike
{
    //猫咪ID
    public int id;
    //亲密度等级
    public int lv;
    public int i1id;
    public int i1c;
    public int i2id;
    public int i2c;
}
