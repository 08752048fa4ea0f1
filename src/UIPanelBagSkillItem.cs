/*
 * Draws one skill item row and refreshes it every frame, so its remaining time ticks down on
 * screen. UpdateUI binds the UseSkill op and the id to the use button, then reads the player's
 * item and its configs. While mSkillLastSeconds is positive it hides the button and shows the time
 * left; otherwise it shows the button. When the skill is not running and no copies remain,
 * UpdateUI calls the remove callback set by the list and stops.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI; //UGUI
using DG.Tweening;
using TMPro;


using BrinoRel.UI.Component;
using System.Linq;

public class UIPanelBagSkillItem : MonoBehaviour
{
    [HeaderName("技能图标")]
    public Image mSkillIcon;

    [HeaderName("技能数量")]
    public Text mSkillCount;

    [HeaderName("技能名字")]
    public Text mSkillName;

    [HeaderName("技能描述")]
    public Text mSkillDetail;

    [HeaderName("技能持续时间")]
    public Text mSkillCTime;

    [HeaderName("技能正在使用的节点")]
    public GameObject mUsingGameobject;

    [HeaderName("技能剩余时间")]
    public Text mSkillLastTime;

    [HeaderName("使用按钮")]
    public IFUIButton mButtonUse;

    [HeaderName("技能星级")]
    public List<GameObject> mListSpriteStar;

    private bool mNeedUpdate = true;

    int _skillId = 0;

    /// <summary>
    /// Set by UIPanelBagSkillVList; while it is null, a used-up skill row stays on screen.
    /// </summary>
    private System.Action<int> mRemoveCB;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        UpdateUI();
    }

    public int SkillId
    {
        get
        {
            return _skillId;
        }
        set
        {
            _skillId = value;
            mNeedUpdate = true;
        }
    }

    public void UpdateUI()
    {
        mButtonUse.SetButtonHandleCustom();
        mButtonUse.UpdateParam("op", "UseSkill");
        mButtonUse.UpdateParam("id", _skillId);

        // Rows without a skill id stop after the button is bound.
        if (_skillId < 1)
        {
            return;
        }

        DItem item = DPlayerHelper.Instance.GetItemByID(_skillId);
        if (item != null)
        {
            // Returning right after the callback means nothing is drawn for the removed entry.
            if(item.mSkillLastSeconds <= 0 && item.count < 1)
            {
                //是技能 已经完成 数量小于1    删除
                if(mRemoveCB != null)
                {
                    mRemoveCB(item.id);
                }

                return;
            }

            CD2Item cfg2 = CfgDataHelper.Instance.GetCD2ItemByID(_skillId);
            if (cfg2 != null)
            {
                // The skill config is found through the item config's p1. Without it, the time,
                // effect and duration parts are left as they were, but the name, icon, count and
                // stars are still drawn.
                CD4Skill cfg4 = CfgDataHelper.Instance.GetCD4SkillByID(cfg2.p1);


                if (cfg4 != null)
                {
                    if (item.mSkillLastSeconds > 0)
                    {
                        mButtonUse.gameObject.SetActive(false);
                        mUsingGameobject.SetActive(true);

                        int hour = 0;
                        int minute = 0;
                        int second = 0;
                        float lasttime = item.mSkillLastSeconds;

                        // Example: 3725.4 seconds gives 1 hour with 125.4 left, then 2 minutes
                        // with 5.4 left, then 5 seconds after truncation, shown as 01:02:05. The
                        // hours field is always shown here.
                        if (lasttime >= 3600)
                        {
                            hour = (int)(lasttime / 3600);
                            lasttime %= 3600;
                        }

                        if (lasttime >= 60)
                        {
                            minute = (int)(lasttime / 60);
                            lasttime %= 60;
                        }

                        second = (int)lasttime;

                        mSkillLastTime.text = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, minute, second);
                    }
                    else
                    {
                        mButtonUse.gameObject.SetActive(true);
                        mUsingGameobject.SetActive(false);
                    }

                    //技能效果
                    mSkillDetail.text = GetSkillDetail(cfg4);

                    // A ct above zero is shown as seconds; otherwise the effect is labelled as
                    // taking effect at once.
                    if (cfg4.ct > 0)
                    {
                        mSkillCTime.text = string.Format("{0}秒", cfg4.ct);
                    }
                    else
                    {
                        mSkillCTime.text = string.Format("立即生效");
                    }
                }

                //名字
                mSkillName.text = CfgDataHelper.Instance.GetCfgCDLangByID(cfg2.name);

                //图标
                string icon = string.Format("{0}", item.id);
                mSkillIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d =>
                {
                    return d.name == icon;
                });


                mSkillCount.text = string.Format("{0}", item.count);

                // 技能品质
                int skillRarity = cfg2.rarity - 5;
                // The star count is rarity minus 5: rarity 7 lights the first two stars, and
                // rarity 5 or lower lights none.
                for (int i = 0; i < mListSpriteStar.Count; i++)
                {
                    if (i < skillRarity)
                    {
                        mListSpriteStar[i].SetActive(true);
                    }
                    else
                    {
                        mListSpriteStar[i].SetActive(false);
                    }
                }
            }
        }
    }

    public void SetRemoveCallBack(System.Action<int> removeCB)
    {
        mRemoveCB = removeCB;
    }

    /// <summary>
    /// Effect text by skill type stp: types 1 and 2 show p2, type 3 shows p1, and any other type
    /// gives an empty string.
    /// </summary>
    public string GetSkillDetail(CD4Skill skill)
    {
        if (skill.stp == 1)
        {
            return string.Format("每分钟自动点击{0}次", skill.p2);
        }
        else if (skill.stp == 2)
        {
            return string.Format("猫爪比产出增加{0}倍", skill.p2);
        }
        else if (skill.stp == 3)
        {
            return string.Format("获得当前产出{0}倍的猫爪币", skill.p1);
        }
        return "";
    }

}
