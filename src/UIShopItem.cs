/*
 * One row of the item shop. SetId must be called before Start, which draws the row and writes "op"
 * = "buyitem" and the id into the buy button's params. UpdateUI reads the CD7ItemShop entry for
 * the id, then its CD2Item through r1, to set the icon, localized name and r4 price. If either
 * lookup fails, the row is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Base;
using BrinoRel.Util;

public class UIShopItem : IFBaseComponent
{

    [HeaderName("ICON")]
    public Image mIcon;
    [HeaderName("名字")]
    public Text mName;
    [HeaderName("价格")]
    public Text mPrice;
    [HeaderName("购买按钮")]
    public IFUIButton mBuyButton;
    protected int id;
    public void SetId(int id)
    {
        this.id = id;
    }
    // Start is called before the first frame update
    protected void Start()
    {
        base.Start();

        UpdateUI();

        // Falls back to a button on the same object when none is assigned.
        if (mBuyButton == null)
        {
            mBuyButton = GetComponent<IFUIButton>();
        }

        mBuyButton.CanQuickPress = true;
        mBuyButton.UpdateParam("op", "buyitem");
        // The id is written into the button only here, so a later SetId changes the drawn row but
        // not what the button sends.
        mBuyButton.UpdateParam("id", id);
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();
    }
    
    public void UpdateUI()
    {
        CD7ItemShop itemShop = CfgDataHelper.Instance.GetCD7ItemShopByID(id);
        if (itemShop != null)
        {
            // 获取道具ICON
            CD2Item cd2Item = CfgDataHelper.Instance.GetCD2ItemByID(itemShop.r1);
            if (cd2Item != null)
            {
                CD2Item item = CfgDataHelper.Instance.GetCD2ItemByID(itemShop.r1);
                if (item != null)
                {
                    // The icon is looked up by the item's id, not by the shop entry's id.
                    mIcon.sprite = CfgDataHelper.Instance.GetResByID(item.id);
                    mName.text = CfgDataHelper.Instance.GetCfgCDLangByID(cd2Item.name);
                    mPrice.text = "" + itemShop.r4;
                }
            }
        }
    }

}
