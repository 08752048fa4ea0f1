/*
 * Vertical scroll list of gift cards built on IFUIScrollListV. On the first Update it collects,
 * only once, the shop entries with a positive id and r2 of 3 or 5, and sets the item count from
 * that list. It then resizes the content, scrolls to the top and rebuilds its items, with item
 * updates switched off during the rebuild. OnUpdateItem binds each row object to the entry at its
 * index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Base;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIPanelShopGiftVList : IFUIScrollListV
{

    protected List<CD7ItemShop> mShopItemList;
    protected bool inited = false;

    protected bool mNeedUpdateItem = true;

    // Start is called before the first frame update
    protected void Start()
    {
        base.Start();
        mNeedUpdateItem = true;
    }

    // Update is called once per frame
    private void Update()
    {

        if (mNeedUpdateItem)
        {
            mNeedUpdateItem = false;
            // Item updates stay off until the list is loaded, counted and rebuilt; the count is
            // set before the content height and items are rebuilt.
            mCanUpdateItems = false;

            InitAllShopItem();
            UpdateShopItem();

            UpdateContentHeight();
            ScrollToTop();
            ClearAllItem();
            UpdateContentItems();

            mCanUpdateItems = true;
        }

    }

    public void UpdateShopItem()
    {
        // Needs InitAllShopItem first; after it, mShopItemList is never null, and it is empty when
        // the config list is missing.
        mMaxItemCount = mShopItemList.Count;
    }

    public void InitAllShopItem()
    {
        if (inited)
        {
            return;
        }

        // Set before the config check, so a missing config is not retried on later calls.
        inited = true;

        mShopItemList = new List<CD7ItemShop>();
        List<CD7ItemShop> shopItemList = CfgDataHelper.Instance.CfgCD7ItemShopList;
        if (shopItemList == null)
            return;
        for (int i = 0, cnt = shopItemList.Count; i < cnt; i++)
        {
            var item = shopItemList[i];
            if (item.id > 0)
            {
                // 类型 1、購買道具 2、領獎勵道具 3、禮包（廣告）4、禮包（鑽石）5、禮包（看影片免費）'
                // 是否购买
                if (item.r2 == 3 || item.r2 == 5)
                {
                    mShopItemList.Add(item);
                }
            }
        }
    }

    protected override void OnUpdateItem(GameObject obj, int index)
    {
        CD7ItemShop shopItem = mShopItemList[index];
        if (shopItem != null)
        {
            // 查找UI
            var shopUI = obj.GetComponent<UIPanelShopGiftItem>();
            if (shopUI != null)
            {
                // Setting GiftId also rereads that gift's stored cooldown and marks the card for a
                // redraw.
                shopUI.GiftId = shopItem.id;
                shopUI.UpdateUI();
            }

            var rect = obj.GetComponent<RectTransform>();
            // Each bound row's scale is reset to 1.
            rect.localScale = new Vector3(1, 1, 1);
        }
    }

}
