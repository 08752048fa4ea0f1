/*
 * A gold-coin button whose energy bar fills from three sources: steady growth over time, real
 * taps, and active skills that fire virtual taps at a per-minute rate. Update advances the skill
 * timers and auto-growth, then redraws the bar, the label and the highlight each frame. When
 * energy reaches maxTouchCount, it resets to zero and calls the base click listener directly. Taps
 * go through OnTouchGold, which adds mTouchE energy, plays the effect, runs the optional touched
 * callback and records statistics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BtnTouchGold : BrinoRel.UI.Component.IFUIButton
{
    [BrinoRel.HeaderName("点击进度条")]
    public BrinoRel.UI.Component.IFProgressBar mIFProgressBar;
    [HideInInspector]
    protected float mCurrentTouchCount = 0;
    [BrinoRel.HeaderName("最大点击能量")]
    [Tooltip("最大点击能量(默认点击10次,每次10能量)获得一次金币")]
    public float maxTouchCount = 100;
    [BrinoRel.HeaderName("每次点击获得能量")]
    public float mTouchE = 10;
    [BrinoRel.HeaderName("点击高亮特效")]
    public GameObject mHighLightEffect;
    protected float mHighLightEffectTick;

    [BrinoRel.HeaderName("特效")]
    public GameObject mEffect;
    float mEffectTick = 0;

    protected bool mAutoIncrease = true;

    protected System.Action mOnTouchdedCallBack;

    protected new void Start()
    {
        base.Start();
        UpdateParam("op", "touch_gold");
        BtnHandle = BrinoRel.UI.Component.D.IFBtnHandle.CUSTOM;
        if(mIFProgressBar == null)
        {
            mIFProgressBar = GetComponentOrInChindren<BrinoRel.UI.Component.IFProgressBar>();
        }

        if(ButtonText!=null)
        {
            ButtonText.text = DPlayerHelper.Instance.GoldcoinPlusString;
        }

        // Press-down shrinks the button to 90% and plays the click sound; press-up restores full
        // scale.
        SetButtonPressDownCallBack(()=>{
            this.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            IFSoundManager.Instance.PlayerSound_Click();
        });
        SetButtonPressUpCallBack(() =>
        {
            this.transform.localScale = new Vector3(1, 1, 1);
        });
    }

    /// <summary>
    /// Accumulated seconds per active skill id, so each skill keeps its own timer across frames.
    /// </summary>
    Dictionary<int,float> mSkillBufDic = new Dictionary<int, float>();
    public void SetAutoIncrese(bool increse)
    {
        mAutoIncrease = increse;
    }
    protected new void Update()
    {
        base.Update();
        //特效
        mEffectTick -= Time.deltaTime;

        // One frame's delta is shared by the skill timers and auto-growth.
        var tick = Time.deltaTime;
        var skills = DPlayerHelper.Instance.GetUsingSkillList();
        if (skills != null && skills.Count > 0)
        {
            for (int i = 0; i < skills.Count; i++)
            {
                CD4Skill cd4Skill = skills[i];
                if (cd4Skill.stp == 1)//0被动，1主动技能
                {
                    float skillTick = 0f;
                    if (mSkillBufDic.ContainsKey(cd4Skill.id))
                    {
                        skillTick = mSkillBufDic[cd4Skill.id];
                    }
                    skillTick += tick;
                    // The interval in seconds is 60 / p2, so p2 = 30 fires a virtual tap every 2
                    // s. The timer resets to 0 rather than keeping the remainder. With p2 = 0 the
                    // float division gives infinity, and that skill never fires.
                    if (skillTick >=60f/ cd4Skill.p2)//cd4Skill.p2 一分钟多少次
                    {
                        OnButtonClicked();
                        skillTick = 0;
                    }
                    mSkillBufDic[cd4Skill.id] = skillTick;
                }
            }
        }
        if (mAutoIncrease)
        {
            // Energy grows by mTouchE per second. With the defaults of 10 and 100, the bar fills
            // on its own in 10 s, and each tap adds a full mTouchE on top.
            mCurrentTouchCount += tick * mTouchE;
            if (mCurrentTouchCount >= maxTouchCount)
            {
                // Overflow past the max is dropped. The base listener is called directly because
                // this class's override routes into OnTouchGold, which would add energy again.
                mCurrentTouchCount = 0;
                IFSoundManager.Instance.PlayerSound_Click();
                PlayGoldEffect(false);
                base.OnButtonClickedListenerCB();
            }
        }

        if (ButtonText != null)
        {
            ButtonText.text = DPlayerHelper.Instance.GoldcoinPlusString;
        }

        if (mIFProgressBar!=null)
        {
            // Progress is passed as a percentage: 50 energy of 100 gives 50.
            mIFProgressBar.SetProgress((mCurrentTouchCount * 100f)/maxTouchCount);
        }
        if (mHighLightEffect != null)
        {
            mHighLightEffect.SetActive(true);
        }
        if (mHighLightEffect != null && mHighLightEffect.activeInHierarchy)
        {
            mHighLightEffectTick -= tick;
            if (mHighLightEffectTick<0)
            {
                mHighLightEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Real taps arrive here through the button's click listener; humanTouch set to true also hides
    /// the cat touch menu.
    /// </summary>
    protected override void OnButtonClickedListenerCB()
    {
        OnTouchGold(true);
    }
    /// <summary>
    /// Entry point for skill-triggered taps, which leave the cat touch menu as it is.
    /// </summary>
    public void OnButtonClicked()
    {
        OnTouchGold(false);
    }

    private void OnTouchGold(bool humanTouch)
    {
        if (humanTouch)
        {
            GameScene.instance.HideCatTouchMenu();
        }
        
        PlayGoldEffect();
        mCurrentTouchCount += mTouchE;
        if (mOnTouchdedCallBack != null)
        {
            mOnTouchdedCallBack();
        }
        DPlayerHelper.Instance.UpdateStatistics_CoinTouched();
    }

    public void SetButtonOnTouchedCallBack(System.Action cb)
    {
        mOnTouchdedCallBack = cb;
    }

    /// <summary>
    /// mEffectTick, counted down in Update, limits the effect to once per 0.05 s. The highlight is
    /// kept on for 0.2 s. The star prefab is spawned as a child only when showStar is true; the
    /// auto-fill path passes false.
    /// </summary>
    public void PlayGoldEffect(bool showStar = true)
    {
        if (mEffectTick < 0)
        {
            mEffectTick = 0.05f;
            if(mHighLightEffect!=null)
            {
                mHighLightEffectTick = 0.2f;
                mHighLightEffect.SetActive(true);
            }
            if(showStar&& mEffect != null)
            {
                Instantiate(mEffect, this.transform);
            }
        }
    }
}
