/*
 * Shows one drawn item as a static preview tile, with the same item and skill layouts as the
 * animated card but no clip or callback. SetItem stores the id and count and leaves the refresh to
 * the next Update; Start also refreshes once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using BrinoRel.UI.Component;
using BrinoRel.Util;

public class UIPanelAwardGet_ItemPreview : MonoBehaviour
{
    [HeaderName("道具节点")]
    public GameObject mNodeItem;
    [HeaderName("家具节点")]
    public GameObject mNodeFurniture;
    [HeaderName("技能节点")]
    public GameObject mNodeSkill;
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
    [HeaderName("技能等级图")]
    public Image mSkillBgImage;
    [HeaderName("技能图标")]
    public Image mSkillIcon;
    [HeaderName("技能名字")]
    public Text mSkillName;
    [HeaderName("技能数量")]
    public Text mSkillCount;

    public int id;
    protected int count;

    private void Awake()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        UpdateUI();
    }
    /// <summary>
    /// Starts true, so the first Update refreshes even without SetItem, in addition to the refresh
    /// in Start.
    /// </summary>
    private bool mNeedUpdate = true;
    // Update is called once per frame
    void Update()
    {
        if (mNeedUpdate)
        {
            mNeedUpdate = false;
            UpdateUI();
        }
    }

    /// <summary>
    /// Several calls in one frame lead to a single refresh that uses the last values.
    /// </summary>
    public void SetItem(int id, int count)
    {
        this.id = id;
        this.count = count;
        mNeedUpdate = true;
    }

    /// <summary>
    /// Hides all three nodes, then shows the item node for it 201 or the skill node for it 601; any
    /// other type or an unknown id leaves the tile blank. Item backgrounds use 'trait_' plus s, a,
    /// b or c for rarities 1 to 4, and d otherwise. Skill backgrounds use 'skill_box' 1, 2 or 3 for
    /// rarities 6, 7 and 8, and 1 otherwise. Icons are looked up by the id as sprite name, so id 42
    /// finds a sprite named '42'.
    /// </summary>
    public void UpdateUI()
    {
        mNodeItem.SetActive(false);
        mNodeFurniture.SetActive(false);
        mNodeSkill.SetActive(false);

        var dataitem = CfgDataHelper.Instance.GetCD2ItemByID(id);
        if (dataitem != null)
        {
            if (dataitem.it == 201)
            {
                mNodeItem.SetActive(true);

                string sr = string.Format("trait_{0}", dataitem.rarity == 1 ? "s" : dataitem.rarity == 2 ? "a" :
                    dataitem.rarity == 3 ? "b" : dataitem.rarity == 4 ? "c" : "d");
                mItemBgImage.sprite = mItemBgImageList.FirstOrDefault(d => d.name == sr);

                string iconid = string.Format("{0}", dataitem.id);
                mItemIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d => d.name == iconid);
                mItemName.text = CfgDataHelper.Instance.GetCfgCDLangByID(dataitem.name);
                mItemCount.text = string.Format("{0}", count);
            }
            else if (dataitem.it == 601)
            {
                mNodeSkill.SetActive(true);
                int boxId = 1;
                if (dataitem.rarity == 6) boxId = 1;
                else if (dataitem.rarity == 7) boxId = 2;
                else if (dataitem.rarity == 8) boxId = 3;

                string sr = string.Format("skill_box{0}", boxId);
                mSkillBgImage.sprite = mSkillBgImageList.FirstOrDefault(d => d.name == sr);

                string iconid = string.Format("{0}", dataitem.id);
                mSkillIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d => d.name == iconid);
                mSkillName.text = CfgDataHelper.Instance.GetCfgCDLangByID(dataitem.name);
                mSkillCount.text = string.Format("{0}", count);
            }
        }
    }
}
