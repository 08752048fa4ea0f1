/*
 * Task panel with two tabs, main and daily. Each tab has a selector button and a list, and only
 * one list is active at a time. Show scales the popup in and always opens on the main tab. Close
 * scales the panel to zero and calls the base Close only when that tween ends. Button ops come
 * back through OnBtnOperPanel, which switches tabs or claims a task award.
 */
using System;
using DG.Tweening;
using BrinoRel.UI.Component;
using UnityEngine;

public class UIPanelTask : IFUIPanel{
   [HeaderName("每日任务按钮")]
   public UIPanelTaskSelButton mUIPanelTaskSelButton_DailyTask;
   [HeaderName("每日任务列表")]
   public UIPanelTaskDaily mUIPanelTaskDaily;

   [HeaderName("主线任务按钮")]
   public UIPanelTaskSelButton mUIPanelTaskSelButton_MainTask;
   [HeaderName("主线任务列表")]
   public UIPanelTaskMain mUIPanelTaskMain;

   [HeaderName("动画控制组件")]
   public GameObject mAnimationGameObject;

   /// <summary>
   /// Starts true, so the first Update triggers one more refresh after the one made in Start.
   /// </summary>
   private bool mNeedUpdateUI = true;

   // Start is called before the first frame update
   void Start(){
      base.Start();
      UpdateUI();
   }

   // Update is called once per frame
   void Update(){
      base.Update();
      if(mNeedUpdateUI){
         mNeedUpdateUI = false;
         UpdateUI();
      }
   }

   public void Show(Action cb = null){
      // 弹窗动画
      mAnimationGameObject.transform.localScale = Vector3.zero;
      mAnimationGameObject.transform
            .DOScale(new Vector3(1, 1, 1), 0.2f)
            .SetEase(Ease.OutSine)
            .From(new Vector3(0, 0, 1), true);
      // The main tab is chosen on every Show, whichever tab was open before.
      ShowTaskMain();

      base.Show(cb);
   }

   public void Close(Action cb = null){
      // 弹窗动画
      transform
         .DOScale(new Vector3(0, 0, 1), 0.2f)
         .SetEase(Ease.OutExpo)
         .OnComplete(() => {
            base.Close(cb);
         });
   }

   public override void OnBtnOperPanel(string op, IFUIEvent evt){
      if(op == "dailytask"){
         ShowTaskDaily();
      } else if(op == "maintask"){
         ShowTaskMain();
      } else if(op == "getAward"){
         // A missing id parameter yields 0, and ids of 0 or less are ignored.
         int taskId = GetIntParamKV("id", evt.TargetParams, 0);
         if(taskId > 0){
            CD5Mission cd5Mission = CfgDataHelper.Instance.GetCD5MissionByID(taskId);
            if(cd5Mission != null){
               // Diamonds are granted and shown only when the config entry exists and gives more
               // than 0. DoneTask still runs when no config entry is found.
               if(cd5Mission.diamond > 0){
                  DPlayerHelper.Instance.AddDiamond(cd5Mission.diamond);
                  GetItemTipHelper.Instance.TipGetDiamond(cd5Mission.diamond);
               }
            }
            DPlayerHelper.Instance.DoneTask(taskId);
            UpdateUI();
         }
      }
   }

   /// <summary>
   /// The list is refreshed before it is activated, so it shows current data when it appears.
   /// </summary>
   void ShowTaskDaily(){
      mUIPanelTaskSelButton_DailyTask.Select = true;
      mUIPanelTaskDaily.UpdateUI();
      mUIPanelTaskDaily.gameObject.SetActive(true);
      mUIPanelTaskMain.gameObject.SetActive(false);
      mUIPanelTaskSelButton_MainTask.Select = false;
   }

   void ShowTaskMain(){
      mUIPanelTaskSelButton_MainTask.Select = true;
      mUIPanelTaskMain.UpdateUI();
      mUIPanelTaskMain.gameObject.SetActive(true);
      mUIPanelTaskDaily.gameObject.SetActive(false);
      mUIPanelTaskSelButton_DailyTask.Select = false;
   }

   public void UpdateUI(){
      // Tags each selector button with the op string that OnBtnOperPanel matches on.
      mUIPanelTaskSelButton_DailyTask.SetButtonHandleCustom();
      mUIPanelTaskSelButton_DailyTask.UpdateParamOP("dailytask");
      mUIPanelTaskSelButton_MainTask.SetButtonHandleCustom();
      mUIPanelTaskSelButton_MainTask.UpdateParamOP("maintask");

      // Only the active list is refreshed; the other list refreshes when its tab is shown.
      if(mUIPanelTaskMain.gameObject.activeInHierarchy){
         mUIPanelTaskMain.UpdateUI();
      }
      if(mUIPanelTaskDaily.gameObject.activeInHierarchy){
         mUIPanelTaskDaily.UpdateUI();
      }
   }
}
