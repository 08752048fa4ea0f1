/*
 * Draws one ordinary bag item: its icon, rarity background and count. SetItem only stores the id,
 * count and row index. OnUpdateUI draws the display, runs from Start and Update, and binds the
 * itemtip op and the id to the button for the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; //UGUI
using DG.Tweening;
using TMPro;


using BrinoRel.UI.Component;
using System.Linq;

public class UIPanelBagItemItem : MonoBehaviour
{
    [HeaderName("道具图标")]
    public Image mItemIcon;

    [HeaderName("道具图标背景")]
    public Image mItemLvBG;

    [HeaderName("道具数量")]
    public Text mItemCount;

    [HeaderName("道具等级图标")]
    public List<Sprite> mLvSpriteList;

    [HeaderName("道具按钮")]
    public IFUIButton mSelectedButton;

    public int itemId = 0;

    protected int itemCount = 0;

    /// <summary>
    /// Row index in the list; the panel uses it to work out the column for the tip.
    /// </summary>
    public int index = 0;


    protected bool mNeedUpdateUI = true;

    // Use this for initialization
    void Start()
    {
        OnUpdateUI();
    }

    // Update is called once per frame
    void Update()
    {
        if (mNeedUpdateUI)
        {
            mNeedUpdateUI = true;
            OnUpdateUI();
        }
    }

    public void SetItem(int id, int count, int index)
    {
        itemId = id;
        itemCount = count;
        this.index = index;
    }

    public void OnUpdateUI()
    {
        mSelectedButton.UpdateParam("op", "itemtip");
        mSelectedButton.UpdateParam("id", itemId);

        CD2Item cfg = CfgDataHelper.Instance.GetCD2ItemByID(itemId);
        if (cfg != null)
        {
            // 图标
            string imgname = string.Format("{0}", itemId);
            // Icon sprites are named by item id, so id 3005 looks up "3005" in the shared icon
            // list; no match leaves the sprite null.
            mItemIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d =>
            {
                return d.name == imgname;
            });

            // 品质
            string lvname = "trait_d";
            // Rarity 1 to 4 picks trait_s, trait_a, trait_b or trait_c; any other rarity keeps the
            // trait_d default.
            if (cfg.rarity == 1)
            {
                lvname = "trait_s";
            }
            else if (cfg.rarity == 2)
            {
                lvname = "trait_a";
            }
            else if (cfg.rarity == 3)
            {
                lvname = "trait_b";
            }
            else if (cfg.rarity == 4)
            {
                lvname = "trait_c";
            }

            mItemLvBG.sprite = mLvSpriteList.FirstOrDefault(d =>
            {
                return d.name == lvname;
            });


            // Shows the count stored by SetItem, not a fresh read of the player's item.
            mItemCount.text = string.Format("{0}", itemCount);
        }

    }
}
