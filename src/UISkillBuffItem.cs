/*
 * Shows one active skill: its icon, its remaining time as hh:mm:ss, and a fill amount of remaining
 * over total time. Update re-reads the player's item every frame, using the skill set by
 * UpdateSkill.
 */
using System.Linq;
using BrinoRel.Util;
using UnityEngine;
using UnityEngine.UI;
using UniDI;

public class UISkillBuffItem : MonoBehaviour
{
    [HeaderName("技能图标")]
    public Image mSkillIcon;

    [HeaderName("技能剩余时间")]
    public Text mSkillLastTime;

    [HeaderName("技能CD图标")]
    public Image mSkillCD;

    private CD4Skill mCurrentSkill;

    void Start()
    {
    }
	
	void Update()
    {
        if (mCurrentSkill != null)
        {
            var item = DPlayerHelper.Instance.GetItemByID(mCurrentSkill.itemid);
            if (item != null)
            {
                string iconName = string.Format("{0}", item.id);
                mSkillIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d => d.name == iconName);

                int h = 0;
                int m = 0;
                int s = 0;
                // Example: 3725.4 seconds gives h 1 and leaves 125.4, then gives m 2 and leaves
                // 5.4, then s 5, shown as 01:02:05.
                float sec = item.mSkillLastSeconds;
                if (sec >= 3600f)
                {
                    h = (int)(sec / 3600f);
                    sec = sec % 3600f;
                }
                if (sec >= 60f)
                {
                    m = (int)(sec/ 60f);
                    sec = sec % 60f;
                }
                s = (int)sec;
                mSkillLastTime.text = string.Format("{0:d2}:{1:d2}:{2:d2}", h, m, s);

                // Remaining seconds divided by the skill's ct, clamped to 0..1; 30 of 60 gives a
                // half fill.
                float p = item.mSkillLastSeconds / mCurrentSkill.ct;
                if (p < 0) p = 0f;
                if (p > 1f) p = 1f;

                mSkillCD.fillAmount = p;
            }
        }
    }

    public void UpdateSkill(CD4Skill skill)
    {
        // A skill with the same id keeps the stored instance, so repeated per-frame calls do not
        // replace it.
        if (mCurrentSkill == null || mCurrentSkill.id != skill.id)
        {
            mCurrentSkill = skill;    
        }
    }
}
