/*
 * Shows one cat row in the cat list and keeps it current. The scroll list sets Id, which passes
 * the id to the select, adopt and upgrade buttons. Start gives each button its op name, so a press
 * reaches the panel as an op plus an id. UpdateUI shows one of three nodes (locked, adoptable, or
 * owned with upgrade info), chosen from the player's cat data and the level config. It runs once
 * in Start and then on a 0.1 tick, and PlayUpgradeEffect spawns a UICatItemUpgrade effect over the
 * row.
 */
using BrinoRel.UI.Component;
using BrinoRel.UI.UIEffect;
using BrinoRel.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UICatItem : IFBaseComponent
{
    [HeaderName("ICON")]
    public Image mIcon;
    [HeaderName("等级")]
    public Text mLevel;
    [HeaderName("名字")]
    public Text mName;
    [HeaderName("未解锁节点")]
    public GameObject mLockedObj;
    [HeaderName("收养节点")] 
    public GameObject mGetObj;
    [HeaderName("升级节点")]
    public GameObject mStateObj;
    [HeaderName("描述文本")]
    public TextMeshProUGUI mStateText;
    [HeaderName("猫咪选择按钮")]
    public IFUIButton mBtnCat;
    [HeaderName("收养按钮")]
    public IFUIButton mBtnGet;
    [HeaderName("升级按钮")]
    public IFUIButton mBtnUpgrade;
    [HeaderName("升级消耗")]
    public Text mUpgradeText;
    [HeaderName("升级特效")]
    public GameObject mUpgradeEffect;
    [HeaderName("未知猫咪图标")]
    public Sprite mUnknownCatIcon;
    
    
    public int id;
    /// <summary>
    /// Setting Id does not redraw the row; OnUpdateItem calls UpdateUI right after it, otherwise
    /// the next tick does.
    /// </summary>
    public int Id
    {
        get { return id; }
        set
        {
            id = value;
            mBtnCat.UpdateParam("id", value);
            mBtnUpgrade.UpdateParam("id", value);
            mBtnGet.UpdateParam("id", value);
        }
    }
    
    protected new void Start()
    {
        base.Start();
        mBtnCat.UpdateParam("op", "selectcat");
        mBtnUpgrade.UpdateParam("op", "upgradeitem");
        // A long press on the upgrade button raises the same upgradeitem event as a tap, so the
        // panel runs the same upgrade path.
        mBtnUpgrade.SetButtonLongPressCB(() =>
        {
            mBtnUpgrade.OnButtonEvent("upgradeitem");
        });
        mBtnGet.UpdateParam("op", "getitem");

        UpdateUI();
        
        // Registered under the key updateui with a 0.1 interval, so the row is redrawn from
        // current player data without an explicit refresh.
        AddUpdateTickEvent("updateui", 0.1f, UpdateUI);

    }
    
    
    private CD1Miao mCachedCD1MiaoLv1; // 等级 1 的缓存，用于解锁前显示
    /// <summary>
    /// Current-level and next-level rows for an owned cat; each is fetched again only when its id
    /// or level no longer matches.
    /// </summary>
    private CD1Miao mCachedCD1Miao;
    private CD1Miao mCachedCD1MiaoNext;
    public void UpdateUI()
    {
        // All three nodes are hidden first, so at most one is shown at the end; none is shown when
        // an unowned cat has no level 1 row.
        mLockedObj.SetActive(false);
        mGetObj.SetActive(false);
        mStateObj.SetActive(false);
        
        DMiao catInfo = DPlayerHelper.Instance.GetCatById(id);
        if (catInfo == null)
        {
            mIcon.sprite = mUnknownCatIcon;
            mLevel.text = "";
          
            // 缓存 CD1Miao 数据
            if (mCachedCD1MiaoLv1 == null || mCachedCD1MiaoLv1.id != id)
            {
                mCachedCD1MiaoLv1 = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(id, 1);
            }

            CD1Miao miao = mCachedCD1MiaoLv1;
            if (miao != null)
            {
                mName.text = CfgDataHelper.Instance.GetCfgCDLangByID(miao.name);
                if(DPlayerHelper.Instance.IsCatIsUnlocked(miao.id))
                {
                    mGetObj.SetActive(true);
                    mLevel.text = "";
                    mStateText.text = string.Format("+{0}<sprite=0>", BigInt.GetIntNumberAndUnit(miao.gain));
                }
                else
                {
                    mLockedObj.SetActive(true);
                    string unlockInfo = "";
                    // Up to two requirements are joined. r7 gives the room level, and r5 with r6
                    // give a furniture id and level, where an r6 of 1 or less means level 1.
                    // Example: r7 = 3, r5 = 12, r6 = 2 gives the room part, a comma, then the
                    // level 2 furniture part. If the furniture row is not found, only the room
                    // part remains; with neither requirement set, the text is empty.
                    if (miao.r7 > 0)
                    {
                        unlockInfo = string.Format("需要房间等级:{0}", miao.r7);
                    }
                    if (miao.r5 > 0)
                    {
                        CD3Furniture furniture = null;
                        if (miao.r6 > 1)
                        {
                            furniture = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(miao.r5, miao.r6);
                        }
                        else
                        {
                            furniture = CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(miao.r5, 1);
                        }
                        if(furniture != null)
                        {
                            unlockInfo = string.Format("{0}{1}需要拥有:{2}级{3}", unlockInfo,(unlockInfo.Length>0)?",":"", furniture.lv, CfgDataHelper.Instance.GetCfgCDLangByID(furniture.name));
                        }
                    }

                    mStateText.text = unlockInfo;
                }
            }

            return;
        }
        
        
        // Example: after an upgrade from lv 3 to lv 4, the current cache (lv 3) and the next cache
        // (lv 4, expected 5) both mismatch and are reloaded. When no row exists for lv+1, the
        // lookup is retried each tick and only the current gain is shown.
        if (mCachedCD1Miao == null || mCachedCD1Miao.id != id || mCachedCD1Miao.lv != catInfo.lv)
        {
            mCachedCD1Miao = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(id, catInfo.lv);
        }
          
        if (mCachedCD1MiaoNext == null || mCachedCD1MiaoNext.id != id || mCachedCD1MiaoNext.lv != catInfo.lv + 1)
        {
            mCachedCD1MiaoNext = CfgDataHelper.Instance.GetCD1MiaoByIDLevel(id, catInfo.lv+1);
        }

        CD1Miao curMiao = mCachedCD1Miao;
        CD1Miao nextMiao = mCachedCD1MiaoNext;
        
        if (curMiao != null)
        {
            mIcon.sprite = CfgDataHelper.Instance.GetResByID(curMiao.r4);
            mName.text = CfgDataHelper.Instance.GetCfgCDLangByID(curMiao.name);
            mUpgradeText.text = BigInt.GetIntNumberAndUnit(curMiao.updatecost);
        }
        else
        {
            // Without a config row for the owned level, the icon, name and cost are cleared rather
            // than left showing whichever cat this reused row held before.
            mIcon.sprite = null;
            mName.text = "";
            mUpgradeText.text = "";
        }

        if (curMiao != null)
        {
            if (nextMiao != null)
            {
                mStateText.text = string.Format("+{0}<sprite=0> / +{1}<sprite=0>", BigInt.GetIntNumberAndUnit(curMiao.gain), BigInt.GetIntNumberAndUnit(nextMiao.gain));
            }
            else
            {
                mStateText.text = string.Format("+{0}<sprite=0>", BigInt.GetIntNumberAndUnit(curMiao.gain));               
            }
        }
        else
        {
            mStateText.text = "";
        }
        mLevel.text = "Lv:" + catInfo.lv;
        mStateObj.SetActive(true);


    }

    /// <summary>
    /// The copy is parented to this row and destroys itself after its animation; a prefab without
    /// UICatItemUpgrade is destroyed at once after a warning.
    /// </summary>
    internal void PlayUpgradeEffect()
    {
        if (mUpgradeEffect != null)
        {
            GameObject go = GameObject.Instantiate(mUpgradeEffect, transform);
            UICatItemUpgrade upgrade = go.GetComponent<UICatItemUpgrade>();
            if (upgrade != null)
            {
                upgrade.PlayUpgradeEffect();
            }
            else
            {
                Debug.LogWarning("UICatItemUpgrade effect is null!!!!~~~~~~~~~~~~~~~~~~~~");
                Destroy(go);
            }
        }    
    }
}
