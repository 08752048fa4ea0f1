/*
 * When UpdateUI is called, shows this object's IFUIScrollItem index in a text label.
 */
using BrinoRel.IFSprite;
using UnityEngine;
using UnityEngine.UI;

public class TestItemId : MonoBehaviour
{
    public Text mItemId;
    void Start ()
    {

    }
	
	void Update ()
    {
		
	}

    public void UpdateUI()
    {
        // Needs an IFUIScrollItem on the same GameObject.
        mItemId.text = "xxxxx index:" + GetComponent<IFUIScrollItem>().index;
    }
}
