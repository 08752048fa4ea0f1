/*
 * Shows a bag item's name and detail text, writing each only when its Text component is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIBagItemTip : MonoBehaviour
{
  public Text mTextName;
  public Text mTextDetail;
  void Start()
  {

  }
  void Update()
  {

  }
  public void SetTipMsg(string name, string detail)
  {
    if(mTextName != null)
    {
      mTextName.text = name;
    }
    if(mTextDetail != null)
    {
      mTextDetail.text = detail;
    }
  }
}
