/*
 * Makes this button custom-handled and tags its clicks with the op parameter touch_bag.
 */
using JetBrains.Annotations;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component.D;

//背包按钮
public class BtnBag : IFUIButton
{
	protected void Start()
	{
		base.Start();
		UpdateParam("op", "touch_bag");
		BtnHandle = IFBtnHandle.CUSTOM;
	}
}
