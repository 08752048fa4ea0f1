/*
 * Item tip icon whose sprite is the configured icon named by the id's decimal text, or null if
 * none matches.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TipItem : TipIcon{
   [HeaderName("道具图标")]
   public Image mItemIcon;

   public void SetItemId(int id){
      string sicon = string.Format("{0}", id);
      mItemIcon.sprite = CfgDataHelper.Instance.mIconList.FirstOrDefault(
         d => d.name == sicon);
   }
}
