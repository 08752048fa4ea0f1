/*
 * Pairs a furniture level with the scene object that FurnitureObject shows from that level.
 */
using System;
using UnityEngine;

/// <summary>
/// 家具属性
/// </summary>
[System.Serializable]
public class FurnitureObjectAttr
{
    public int lv;
    public GameObject obj;
}
