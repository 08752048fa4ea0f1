/*
 * Makes this button custom-handled and tags its clicks with the op parameter touch_shop.
 */
using JetBrains.Annotations;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component.D;

//商店按钮
public class BtnShop : IFUIButton
{
	protected void Start()
	{
		base.Start();
		UpdateParam("op", "touch_shop");
		BtnHandle = IFBtnHandle.CUSTOM;
	}
}
