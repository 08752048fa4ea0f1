/*
 * Plays the room's economy through the Play driver's tap, wait and show commands, then checks the
 * live save after each step. It covers gold from the paw, buying and upgrading furniture, comfort
 * and what it unlocks, adopting and upgrading cats, the cat list and the cat profile. Each test
 * starts a fresh room with Room.Start and, where a step needs money, sets gold straight on the
 * save, so every gold assert is that sum minus the costs listed. Rows in the furniture and cat
 * panels are addressed as n0, n1 and so on, with their buttons found by path under the row.
 */
using System.Numerics;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J5 paw and gold, J7–J9 furniture and comfort, J10–J12 and J14 cats, with the rules they rest on.
	public class EconomyTests
	{
		/// <summary>
		/// Reads the live save, so each read sees gold changed by the commands run before it.
		/// </summary>
		private static BigInteger Gold => Room.Data.mGoldcoin.Value;
		private static DFurniture Furniture(int id) => DPlayerHelper.Instance.GetFurniture(id);
		private static DMiao Cat(int id) => DPlayerHelper.Instance.GetCatById(id);

		/// <summary>
		/// Opens the furniture panel, buys the piece in the given row and waits long enough for the
		/// purchase to close the menu and place the piece, as the buying test below checks.
		/// </summary>
		private static void Buy(int row) => Play.Do("tap BtnFurniture", "wait 0.5", $"tap n{row}/mBuyButton", "wait 1.5");

		[Fact]
		public void PawPaysGoldWhenTapsOrAutoFillFillTheBarAndASkillMultipliesIt()
		{
			Room.Start();
			Assert.Equal(0, Gold);
			// Taps every 0.1 s until gold first arrives, at most ten times, because the bar takes
			// a few taps to fill; the first fill pays 10.
			for (int i = 0; i < 10 && Gold == 0; i++) Play.Do("wait 0.1", "tap BtnTouchGold");
			Assert.Equal(10, Gold);
			Assert.Contains("\"+10\"", Play.Do("show UIGold"));
			Play.Do("wait 1.1");
			// About a second later the coin tip with the +10 is gone from the gold display.
			Assert.DoesNotContain("CoinTip", Play.Do("show UIGold"));

			// With no more taps, auto-fill alone pays the next 10 within about ten seconds of the
			// start.
			Play.Do("wait 9.4");
			Assert.Equal(20, Gold);
			// After two payouts the coin animation's clip still holds a single event.
			Assert.Single(GMainGame.Instance.mUIGold.coinObject.GetComponent<Animator>().runtimeAnimatorController.animationClips[0].events);

			// The skill item is given with 60 s left, so it stays active for the whole next wait;
			// gold then goes from 20 to 40 in ten seconds, twice the 10 a fill paid before.
			DPlayerHelper.Instance.AddItem(260102, 1);
			DPlayerHelper.Instance.GetItemByID(260102).mSkillLastSeconds = 60;
			Play.Do("wait 10");
			Assert.Equal(40, Gold);
		}

		[Fact]
		public void BuyingFurnitureNeedsGoldThenPaysRaisesComfortAndPlacesThePiece()
		{
			Room.Start();
			// With the starting gold of 0, the first piece, which costs 10, is refused with a tip
			// and nothing is bought.
			Play.Do("tap BtnFurniture", "wait 0.5", "tap n0/mBuyButton");
			Assert.Contains("猫爪币不足，需要10猫爪币！", Play.Do("show MessageTipHelper"));
			Assert.Null(Furniture(300001));

			Room.Data.mGoldcoin.Value = 100;
			Play.Do("wait 0.1", "tap n0/mBuyButton", "wait 1.5");
			// Paying 10 out of 100 leaves 90; the piece starts at level 1 and adds 10 comfort.
			Assert.Equal(90, Gold);
			Assert.Equal(1, Furniture(300001).lv);
			Assert.Contains("mComfortText \"10\"", Play.Do("show UIComfort"));
			// A purchase closes the bottom menu and puts the piece's clone in the room.
			Assert.False(Room.Active("MenuButton"));
			Assert.True(Room.Active("Furniture300001(Clone)"));
		}

		[Fact]
		public void FurnitureUpgradesByTapAndByLongPressUpToItsTopLevel()
		{
			Room.Start();
			Room.Data.mGoldcoin.Value = 1000;
			Buy(0);
			// One tap takes level 1 to 2 for 10, so the 990 left after buying becomes 980.
			Play.Do("tap BtnFurniture", "wait 0.5", "tap n0/mUpgradeButton", "wait 0.2");
			Assert.Equal(2, Furniture(300001).lv);
			Assert.Equal(980, Gold);
			Assert.Contains("Lv:2", Play.Do("show n0"));

			// Holding the button for two seconds keeps upgrading: levels 3, 4 and 5 cost 50, 150
			// and 400, which leaves 380.
			Play.Do("tap n0/mUpgradeButton 2");
			Assert.Equal(5, Furniture(300001).lv);
			Assert.Equal(980 - 50 - 150 - 400, Gold);
		}

		[Fact]
		public void WindowAtLevelTenRaisesTheComfortLevelAndOpensArea2()
		{
			Room.Start();
			Room.Data.mGoldcoin.Value = 100000;
			// Row 3 holds the window, furniture 300004.
			Buy(3);
			Play.Do("wait 1.5");
			Assert.True(Room.Active("Area2Blocker"));
			// A four-second hold takes the window to level 10. That lifts the comfort level to 4
			// with 170 comfort, removes the blocker in front of area 2 and switches the camera
			// bounds to the level-2 collider.
			Play.Do("tap BtnFurniture", "wait 0.5", "tap n3/mUpgradeButton 4", "wait 1.5");
			Assert.Equal(10, Furniture(300004).lv);
			Assert.Contains("mLvText \"4\"", Play.Do("show UIComfort"));
			Assert.Contains("mComfortText \"170\"", Play.Do("show UIComfort"));
			Assert.False(Room.Active("Area2Blocker"));
			Assert.Same(GameScene.instance.mCameraColliderLv2, GameScene.instance.mCameraCollider);
		}

		[Fact]
		public void AdoptingACatShowsTheNewCatPanelAndPutsTheCatInTheRoom()
		{
			Room.Start();
			Room.Data.mGoldcoin.Value = 100;
			Buy(0);
			// Buying the first piece makes the first cat adoptable. Adopting closes the menu,
			// opens the new-cat panel with its name and activates the cat in the room.
			Play.Do("tap BtnCat", "wait 0.5", "tap n0/mBtnGet", "wait 1");
			Assert.Equal(1, Cat(100001).lv);
			Assert.False(Room.Active("MenuButton"));
			Assert.Contains("\"小白\"", Play.Do("show UIPanelGetNewCat"));
			Assert.True(GameScene.instance.GetCat(100001).gameObject.activeInHierarchy);
		}

		[Fact]
		public void CatUpgradesFromItsRowAndTheRoomMenuJumpsToItsRow()
		{
			Room.Start();
			Room.Data.mGoldcoin.Value = 1000;
			Buy(0);
			DPlayerHelper.Instance.AddNewCat(100001);
			DPlayerHelper.Instance.AddNewCat(100009);
			// After the buy for 10, the first cat upgrade costs 50: 1000 − 10 − 50 = 940.
			Play.Do("tap BtnCat", "wait 0.5", "tap n0/mBtnUpgrade", "wait 0.2");
			Assert.Equal(2, Cat(100001).lv);
			Assert.Equal(940, Gold);
			Assert.Contains("Lv:2", Play.Do("show CatList/n0"));
			// Builds the gain text a row shows for a level: the configured gain formatted with its
			// unit, then the sprite tag. The row shows the current level's gain next to the next
			// level's.
			string Gain(int lv) => "+" + BigInt.GetIntNumberAndUnit(CfgDataHelper.Instance.GetCD1MiaoByIDLevel(100001, lv).gain) + "<sprite=0>";
			Assert.Contains($"{Gain(2)} / {Gain(3)}", Play.Do("show CatList/n0"));

			// The catupgrade op for 100009 opens the list at that cat's row: n8 is found and n0 is
			// not.
			Play.Do("tap TabCat", "wait 0.5", "op Canvas catupgrade id=100009", "wait 0.5");
			Assert.True(Room.Active("CatList/n8"));
			Assert.False(Room.Active("CatList/n0"));
		}

		[Fact]
		public void CatListFiltersByRarityFromTheTopAndSelectingACatMovesTheCamera()
		{
			Room.Start();
			// The cat is placed far right, at x 6, so the camera's move toward it on selection can
			// be measured.
			GameScene.instance.AddCat(DPlayerHelper.Instance.AddNewCat(100003)).transform.position = new UnityEngine.Vector3(6, -2, 0);
			Play.Do("tap BtnCat", "wait 0.5");
			var content = (RectTransform)Player.Commands.Find("CatList/Content").transform;
			// The list is scrolled down first, to check that filtering scrolls it back to the top.
			content.anchoredPosition = new UnityEngine.Vector2(0, 800);
			// The second filter leaves two cats, named in the list, and no third row.
			Play.Do("tap Filter2", "wait 0.5");
			string list = Play.Do("show CatList");
			Assert.Contains("\"花花\"", list);
			Assert.Contains("\"黑豆\"", list);
			Assert.DoesNotContain("n2", list);
			Assert.Equal(0f, content.anchoredPosition.y);

			Play.Do("tap n0/mBtnCat", "wait 1.5");
			Assert.False(Room.Active("MenuButton"));
			// Selecting the cat closes the menu and pans the camera past x 3 toward it.
			Assert.True(Camera.main.transform.position.x > 3f);
		}

		[Fact]
		public void CatProfileRaisesIntimacyWithItemsAndBrowsesOwnedCats()
		{
			Room.Start();
			var roomCat = GameScene.instance.AddCat(DPlayerHelper.Instance.AddNewCat(100001));
			// With RandomCatState off, the cat stays where it is put, so its stored position can
			// be checked later.
			roomCat.RandomCatState = false;
			roomCat.transform.localPosition = new UnityEngine.Vector3(1, 1, 0);
			DPlayerHelper.Instance.AddNewCat(100002);
			Play.Do("op Canvas catdetails id=100001", "wait 0.5");
			Assert.Contains("\"小白\"", Play.Do("show UIPanelCatLike"));

			// Without the gift item the tap changes nothing; once one is given, a tap adds 1
			// intimacy and uses the item up.
			Play.Do("tap BtnLikeUp");
			Assert.Equal(0, Cat(100001).mIntimacy);
			DPlayerHelper.Instance.AddItem(220105, 1);
			Play.Do("wait 0.1", "tap BtnLikeUp");
			Assert.Equal(1, Cat(100001).mIntimacy);
			Assert.Equal(0, DPlayerHelper.Instance.GetItemCountByID(220105));

			// Next and previous move between the two owned cats.
			Play.Do("tap BtnNextCat");
			Assert.Contains("\"小橘\"", Play.Do("show UIPanelCatLike"));
			Play.Do("wait 0.1", "tap BtnPreCat");
			Assert.Contains("\"小白\"", Play.Do("show UIPanelCatLike"));
			// After 31 s the still cat's stored px, py match the (1, 1) set above.
			Play.Do("wait 31");
			Assert.Equal((1f, 1f), (Cat(100001).px, Cat(100001).py));

			// Opened again for a cat the player does not own, it shows that cat with no level.
			Play.Do("op UIPanelCatLike fadeout", "op Canvas catdetails id=100003", "wait 0.5");
			string profile = Play.Do("show UIPanelCatLike");
			Assert.Contains($"\"{CfgDataHelper.Instance.GetCD1MiaoByIDLevel(100003, 1).Name}\"", profile);
			// The level text shows a placeholder instead of a number.
			Assert.Contains("mText_Lv \"LV?\"", profile);
		}

		// Rules: a cat's upgrade waits for its furniture and the comfort level and ends at the top level;
		// a furniture piece can be bought only once its prerequisite piece is there.
		[Fact]
		public void CatUpgradeNeedsItsFurnitureAndComfortLevelAndStopsAtTheTop()
		{
			Room.Start();
			Room.Data.mGoldcoin.Value = 100000;
			DPlayerHelper.Instance.AddNewCat(100001); // needs furniture 300001, comfort level 1
			DPlayerHelper.Instance.AddNewCat(100005); // needs window 300004 at level 3, comfort level 3
			// Buying the window and upgrading it twice brings it to level 3, which gives only
			// comfort level 2.
			DPlayerHelper.Instance.BuyFurniture(CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(300004, 1));
			DPlayerHelper.Instance.UpgradeFurniture(300004);
			DPlayerHelper.Instance.UpgradeFurniture(300004);
			Assert.Equal(2, DPlayerHelper.Instance.ComfortLv);
			var gold = Gold;
			// Both taps are refused: the first cat lacks furniture 300001 and the second lacks
			// comfort level 3, so levels and gold stay put.
			Play.Do("wait 1", "tap BtnCat", "wait 0.5", "tap n0/mBtnUpgrade", "wait 0.1", "tap n4/mBtnUpgrade");
			Assert.Equal((1, 1), (Cat(100001).lv, Cat(100005).lv));
			Assert.Equal(gold, Gold);

			// A second piece lifts the comfort level to 3, which meets the second cat's need.
			DPlayerHelper.Instance.BuyFurniture(CfgDataHelper.Instance.GetCD3FurnitureByIDLevel(300003, 1));
			Assert.Equal(3, DPlayerHelper.Instance.ComfortLv);
			Play.Do("wait 1", "tap BtnCat", "wait 0.5");
			for (int i = 0; i < 4; i++) Play.Do("wait 0.1", "tap n4/mBtnUpgrade");
			Assert.Equal(4, Cat(100005).lv);
			Assert.Equal(gold - 80 - 400 - 1200 - 3500, Gold);
		}

		[Fact]
		public void FurnitureRowIsLockedUntilItsPrerequisiteIsBought()
		{
			Room.Start();
			Room.Data.mGoldcoin.Value = 100;
			Play.Do("tap BtnFurniture", "wait 0.5");
			// Row n1 names the piece it needs and has no buy button until the first piece is
			// owned.
			Assert.Contains("mUnLockObjOptionDetail \"需要拥有:1级猫窝\"", Play.Do("show n1"));
			Assert.False(Room.Active("n1/mBuyButton"));
			Buy(0);
			Play.Do("tap BtnFurniture", "wait 0.5");
			Assert.True(Room.Active("n1/mBuyButton"));
		}
	}
}
