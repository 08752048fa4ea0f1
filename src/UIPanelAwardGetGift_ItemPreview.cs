/*
 * Shows one reward in the gift panel's preview row. SetItem stores the id and count and flags a
 * refresh. Update performs that refresh on the next frame by hiding every node and then showing
 * the item or skill view built from config data. It uses the same rarity-to-background rules as
 * the reveal widget, but it has no animation or callback, and the gift panel sets its scale and
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component;
using BrinoRel.Util;
using DG.Tweening;

public class UIPanelAwardGetGift_ItemPreview : MonoBehaviour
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
  /// <summary>
  /// Starts true, so the first Update refreshes again even though Start already did.
  /// </summary>
  private bool mNeedUpdate = true;

  void Awake()
  {
  }
  void Start()
  {
    UpdateUI();
  }
  void Update()
  {
    if(mNeedUpdate)
    {
      mNeedUpdate = false;
      UpdateUI();
    }
  }

  public void SetItem(int id, int count)
  {
    this.id = id;
    this.count = count;
    mNeedUpdate = true;
  }
  public void UpdateUI()
  {
    // Hiding every node first means an unknown id or a type other than 201 or 601 leaves the
    // preview blank.
    mNodeItem.SetActive(false);
    mNodeFurniture.SetActive(false);
    mNodeSkill.SetActive(false);
    CD2Item citem = CfgDataHelper.Instance.GetCD2ItemByID(id);
    if(citem != null)
    {
      if(citem.it == 201)//item
      {
        mNodeItem.SetActive(true);

        // Rarities 1 to 5 map to trait_s to trait_d, and other values default to trait_d; for
        // example, rarity 3 gives trait_b.
        string sr = "d";
        if(citem.rarity == 1){
          sr = "s";
        }else if(citem.rarity == 2){
          sr = "a";
        }else if(citem.rarity == 3){
          sr = "b";
        }else if(citem.rarity == 4){
          sr = "c";
        }else if(citem.rarity == 5){
          sr = "d";
        }
        sr = string.Format("trait_{0}", sr);
        mItemBgImage.sprite = mItemBgImageList.FirstOrDefault(d => d.name == sr);


        string sicon = string.Format("{0}", citem.id);
        mItemIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d => d.name == sicon);
        mItemName.text = CfgDataHelper.Instance.GetCfgCDLangByID(citem.name);
        mItemCount.text = string.Format("{0}", count);
      }else if(citem.it == 601)//skill
      {
        mNodeSkill.SetActive(true);
        // Rarities 6, 7 and 8 choose skill_box1, skill_box2 and skill_box3; anything else keeps
        // skill_box1.
        int boxid = 1;
        if(citem.rarity == 6)
        {
          boxid = 1;
        }else if(citem.rarity == 7)
        {
          boxid = 2;
        }else if(citem.rarity == 8)
        {
          boxid = 3;
        }
        string sbox = string.Format("skill_box{0}", boxid);
        mSkillBgImage.sprite = mSkillBgImageList.FirstOrDefault(d => d.name == sbox);

        string sicon = string.Format("{0}", citem.id);
        mSkillIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d => d.name == sicon);
        mSkillName.text = CfgDataHelper.Instance.GetCfgCDLangByID(citem.name);
        mSkillCount.text = string.Format("{0}", count);
      }
    }
  }
}
