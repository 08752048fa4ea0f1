/*
 * Persistent scene loader: one instance survives scene changes and runs a loading sequence. That
 * sequence toggles an Animator bool, shows a loading object, loads the scene asynchronously and
 * invokes a callback. The static LoadScene routes every request to that one instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace BrinoRel.Util
{
    public class ScreenUtil : MonoBehaviour
    {
        [Tooltip("动画控制器加载完成标记")]
        public string mAnimatorLoadedBoolKey = "Loaded";

        [Tooltip("动画控制器，过渡动画间延迟(秒)")]
        public float mAnimatorLoadedDelaySeconds = 0.5f;

        [Tooltip("动画控制器")]
        public Animator mAnimator;

        [Tooltip("加载过程中额外显示的对象")]
        public GameObject mLoadingGameObject;

        //Don't Destroy Instance
        static ScreenUtil mScreenUtil;



        /// <summary>
        /// The first instance becomes the shared one and is kept across loads. Any later instance
        /// destroys its whole GameObject, so other components on it are destroyed too.
        /// </summary>
        void Awake()
        {
            if (mScreenUtil != null)
            {
                Destroy(gameObject);
            }
            else
            {
                mScreenUtil = this;
                GameObject.DontDestroyOnLoad(gameObject);
            }
        }

        void Start()
        {

        }

        void Update()
        {

        }


        //STATIC_INSTANCE
        public static void LoadScene(string sceneName, System.Action loaded = null)
        {
            // Unity's null check also catches an instance that has been destroyed.
            if (!mScreenUtil)
            {
                Debug.LogError("mScreenUtil is null!");
                return;
            }
            mScreenUtil.StartLoadScene(sceneName, loaded);
        }

        void StartLoadScene(string sceneName, System.Action loaded)
        {
            if (mLoadingGameObject != null)
            {
                mLoadingGameObject.SetActive(true);
            }
            // The coroutine runs on the persistent object, so it keeps going after the old scene
            // unloads.
            StartCoroutine(LoadSceneAsync(sceneName, loaded));
        }


        /// <summary>
        /// Order: bool false, a 1 s wait, the load polled at each end of frame, an optional delay,
        /// bool true, the callback, another 1 s wait, then the loading object is hidden. The
        /// animator and loading object are used only when assigned.
        /// </summary>
        IEnumerator LoadSceneAsync(string sceneName, System.Action loaded)
        {
            //关闭当前场景的UI镜头
            if (mAnimator != null && mAnimatorLoadedBoolKey != null && mAnimatorLoadedBoolKey.Length > 0)
            {
                mAnimator.SetBool(mAnimatorLoadedBoolKey, false);
            }

            yield return new WaitForSeconds(1f);

            //加载场景资源
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);
            while (!asyncLoad.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            //　显示新场景的UI镜头
            if (mAnimatorLoadedDelaySeconds > 0)
            {
                yield return new WaitForSeconds(mAnimatorLoadedDelaySeconds);
            }
            if (mAnimator != null && mAnimatorLoadedBoolKey != null && mAnimatorLoadedBoolKey.Length > 0)
            {
                mAnimator.SetBool(mAnimatorLoadedBoolKey, true);
            }


            //callback
            if (loaded != null)
            {
                loaded();
            }

            yield return new WaitForSeconds(1f);

            //隐藏加载界面
            if (mLoadingGameObject != null)
            {
                mLoadingGameObject.SetActive(false);
            }
        }
    }
}
