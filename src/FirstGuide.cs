/*
 * Plays a two-clip Spine intro, swaps caption text at set elapsed times while it runs, and then
 * loads the "main_ui" scene. Start hides the skip button on the first launch only, fills the
 * caption list and chains the two clips through one-shot completion callbacks. Update moves the
 * captions forward by elapsed time and, every frame, pins the caption and skip button to their
 * world anchors on screen. The story can end two ways, when the second clip completes or when
 * SkipStory is called, and both lead to OnGuideStoryComplete.
 */
using System.Collections;
using System.Collections.Generic;
using BrinoRel.UI.Component;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstGuide : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;

    [SpineAnimation]
    public string AniCam_1;
    [SpineAnimation]
    public string AniCam_2;

    [HeaderName("跳过按钮")]
    public StorySkipBtn mStorySkipBtn;
    [HeaderName("跳过按钮UI组件")]
    public GameObject mSkipBtnGameobject;
    [HeaderName("跳过按钮UI跟踪点")]
    public Transform mSkipBtnTargetTransform;

    [HeaderName("旋转")]
    public GameObject mLoadingRotate; 
    [HeaderName("故事文字说明")]
    public Text  mText;
    [HeaderName("UI跟踪点")]
    public Transform mTargetTransform;

    /// <summary>
    /// Elapsed seconds added up in Update. It starts from whatever value is serialized, so a
    /// nonzero value here starts the captions further along.
    /// </summary>
    public float mAnimationTime = 0;

    List<AniText> mAniTextList = new List<AniText>();
    private int mAnimationIndex = 0;
    private AniText mCurrentAniText = null;

    public class AniText
    {
        public string text;
        /// <summary>
        /// The elapsed time at which this caption gives way to the next one, so it marks an end,
        /// not a start. The list must be in ascending time order.
        /// </summary>
        public float time;
    }

    void Start ()
    {
        skeletonAnimation = skeletonAnimation ?? GetComponent<SkeletonAnimation>();
        //如果是第一次启动，那么跳过按钮隐藏
        if (PlayerPrefs.GetInt("FirstGame", 0) == 0)
        {
            mSkipBtnGameobject.SetActive(false);
            PlayerPrefs.SetInt("FirstGame", 1);
            
        }
     
        mAniTextList.Add(new AniText{time = 3f, text = "收到一封信"});
        mAniTextList.Add(new AniText{time = 7.5f, text = "是奶奶的信。。。"});
        mAniTextList.Add(new AniText{time = 11f, text = "奶奶留了一栋宅子给我，希望我能够完成她的愿望。"});
        mAniTextList.Add(new AniText{time = 15f, text = "咦？是什么愿望呢？先去这个房子看看吧~"});
        mAniTextList.Add(new AniText{time = 18f, text = "额。。。天呐，太久没有人住，整个房子又破又脏。"});
        mAniTextList.Add(new AniText{time = 25f, text = "奶奶以前就很喜欢猫，让我打扫一下这里，给猫咪一个舒服的住所吧！"});

        // Caption 0 is shown straight away, because Update only handles moving from one caption to
        // the next.
        mCurrentAniText = mAniTextList[0];
        UpdateText(mCurrentAniText);
        // AniCam_2 is only started from AniCam_1's completion callback, and the scene load only
        // from AniCam_2's.
        PlayAnimation(AniCam_1, ()=>
        {
            PlayAnimation(AniCam_2, ()=>
            {
                 OnGuideStoryComplete();
            });   
        });
    }
	
	void Update ()
    {
        if (mCurrentAniText != null)
        {
            mAnimationTime += Time.deltaTime;

            // At most one caption moves forward per frame. For example, at 7.6 s the index has
            // reached 2, because caption 0 gave way after 3 s and caption 1 after 7.5 s.
            if (mAnimationTime > mCurrentAniText.time)
            {
                mAnimationIndex++;
                if (mAnimationIndex >= mAniTextList.Count)
                {
                    // Null stops the timer, and the last caption stays on screen.
                    mCurrentAniText = null;
                }
                else
                {
                    mCurrentAniText = mAniTextList[mAnimationIndex];
                    UpdateText(mCurrentAniText);
                }
            }
        }

        // This keeps running after the captions end. It turns world anchors into screen pixels, so
        // Camera.main must exist.
        mText.transform.position = Camera.main.WorldToScreenPoint(mTargetTransform.position);
        mSkipBtnGameobject.transform.position = Camera.main.WorldToScreenPoint(mSkipBtnTargetTransform.position);
    }

    void UpdateText(AniText aniText)
    {
        mText.text = aniText.text;

    }

    public void PlayAnimation(string ani, System.Action cb)
    {
        // With loop off, Complete fires when the clip reaches its end. The handler is declared
        // null first so that the lambda can refer to itself and unsubscribe before it calls cb, so
        // each callback runs only once.
        skeletonAnimation.loop = false;
        skeletonAnimation.AnimationName = ani;
        Spine.AnimationState.TrackEntryDelegate spinedel = null;
        spinedel = (a) =>
        {
            skeletonAnimation.AnimationState.Complete -= spinedel;
            if (cb != null)
            {
                cb();
            }
        };
        skeletonAnimation.AnimationState.Complete += spinedel;
    }

    /// <summary>
    /// Hides the skip button, shows the loading spinner and starts loading the next scene, once:
    /// the clip's end after a skip finds the spinner on and does nothing.
    /// </summary>
    void OnGuideStoryComplete()
    {
        if (mLoadingRotate.activeSelf) return;
        mStorySkipBtn.gameObject.SetActive(false);
        mLoadingRotate.SetActive(true);
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // Waits 0.2 s after the spinner is turned on, then polls the async load once per frame
        // until it is done.
        yield return new WaitForSeconds(0.2f);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("main_ui");
        while(!asyncLoad.isDone)
       {
            yield return new WaitForEndOfFrame();
       }
    }

    /// <summary>
    /// Called by StorySkipBtn. It takes the same exit as the natural end, and the Spine animation
    /// is not stopped.
    /// </summary>
    internal void SkipStory()
    {
        OnGuideStoryComplete();
    }
}
