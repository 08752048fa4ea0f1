/*
 * Loading screen that shows one random tip, scrolls a background strip to the left, and then moves
 * on to the next scene. The guide scene is chosen at most once per day. It is shown only when
 * skipping is off and the stored start timestamp is older than today's. Otherwise the main UI
 * scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.UI;

public class MainLoad : MonoBehaviour{
   [HeaderName("跳过新手引导")]
   public bool mSkipGuide = false;

   [HeaderName("Canvas对象")]
   public GameObject mCanvasObject;

   [HeaderName("滚动背景")]
   public GameObject mImageBg;
   [HeaderName("滚动背景移动速度")]
   public float mImageBgMoveSpeed = 1;

   [HeaderName("提示文字")]
   public Text mTipsText;
   private List<string> mTipsList = new List<string>{
      "Tips1：升级猫咪可以增加每次获得的金币哦",
      "Tips2：家具升级到一定等级家具可以改变形态哦",
      "Tips3：离线也可以获得收益哦",
      "Tips4：钻石不足的时候，可以观看视频获得免费钻石哟！",
      "Tips5：视频观看有一定的时间间隔哟！",
      "Tips6：跟猫咪互动有可能获得奖励呢！",
   };
   // Start is called before the first frame update
   void Start(){
      // Random.Range with integer bounds excludes the upper bound, so any of the six tips can be
      // picked.
      string tips = mTipsList[UnityEngine.Random.Range(0, mTipsList.Count)];
      mTipsText.text = tips;
      StartCoroutine(LoadScene());
   }

   private IEnumerator LoadScene(){
      // If nothing is stored or the value does not parse, the timestamp stays 0 and counts as not
      // today.
      long.TryParse(PlayerPrefs.GetString("GuideStartingTimestamp", "0"), out var lastStartTimestamp);
      var todayTimestamp = GameUtil.Instance.CurrentDayTimeStamp;
      var isToday = lastStartTimestamp >= todayTimestamp;
      // 等待渲染第一帧
      yield return new WaitForSeconds(0.1f);
      if(!mSkipGuide && !isToday){
         // Today's timestamp is saved before loading, so a later launch on the same day goes to
         // main_ui instead.
         PlayerPrefs.SetString("GuideStartingTimestamp", $"{todayTimestamp}");
         ScreenUtil.LoadScene("GuideStarting", () => {
         });
      } else {
         ScreenUtil.LoadScene("main_ui", () => {
         });
      }
   }

   // Update is called once per frame
   void Update(){
      Vector3 pos = mImageBg.transform.position;
      pos.x -= Time.deltaTime * mImageBgMoveSpeed;
      // Example: at canvas scale 1, an x of -320 wraps to -1, so the strip loops instead of
      // scrolling away.
      if(pos.x < -319){
         pos.x = pos.x + 319 * mCanvasObject.transform.localScale.x;
      }
      mImageBg.transform.position = pos;
   }
}
