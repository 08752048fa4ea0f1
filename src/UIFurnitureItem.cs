/*
 * One row of a furniture list. For a furniture id, it shows a locked, buyable or owned state with
 * icon, name, level, price and comfort figures, and it wires a buy and an upgrade button. SetId
 * stores the id and raises mChangeId, so the next Update re-binds the buttons' id and op params.
 * UpdateUI reads player and config data; it runs once in Start and then every 0.1 s. The icon gets
 * its own material copy, so one row's grayscale setting does not tint other rows.
 */
using UnityEngine;
using UnityEngine.UI;
using BrinoRel;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIFurnitureItem : IFBaseComponent
{
    [BrinoRel.HeaderName("ICON")]
    public Image mIcon;
    [BrinoRel.HeaderName("等级")]
    public Text mLevel;
    [BrinoRel.HeaderName("名字")]
    public Text mName;

    [BrinoRel.HeaderName("未解锁组件")]
    public GameObject mUnLockObj;
    [BrinoRel.HeaderName("未购买组件")]
    public GameObject mUnBuyObj;
    [BrinoRel.HeaderName("已购买组件")]
    public GameObject mBuyObj;

    [BrinoRel.HeaderName("未解锁组件详细信息描述")]
    public Text mUnLockObjOptionDetail;
    [BrinoRel.HeaderName("购买按钮")]
    public IFUIButton mBuyButton;
    [BrinoRel.HeaderName("未购买组件详细信息价格")]
    public Text mUnBuyObjOptionPrice;
    [BrinoRel.HeaderName("未购买组件详细信息舒适度")]
    public Text mUnBuyObjOptionR2;

    [BrinoRel.HeaderName("升级按钮")]
    public IFUIButton mUpgradeButton;
    [BrinoRel.HeaderName("已购买组件详细信息升级价格")]
    public Text mBuyObjOptionUpgradePrice;
    [BrinoRel.HeaderName("已购买组件详细信息舒适度")]
    public Text mBuyObjOptionR2;

    [BrinoRel.HeaderName("升级特效")]
    public GameObject mUpgradeEffect;
    /// <summary>
    /// Starts true so the buttons are bound on the first Update even without a SetId call.
    /// </summary>
    protected bool mChangeId = true;
    public int id;
    public void SetId(int id)
    {
        this.id = id;
        if(id<1)
        {
            Debug.Log("UIFurnitureItem SetId: id<1, ~~~~~~~~~~~~~~~~~~"+id);
        }
        mChangeId = true;
    }

    void Awake()
    {
        base.Awake();
        mIcon.material = Instantiate(mIcon.material);
    }
    /// <summary>
    /// Destroys the material copy made in Awake together with the row.
    /// </summary>
    void OnDestroy()
    {
        if (mIcon != null) Destroy(mIcon.material);
    }
    protected new void Start()
    {
        base.Start();
        UpdateUI();
        AddUpdateTickEvent("updateui", 0.1f, new ActionWithParams(UpdateUI),0);
    }

    protected new void Update()
    {       
        base.Update();
        if(mChangeId)
        {
            mChangeId = false;
            mBuyButton.SetButtonHandleCustom();
            mBuyButton.UpdateParam("id", id);
            mBuyButton.UpdateParamOP("buyitem");
           

            mUpgradeButton.SetButtonHandleCustom();
            mUpgradeButton.UpdateParam("id", id);
            mUpgradeButton.UpdateParamOP("upgradeitem");

            // A long press on the upgrade button fires the same upgradeitem event as a tap; the
            // callback is registered again on each id change.
            mUpgradeButton.SetButtonLongPressCB(() => {
                mUpgradeButton.OnButtonEvent("upgradeitem");
            });
        }
    }

    public void UpdateUI()
    {
        if(id<1)
        {
            Debug.Log("UIFurnitureItem UpdateUI id<1, ~~~~~~~~~~~~~~~~~~"+id);
        }
        // All three state panels are hidden first, so at most one is shown below (none when config
        // is missing).
        mUnLockObj.SetActive(false);
        mUnBuyObj.SetActive(false);
        mBuyObj.SetActive(false);

        var fur = DPlayerHelper.Instance.GetFurniture(id);
        // A missing record or a level below 1 counts as not owned: the icon is grayed, and the
        // level-1 config supplies name, icon, price and comfort.
        if (fur == null || fur.lv<1)
        {
            mIcon.materialForRendering.SetFloat("_GrayscaleAmount", 1f);
            var cd3Furniture = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(id,1);
            if(cd3Furniture!=null)
            {
                mIcon.sprite = CfgDataHelper.Instance.GetResByID(cd3Furniture.r3);
                mName.text = CfgDataHelper.Instance.GetCfgCDLangByID(cd3Furniture.name);
                mLevel.gameObject.SetActive(false);
                mUnBuyObjOptionR2.text = string.Format("舒适度+{0}",cd3Furniture.comfort);
                // CanBuyFurniture chooses between the locked panel with its unlock message and the
                // buy panel with the level-1 cost.
                if (!DPlayerHelper.Instance.CanBuyFurniture(id))
                {
                    mUnLockObj.SetActive(true);
                    mUnLockObjOptionDetail.text = CfgDataHelper.Instance.GetUnLockMessage(cd3Furniture);
                }
                else
                {
                    mUnBuyObj.SetActive(true);
                    mUnBuyObjOptionPrice.text = BigInt.GetIntNumberAndUnit(cd3Furniture.updatecost);
                }
            }          
        }
        else
        {          
            mIcon.materialForRendering.SetFloat("_GrayscaleAmount", 0f);
            int level = 1;
            if (fur.lv > 0)
            {
                level = fur.lv;
            }
            var cd3Furniture = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(id, level);//当前等级
            var nextCd3Furniture = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(id, level+1);//下个等级
            // Both levels are needed because the comfort shown is the gain from upgrading: comfort
            // 30 now and 45 next shows +15. If either lookup is null, these texts keep their old
            // values, but the owned panel and level label still update.
            if (cd3Furniture!=null && nextCd3Furniture != null)
            {
                mIcon.sprite = CfgDataHelper.Instance.GetResByID(cd3Furniture.r3);
                mName.text = CfgDataHelper.Instance.GetCfgCDLangByID(cd3Furniture.name);
                // The upgrade price is the current level's updatecost.
                mBuyObjOptionUpgradePrice.text = BigInt.GetIntNumberAndUnit(cd3Furniture.updatecost);
                mUnBuyObjOptionPrice.text = BigInt.GetIntNumberAndUnit(cd3Furniture.updatecost);
                mBuyObjOptionR2.text = string.Format("舒适度+{0}", nextCd3Furniture.comfort- cd3Furniture.comfort);
            }
            else
            {
                Debug.Log("UIFurnitureItem UpdateUI cdi is null~~~~~~~~~~~~~~~~~~");
            }
            mBuyObj.SetActive(true);
            mLevel.gameObject.SetActive(true);
            mLevel.text = "Lv:" + level.ToString();
        }

    }
    /// <summary>
    /// Spawns the upgrade effect as a child and plays it through its UICatItemUpgrade component; a
    /// prefab without that component is destroyed right away.
    /// </summary>
    internal void PlayUpgradeEffect()
    {
        if (mUpgradeEffect != null)
        {
            GameObject go = Instantiate(mUpgradeEffect, transform);
            UICatItemUpgrade catItemUpgrade = go.GetComponent<UICatItemUpgrade>();
            if (catItemUpgrade != null)
            {
                catItemUpgrade.PlayUpgradeEffect();
            }
            else
            {
                Debug.LogWarning("UICatItemUpgrade effect is null!!!!~~~~~~~~~~~~~~~~~~~~");
                Destroy(go);
            }
        }
    }
}
