/*
 * Config row: where a furniture piece sits in the room (table CD3FurnitureP).
 */
using System;

/// <summary>
/// 家具摆放位置
/// </summary>
[Serializable]
public class CD3FurnitureP
{
    public int id;
    public float X;
    public float Y;
}
