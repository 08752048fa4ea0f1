/*
 * One task row. It tags its award button with the getAward op and its task id, looks up the task's
 * config (cached until the id changes), and shows name, progress and award counts. The award
 * button is shown only for completed tasks; otherwise the hint background is shown. Update
 * refreshes the row every 0.1 seconds.
 */
using BrinoRel.UI.Component;
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTaskItem : MonoBehaviour{
   [HeaderName("任务名字")]
   public Text mTaskName;
   [HeaderName("任务进度条")]
   public IFProgressBar mIFProgressBar;
   [HeaderName("任务进度信息")]
   public Text mTaskProgressText;
   [HeaderName("任务获取奖励提示")]
   public GameObject mAwardBG;
   [HeaderName("获取任务奖励")]
   public IFUIButton mGetAward;
   [HeaderName("奖励道具Icon")]
   public Image mItemIcon;
   [HeaderName("奖励道具数量")]
   public Text mItemCount;
   [HeaderName("奖励钻石数量")]
   public Text mDiamondCount;

   private int mTaskId;
   private CD5Mission mCD5MissionCached;
   private float mUpdateTick = 0;

   // Update is called once per frame
   void Update(){
      // The tick starts at 0, so the first Update refreshes the row at once.
      mUpdateTick -= Time.deltaTime;
      if(mUpdateTick < 0){
         mUpdateTick = 0.1f;
         UpdateUI();
      }
   }

   public void SetTaskId(int taskId){
      mTaskId = taskId;
   }

   public void UpdateUI(){
      mGetAward.SetButtonHandleCustom();
      mGetAward.UpdateParamOP("getAward");
      mGetAward.UpdateParam("id", mTaskId);

      // The config entry is looked up again only when the cached entry is missing or belongs to
      // another id.
      if(mCD5MissionCached == null || mCD5MissionCached.id != mTaskId){
         mCD5MissionCached = CfgDataHelper.Instance.GetCD5MissionByID(mTaskId);
      }
      if(mCD5MissionCached != null){
         mTaskName.text = mCD5MissionCached.name;
         DTask dTask = DPlayerHelper.Instance.GetDTaskById(mTaskId);
         if(dTask != null){
            int progressValue = 0;
            int progressMaxValue = 0;
            // Tasks without progress show as 0/1, or as 1/1 once completed.
            if(dTask.HasProgress()){
               progressValue = dTask.ProgressValue;
               progressMaxValue = dTask.ProgressMaxValue;
            } else {
               progressMaxValue = 1;
            }

            if(dTask.Completed){
               progressValue = progressMaxValue;
               mGetAward.gameObject.SetActive(true);
               mAwardBG.gameObject.SetActive(false);
            } else {
               mGetAward.gameObject.SetActive(false);
               mAwardBG.gameObject.SetActive(true);
            }

            mItemCount.text = string.Format("{0}", dTask.AwartItemCount);
            mDiamondCount.text = string.Format("{0}", dTask.AwartItemCount);

            // A floor of 1 keeps the division below from dividing by zero. Example: 3 of 4 gives a
            // progress of 75.
            if(progressMaxValue < 1){
               progressMaxValue = 1;
            }
            mTaskProgressText.text = string.Format("{0}/{1}", progressValue, progressMaxValue);
            mIFProgressBar.SetProgress(progressValue * 100f / progressMaxValue, true);
         }
      }
   }
}
