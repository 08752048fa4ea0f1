/*
 * Serializable furniture record of id, level and a next-item tick; Clone returns a new instance
 * with all three fields copied.
 */
using UnityEngine;

[System.Serializable]
public class DFurniture
{
    public int id;
    public int lv;
    public float mNextItemTick;

    internal DFurniture Clone()
    {
        DFurniture df = new DFurniture();
        df.id = this.id;
        df.lv = this.lv;
        df.mNextItemTick = this.mNextItemTick;
        return df;
    }
}
