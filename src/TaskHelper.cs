/*
 * Shows the floating banner while any completed task exists. Update keeps the banner inactive
 * until the guide is finished, or until 30 seconds have passed with the guide still running. After
 * that it polls the completed-task list every 0.2 seconds. From the hidden state it shows the
 * first task's mission name; from the shown state it hides the banner once the list is empty.
 * Clicking the button hides the red dot and opens the task panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Base;
using BrinoRel.Util;

/// <summary>
/// Task helper.
/// 任务浮动组件
/// </summary>
public class TaskHelper : MonoBehaviour
{
    [HeaderName("任务浮动组件")]
    public PTaskFloat mPTaskFloat;
    [HeaderName("红点")]
    public GameObject mPTaskRedDot;

    [HeaderName("任务浮动按钮")]
    public PTaskFloatBtn mPTaskFloatBtn;
    [HeaderName("任务界面")]
    public UIPanelTask mUIPanelTask;


    // Start is called before the first frame update
    void Start()
    {
        mPTaskFloat.gameObject.SetActive(false);

        mPTaskFloatBtn.SetClickedCallBack(() => {
            mPTaskRedDot.SetActive(false);
            OnShowTaskPanel();
        });
    }

    private float mUpdateTaskTick;
    private    bool mShow = false;

    private float mUpdateGuideTest = 30;

    // Update is called once per frame
    void Update()
    {
        // Entered until mShow is set, and again on any frame the banner is inactive in the
        // hierarchy; once the countdown has gone below zero, each such frame re-activates it.
        if (!mShow || !mPTaskFloat.gameObject.activeInHierarchy)
        {
            if (!GuideHelper.GuideAllDone)
            {
                mUpdateGuideTest -= Time.deltaTime;
                if (mUpdateGuideTest < 0)
                {
                    mPTaskFloat.gameObject.SetActive(true);
                    mShow = true;
                }

                // While the guide is running, task polling is skipped entirely, even on the frame
                // the banner is first activated.
                return;
            }

            mPTaskFloat.gameObject.SetActive(true);
            mShow = true;
        }

        mUpdateTaskTick = mUpdateTaskTick - Time.deltaTime;
        if (mUpdateTaskTick <= 0)
        {
            // Polls every 0.2 seconds; the tick starts at 0, so the first poll happens on the
            // first frame that gets this far.
            mUpdateTaskTick = 0.2f;

            List<DTask> complatedTaskList = DPlayerHelper.Instance.GetComplatedTaskList();
            // States 1 and 3 fall through both branches, so nothing changes while a clip is
            // playing.
            if (mPTaskFloat.IsHide())
            {
                if (complatedTaskList.Count > 0)
                {

                    DTask dTask = complatedTaskList[0];
                    CD5Mission mission = CfgDataHelper.Instance.GetCD5MissionByID(dTask.TaskId);
                    // If the mission lookup fails, the banner stays hidden and the same first task
                    // is tried again at the next poll.
                    if (mission != null)
                    {
                        mPTaskFloat.SetTaskName(mission.name);
                        mPTaskFloat.ShowTaskFloat();
                    }
                }
            }
            else if (mPTaskFloat.IsShow())
            {
                if (complatedTaskList.Count < 1)
                {
                    mPTaskFloat.HideTaskFloat();
                }
            }
        }

    }

    void OnShowTaskPanel()
    {
        GameScene.instance.HideCatTouchMenu();

        mUIPanelTask.Show();
    }

}
