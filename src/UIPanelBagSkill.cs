/*
 * Bag panel for skill items. A UseSkill press with a positive id whose skill config exists
 * activates the player's item, removes one from stock and asks UIPanelBagSkillVList to rebuild.
 * Start and Show flag UpdateUI, which only forwards that rebuild request.
 */
using UnityEngine;
using System;
using UnityEngine.UI; //UGUI
using DG.Tweening;
using TMPro;


using BrinoRel.UI.Component;

public class UIPanelBagSkill : IFUIPanel
{
    bool mNeedUpdate = false;

    public UIPanelBagSkillVList mUIPanelBagSkillVList;


    // Use this for initialization
    void Start()
    {
        base.Start();
        UpdateUI();

        mNeedUpdate = true;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            UpdateUI();
        }
    }

    /// <summary>
    /// Setting the flag here makes the list rebuild on the next Update after the panel is shown.
    /// </summary>
    public void Show(System.Action cb = null)
    {
        base.Show(cb);

        mNeedUpdate = true;
    }


    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "UseSkill")
        {
            int itemid = GetIntParamKV("id", evt.TargetParams, 0);

            // Ids of zero or below, including a missing parameter, are ignored.
            if (itemid > 0)
            {
                CD4Skill skill = CfgDataHelper.Instance.GetCD4SkillByItemID(itemid);
                if (skill != null)
                {
                    DItem skillitem = DPlayerHelper.Instance.GetItemByID(itemid);
                    if (skillitem != null)
                    {
                        skillitem.UseSkill();
                        DPlayerHelper.Instance.AddItem(itemid, -1);
                        // Rebuilding redraws the rows with the new count.
                        mUIPanelBagSkillVList.NeedUpdate = true;
                    }

                }

            }

        }
    }

    public void UpdateUI()
    {
        mUIPanelBagSkillVList.NeedUpdate = true;
    }
}
