/*
 * One day cell in the daily sign-in list. SetSignDay receives its 1-based day, the number of days
 * claimed and whether today is already claimed. From these it sets the today marker, the frame
 * style (every seventh day has its own), the signed overlay, and the reward icon and count from
 * the daily-sign config.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelDailySignItem : MonoBehaviour
{
    [BrinoRel.HeaderName("今天标签")]
    public GameObject mTodayObj;
    [BrinoRel.HeaderName("状态今天")]
    public GameObject mStateTodayObj;
    [BrinoRel.HeaderName("状态普通")]
    public GameObject mStateNormal;
    [BrinoRel.HeaderName("状态第七天")]
    public GameObject mStateDay7;
    [BrinoRel.HeaderName("状态已签到")]
    public GameObject mStateSigned;
    [BrinoRel.HeaderName("天数")]
    public Text mTextDay;
    [BrinoRel.HeaderName("道具图标")]
    public Image mIcon;
    [BrinoRel.HeaderName("道具数量")]
    public Text mTextCount;
    [BrinoRel.HeaderName("钻石图标")]
    public GameObject mIconDiamond;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetSignDay(int day, int currentSignDay, bool stoday)
    {
        // The today cell is the last claimed day if today is already claimed, otherwise the next
        // day. With 3 days claimed, day 3 is today after claiming and day 4 before.
        bool istoday = false;
        if (stoday && day == currentSignDay)
        {
            istoday = true;
        }
        else if (!stoday && day == currentSignDay+1)
        {
            istoday = true;
        }
        if (istoday)
        {
            mTodayObj.SetActive(true);
        }                   
        else
        {
            mTodayObj.SetActive(false);
        }

        // Day-7 styling outranks the today style, so days 7, 14 and so on never show the today
        // frame, though the today marker above still applies.
        if (day % 7 == 0)
        {
            mStateTodayObj.SetActive(false);
            mStateNormal.SetActive(false);
            mStateDay7.SetActive(true);
        }
        else if (istoday)
        {
            mStateTodayObj.SetActive(true);
            mStateNormal.SetActive(false);
            mStateDay7.SetActive(false);
        }
        else
        {
            mStateTodayObj.SetActive(false);
            mStateNormal.SetActive(true);
            mStateDay7.SetActive(false);
        }

        // Days up to the claimed count show as signed, including today's once it is claimed.
        if (day <= currentSignDay)
        {
            mStateSigned.SetActive(true);
        }
        else
        {
            mStateSigned.SetActive(false);
        }

        mTextDay.text = string.Format("{0}", day);
        CDDailySign cDDailySign = CfgDataHelper.Instance.GetCfgCDDailySignByDay(day);
        if (cDDailySign != null)
        {
            // Diamonds win over items, as in the panel's claim logic; an item with no config entry
            // leaves the icons and count as they were.
            if (cDDailySign.diamond > 0)
            {
                mIconDiamond.SetActive(true);
                mIcon.gameObject.SetActive(false);
                mTextCount.text = string.Format("{0}", cDDailySign.diamond);

            }
            else if (cDDailySign.itemid > 0 && cDDailySign.itemc > 0)
            {
                var cD2Item = CfgDataHelper.Instance.GetCD2ItemByID(cDDailySign.itemid);
                if (cD2Item != null)
                {
                    mIcon.gameObject.SetActive(true);
                    mIconDiamond.SetActive(false);
                    var iconid = string.Format("{0}",cD2Item.id);
                    // The sprite is found by matching the item id, as a string, to a sprite name
                    // in mIconList; with no match the sprite becomes null.
                    mIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d=>d.name== iconid);
                    mTextCount.text = string.Format("{0}", cDDailySign.itemc);
                }
            }
        }
    }
}
