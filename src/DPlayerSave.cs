/*
 * Serializable flat save form of the player: gold and gold rate as decimal strings, diamonds, the
 * task day time and the same record lists the player holds; DPlayer.Clone fills it and
 * FromDPlayerSave reads it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DPlayerSave
{
    public string mGoldcoin;
    public int mDiamond;
    public string mGoldcoinPlus;
    public List<DMiao> mDMiaoList;
    public List<DItem> mDItemList;
    public List<DFurniture> mDFurnitureList;
    public long mTaskDayTime;
    [SerializeField]
    public List<DTask> mDTaskList;
    [SerializeField]
    public List<DTask> mDTaskDoneList;
    [SerializeField]
    public List<DStatistics> mDStatisticsList;
}
