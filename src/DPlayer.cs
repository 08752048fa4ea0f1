/*
 * Runtime player state: big-integer gold and gold rate, diamonds, and lists of cats, items,
 * furniture, tasks and statistics. Clone flattens it into a DPlayerSave, turning the big integers
 * into decimal strings, and FromDPlayerSave reads one back, parsing those strings and appending
 * the saved list entries onto this object's lists. The save and the player share list instances
 * rather than copies of them.
 */
using BrinoRel.Util;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

public class DPlayer
{
    /// <summary>
    /// Gold balance; travels through the save as a decimal string.
    /// </summary>
    public BigInt mGoldcoin = new BigInt();
    public BigInt mGoldcoinPlus = new BigInt(10);
    public int mBasicGoldcoinPlus = 10;
    public int mDiamond;
    [SerializeField]
    public List<DMiao> mDMiaoList;
    [SerializeField]
    public List<DItem> mDItemList;
    [SerializeField]
    public List<DFurniture> mDFurnitureList;
    public long mTaskDayTime;
    [SerializeField]
    public List<DTask> mDTaskList;
    [SerializeField]
    public List<DTask> mDTaskDoneList;
    [SerializeField]
    public List<DStatistics> mDStatisticsList;

    public DPlayer() { }

    /// <summary>
    /// Null lists become empty lists in the save; non-null lists are handed over by reference, so
    /// later changes to the player's lists also show in the returned object.
    /// </summary>
    public DPlayerSave Clone()
    {
        DPlayerSave dps = new DPlayerSave();

        dps.mGoldcoin = mGoldcoin.Value.ToString();
        dps.mDiamond = mDiamond;
        dps.mGoldcoinPlus = mGoldcoinPlus.Value.ToString();

        if (mDMiaoList != null)
            dps.mDMiaoList = mDMiaoList;
        else
            dps.mDMiaoList = new List<DMiao>(); 

        if(mDItemList != null)
            dps.mDItemList = mDItemList;
        else
            dps.mDItemList = new List<DItem>();

        if (mDFurnitureList != null)
            dps.mDFurnitureList = mDFurnitureList;
        else
            dps.mDFurnitureList = new List<DFurniture>();


        dps.mTaskDayTime = mTaskDayTime;
        if (mDTaskList != null)
            dps.mDTaskList = mDTaskList;
        else
            dps.mDTaskList = new List<DTask>();

        if (mDTaskDoneList != null)
            dps.mDTaskDoneList = mDTaskDoneList;
        else
            dps.mDTaskDoneList = new List<DTask>();

        if (mDStatisticsList != null)
            dps.mDStatisticsList = mDStatisticsList;
        else
            dps.mDStatisticsList = new List<DStatistics>();
        return dps;
    }

    /// <summary>
    /// Entries are appended, not replaced: on a player whose lists already hold data, or on a
    /// second call, the same entries appear twice. A list is only created when the save's list is
    /// non-empty, so it otherwise stays as it was, possibly null.
    /// </summary>
    public void FromDPlayerSave(DPlayerSave dps)
    {
        // A null or empty string leaves the current gold untouched; a string that fails to parse
        // leaves v at zero, so gold becomes 0.
        if(dps.mGoldcoin != null && dps.mGoldcoin.Length > 0)
        {
            BigInteger.TryParse(dps.mGoldcoin, out BigInteger v);
            mGoldcoin.Value = v;
        }
        this.mDiamond = dps.mDiamond;
        // Same rule as gold: a failed parse sets the gold rate to 0.
        if (dps.mGoldcoinPlus != null && dps.mGoldcoinPlus.Length > 0)
        {
            BigInteger.TryParse(dps.mGoldcoinPlus, out BigInteger v);
            mGoldcoinPlus.Value = v;
        }

        //Cat
        if ((dps.mDMiaoList != null) && (dps.mDMiaoList.Count > 0))
        {
            if (mDMiaoList == null)
                mDMiaoList = new List<DMiao>();
            for (int i = 0; i < dps.mDMiaoList.Count; i++)
            {
                mDMiaoList.Add(dps.mDMiaoList[i]);
            }
        }

        //Item
        if ((dps.mDItemList != null) && (dps.mDItemList.Count > 0))
        {
            if (mDItemList == null)
                mDItemList = new List<DItem>();
            for (int i = 0; i < dps.mDItemList.Count; i++)
            {
                DItem item = dps.mDItemList[i];
                // An item is kept only with a positive id and either a positive count or skill
                // time left; id 3 with count 0 and 0 seconds is dropped, while count 0 with 120
                // seconds is kept.
                if (item.id > 0)
                {
                    if (item.count > 0 || item.mSkillLastSeconds > 0)
                    {
                        mDItemList.Add(item);
                    }
                }
            }
        }

        //Furniture
        if ((dps.mDFurnitureList != null) && (dps.mDFurnitureList.Count > 0))
        {
            if (mDFurnitureList == null)
                mDFurnitureList = new List<DFurniture>();
            for (int i = 0; i < dps.mDFurnitureList.Count; i++)
            {
                mDFurnitureList.Add(dps.mDFurnitureList[i]);
            }
        }

        //Task
        mTaskDayTime = dps.mTaskDayTime;
        if ((dps.mDTaskList != null) && (dps.mDTaskList.Count > 0))
        {
            if (mDTaskList == null)
                mDTaskList = new List<DTask>();
            for (int i = 0; i < dps.mDTaskList.Count; i++)
            {
                mDTaskList.Add(dps.mDTaskList[i]);
            }
        }

        if ((dps.mDTaskDoneList != null) && (dps.mDTaskDoneList.Count > 0))
        {
            if (mDTaskDoneList == null)
                mDTaskDoneList = new List<DTask>();
            for (int i = 0; i < dps.mDTaskDoneList.Count; i++)
            {
                mDTaskDoneList.Add(dps.mDTaskDoneList[i]);
            }
        }

        if ((dps.mDStatisticsList != null) && (dps.mDStatisticsList.Count > 0))
        {
            if (mDStatisticsList == null)
                mDStatisticsList = new List<DStatistics>();
            for (int i = 0; i < dps.mDStatisticsList.Count; i++)
            {
                mDStatisticsList.Add(dps.mDStatisticsList[i]);
            }
        }
    }
}
