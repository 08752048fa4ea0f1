/*
 * Drives the running game with scripted Play.Do commands (taps, waits, panel ops and show dumps)
 * and checks bag counts, gold, diamonds and popups through DPlayerHelper. Each test starts in the
 * room and seeds items or diamonds. It then works a panel and asserts on counts or on the text
 * that show or tap returns. The tests read a reply that starts with "!" as a hidden object or a
 * refused tap. Tests that need videos run inside ConfigServer.Serve and call AdsReady first,
 * because their buttons depend on a loaded reward video.
 */
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J19–J21, J23–J26, J34: the bag (skills, gift boxes, item tips), the shop, free videos and the reward popups.
	public class BagShopTests
	{
		private static DPlayerHelper Helper => DPlayerHelper.Instance;

		private static int Count(int itemId) => Helper.GetItemCountByID(itemId);

		/// <summary>With the config server up: plays until the config is in and a reward video has loaded.</summary>
		private static void AdsReady()
		{
			// Polls for at most 10 seconds of real time. Each pass advances game time by 0.1 s and
			// sleeps 10 ms, so loading that runs outside the game loop can finish.
			var clock = Stopwatch.StartNew();
			while (!SDKManager.Instance.CanPlayRewardVideoLoaded && clock.Elapsed.TotalSeconds < 10)
			{
				Play.Do("wait 0.1");
				Thread.Sleep(10);
			}
			// Fails here, at its cause, rather than later at a video button when nothing loaded
			// within the limit.
			Assert.True(SDKManager.Instance.CanPlayRewardVideoLoaded);
		}

		/// <summary>The tip messages that came up while the commands ran (with blank art a message is gone
		/// after its first frame).</summary>
		private static string Messages(params string[] commands)
		{
			var seen = new StringBuilder();
			void Look()
			{
				// Looks on every PostUpdate, so a message that stays up for several frames is
				// appended several times; callers therefore only check with Contains.
				foreach (var m in EngineLoop.FindObjectsOfType<DMessage>(true)) seen.Append(m.GetComponent<TMPro.TextMeshProUGUI>().text);
			}
			// Attached just before the commands and removed in finally, so a failing command does
			// not leave Look running into later tests.
			EngineLoop.PostUpdate += Look;
			try { Play.Do(commands); }
			finally { EngineLoop.PostUpdate -= Look; }
			return seen.ToString();
		}

		/// <summary>The paw's bar stops filling by itself (as in the first tutorial step), so only taps pay.</summary>
		private static void PawFillsOnlyByTaps() => EngineLoop.FindObjectsOfType<BtnTouchGold>()[0].SetAutoIncrese(false);

		/// <summary>
		/// The filter code picks the bag tab: the tests pass 601 before skill checks, 101 before
		/// gift boxes and 201 before plain items. Each step waits a second for the panel to settle.
		/// </summary>
		private static void OpenBagTab(int filter) => Play.Do("tap BtnBag", "wait 1", $"op UIPanelBag filter ft={filter}", "wait 1");

		[Fact]
		public void SkillItemsPayAtOnceDoubleEachPayoutAndAutoTapWhileTheBuffRuns()
		{
			Play.StartInRoom();
			// Without this, the bar's own filling would add gold between reads and break the exact
			// sums below.
			PawFillsOnlyByTaps();
			foreach (int id in new[] { 260101, 260102, 260103 }) Helper.AddItem(id, 1);
			// The per-payout amount; every expected gold change below is a multiple of it.
			var plus = Helper.Data.mGoldcoinPlus.Value;
			OpenBagTab(601);
			// The list refreshes twice a second and keeps where the player scrolled it.
			var content = (RectTransform)Player.Commands.Find("SkillList/Content").transform;
			content.anchoredPosition = new Vector2(0, 300);
			Play.Do("wait 1");
			Assert.Equal(300f, content.anchoredPosition.y);

			var gold = Helper.Data.mGoldcoin.Value;
			Play.Do("op UIPanelBagSkill UseSkill id=260103");
			// Item 260103 pays 100 payouts at once, e.g. with plus 5 the gold rises by 500.
			Assert.Equal(gold + 100 * plus, Helper.Data.mGoldcoin.Value);

			// Item 260102 starts the doubling buff; the wait lets it apply before the next tap is
			// measured.
			Play.Do("op UIPanelBagSkill UseSkill id=260102", "wait 1");
			gold = Helper.Data.mGoldcoin.Value;
			Play.Do("op Canvas touch_gold");
			Assert.Equal(gold + 2 * plus, Helper.Data.mGoldcoin.Value);

			gold = Helper.Data.mGoldcoin.Value;
			// 260101 auto-taps through the 12 seconds. The doubling buff is still on, so every
			// payout is 2 * plus and the total is a positive multiple of it, e.g. 7 taps at plus 5
			// give 70.
			Play.Do("op UIPanelBagSkill UseSkill id=260101", "wait 12");
			var earned = Helper.Data.mGoldcoin.Value - gold;
			Assert.True(earned > 0 && earned % (2 * plus) == 0);
			// 00:04: means under five minutes left, and both the buff icon and the list entry must
			// agree.
			Assert.Contains("mSkillLastTime \"00:04:", Play.Do("show SkillBuff1"));
			Assert.Contains("mSkillLastTime \"00:04:", Play.Do("show SkillList"));
		}

		[Fact]
		public void SkillBuffRunsOutAfterItsMinutes()
		{
			Play.StartInRoom();
			PawFillsOnlyByTaps();
			Helper.AddItem(260102, 1);
			OpenBagTab(601);
			Play.Do("op UIPanelBagSkill UseSkill id=260102", "wait 1");
			Assert.StartsWith("SkillBuff0", Play.Do("show SkillBuff0"));

			// 300 seconds outlasts the buff. Afterwards its icon is gone, the used item has left
			// the bag, and a tap pays plain plus again.
			Play.Do("wait 300");
			Assert.StartsWith("!", Play.Do("show SkillBuff0"));
			Assert.Null(Helper.GetItemByID(260102));
			var gold = Helper.Data.mGoldcoin.Value;
			Play.Do("op Canvas touch_gold");
			Assert.Equal(gold + Helper.Data.mGoldcoinPlus.Value, Helper.Data.mGoldcoin.Value);
		}

		[Fact]
		public void GiftBoxOpensAtOnceForDiamondsOrWhenItsTimerEndsAndItsContentsAreTaken()
		{
			Play.StartInRoom();
			Helper.AddItem(210104, 1);
			Helper.AddItem(210105, 1);
			// Exactly the open-at-once price, so the balance below drops to 0.
			Helper.AddDiamond(200);
			OpenBagTab(101);

			Play.Do("op UIPanelBagGift gift_openim id=210104", "wait 3");
			Assert.Equal(0, Helper.Data.mDiamond);
			Assert.Equal(0, Count(210104));
			// The reveal panel names the contents before they are taken.
			string reveal = Play.Do("show UIPanelAwardGetGift");
			Assert.Contains("mItemName \"小鱼干\"", reveal);
			Assert.Contains("mItemName \"逗猫棒\"", reveal);
			Play.Do("tap BtnGetGiftItems", "wait 1");
			// Taking the contents gives two of 220105 and one of 220104, and closes the reveal
			// panel.
			Assert.Equal((2, 1), (Count(220105), Count(220104)));
			Assert.StartsWith("!", Play.Do("show UIPanelAwardGetGift"));

			Play.Do("op UIPanelBagGift gift_open id=210105", "wait 1");
			// gift_open starts the box's timer, which reads under a minute (00:5x); after 60 s
			// mButtonGet opens it and taking gives four of 220105.
			Assert.Contains("mTimeOpenLast \"00:5", Play.Do("show GiftList"));
			Play.Do("wait 60", "tap mButtonGet", "wait 3", "tap BtnGetGiftItems", "wait 1");
			Assert.Equal((0, 4), (Count(210105), Count(220105)));
		}

		[Fact]
		public void BoxIsNotTakenBeforeItIsReadyNorOpenedAtOnceWithoutTwoHundredDiamonds()
		{
			Play.StartInRoom();
			Helper.AddItem(210105, 1);
			// One short of the 200-diamond price, so the open-at-once tap changes neither the box
			// count nor the balance.
			Helper.AddDiamond(199);
			OpenBagTab(101);

			Play.Do("tap mButtonOpenIm", "wait 3");
			Assert.Equal((1, 199), (Count(210105), Helper.Data.mDiamond));
			Assert.StartsWith("!", Play.Do("show UIPanelAwardGetGift"));

			// After only 30 of the timer's seconds the Get tap is refused and the box stays in the
			// bag.
			Play.Do("tap mButtonOpen", "wait 30");
			Assert.StartsWith("!", Play.Do("tap mButtonGet"));
			Assert.Equal(1, Count(210105));
		}

		[Fact]
		public void BoxContentsFollowP4AfterTheLeadingCountAsRarityAndCountPairs()
		{
			Play.StartInRoom();
			Helper.AddItem(210204, 1); // p4 "4,a,3,s,2,f,1,g,1"
			Helper.AddDiamond(200);
			OpenBagTab(101);
			Play.Do("op UIPanelBagGift gift_openim id=210204", "wait 6", "tap BtnGetGiftItems", "wait 1");
			// Only entries with a positive count are compared, sorted by id: two of 220101, three
			// of 220102, and one each of 260102 and 260103.
			Assert.Equal(new[] { (220101, 2), (220102, 3), (260102, 1), (260103, 1) },
				Helper.ItemList.Where(i => i.count > 0).Select(i => (i.id, i.count)).OrderBy(i => i.id));
		}

		[Fact]
		public void ItemTipShowsNameAndDescriptionAndASecondTapHidesIt()
		{
			Play.StartInRoom();
			Helper.AddItem(220103, 3);
			OpenBagTab(201);
			// The same itemtip op toggles the tip: the first call shows name and detail, the
			// second hides it.
			Play.Do("op UIPanelBagItem itemtip id=220103");
			Assert.Contains("mTextName \"猫薄荷\"\n  mTextDetail \"B类道具，可以提升猫咪的亲密度。\"", Play.Do("show BagItemTipLeft"));
			Play.Do("op UIPanelBagItem itemtip id=220103");
			Assert.StartsWith("!", Play.Do("show BagItemTipLeft"));
		}

		[Fact]
		public void ShopChestCostsDiamondsAndTheFreeGiftComesByVideoThenCoolsDown()
		{
			using (ConfigServer.Serve())
			{
				Play.StartInRoom();
				AdsReady();
				Helper.AddDiamond(150);
				// 700002 costs 300, so with 150 diamonds the purchase is refused with a tip
				// message and the balance is untouched.
				Assert.Contains("钻石不足，需要300钻石！", Messages("tap BtnShop", "wait 1", "op UIPanelShopGift buygift id=700002"));
				Assert.Equal(150, Helper.Data.mDiamond);

				// 700001 takes 100 of the 150 diamonds, and its award popup opens before the items
				// are credited.
				Play.Do("tap BtnShop", "wait 1", "op UIPanelShopGift buygift id=700001", "wait 6");
				Assert.Equal(50, Helper.Data.mDiamond);
				Assert.Contains("mSkillName \"自动点击卡\"", Play.Do("show UIPanelAwardGet"));
				Play.Do("tap BtnGetAwardItems", "wait 1");
				Assert.Equal((3, 2, 1), (Count(220104), Count(220103), Count(260101)));

				// The video entry grants one 210201 box. After that the button refuses taps and
				// the cooldown text reads 295 to 300 seconds, which allows for time passed since
				// the watch.
				Play.Do("tap BtnShop", "wait 1", "tap mButton_WatchADBtn", "wait 1");
				Assert.Equal(1, Count(210201));
				Play.Do("tap BtnShop", "wait 1");
				Assert.StartsWith("!", Play.Do("tap mButton_WatchADBtn"));
				string wait = System.Text.RegularExpressions.Regex.Match(Play.Do("show ShopGiftList"), "mWaiWatchAdText \"([0-9:]+)\"").Groups[1].Value;
				Assert.InRange(System.TimeSpan.Parse(wait), System.TimeSpan.FromSeconds(295), System.TimeSpan.FromSeconds(300));
			}
		}

		[Fact]
		public void DiamondPackTapGrantsItsDiamondsWithoutPaymentAndTheVideoEntryGrantsTheFreeGift()
		{
			using (ConfigServer.Serve())
			{
				Play.StartInRoom();
				AdsReady();
				Play.Do("tap BtnShop", "wait 1", "op UIPanelShop filter ft=diamond", "wait 1");
				// The row shows 300 diamonds at price 30.0; the tap credits them with no payment
				// step.
				Assert.Contains("Buy700012\n    mDiamondCount \"300\"\n    mBuyPrice \"30.0\"", Play.Do("show UIPanelShopDiamond"));
				Play.Do("tap Buy700012", "wait 1");
				Assert.Equal(300, Helper.Data.mDiamond);

				Play.Do("tap BtnDiamondWatchVideo", "wait 1");
				Assert.Equal(1, Count(210201));
			}
		}

		[Fact]
		public void FreeDiamondsAfterWatchingTheRowsVideosThenClaim()
		{
			using (ConfigServer.Serve())
			{
				Play.StartInRoom();
				AdsReady();
				Play.Do("tap BtnShop", "wait 1", "op UIPanelShop filter ft=videodiamond", "wait 1");
				// Each video raises the row's count by one, and the button then refuses until 300
				// s pass.
				for (int i = 1; i <= 3; i++)
				{
					Play.Do("tap Watch700022", "wait 1");
					Assert.Contains($"mVideoCount \"{i}/3\"", Play.Do("show DiamondVideo700022"));
					Assert.StartsWith("!", Play.Do("tap Watch700022"));
					Play.Do("wait 300");
				}
				// After the third video, watching is closed until the claim, which pays 60 and
				// resets the count to 0/3.
				Assert.StartsWith("!", Play.Do("tap Watch700022"));
				Play.Do("tap Get700022", "wait 1");
				Assert.Equal(60, Helper.Data.mDiamond);
				Assert.Contains("mVideoCount \"0/3\"", Play.Do("show DiamondVideo700022"));
			}
		}

		[Fact]
		public void FloatingVideoButtonShowsWhenAVideoIsReadyAndGivesThreeToEightDiamonds()
		{
			using (ConfigServer.Serve())
			{
				Play.StartInRoom();
				AdsReady();
				Play.Do("wait 5");
				// After 5 s the floating button is up. Its tap returns no output, the button
				// hides, and the popup shows an amount that is credited only on close.
				Assert.Equal("", Play.Do("tap FreeVideoBtn", "wait 1"));
				Assert.StartsWith("!", Play.Do("show FreeVideoBtn"));
				string popup = Play.Do("show UIPanelGetItem");
				int shown = int.Parse(popup.Split("mTextDiamondCount \"")[1].Split('"')[0]);
				Assert.InRange(shown, 3, 8);
				Assert.Equal(0, Helper.Data.mDiamond);
				Play.Do("tap BtnGetItemClose", "wait 1");
				Assert.Equal(shown, Helper.Data.mDiamond);
			}
		}

		[Fact]
		public void RewardPopupGrantsOnCloseOrDoubleAfterAVideoAndTipsFlyToTheCounters()
		{
			using (ConfigServer.Serve())
			{
				Play.StartInRoom();
				AdsReady();
				// The sign award shows 20 diamonds; x2 after a video credits 40. A diamond tip
				// flies to the counter and is gone within 3 s.
				Play.Do("op Canvas Menu_DailySign", "wait 1", "op UIPanelDailySign getsignaward", "wait 1");
				Assert.Contains("mTextDiamondCount \"20\"", Play.Do("show UIPanelGetItem"));
				Play.Do("tap BtnGetItemx2", "wait 1");
				Assert.Equal(40, Helper.Data.mDiamond);
				Assert.Contains("TipDiamond(Clone)", Play.Do("show GetItemTipHelper"));
				Play.Do("wait 3");
				Assert.DoesNotContain("TipDiamond(Clone)", Play.Do("show GetItemTipHelper"));

				// Resetting the stored sign timestamp lets the sign award be taken a second time
				// in this test.
				PlayerPrefs.SetString("currentSignTimestamp", "0");
				Play.Do("op Canvas Menu_DailySign", "wait 1", "op UIPanelDailySign getsignaward", "wait 1");
				Assert.Contains("mItemName \"小鱼干\"\n      mItemCount \"5\"", Play.Do("show UIPanelGetItem"));
				// The tips' layer spans the screen, so (as under a screen-space canvas) it sits at the screen's centre;
				// the item icons come up around that centre, where the tip was asked for.
				Player.Commands.Find("GetItemTipHelper").transform.position = new Vector3(540, 960, 0);
				Play.Do("tap BtnGetItemClose", "wait 0.2");
				var icons = EngineLoop.FindObjectsOfType<TipItem>();
				Assert.NotEmpty(icons);
				// Icons must land within 140 units of x = 540.
				Assert.All(icons, icon => Assert.InRange(icon.transform.position.x, 400f, 680f));
				Play.Do("wait 0.8");
				// The item is credited after the flight, 0.2 + 0.8 s after close, and the popup is
				// hidden by then.
				Assert.Equal(5, Count(220105));
				Assert.Contains("TipItem(Clone)", Play.Do("show GetItemTipHelper"));
				Assert.StartsWith("!", Play.Do("show UIPanelGetItem"));

				// Two rewards added while the popup is hidden show as two icons; the next popup shows only its own.
				var popup = GMainGame.Instance.mUIPanelGetItem;
				popup.AddShowItemDiamond(3);
				popup.AddShowItem(220105, 1);
				popup.ShowUIPanelGetItem(false, null);
				// Counts icons by splitting the dump: n occurrences of ItemIcon(Clone) give n + 1
				// parts.
				Assert.Equal(2, Play.Do("wait 1", "show UIPanelGetItem").Split("ItemIcon(Clone)").Length - 1);
				Play.Do("tap BtnGetItemClose", "wait 1");
				popup.AddShowItemDiamond(3);
				popup.ShowUIPanelGetItem(false, null);
				Assert.Equal(1, Play.Do("wait 1", "show UIPanelGetItem").Split("ItemIcon(Clone)").Length - 1);
			}
		}
	}
}
