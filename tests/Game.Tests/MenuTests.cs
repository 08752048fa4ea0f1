/*
 * Drives the room's menus through the Play driver: the bottom panels and their tabs, folding the
 * right-hand menu, and the red dots on buttons. Room holds the start and lookup helpers that the
 * other test classes use too: a fresh room with the tutorial done, the live save data, and whether
 * a named object can be found. Panel state is read from what Player.Commands.Find returns, from
 * transforms and from selection flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>A fresh save in the room with the level-1 tutorial already done, so that it neither
	/// stops the paw's auto-fill nor waits on the buttons.</summary>
	public static class Room
	{
		public static void Start() => Play.StartInRoom(tutorialDone: true);

		public static DPlayer Data => DPlayerHelper.Instance.Data;

		/// <summary>
		/// An object counts as active when Find returns it; tests use false here to mean a panel or
		/// button is gone.
		/// </summary>
		public static bool Active(string name) => Player.Commands.Find(name) != null;
	}

	// J6 bottom menu, J22 red dots, J38 right-hand menu.
	public class MenuTests
	{
		/// <summary>
		/// Reads the select flag on the named tab's select button, that is, whether the tab is
		/// highlighted.
		/// </summary>
		private static bool Selected(string tab) => Player.Commands.Find(tab).GetComponent<BrinoRel.UI.Component.IFUISelectButton>().Select;

		[Fact]
		public void BottomMenuOpensSwitchesTabsAndClosesEveryWay()
		{
			Room.Start();
			Play.Do("tap BtnFurniture", "wait 0.5");
			Assert.Contains("mName \"猫窝\"", Play.Do("show UIPanelFurniture"));

			Play.Do("tap TabCat", "wait 0.1");
			// After 0.1 s the cat panel is mid-slide, with its left edge still between the screen
			// edges, and the furniture panel stays until the slide ends. After 0.5 s in all the
			// cat panel sits at 0 with its full 1080 width, and the old panel is gone.
			var cat = (RectTransform)Player.Commands.Find("UIPanelCat").transform;
			Assert.InRange(cat.offsetMin.x, 1f, 1079f);
			Assert.True(Room.Active("UIPanelFurniture"));
			Play.Do("wait 0.4");
			Assert.Equal((0f, 1080f), (cat.offsetMin.x, cat.rect.width));
			Assert.False(Room.Active("UIPanelFurniture"));
			Assert.Contains("mName \"小白\"", Play.Do("show UIPanelCat"));

			// Tapping the tab that is already open closes the whole menu.
			Play.Do("tap TabCat", "wait 0.5");
			Assert.False(Room.Active("MenuButton"));

			// The first bag filter shows the gift list instead of skills and marks itself
			// selected.
			Play.Do("tap BtnBag", "wait 0.5", "tap UIPanelBag/Filter1", "wait 0.1");
			Assert.Equal((false, true, true), (Room.Active("UIPanelBagSkill"), Room.Active("UIPanelBagGift"), Selected("UIPanelBag/Filter1")));
			Play.Do("tap BtnHide", "wait 0.5");
			Assert.False(Room.Active("MenuButton"));

			Play.Do("tap BtnShop", "wait 0.5", "tap UIPanelShop/Filter1", "wait 0.1");
			Assert.Equal((false, true, true), (Room.Active("UIPanelShopGift"), Room.Active("UIPanelShopDiamond"), Selected("UIPanelShop/Filter1")));
			Play.Do("key escape", "wait 0.5");
			Assert.False(Room.Active("MenuButton"));

			// The diamond button opens the shop straight on its diamond page, and a tap on the
			// room behind it closes the shop.
			Play.Do("tap BtnDiamond", "wait 0.5");
			Assert.True(Room.Active("UIPanelShopDiamond"));
			Play.Do("tap AreaLv1", "wait 0.5");
			Assert.False(Room.Active("MenuButton"));
		}

		[Fact]
		public void RightMenuFoldsAndUnfolds()
		{
			Room.Start();
			var menu = Player.Commands.Find("MenuTrans").transform;
			// Folding moves the menu up 600 units over a second; unfolding brings it back to 0.
			Play.Do("tap BtnFold", "wait 1");
			Assert.Equal(600f, menu.localPosition.y);
			Play.Do("tap BtnFold", "wait 1");
			Assert.Equal(0f, menu.localPosition.y);

			// Switching bottom tabs while the menu folds and a panel slides out stops neither.
			Play.Do("tap BtnFurniture", "wait 0.5", "tap BtnFold", "wait 0.1", "tap TabCat", "wait 0.1", "tap TabBag", "wait 1");
			Assert.Equal(600f, menu.localPosition.y);
			Assert.Equal((false, false, true), (Room.Active("UIPanelFurniture"), Room.Active("UIPanelCat"), Room.Active("UIPanelBag")));
		}

		[Fact]
		public void RedDotsFollowWhatCanBeBoughtAdoptedAndOpened()
		{
			Room.Start();
			// On a fresh save only the furniture dot shows.
			Assert.True(Room.Active("mDotBtnFurniture"));
			Assert.False(Room.Active("mDotBtnCat"));
			Assert.False(Room.Active("mDotBtnBag"));

			Room.Data.mGoldcoin.Value = 100;
			DPlayerHelper.Instance.AddItem(220101, 1);
			// With an item given and the first piece bought, the cat and bag dots appear.
			Play.Do("tap BtnFurniture", "wait 0.5", "tap n0/mBuyButton", "wait 1");
			Assert.True(Room.Active("mDotBtnCat"));
			Assert.True(Room.Active("mDotBtnBag"));

			Play.Do("tap BtnBag", "wait 0.5");
			Assert.True(Room.Active("mRedDotItem"));
			// Opening the filter that holds the new item clears both its item dot and the bag
			// button's dot.
			Play.Do("op UIPanelBag filter ft=201", "wait 1");
			Assert.False(Room.Active("mRedDotItem"));
			Assert.False(Room.Active("mDotBtnBag"));
		}
	}
}
