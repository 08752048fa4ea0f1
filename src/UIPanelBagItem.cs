/*
 * Bag panel for ordinary items that shows a name-and-description tip for the item whose button is
 * pressed. The pressed row is found through UIPanelBagItemVList.GetBagItemById. The tip is placed
 * at that row's position, using one of three tip objects chosen by the row's column. A second
 * press on the same item closes the tip, and so does any other button, a refresh or hiding the
 * panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI; //UGUI
using DG.Tweening;
using TMPro;


using BrinoRel.UI.Component;

public class UIPanelBagItem : IFUIPanel
{
    [HeaderName("列表")]
    public UIPanelBagItemVList mUIPanelBagItemVList;

    [HeaderName("左侧提示")]
    public UIBagItemTip mUIBagItemTipLeft;

    [HeaderName("中间提示")]
    public UIBagItemTip mUIBagItemTipMiddle;

    [HeaderName("右侧提示")]
    public UIBagItemTip mUIBagItemTipRight;

    bool mNeedUpdate = false;
    /// <summary>
    /// Id of the item whose tip is open, or 0 when none is; HideTip resets it.
    /// </summary>
    int mSelectedItemId = 0;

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

    public override void Hide(System.Action cb = null)
    {
        // The tip is closed first so it is not left active while the panel is hidden.
        HideTip();
        base.Hide(cb);
    }

    public void ShowNew()
    {
        UpdateUI();

        Show(null);
    }


    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "itemtip")
        {
            int itemid = GetIntParamKV("id", evt.TargetParams, 0);

            UIPanelBagItemItem finditem = mUIPanelBagItemVList.GetBagItemById(itemid);
            CD2Item cd_item = CfgDataHelper.Instance.GetCD2ItemByID(itemid);
            if (finditem != null && cd_item != null)
            {
                // Pressing the item whose tip is already open closes the tip instead of reopening
                // it.
                if (mSelectedItemId == itemid)
                {
                    mSelectedItemId = 0;
                    HideTip();
                }
                else
                {
                    mSelectedItemId = itemid;

                    // Column of the row within a line: with mItemHSize 5, row index 7 lies in
                    // column 2.
                    int itemindex = finditem.index % mUIPanelBagItemVList.mItemHSize;


                    // The tip text is the localized name and the localized p2 field of the item's
                    // config.
                    ShowBagItemTip(itemindex, mUIPanelBagItemVList.mItemHSize, CfgDataHelper.Instance.GetCfgCDLangByID(cd_item.name), CfgDataHelper.Instance.GetCfgCDLangByID(cd_item.p2), finditem.transform.position);
                }

            }
        }
        else
        {
            HideTip();
        }

    }

    public void UpdateUI()
    {
        HideTip();

        mUIPanelBagItemVList.NeedUpdateItem();
    }


    public void HideTip()
    {
        mUIBagItemTipLeft.gameObject.SetActive(false);
        mUIBagItemTipMiddle.gameObject.SetActive(false);
        mUIBagItemTipRight.gameObject.SetActive(false);
        mSelectedItemId = 0;
    }

    /// <summary>
    /// Columns 0 and 1 use the left tip, and columns above hsize - 3 use the right tip. With hsize
    /// 5 that means columns 3 and 4, leaving column 2 for the middle; with hsize 4 no column
    /// reaches the middle tip. Only the chosen tip stays active.
    /// </summary>
    void ShowBagItemTip(int index, int hsize, string name, string detail, Vector3 position)
    {
        if (index < 2)
        {
            //左侧
            mUIBagItemTipLeft.transform.position = position;
            mUIBagItemTipLeft.SetTipMsg(name, detail);

            mUIBagItemTipLeft.gameObject.SetActive(true);
            mUIBagItemTipMiddle.gameObject.SetActive(false);
            mUIBagItemTipRight.gameObject.SetActive(false);
            return;
        }

        if (index > hsize - 3)
        {
            //右侧
            mUIBagItemTipRight.transform.position = position;
            mUIBagItemTipRight.SetTipMsg(name, detail);

            mUIBagItemTipLeft.gameObject.SetActive(false);
            mUIBagItemTipMiddle.gameObject.SetActive(false);
            mUIBagItemTipRight.gameObject.SetActive(true);
            return;
        }

        //中间
        mUIBagItemTipMiddle.transform.position = position;
        mUIBagItemTipMiddle.SetTipMsg(name, detail);

        mUIBagItemTipLeft.gameObject.SetActive(false);
        mUIBagItemTipMiddle.gameObject.SetActive(true);
        mUIBagItemTipRight.gameObject.SetActive(false);
    }
}
