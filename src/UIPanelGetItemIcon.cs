/*
 * A single reward icon that can show an item, a skill, gold or diamonds. The setters only record
 * the type and value and raise mNeedUpdate. Start and the next Update redraw through UpdateUI,
 * which hides every node, enables the one node for the current type and fills in its sprites and
 * texts from the config helper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelGetItemIcon : MonoBehaviour
{
    public static readonly int ITEMTYPE_ITEM = 0;
    public static readonly int ITEMTYPE_GOLD = 1;
    public static readonly int ITEMTYPE_DIAMOND = 2;

    [HeaderName("道具节点")]
    public GameObject mNodeItem;
    [HeaderName("家具节点")]
    public GameObject mNodeFurniture;
    [HeaderName("技能节点")]
    public GameObject mNodeSkill;
    [HeaderName("猫爪币节点")]
    public GameObject mNodeGold;
    [HeaderName("钻石节点")]
    public GameObject mNodeDiamond;

    [HeaderName("道具等级图列表")]
    public List<Sprite> mItemBgImageList;
    [HeaderName("道具等级图")]
    public Image mItemBgImage;
    [HeaderName("道具图标")]
    public Image mItemIcon;
    [HeaderName("道具名字")]
    public Text mItemName;
    [HeaderName("道具数量")]
    public Text mItemCount;


    [HeaderName("技能等级图列表")]
    public List<Sprite> mSkillBgImageList;
    [HeaderName("技能图标")]
    public Image mSkillIcon;
    [HeaderName("技能名字")]
    public Text mSkillName;
    [HeaderName("技能数量")]
    public Text mSkillCount;


    [HeaderName("猫爪币数量")]
    public Text mTextGoldCount;


    [HeaderName("钻石数量")]
    public Text mTextDiamondCount;

    /// <summary>
    /// The type defaults to 0, which is ITEMTYPE_ITEM, until a setter runs.
    /// </summary>
    private int mItemType;
    public int id;
    protected int count;
    /// <summary>
    /// Gold uses System.Numerics BigInteger, so values can exceed any fixed-width integer.
    /// </summary>
    private BigInteger mCoinCount;
    private int mDiamondCount;

    void Awake()
    {
    }

    void Start()
    {
        UpdateUI();
    }

    /// <summary>
    /// The flag starts true so the first Update redraws even if no setter has been called.
    /// </summary>
    private bool mNeedUpdate = true;

    void Update()
    {
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            UpdateUI();
        }
    }

    public void SetItem(int id, int count)
    {
        this.id = id;
        this.count = count;
        mItemType = ITEMTYPE_ITEM;
        mNeedUpdate = true;
    }

    public void SetGold(BigInteger count)
    {
        mItemType = ITEMTYPE_GOLD;
        mCoinCount = count;
        mNeedUpdate = true;
    }

    public void SetDiamond(int count)
    {
        mItemType = ITEMTYPE_DIAMOND;
        mDiamondCount = count;
        mNeedUpdate = true;
    }

    public void UpdateUI()
    {
        // Every node is hidden first, so a reused icon shows only its current type.
        mNodeItem.SetActive(false);
        mNodeFurniture.SetActive(false);
        mNodeSkill.SetActive(false);
        mNodeGold.SetActive(false);
        mNodeDiamond.SetActive(false);
        if (mItemType == ITEMTYPE_ITEM)
        {
            var itemcfg = CfgDataHelper.Instance.GetCD2ItemByID(id);
            // An unknown id leaves all nodes hidden, and so does any it value other than 201 and
            // 601.
            if (itemcfg != null)
            {
                if (itemcfg.it == 201)
                {
                    mNodeItem.SetActive(true);
                    // Rarity 1 to 5 maps to s, a, b, c, d, and any other value keeps d; for
                    // example, rarity 2 gives the sprite name trait_a.
                    var bgname = "d";
                    if (itemcfg.rarity == 1)
                    {
                        bgname = "s";
                    }
                    else if (itemcfg.rarity == 2)
                    {
                        bgname = "a";
                    }
                    else if (itemcfg.rarity == 3)
                    {
                        bgname = "b";
                    }
                    else if (itemcfg.rarity == 4)
                    {
                        bgname = "c";
                    }
                    else if (itemcfg.rarity == 5)
                    {
                        bgname = "d";
                    }

                    bgname = string.Format("trait_{0}", bgname);
                    // Sprites are matched by name, and when nothing matches the image gets a null
                    // sprite.
                    mItemBgImage.sprite = mItemBgImageList.FirstOrDefault(d => { return d.name == bgname; });
                    // The icon sprite is named after the config id; for example, id 1001 looks up
                    // "1001".
                    var iconid = string.Format("{0}", itemcfg.id);
                    mItemIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d => { return d.name == iconid; });

                    mItemName.text = CfgDataHelper.Instance.GetCfgCDLangByID(itemcfg.name);
                    mItemCount.text = string.Format("{0}", count);
                }
                else if (itemcfg.it == 601)
                {
                    //技能
                    mNodeSkill.SetActive(true);
                    var iconid = string.Format("{0}", itemcfg.id);

                    // Skills use the same icon list and naming rule as items, but no background
                    // sprite is set for them here.
                    mSkillIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d => { return d.name == iconid; });
                    mSkillName.text = CfgDataHelper.Instance.GetCfgCDLangByID(itemcfg.name);
                    mSkillCount.text = string.Format("{0}", count);
                }
            }
        }
        else if (mItemType == ITEMTYPE_GOLD)
        {
            mNodeGold.SetActive(true);
            // BigInteger gold is formatted by the BigInt helper rather than printed directly.
            mTextGoldCount.text = BigInt.GetIntNumberAndUnit(mCoinCount);
        }
        else if (mItemType == ITEMTYPE_DIAMOND)
        {
            mNodeDiamond.SetActive(true);
            mTextDiamondCount.text = string.Format("{0}", mDiamondCount);
        }
    }
}
