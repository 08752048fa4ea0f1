/*
 * Each frame, fills a fixed pool of UISkillBuffItem slots from the player's active skill items and
 * keeps the strip tracking a target vertically. Items are sorted by remaining seconds, shortest
 * first. Slot i shows item i, and any surplus slots are hidden.
 */
using System.Collections.Generic;
using BrinoRel.Engine;
using BrinoRel.Util;
using UnityEngine;
using UniDI;

public class UISkillBuff : MonoBehaviour
{
    [HeaderName("UI技能BUFF")]
    public List<UISkillBuffItem> mUISkillBuffItemList;

    /// <summary>
    /// Holds the world position recorded at Start. It is the lowest y allowed while following and
    /// the resting position when there is no target.
    /// </summary>
    private Vector3 mBottomPosition;

    public Transform mFollowTargetTransform;

    void Start()
    {
        mBottomPosition = transform.position;
	}
	
	void Update()
    {
        List<DItem> skillItemList = DPlayerHelper.Instance.GetUsingSkillItemList();
        if (skillItemList != null)
        {
            // The comparison multiplies the difference by 100 and truncates it to int: 5.2 against
            // 5.0 gives 20, so the 5.0 item comes first. Gaps under 0.01 seconds compare as equal.
            skillItemList.Sort((i1, i2) => (int)((i1.mSkillLastSeconds - i2.mSkillLastSeconds) * 100f));
            for (int i = 0; i < mUISkillBuffItemList.Count; i++)
            {
                if (i < skillItemList.Count)
                {
                    var skillData = CfgDataHelper.Instance.GetCD4SkillByItemID(skillItemList[i].id);
                    if (skillData != null)
                    {
                        mUISkillBuffItemList[i].UpdateSkill(skillData);
                    }
                    mUISkillBuffItemList[i].gameObject.SetActive(true);
                }
                else
                {
                    mUISkillBuffItemList[i].gameObject.SetActive(false);
                }
            }
        }
        
        if (mFollowTargetTransform != null)
        {
            var pos = transform.position;
            var targetPos = mFollowTargetTransform.position;
            if (targetPos.y < mBottomPosition.y)
            {
                targetPos.y = mBottomPosition.y;
            }
            pos.y = targetPos.y;
            transform.position = pos;
        }
        else
        {
            transform.position = mBottomPosition;
        }
    }
}
