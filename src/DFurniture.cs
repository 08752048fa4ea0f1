using UnityEngine;

[System.Serializable]
public class DFurniture
{
    public int id;
    public int lv;
    public float mNextItemTick;

    internal DFurniture Clone()
    {
        DFurniture dmc = new DFurniture();
        dmc.id = this.id;
        dmc.lv = this.lv;
        dmc.mNextItemTick = this.mNextItemTick;
        return dmc;
    }
}
