/*
 * Serializable inventory item with a count, a gift-box state and a remaining skill duration; Open,
 * OpenIm and GetGift move the gift state, and UseSkill reads the item's skill config to start a
 * timed effect or grant gold at once.
 */
using UnityEngine;
using BrinoRel;

[System.Serializable]
public class DItem
{
    public int id;
    public int count;
    public int mGiftState;
    public float mGiftTimeStamp;
    public float mSkillLastSeconds;

    /// <summary>
    /// Only id and count are copied; gift state, gift timestamp and skill seconds start at zero in
    /// the copy.
    /// </summary>
    public DItem Clone()
    {
        DItem di = new DItem();
        di.id = this.id;
        di.count = this.count;
        return di;
    }

    public void Open()
    {
        CD2Item cd = CfgDataHelper.Instance.GetCD2ItemByID(id);
        // With p3 = 5 the gift enters state 1 with a timestamp of 300, the config value times 60;
        // p3 of zero or less makes it ready at once in state 2.
        if(cd.p3 > 0)
        {
            mGiftState = 1;
            mGiftTimeStamp = cd.p3 * 60;
        }
        else
        {
            mGiftState = 2;
        }
    }

    public void OpenIm()
    {
        mGiftState = 2;
    }

    public void GetGift()
    {
        mGiftState = 0;
    }

    public void UseSkill()
    {
        CD4Skill skill = CfgDataHelper.Instance.GetCD4SkillByItemID(id);
        // Items without a skill config do nothing; an stp other than 1, 2 or 3 still sends the
        // event but changes nothing.
        if (skill != null)
        {
            SDKManager.SendEventS("Skill_use", "skillid", id);

            //增加
            if(skill.stp == 1)
            {
                mSkillLastSeconds = skill.p1 * 60;
            }
            else if (skill.stp == 2)
            {
                mSkillLastSeconds = skill.p1 * 60;
            }
            else if (skill.stp == 3)
            {
                //金币立刻得到
                DPlayerHelper.Instance.AddGoldByPlus(skill.p1);
            }
        }
    }
}
