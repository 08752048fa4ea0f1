/*
 * One purchasable diamond pack. It stores its shop item id on the buy button with op "buydiamond",
 * so the parent diamond panel handles the purchase, and shows the pack's diamond count (r6) and
 * price (r5) from the shop config. Changing itemid flags a refresh that Update performs on the
 * next frame.
 */
using BrinoRel.UI.Component;
using BrinoRel.UI.Component.D;
using UnityEngine;

public class UIPanelShopDiamondItem : MonoBehaviour
{
    [HeaderName("获得钻石")]
    public UnityEngine.UI.Text mDiamondCount;
    [HeaderName("购买按钮")]
    public IFUIButton mButtonBuy;
    [HeaderName("购买价格")]
    public UnityEngine.UI.Text mBuyPrice;

    [HeaderName("商品ID")]
    public int mShopItemId;

    protected bool mNeedUpdate = true;
    // Start is called before the first frame update
    void Start()
    {
        mButtonBuy.BtnHandle = IFBtnHandle.CUSTOM;
        mButtonBuy.UpdateParam("op", "buydiamond");
        mNeedUpdate = true;
    }

    /// <summary>
    /// Setting the id only flags a refresh; the texts change on the next Update.
    /// </summary>
    public int itemid
    {
        get
        {
            return mShopItemId;
        }
        set
        {
            mShopItemId = value;
            mNeedUpdate = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            this.UpdateUI();
        }
    }

    /// <summary>
    /// Writes the id into the button parameters that the parent reads. A price r5 of 6 displays as
    /// "6.0". When no config exists for the id, the texts are left unchanged.
    /// </summary>
    public void UpdateUI()
    {
        mButtonBuy.UpdateParam("id", mShopItemId);
        CD7ItemShop cd7ItemShop = CfgDataHelper.Instance.GetCD7ItemShopByID(mShopItemId);
        if (cd7ItemShop != null)
        {
            mDiamondCount.text = string.Format("{0}", cd7ItemShop.r6);
            mBuyPrice.text = string.Format("{0}.0", cd7ItemShop.r5);
        }
    }
}
