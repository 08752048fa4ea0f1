/*
 * Shop panel for plain items. On Start it instantiates, once, a copy of the UIShopItem prefab into
 * the scroll view's content for each config entry with a positive id and r2 == 1. Each copy's
 * button sends "buyitem" with its id. The panel handles that by buying when DPlayerHelper allows
 * it, and otherwise by showing a not-enough-diamonds tip with the r4 price. Show refreshes the
 * scroll view's item list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Base;
using BrinoRel.Util;

public class UIPanelShopItem : IFUIPanel
{

    [HeaderName("道具Prefab")]
    public GameObject mUIShopItem;
    [HeaderName("道具滚动面板")]
    public IFUIScrollViewV mShopItemScrollView;

    protected List<UIShopItem> mUIShopItemList = new List<UIShopItem>();


    // Start is called before the first frame update
    protected void Start()
    {
        base.Start();

        InitShopItem();
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();
    }

    public override void OnBtnOperPanel(string op, IFUIEvent evt)
    {
        if (op == "buyitem")
        {
            int id = GetIntParamKV("id", evt.TargetParams, 0);
            if (id > 0)
            {
                CD7ItemShop itemShop = CfgDataHelper.Instance.GetCD7ItemShopByID(id);
                if (itemShop != null)
                {
                    // Any refusal by CheckCanBuyShopItemById is reported as a diamond shortage.
                    if(DPlayerHelper.Instance.CheckCanBuyShopItemById(itemShop.id))
                    {
                        DPlayerHelper.Instance.BuyShopItem(itemShop.id);
                    }
                    else
                    {
                        // 提示钻石不足
                        MessageTipHelper.Instance.ShowTipNeedDiamondMessage(itemShop.r4);
                    }
                }
            }
        }
    }

    private void InitShopItem()
    {
        if (mUIShopItem == null)
        {
            Debug.LogError("No mUIShopItem Prefab Set");
            return;
        }

        if (mShopItemScrollView == null) return;

        // Rows already exist; this stops a second call from adding duplicates.
        if (mUIShopItemList.Count > 0)
        {
            return;
        }

        List<CD7ItemShop> shopItemList = CfgDataHelper.Instance.CfgCD7ItemShopList;
        if (shopItemList == null) return;

        for (int i = 0, cnt = shopItemList.Count; i < cnt; i++)
        {
            var item = shopItemList[i];
            if (item.id > 0 && item.r2 == 1)
            {
                GameObject go = GameObject.Instantiate(mUIShopItem, mShopItemScrollView.ScrollViewContent.transform);
                RectTransform rt = go.GetComponent<RectTransform>();
                UIShopItem shopUI = go.GetComponent<UIShopItem>();

                // The id is set before the copy's own Start runs, which reads it to draw the row
                // and bind the button.
                shopUI.SetId(item.id);

                mUIShopItemList.Add(shopUI);
                mShopItemScrollView.AddItem(go);

                // Activated here in case the prefab is stored inactive.
                go.SetActive(true);
            }
        }
        // 更新Items
        mShopItemScrollView.UpdateItemList();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public void Show(Action cb = null)
    {
        // 父类实现
        base.Show(cb);

        if (mShopItemScrollView != null)
        {
            // Refreshed on every Show, since the rows are created in Start and may not exist yet
            // at the first Show.
            mShopItemScrollView.UpdateItemList();
        }
    }

}
