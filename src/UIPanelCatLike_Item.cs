/*
 * Fills one cost slot of the intimacy page with the item icon, a rarity frame, the player's count
 * against the required count, and a done mark when the player has enough.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


// 点击猫猫的亲密度界面的道具
public class UIPanelCatLike_Item : MonoBehaviour
{
	//道具及评级
	[HeaderName("道具等级")]
    public Image mItemLvBG;
	//道具图标
	[HeaderName("道具图标")]
	public Image mItemIcon;
	//道具数量
	[HeaderName("道具数量")]
	public Text  mItemCount;
	//道具是否足够
	[HeaderName("道具是否足够")]
	public Image mItemComplete;

	[HeaderName("道具等级图标")]
	public List<Sprite> mLvSpriteList;

	public void SetItemData(int itemId, int itemCount)
    {
		// With no item config row, the slot keeps whatever it showed before.
		CD2Item cd2Item = CfgDataHelper.Instance.GetCD2ItemByID(itemId);
		if (cd2Item != null)
        {
			//图片
			string sicon = string.Format("{0}", itemId);
			// Icons are matched by a name equal to the item id, e.g. item 1005 uses the sprite
			// named 1005; no match leaves the sprite null.
			mItemIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(d => d.name == sicon);

			//背景图片
			string sbg = "trait_d";
			// Rarity 1 to 4 maps to trait_s, trait_a, trait_b and trait_c; any other value uses
			// trait_d.
			if (cd2Item.rarity == 1)
				sbg = "trait_s";
			else if (cd2Item.rarity == 2)
				sbg = "trait_a";
			else if (cd2Item.rarity == 3)
				sbg = "trait_b";
			else if (cd2Item.rarity == 4)
				sbg = "trait_c";
			mItemLvBG.sprite = mLvSpriteList.FirstOrDefault(d => d.name == sbg);
			//数量
			int myItemCount = DPlayerHelper.Instance.GetItemCountByID(itemId);
			// E.g. owning 3 of 5 shows 3/5 and hides the done mark.
			mItemCount.text = $"{myItemCount}/{itemCount}";
			mItemComplete.gameObject.SetActive(myItemCount >= itemCount);
		}
	}
}
