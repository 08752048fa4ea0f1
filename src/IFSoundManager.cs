/*
 * Keeps one sound manager alive across scenes, with one AudioSource for effects and another for
 * music. Start loads the on/off switches and the volume from PlayerPrefs, and the property setters
 * save them back. Volume changes only raise mUpdateAudioSource, and the next Update writes the new
 * level to both sources. Effects are looked up by clip name, and every play method does nothing
 * while sound is off.
 */
using BrinoRel.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*  IFSoundManager.cs  
 *  声音管理
 * 
 * 1.播放背景
 * 2.播放音效
 */
[RequireComponent(typeof(AudioSource))]
public class IFSoundManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake wins, and later copies destroy themselves in Awake.
    /// </summary>
    private static IFSoundManager _instance = null;
    public static IFSoundManager Instance
    {
        get
        {
            return _instance;
        }
    }

    [HeaderName("音乐")]
    public AudioSource mAudioSourceMusic;
    [HeaderName("按钮点击声音")]
    public AudioClip mClickedSound;
    [HeaderName("其它音效")]
    public List<AudioClip> mSoundsList;
    protected AudioSource mAudioSource;
    
    /// <summary>
    /// Real-time moment before which the upgrade sound is skipped.
    /// </summary>
    private float mSoundTick = 0; //声音播放间隔
    [HeaderName("猫叫")]
    public List<AudioClip> mSoundsMeowList;

    //有些方法只能在主线程调用，所以扔线程内用标识。 回到主线程再用
    protected bool mUpdateAudioSource = true;
    protected bool _EnableSound = true;
    protected bool _EnableMusic = true;
    public int _SoundVolume = 100;

    void Awake()
    {
        // A duplicate returns here before touching any settings, so only the first instance
        // survives scene loads.
        if (_instance != null)
        {
            GameObject.Destroy(gameObject);
            return;
        }

        _instance = this;

        DontDestroyOnLoad(gameObject);

        mAudioSource = mAudioSource == null ? GetComponent<AudioSource>() : mAudioSource;
        if (mClickedSound == null)
        {
            // Falls back to GameScene.instance's default button clip, so that object must already
            // exist when this wakes.
            mClickedSound = GameScene.instance.mDefaultBtnSound;
        }

        if (mAudioSource != null && mClickedSound != null)
        {
            mAudioSource.playOnAwake = false;
            mAudioSource.clip = mClickedSound;
        }
    }

    void Start()
    {
        //默认不启用声音
        _EnableSound = PlayerPrefs.GetInt("sound_enable", 0) == 1;
        _EnableMusic = PlayerPrefs.GetInt("music_enable", 0) == 1;
        // Volume defaults to full, and music is switched on or off by activating its GameObject.
        _SoundVolume = PlayerPrefs.GetInt("sound_value", 100);
        mAudioSourceMusic.gameObject.SetActive(_EnableMusic);
    }

    void Update()
    {
        // The flag starts true, so the first frame applies the loaded volume; a stored 75 becomes
        // 0.75 on both sources.
        if (mUpdateAudioSource && mAudioSource != null)
        {
            mUpdateAudioSource = false;
            mAudioSourceMusic.volume = (mAudioSource.volume = _SoundVolume / 100.0f);
        }

    }

    public bool EnableSound
    {
        get
        {
            return _EnableSound;
        }
        set
        {
            // No refresh is needed here, because the switch is checked each time an effect plays.
            _EnableSound = value;
            PlayerPrefs.SetInt("sound_enable", (value) ? 1 : 0);
        }
    }

    public bool EnableMusic
    {
        get
        {
            return _EnableMusic;
        }
        set
        {
            _EnableMusic = value;
            PlayerPrefs.SetInt("music_enable", (value) ? 1 : 0);
            mAudioSourceMusic.gameObject.SetActive(value);
            mUpdateAudioSource = true;
        }
    }

    public int SoundVolume
    {
        get
        {
            return _SoundVolume;
        }
        set
        {
            // The value is clamped to 0..100 before saving, so 150 is stored as 100 and -5 as 0.
            if (value < 0) { value = 0; }
            if (value > 100) { value = 100; }
            _SoundVolume = value;
            PlayerPrefs.SetInt("sound_value", value);
            mUpdateAudioSource = true;
        }
    }

    /// <summary>
    ///   播放按钮声音
    /// </summary>
    public void PlayButtonSound()
    {
        if (_EnableSound && mAudioSource != null && mClickedSound != null)
        {
            mAudioSource.PlayOneShot(mClickedSound);
        }
    }

    public void PlayerSound(string name)
    {
        if (_EnableSound && mAudioSource != null)
        {
            // Matches the clip asset name exactly, and an unknown name plays nothing.
            AudioClip tmpClip = mSoundsList.FirstOrDefault(d => d.name == name);
            if (tmpClip != null)
            {
                mAudioSource.PlayOneShot(tmpClip);
            }
        }

    }
    /**
     *  打开界面
     */
    public void PlayerSound_Bt_Pop()
    {
        PlayerSound("bt_pop");
    }
    /**
     *  关闭
     */
    public void PlayerSound_Bt_Close()
    {
        PlayerSound("bt_close");
    }
    /**  
     *  点击
     */
    public void PlayerSound_Click()
    {
        PlayerSound("click");
    }
    /**
     *  获得新家具
     */
    public void PlayerSound_New_furniture()
    {
        PlayerSound("new_furniture");
    }
    /**
     *  获得新猫咪
     */
    public void PlayerSound_New_cat()
    {
        PlayerSound("new_cat");
    }
    /**
     *  升级家具
     */
    public void PlayerSound_Upgrade()
    {
        // Limits rapid upgrades to one sound per 0.1 s of real time: calls at 5.00 and 5.05 play
        // once, and a call at 5.11 plays again.
        if(Time.realtimeSinceStartup > mSoundTick)
        {
            mSoundTick = Time.realtimeSinceStartup + 0.1f;
            PlayerSound("upgrade");
        }
    }
    /**
     *  领取知识习题钥匙
     */
    public void PlayerSound_Get_reward()
    {
        PlayerSound("get_reward");
    }
    /**
     *  打开宝箱
     */
    public void PlayerSound_Open_box()
    {
        PlayerSound("open_box");
    }
    /**
     *  完成集币任务
     */
    public void PlayerSound_Done()
    {
        PlayerSound("done");
    }

    /**
     *  购买
     */
    public void PlayerSound_Bt_shop_buy()
    {
        PlayerSound("bt_shop_buy");
    }
    /**
     *  猫咪叫
     */
    public void PlayerSound_Meow()
    {
        if (_EnableSound && mAudioSource != null )
        {
            // The integer Range excludes its upper bound, so an empty list gives 0, which fails
            // the check below and plays nothing.
            int index = UnityEngine.Random.Range(0, mSoundsMeowList.Count);
            if(index >= 0&&index < mSoundsMeowList.Count)
            {
                AudioClip tmpClip = mSoundsMeowList[index];
                if (tmpClip != null)
                {
                    mAudioSource.PlayOneShot(tmpClip);
                }
            }
            
        }
    }
}
