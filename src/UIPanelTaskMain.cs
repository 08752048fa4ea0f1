/*
 * Keeps the main task rows under the scroll content in step with the player's main task list. Rows
 * are reused by index, new rows are made from the prefab for extra tasks, and surplus rows are
 * destroyed. Each remaining row is then refreshed. The row list is created on first use.
 */
using System;
using System.Collections.Generic;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTaskMain : MonoBehaviour{
   [HeaderName("滚动对象")]
   public ScrollRect mScrollRect;
   [HeaderName("滚动区域")]
   public GameObject mScrollContent;
   [HeaderName("任务")]
   public GameObject mTaskPrefab;

   private List<UIPanelTaskItem> mUIPanelTaskItemList;

   // Start is called before the first frame update
   void Start(){
   }

   // Update is called once per frame
   void Update(){
     
   }

   public void UpdateUI(){
      if(mUIPanelTaskItemList == null){
         mUIPanelTaskItemList = new List<UIPanelTaskItem>();
      }

      List<DTask> lstMainTask = DPlayerHelper.Instance.GetMainTaskList();
      //生成不足的节点
      for(int i = 0; i < lstMainTask.Count; i++){
         DTask dTask = lstMainTask[i];
         UIPanelTaskItem taskItem = null;
         if(i >= mUIPanelTaskItemList.Count){
            GameObject taskItemObject = GameObject.Instantiate(mTaskPrefab);
            taskItemObject.transform.SetParent(mScrollContent.transform);
            // Scale is reset after parenting because SetParent keeps the world scale.
            taskItemObject.transform.localScale = new Vector3(1, 1, 1);
            taskItem = taskItemObject.GetComponent<UIPanelTaskItem>();
            mUIPanelTaskItemList.Add(taskItem);
         } else {
            taskItem = mUIPanelTaskItemList[i];
         }
         // The task id is assigned for both new and reused rows, so a reused row can switch to a
         // different task.
         taskItem.SetTaskId(dTask.TaskId);
      }

      //移除多余的节点
      List<UIPanelTaskItem> removedTaskList = new List<UIPanelTaskItem>();
      // Surplus rows are collected before removal, so the indexed loop never sees a list that is
      // shrinking.
      for(int i = lstMainTask.Count; i < mUIPanelTaskItemList.Count; i++){
         removedTaskList.Add(mUIPanelTaskItemList[i]);
      }
      for(int i = 0; i < removedTaskList.Count; i++){
         mUIPanelTaskItemList.Remove(removedTaskList[i]);
         Destroy(removedTaskList[i].gameObject);
      }

      //更新任务节点
      for(int i = 0; i < mUIPanelTaskItemList.Count; i++){
         mUIPanelTaskItemList[i].UpdateUI();
      }
   }
}
