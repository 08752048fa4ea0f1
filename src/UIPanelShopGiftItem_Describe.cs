/*
 * Fills one contents row from a rarity code and a count. Codes s, a, b, c and d are shown as item
 * classes with icon "mark_prop_{code}". Any other code is shown as a skill tier: f is the middle
 * tier with "mark_skill_2", g the top tier with "mark_skill_1", and e or any unknown code the
 * lowest tier with "mark_skill_3".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelShopGiftItem_Describe : MonoBehaviour
{
    [HeaderName("图标")]
    public Image mIcon;
    [HeaderName("名字")]
    public Text mName;
    [HeaderName("数量")]
    public Text mCount;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateUI(List<Sprite> iconList, string rarity, int count)
    {
        mCount.text = string.Format("{0}", count);
        // The comparison is case-sensitive, so an uppercase code falls into the skill branch.
        if (rarity == "s" || rarity == "a" || rarity == "b" || rarity == "c" || rarity == "d")
        {
            // For example, "b" is shown as "B类道具".
            mName.text = string.Format("{0}类道具", rarity.ToUpper());
            mIcon.sprite = iconList.FirstOrDefault((d) => { return d.name == string.Format("mark_prop_{0}", rarity); });
        }
        else
        {
            string typeStr = "初级";
            int sindex = 3;
            if (rarity == "e")
            {
                sindex = 3;
            }
            else if (rarity == "f")
            {
                sindex = 2;
                typeStr = "中级";
            } else if (rarity == "g")
            {
                sindex = 1;
                typeStr = "高级";
            }
            
            mName.text = string.Format("{0}技能", typeStr);
            mIcon.sprite = iconList.FirstOrDefault((d) => { return d.name == string.Format("mark_skill_{0}", sindex); });
        }
    }
}
