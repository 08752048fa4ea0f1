/*
 * Makes this button custom-handled and tags its clicks with the op parameter touch_furniture.
 */
using JetBrains.Annotations;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component.D;

//家具按钮
public class BtnFurniture : IFUIButton
{
	protected void Start()
	{
		base.Start();
		UpdateParam("op", "touch_furniture");
		BtnHandle = IFBtnHandle.CUSTOM;
	}
}
