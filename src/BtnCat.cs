/*
 * Makes this button custom-handled and tags its clicks with the op parameter touch_cat.
 */
using JetBrains.Annotations;
using BrinoRel.UI.Component;
using UnityEngine;
using UnityEngine.UI;
using BrinoRel.UI.Component.D;

//猫猫按钮
public class BtnCat : IFUIButton
{
	protected void Start()
	{
		base.Start();
		UpdateParam("op", "touch_cat");
		BtnHandle = IFBtnHandle.CUSTOM;
	}
}
