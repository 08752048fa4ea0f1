/*
 * Keeps one persistent ad-and-analytics controller alive across scenes and, outside the Unity
 * editor, bridges it to a native Android layer through AndroidSDK and BDAdSDK. Update counts down
 * three timers: one re-fetches remote JSON config, one retries ad loading, and one tracks the
 * free-diamond video wait. The parsed AppCfg drives CanShowAD_Toutiao and CanShowAD_Vivo, which
 * gate every load and show call, so nothing loads until a config has been parsed. Interstitial and
 * reward shows share one cooldown timestamp. The native layer reports back through the public
 * callback methods near the end, which update load flags and fire stored callbacks and listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BDAdSDK;
using UnityEngine.Networking;

public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so Instance always points at the
    /// surviving object or is null before any Awake has run.
    /// </summary>
    private static SDKManager _instance;
    /// <summary>
    /// Stays null in the editor, which is why every native call below either checks it or returns
    /// early on Application.isEditor.
    /// </summary>
    private AndroidSDK mSDK;
    private BDAdSDK.DBParam mDBParam;

    /// <summary>
    /// Null until LoadConfig parses a config, and while null both ad switches report false.
    /// </summary>
    private AppCfg mAppCfg;
    
    public static SDKManager Instance => _instance;
    
    /// <summary>
    /// Seconds until the next config fetch; the first refetch comes 150 seconds after start, later
    /// ones use update_seconds or 60.
    /// </summary>
    private float mConfigUpdateTick = 150;
    
    /// <summary>
    /// Countdown for the periodic LoadAd retry; Update reloads when it drops below zero.
    /// </summary>
    public float mAdLoadTime = 0;
    
    /// <summary>
    /// Public countdown for the free-diamond video; it keeps falling below zero and is only reset
    /// by Start or UpdateFreeDiamondVideoTime.
    /// </summary>
    public float mFreeDiamondVideoTime = 0;
    
    /// <summary>
    /// Base cooldown in seconds between interstitial shows; reward shows add 35 more, for 95
    /// seconds in all.
    /// </summary>
    private float mShowInterstitialTickAdd = 60;
    /// <summary>
    /// Realtime timestamp before which ShowInterstitial, ShowRewardVideo and
    /// CanPlayRewardVideoLoaded refuse, shared by both ad kinds.
    /// </summary>
    private float mShowInterstitialTick = 0;
    
    void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            // The object survives scene loads, so the singleton and its timers persist for the
            // whole session.
            DontDestroyOnLoad(gameObject);
            _instance = this;
            if(!UnityEngine.Application.isEditor)
            {
                mSDK = new AndroidSDK();
                // The object's name is handed to the native layer, which sends its callbacks to
                // the public methods of this component.
                mSDK.SetU3DGameObjectName(gameObject.name);

                mDBParam = new DBParam();
                mDBParam.SetNativeIntersititialAdSlotId("YOUR_NATIVE_INTERSTITIAL_SLOT_ID", "");
                mDBParam.SetFullScreenVideoAdSlotId("YOUR_FULLSCREEN_VIDEO_SLOT_ID", "");
                mDBParam.SetRewardVideoSlotId("YOUR_REWARD_VIDEO_SLOT_ID", "");
                // Init runs once here, before Start triggers any ad loading.
                BDAdSDK.BDAdSDK.Instance.Init(mDBParam);
            }
        }
    }
    
    void Start()
    {
        // The fetch is asynchronous, so the LoadAd call below still sees mAppCfg as null and loads
        // nothing; real loading starts from the config callback or the 10-second retry.
        LoadConfig();
        
        SetDebug( false ) ;
        
        LoadAd();
        
        mFreeDiamondVideoTime = 5;
    }

    void LoadAd()
    {
        if(Application.isEditor)
        {
            return;
        }
        
        // Resetting here also delays the Update retry whenever the config callback triggers a
        // load.
        mAdLoadTime = 10;
        
        if (CanShowAD_Toutiao())
        {
            BDAdSDK.BDAdSDK.Instance.LoadAllAd();
        }
        // Runs regardless of the first switch; LoadRewardVideo checks both networks itself.
        LoadRewardVideo();
    }
    
    public void UpdateFreeDiamondVideoTime()
    {
        // Values under 60 are ignored: fdiamond_seconds 45 gives 300, 120 gives 120.
        mFreeDiamondVideoTime = 300;
        if (mAppCfg!=null && mAppCfg.fdiamond_seconds >= 60)
        {
            mFreeDiamondVideoTime = mAppCfg.fdiamond_seconds;
        }
    }
    
    void Update()
    {
        mFreeDiamondVideoTime -= Time.deltaTime;
        
        mConfigUpdateTick -= Time.deltaTime;
        if (mConfigUpdateTick < 0)
        {
            // Only values above 30 are accepted: update_seconds 20 falls back to 60, 90 gives 90.
            if (mAppCfg != null && mAppCfg.update_seconds > 30)
            {
                mConfigUpdateTick = mAppCfg.update_seconds;
            }
            else
            {
                mConfigUpdateTick = 60;
            }
            LoadConfig();
        }

        mAdLoadTime -= Time.deltaTime;
        if (mAdLoadTime <0)
        {
            mAdLoadTime = 10;
            LoadAd();
        }
    }
    
    void LoadConfig()
    {
        string url = "https://config.example/app/appid/com.example.dreamkittyhome.vivo.json";
        HttpHelper.HttpGet(this, url,
        request =>
        {
            try
            {
                // The outer JSON carries app_config as a string holding a second JSON document,
                // hence two parses.
                var configData = JsonUtility.FromJson<DConfig>(request.downloadHandler.text);
                if (configData != null)
                {
                    mAppCfg = JsonUtility.FromJson<AppCfg>(configData.app_config);
                }   
                // Pushes the new ad IDs and switch to the native layer before loading ads with
                // them.
                SetAdSDKParam();
                LoadAd();
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
                
                try
                {
                    // Any exception in the online path, including a parse failure, falls back to
                    // the bundled Resources config; this path refreshes mAppCfg and loads ads but
                    // does not call SetAdSDKParam.
                    TextAsset configAsset = Resources.Load<TextAsset>("data/Cfg");
                    var configData = JsonUtility.FromJson<DConfig>(configAsset.text);
                    if (configData != null)
                    {
                        mAppCfg = JsonUtility.FromJson<AppCfg>(configData.app_config);
                    }   
                    LoadAd();
                }
                catch (Exception e2)
                {
                    Debug.LogError(e2.Message);
                }
            }
        },
        request =>
        {
            // A failed download falls back to the bundled Resources config too, as the parse
            // failure above does.
            TextAsset configAsset = Resources.Load<TextAsset>("data/Cfg");
            var configData = JsonUtility.FromJson<DConfig>(configAsset.text);
            if (configData != null)
            {
                mAppCfg = JsonUtility.FromJson<AppCfg>(configData.app_config);
            }
            LoadAd();
        });
    }
    
    void SetDebug( bool show)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("SetDebugShowToast", show);
        }
    }

    public void ShowInterstitial()
    {
        if(Application.isEditor)
        {
            return;
        }
        
        // Respects the shared cooldown, so an interstitial cannot follow a reward show within 95
        // seconds.
        if (Time.realtimeSinceStartup<mShowInterstitialTick)
        {
            return;
        }

        if (CanShowAD_Toutiao() && BDAdSDK.BDAdSDK.Instance != null)
        {
            // Preference order is full-screen video, then native interstitial; each miss starts a
            // load so a later call can succeed.
            if (BDAdSDK.BDAdSDK.Instance.IsFullScreenVideoAdLoaded())
            {
                mShowInterstitialTick = Time.realtimeSinceStartup + mShowInterstitialTickAdd;
                SendEventS("ShowFullScreenVideoAd");
                BDAdSDK.BDAdSDK.Instance.ShowFullScreenVideoAd();
                return;
            }
            else
            {
                BDAdSDK.BDAdSDK.Instance.LoadFullScreenVideoAd();
                if (BDAdSDK.BDAdSDK.Instance.IsNativeIntersititialAdLoaded())
                {
                    mShowInterstitialTick = Time.realtimeSinceStartup + mShowInterstitialTickAdd;
                    SendEventS("ShowNativeIntersititialAd");
                    BDAdSDK.BDAdSDK.Instance.ShowNativeIntersititialAd();
                    return;
                }
                else
                {
                    BDAdSDK.BDAdSDK.Instance.LoadNativeIntersititialAd();
                }
            }
        }
        
        // Reached when the first network is off or had neither ad ready; with both switches on, a
        // miss on the first network falls through to this one.
        if (CanShowAD_Vivo() && mSDK!=null)
        {
            mShowInterstitialTick = Time.realtimeSinceStartup + mShowInterstitialTickAdd;
            mSDK.Cs2Java("StartInterstitialActivity");
        }
    }

    /// <summary>
    /// With both networks enabled, cb can fire twice, once per network; for the second network only
    /// the latest cb is kept, replacing any pending one.
    /// </summary>
    public void LoadRewardVideo(Action<bool> cb = null)
    {
        if(Application.isEditor)
        {
            return;
        }
        
        if (CanShowAD_Toutiao() && BDAdSDK.BDAdSDK.Instance != null)
        {
            if (!BDAdSDK.BDAdSDK.Instance.IsRewardAdLoaded())
            {
                SendEventS("BDRewardAd_Load");
                BDAdSDK.BDAdSDK.Instance.LoadRewardAd(loaded =>
                {
                    if (cb != null)
                    {
                        cb(loaded);
                    }
                });
            }
        }
        
        if (CanShowAD_Vivo() && mSDK != null)
        {
            // IsRewardVideoLoaded counts either network, so a ready ad on the first network skips
            // this load.
            if (!IsRewardVideoLoaded)
            {
                mRewardVideoLoadedCallback = cb;
                
                mSDK.Cs2Java("LoadRewardVideo");
            }
        }
    }

    /// <summary>
    /// Set by RewardVideoLoadedCallback, cleared by the load-failed callback and when a show
    /// starts.
    /// </summary>
    private bool mIsRewardVideoLoaded_Vivo = false;
    private Action<bool> mRewardVideoLoadedCallback;
    /// <summary>
    /// True if either network has a reward ad ready.
    /// </summary>
    public bool IsRewardVideoLoaded
    {
        get
        {
            return mIsRewardVideoLoaded_Vivo || BDAdSDK.BDAdSDK.Instance.IsRewardAdLoaded();
        }
    }

    public bool CanPlayRewardVideoLoaded
    {
        get
        {
            // Combines readiness with the shared cooldown, matching the checks ShowRewardVideo
            // makes before showing.
            return IsRewardVideoLoaded && Time.realtimeSinceStartup >= mShowInterstitialTick;
        }
    }

    /// <summary>
    /// Held until the native layer reports completion; a skipped video leaves it stored until the
    /// next show overwrites it.
    /// </summary>
    private Action mRewardVideoActivityCallback;
    public void ShowRewardVideo(Action cb)
    {
        if(Application.isEditor)
        {
            return;
        }
        
        if (Time.realtimeSinceStartup < mShowInterstitialTick)
        {
            return;
        }
        
        if (CanShowAD_Toutiao() && BDAdSDK.BDAdSDK.Instance != null)
        {
            if (BDAdSDK.BDAdSDK.Instance.IsRewardAdLoaded())
            {
                SendEventS("BDRewardAd_Show");
                // The first network gets cb directly; the second network's path stores it instead
                // and invokes it from RewardVideoActivityCompleteCallback.
                BDAdSDK.BDAdSDK.Instance.ShowRewardAd(cb);
                mShowInterstitialTick = Time.realtimeSinceStartup + mShowInterstitialTickAdd + 35;
                return;
            }
        }
        
        if (CanShowAD_Vivo() && mSDK != null)
        {
            // This path runs whenever the second switch is on, whether or not its load flag is
            // set; listeners are told the ad is no longer loaded before the activity starts.
            mIsRewardVideoLoaded_Vivo = false;
            foreach (var i in mVideoLoadedActionList_Vivo)
            {
                i(false);
            }
            
            mRewardVideoActivityCallback = cb;
            
            mSDK.Cs2Java("StartRewardVideoActivity");
            mShowInterstitialTick = Time.realtimeSinceStartup + mShowInterstitialTickAdd + 35;
        }
    }
    
    /// <summary>
    /// These BD methods call straight through without the editor, switch or cooldown checks, so
    /// mSDK and BDAdSDK.Instance must be ready when they are used.
    /// </summary>
    public void BDLoadNativeIntersititialAd()
    {
        mSDK.Cs2Java("StartInterstitialActivity");
    }

    public void BDLoadFullScreenVideoAd()
    {
        BDAdSDK.BDAdSDK.Instance.LoadFullScreenVideoAd();
    }

    public void BDLoadRewardAd()
    {
        mSDK.Cs2Java("LoadRewardVideo");
    }

    public void BDShowNativeIntersititialAd()
    {
        BDAdSDK.BDAdSDK.Instance.ShowNativeIntersititialAd();
    } 

    public void BDShowFullScreenVideoAd()
    {
        BDAdSDK.BDAdSDK.Instance.ShowFullScreenVideoAd();
    } 

    public void BDShowRewardAd()
    {
        mSDK.Cs2Java("StartRewardVideoActivity");
    } 
    
    /// <summary>
    /// Listeners for load state of the second network, told true on load, false on load failure and
    /// when a show consumes the ad.
    /// </summary>
    private List<Action<bool>> mVideoLoadedActionList_Vivo = new List<Action<bool>>();
    /// <summary>
    /// Listeners must not add or remove themselves from inside their callback, because changing a
    /// List during foreach throws InvalidOperationException.
    /// </summary>
    public void AddVideoLoadedActionCB_Vivo(Action<bool> cb)
    {
        mVideoLoadedActionList_Vivo.Add(cb);
    }
    
    public void RemoveVideoLoadedActionCB_Vivo(Action<bool> cb)
    {
        mVideoLoadedActionList_Vivo.Remove(cb);
    }
    
    private List<Action> mVideoPlayActionList_Vivo = new List<Action>();
    public void AddVideoPlayActionCB_Vivo(Action cb)
    {
        mVideoPlayActionList_Vivo.Add(cb);
    }
    
    public void RemoveVideoPlayActionCB_Vivo(Action cb)
    {
        mVideoPlayActionList_Vivo.Remove(cb);
    }
    
    
    public void SetAdSDKParam()
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }

        var cfg = mAppCfg;
        if (cfg != null && cfg.ads_config!=null)
        {
            var ads_cfg = cfg.ads_config;
            // Nothing is sent unless both ads_config and its ads_switch object exist; missing ID
            // entries are sent as empty strings.
            if (ads_cfg.ads_switch != null)
            {
                string splash_id = "";
                string interstitial_id = "";
                string reward_id = "";
                if (ads_cfg.splash_id != null)
                {
                    splash_id = ads_cfg.splash_id.vivo;   
                }
                if (ads_cfg.interstitial_id != null)
                {
                    interstitial_id = ads_cfg.interstitial_id.vivo;
                }
                if (ads_cfg.reward_id != null)
                {
                    reward_id = ads_cfg.reward_id.vivo;
                }

                // The master switch overrides the per-network flag: with cfg.ads_switch false the
                // native side gets "false", otherwise the bool's ToString, "True" or "False".
                var ads_switch = "false";
                if (cfg.ads_switch)
                {
                    ads_switch = ads_cfg.ads_switch.vivo.ToString() ?? "";
                }
                
                mSDK.Cs2Java("SetAdSDKParam", 
                    ads_switch, 
                    "YOUR_VIVO_APP_ID", 
                    splash_id,
                    interstitial_id,
                    reward_id);
            }
        }
    }
    
    public bool CanShowAD_Vivo()
    {
        var cfg = mAppCfg;
        // Requires the master switch, ads_config and its ads_switch object; any null or false
        // along the way returns false.
        if (cfg != null)
        {
            if (cfg.ads_switch && cfg.ads_config!=null)
            {
                var ads_cfg = cfg.ads_config;
                if (ads_cfg.ads_switch != null)
                {
                    return ads_cfg.ads_switch.vivo;
                }
            }
        }
        return false;
    }
    
    public bool CanShowAD_Toutiao()
    {
        // Same chain as CanShowAD_Vivo but reads the toutiao flag, so both networks can be on at
        // once.
        var cfg = mAppCfg;
        if (cfg != null)
        {
            if (cfg.ads_switch && cfg.ads_config!=null)
            {
                var ads_cfg = cfg.ads_config;
                if (ads_cfg.ads_switch != null)
                {
                    return ads_cfg.ads_switch.toutiao;
                }
            }
        }
        return false;
    }

    public void Exit()
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("Exit");
        }
    }
    
    /// <summary>
    /// Static entry points let callers skip the Instance null check; events sent before Awake or in
    /// the editor are dropped.
    /// </summary>
    public static void SendEventS(string evtname)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname);
    }

    public static void SendEventS(string evtname, string key, int value)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname, key, value);
    }

    public static void SendEventS(string evtname, string k1, int v1, string k2, int v2)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname, k1, v1, k2, v2);
    }

    public static void SendEventS(string evtname, string k1, int v1, string k2, int v2, string k3, int v3)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname, k1, v1, k2, v2, k3, v3);
    }

    public static void SendEventS(string evtname, string k1, string v1)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname, k1, v1);
    }

    public static void SendEventS(string evtname, string k1, string v1, string k2, string v2)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname, k1, v1, k2, v2);
    }
    
    public static void SendEventS(string evtname, string k1, string v1, string k2, int v2)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname, k1, v1, k2, v2);
    }

    public static void SendEventS(string evtname, string k1, string v1, string k2, string v2, string k3, string v3)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname, k1, v1, k2, v2, k3, v3);
    }

    public static void SendEventS(string evtname, string k1, string v1, string k2, int v2, string k3, int v3)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (Instance != null) Instance.SendEvent(evtname, k1, v1, k2, v2, k3, v3);
    }

    void SendEvent(string evtname)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            // Each overload maps its key and value shape to a matching native command name, so the
            // Java side must accept the same argument order.
            mSDK.Cs2Java("ReportTeaEvent", evtname);
        }
    }
    
    internal void SendEvent(string evtname, string key, int value)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("ReportTeaEventI1", evtname, key, value);
        }
    }

    internal void SendEvent(string evtname, string k1, int v1, string k2, int v2)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("ReportTeaEventI1I2", evtname, k1, v1, k2, v2);
        }
    }

    internal void SendEvent(string evtname, string k1, int v1, string k2, int v2, string k3, int v3)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("ReportTeaEventI1I2I3", evtname, k1, v1, k2, v2, k3, v3);
        }
    }

    internal void SendEvent(string evtname, string k1, string v1)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("ReportTeaEventS1", evtname, k1, v1);
        }
    }

    internal void SendEvent(string evtname, string k1, string v1, string k2, string v2)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("ReportTeaEventS1S2", evtname, k1, v1, k2, v2);
        }
    }
    
    internal void SendEvent(string evtname, string k1, string v1, string k2, int v2)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("ReportTeaEventS1S2", evtname, k1, v1, k2, v2);
        }
    }

    internal void SendEvent(string evtname, string k1, string v1, string k2, string v2, string k3, string v3)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("ReportTeaEventS1S2S3", evtname, k1, v1, k2, v2, k3, v3);
        }
    }
    
    internal void SendEvent(string evtname, string k1, string v1, string k2, int v2, string k3, int v3)
    {
        if (UnityEngine.Application.isEditor)
        {
            return;
        }
        
        if (mSDK != null)
        {
            mSDK.Cs2Java("ReportTeaEventS1S2S3", evtname, k1, v1, k2, v2, k3, v3);
        }
    }

    /**
     * 初始化回调
     */
    public void InitSDKCallBack(string result) {
        // Only logs the result; no ad state depends on it.
        Debug.Log(result);
    }

    /**
     * 错误回调
     */
    public void ErrorTipCallback(string json){
        Debug.Log("ErrorTipCallback:"+json);
        
        // The parsed ErrorMessage is discarded, so only the log line carries the error.
        JsonUtility.FromJson<ErrorMessage>(json);
    }

    [SerializeField]
    public class ErrorMessage{
        public bool suc;
        public string errmsg;
    }

    /**
     * 视频加载完成
     */
    public void RewardVideoLoadedCallback() {
        // The flag is set before any callback runs, so callbacks that read IsRewardVideoLoaded
        // already see true.
        mIsRewardVideoLoaded_Vivo = true;

        if (mRewardVideoLoadedCallback != null)
        {
            mRewardVideoLoadedCallback(true);
            // The one-shot callback is cleared after it runs, while the listener list below
            // persists across loads.
            mRewardVideoLoadedCallback = null;
        }

        foreach (var i in mVideoLoadedActionList_Vivo)
        {
            i(true);
        }
    }

    /**
     * 视频加载失败
     */
    public void RewardVideoLoadFaildCallback() {
        // Failure reaches both the pending one-shot callback and every registered listener,
        // mirroring the success path.
        mIsRewardVideoLoaded_Vivo = false;
        
        if (mRewardVideoLoadedCallback != null)
        {
            mRewardVideoLoadedCallback(false);
            mRewardVideoLoadedCallback = null;
        }

        foreach (var i in mVideoLoadedActionList_Vivo)
        {
            i(false);
        }
    }

    /**
     * Activity 展示
     */
    public void RewardVideoActivityCallback() {
        
    }

    /**
     * Activity 播放完成
     */
    public void RewardVideoActivityCompleteCallback() {
        if (mRewardVideoActivityCallback != null)
        {
            // Cleared after invocation so a later completion report cannot grant the reward twice.
            mRewardVideoActivityCallback();
            mRewardVideoActivityCallback = null;
        }
    }

    /**
     * Activity 跳过播放
     */
    public void RewardVideoActivitySkipedCallback() {

    }

    public void OnExitFromJava()
    {
        // Called by the native layer, which lets it end the app after an Exit request.
        Application.Quit();
    }
}
