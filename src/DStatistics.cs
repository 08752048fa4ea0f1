/*
 * Tracks one mission's progress counter and looks up the mission's config row by mMissionId only
 * when needed. Every query first calls UpdateCD5Mission, which reloads the cached row only when
 * none is cached or its id no longer matches mMissionId, and copies the row's condition into
 * mConditionId. UpdateData does the same lookup and also restores param1Value from the player's
 * saved statistics for that condition. DTask wraps one DStatistics and, when none is attached,
 * answers with zero or false, except IsDailyTask, which answers true.
 */
using System;
using BaseFramework.Script.BrinoRel.Util;
using UnityEngine;

/// <summary>
/// 统计数据
/// </summary>
[Serializable]
public class DStatistics
{
    public int mMissionId;
    public int mConditionId;
    public int param1Value;

    /// <summary>
    /// Cached config row, checked against mMissionId, so changing the id forces a fresh lookup on
    /// the next call.
    /// </summary>
    private CD5Mission mDMission;

    /// <summary>
    /// param1Value is overwritten with the saved value only when a fresh lookup happens. If the row
    /// is already cached for this id, or no saved entry exists, the in-memory counter is kept.
    /// </summary>
    internal void UpdateData()
    {
        if (mDMission == null || mDMission.id != mMissionId)
        {
            mDMission = CfgDataHelper.Instance.GetCD5MissionByID(mMissionId);
            if (mDMission != null)
            {
                mConditionId = mDMission.condition;

                var saveData = DPlayerHelper.Instance.GetStatistics(mDMission.condition);
                if (saveData != null)
                {
                    param1Value = saveData.param1Value;
                }
            }
        }
    }

    public void UpdateCD5Mission()
    {
        if (mDMission == null || mDMission.id != mMissionId)
        {
            mDMission = CfgDataHelper.Instance.GetCD5MissionByID(mMissionId);
            if (mDMission != null)
            {
                mConditionId = mDMission.condition;
            }
        }
    }

    internal bool IsDailyTask()
    {
        UpdateCD5Mission();
        if (mDMission != null)
        {
            // A config type of 2 marks the mission as daily; a missing row gives false.
            if (mDMission.type == 2)
            {
                return true;
            }
        }
        return false;
    }

    internal bool IsCondition(int conditionId)
    {
        UpdateCD5Mission();
        if (mDMission != null)
        {
            return mDMission.condition == conditionId;
        }
        // With no config row, this falls back to the stored condition id, which may come from
        // saved data.
        return mConditionId == conditionId;
    }

    /// <summary>
    /// Matches against the stored mConditionId without a config lookup, so that field must already
    /// be filled. For example, mConditionId 1001, param1Value 2 and a call with (1001, 3) leave
    /// param1Value at 5; any other condition id is ignored.
    /// </summary>
    internal void UpdateStatisticsData(int conditionId, int param1)
    {
        if (mConditionId == conditionId)
        {
            param1Value += param1;
        }
    }

    internal bool IsCompleted()
    {
        UpdateCD5Mission();
        if (mDMission != null)
        {
            // The mission counts as completed once the counter reaches the row's p1, for example
            // p1 10 and param1Value 10 gives true. Without a row it is never completed.
            if (param1Value >= mDMission.p1)
            {
                return true;
            }
        }
        return false;
    }

    internal bool HasProgress()
    {
        UpdateCD5Mission();
        if (mDMission != null)
        {
            if (mDMission.condition == 1001 ||
                mDMission.condition == 1002)
            {
                return true;
            }
        }

        // Repeats the check on the stored id, so progress still shows when the config row cannot
        // be found.
        if (mConditionId == 1001 ||
                mConditionId == 1002)
        {
            return true;
        }
        
        return false;
    }

    public int MaxValue
    {
        get
        {
            UpdateCD5Mission();
            if (mDMission != null)
            {
                // Only conditions 1001 and 1002 expose a maximum; every other condition, or a
                // missing row, reports 0.
                if (mDMission.condition == 1001 ||
                    mDMission.condition == 1002)
                {
                    return mDMission.p1;
                }
            }
            return 0;
        }
    }

    public int AwartItemCount
    {
        get
        {
            UpdateCD5Mission();
            if (mDMission != null)
            {
                return mDMission.diamond;
            }
            return 0;
        }
    }

}

[Serializable]
public class DTask
{
    public int mTaskId;
    public DStatistics mstatistics;


    internal void UpdateStatistics()
    {
        if (mstatistics != null)
        {
            mstatistics.UpdateData();
        }
    }

    internal bool IsDailyTask()
    {
        // A task without statistics counts as daily.
        if(mstatistics == null)
        {
            return true;
        }
        return mstatistics.IsDailyTask();
    }

    internal bool IsStatisticsId(int id)
    {
        if (mstatistics == null)
        {
            return false;
        }
        return mstatistics.mMissionId == id;
    }

    public int TaskId
    {
        get
        {
            if (mstatistics == null)
            {
                return 0;
            }
            // The id comes from the statistics' mMissionId, not from mTaskId.
            return mstatistics.mMissionId;
        }
    }

    public bool Completed
    {
        get
        {
            return mstatistics != null && mstatistics.IsCompleted();
        }
    }

    internal void UpdateStatisticsData(int conditionId, int param1)
    {
        if (mstatistics != null)
        {
            mstatistics.UpdateStatisticsData(conditionId, param1);
        }
    }

    internal bool HasProgress()
    {
        if (mstatistics == null)
        {
            return false;
        }
        return mstatistics.HasProgress();
    }

    public int ProgressValue
    {
        get
        {
            if (mstatistics == null)
            {
                return 0;
            }
            return mstatistics.param1Value;
        }
    }

    public int ProgressMaxValue
    {
        get
        {
            if (mstatistics == null)
            {
                return 0;
            }
            return mstatistics.MaxValue;
        }
    }

    public int AwartItemCount
    {
        get
        {
            if (mstatistics != null)
            {
                return mstatistics.AwartItemCount;
            }
            return 0;
        }
    }
}
