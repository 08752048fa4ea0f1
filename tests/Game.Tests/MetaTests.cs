/*
 * Plays the game's meta features through the Play driver and checks both the save and PlayerPrefs.
 * It covers daily sign-in, offline earnings, main and daily tasks, the level-1 tutorial, settings
 * and exchange codes, GM ops, sound, the right-hand menu buttons and the AutoTest component.
 * Several tests quit and call Play.Start again on the same data folder to see what survives a
 * restart. Before that, they move saved times back, through PlayerPrefs or by editing gd.json, so
 * the game sees time as having passed. Tests that need a reward video run inside
 * ConfigServer.Serve and wait for the video before using it.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using BrinoRel.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J27–J33, J38, J39: sign-in, offline earnings, tasks, tutorial, settings, GM ops, sound, the
	// right-hand menu and the AutoTest driver, played through the Player's commands.
	public class MetaTests
	{
		private static int Diamonds => DPlayerHelper.Instance.Data.mDiamond;
		private static BigInteger Gold => DPlayerHelper.Instance.Data.mGoldcoin.Value;
		private static BigInteger Rate => DPlayerHelper.Instance.Data.mGoldcoinPlus.Value;
		/// <summary>
		/// The show command's reply starts with "!" when the object cannot be shown, so this is
		/// true only when it can.
		/// </summary>
		private static bool Shown(string name) => !Play.Do("show " + name).StartsWith("!");

		// Away for that long: the pause time the game kept, set back as the phone's clock would have it.
		private static void Away(int seconds) => PlayerPrefs.SetString("LastPauseTime", (GameUtil.Instance.CurrentTimeStamp - seconds * 1000L).ToString());

		// The last sign-in moved to yesterday, so today is a new sign-in day.
		private static void SignedYesterday() => PlayerPrefs.SetString("currentSignTimestamp", (GMainGame.Instance.mUIPanelDailySign.GetTodayTimestamp() - 86400).ToString());

		// A room above comfort level 1 (the sign-in opens by itself only then): every furniture piece by GM op, saved, quit.
		private static string RoomWithComfort()
		{
			string data = Play.StartInRoom();
			// The GM op places every piece, and the run waits and quits; the returned data folder
			// lets a test start again on that save.
			Play.Do("op Canvas Menu_Setting", "op UIPanelSetting touch_test_unlockfurniture", "wait 6", "quit");
			return data;
		}

		// Runs frames until the config has come and a reward video is loaded.
		private static void WaitForVideo()
		{
			// Allows up to 100 waits of 0.1 s, ten seconds of game time, before the assert fails.
			for (int i = 0; i < 100 && !SDKManager.Instance.CanPlayRewardVideoLoaded; i++) Play.Do("wait 0.1");
			Assert.True(SDKManager.Instance.CanPlayRewardVideoLoaded);
		}

		[Fact]
		public void SignInOpensAtStartWhenDueAndPaysOnceADay()
		{
			string data = RoomWithComfort();
			Play.Start(data);
			// The four-second wait lets the start-up panels open.
			Play.Do("wait 4");
			Assert.True(Shown("UIPanelDailySign"));
			int diamonds = Diamonds;
			// Day 1 of the sign-in pays 20 diamonds; the item panel shows them, and they are added
			// once it is closed.
			Play.Do("op UIPanelDailySign getsignaward");
			Assert.Contains("mTextDiamondCount \"20\"", Play.Do("show UIPanelGetItem"));
			Play.Do("tap BtnGetItemClose", "wait 1");
			Assert.Equal(diamonds + 20, Diamonds);

			// A second sign-in the same day is refused, and the next start does not open it.
			Play.Do("op Canvas Menu_DailySign", "op UIPanelDailySign getsignaward", "wait 1");
			Assert.False(Shown("UIPanelGetItem"));
			Assert.Equal(diamonds + 20, Diamonds);
			Play.Do("quit");
			Play.Start(data);
			Play.Do("wait 4");
			Assert.False(Shown("UIPanelDailySign"));
		}

		[Fact]
		public void SignInDoublesByVideoAndStartsOverAfterDaySeven()
		{
			using (ConfigServer.Serve())
			{
				Play.StartInRoom();
				WaitForVideo();
				// Sign day 6 with the last sign-in yesterday makes this claim day 7, which pays
				// 100, and the video doubles it to 200.
				PlayerPrefs.SetInt("currentSignDay", 6);
				SignedYesterday();
				int diamonds = Diamonds;
				Play.Do("op Canvas Menu_DailySign", "op UIPanelDailySign getsignaward", "tap BtnGetItemx2", "wait 1");
				Assert.Equal(diamonds + 2 * 100, Diamonds);
				Assert.Equal(7, PlayerPrefs.GetInt("currentSignDay"));

				// Moving the sign-in back a day again makes the next claim wrap to day 1, which
				// pays 20; closing normally does not double it.
				SignedYesterday();
				Play.Do("op Canvas Menu_DailySign", "op UIPanelDailySign getsignaward", "tap BtnGetItemClose", "wait 1");
				Assert.Equal(diamonds + 2 * 100 + 20, Diamonds);
				Assert.Equal(1, PlayerPrefs.GetInt("currentSignDay"));
			}
		}

		[Fact]
		public void OfflineEarningsAfterARestartDoubleByVideoThenTheSignInOpens()
		{
			using (ConfigServer.Serve())
			{
				string data = RoomWithComfort();
				// A 1000 s absence earns 1000 / 50 = 20 times the gold rate, and the video doubles
				// that to 40 × Rate.
				Away(1000);
				Play.Start(data);
				Play.Do("wait 4");
				Assert.Contains("mGetCoin", Play.Do("show UIPanelOffLine"));
				// The offline panel comes first, and the sign-in opens only once it is claimed.
				Assert.False(Shown("UIPanelDailySign"));
				WaitForVideo();
				var gold = Gold;
				Play.Do("op UIPanelOffLine get_awartx2", "wait 1");
				Assert.Equal(gold + 2 * 20 * Rate, Gold);
				Assert.False(Shown("UIPanelOffLine"));
				Assert.True(Shown("UIPanelDailySign"));
			}
		}

		[Fact]
		public void OfflineEarningsNeedOverTwoMinutesAwayAndCountAtMostADay()
		{
			Play.StartInRoom();
			var gold = Gold;
			// Pause and resume go through the same pause-time path as a phone leaving the app and
			// coming back.
			Play.Do("pause");
			// 100 s is under the two-minute threshold, so no panel opens.
			Away(100);
			Play.Do("resume", "wait 1");
			Assert.False(Shown("UIPanelOffLine"));

			Play.Do("pause");
			// Three days away is capped at 24 hours: 86400 / 50 = 1728 times the rate, paid
			// without doubling.
			Away(3 * 24 * 3600);
			Play.Do("resume", "wait 1");
			string panel = Play.Do("show UIPanelOffLine");
			Assert.Contains("mTimeHour \"24\"", panel);
			Play.Do("op UIPanelOffLine get_awart", "wait 1");
			Assert.Equal(gold + 24 * 3600 / 50 * Rate, Gold);
		}

		[Fact]
		public void PawTapsAdvanceTheMainTaskWhoseAwardPaysDiamondsAndChainsOn()
		{
			Play.StartInRoom();
			// Ten paw taps finish the first main task; its award pays 10 diamonds, and the next
			// task, 50 taps, takes its place.
			for (int i = 0; i < 10; i++) Play.Do("tap BtnTouchGold");
			Play.Do("tap PTaskFloatBtn", "wait 1");
			string tasks = Play.Do("show UIPanelTask");
			Assert.Contains("mTaskName \"点击猫爪10次\"", tasks);
			Assert.Contains("mTaskProgressText \"10/10\"", tasks);
			int diamonds = Diamonds;
			Play.Do("tap mGetAward", "wait 1");
			Assert.Equal(diamonds + 10, Diamonds);
			Assert.Contains("mTaskName \"点击猫爪50次\"", Play.Do("show UIPanelTask"));

			Play.Do("op UIPanelTask dailytask");
			tasks = Play.Do("show UIPanelTaskDaily");
			// Each of the three daily tap tasks counts the same ten taps toward its goal.
			Assert.Equal(3, tasks.Split('\n').Count(l => l.Contains("mTaskName \"今日点击猫爪")));
			Assert.Equal(3, tasks.Split('\n').Count(l => l.Contains("mTaskProgressText \"10/")));
		}

		[Fact]
		public void DailyTasksRenewOnANewDay()
		{
			string data = Play.StartInRoom();
			for (int i = 0; i < 5; i++) Play.Do("tap BtnTouchGold");
			Play.Do("wait 6", "quit");
			// The save's task day set back to yesterday, as the phone's clock would make it.
			string save = Path.Combine(data, "gd.json");
			// The task day is kept in milliseconds, so one day back is 86,400,000; the replace
			// only matches the save's exact spacing of name and value.
			long today = GameUtil.Instance.CurrentDayTimeStamp;
			File.WriteAllText(save, File.ReadAllText(save).Replace($"\"mTaskDayTime\": {today}", $"\"mTaskDayTime\": {today - 86400000}"));

			Play.Start(data);
			Play.Do("wait 4", "tap PTaskFloatBtn", "op UIPanelTask dailytask");
			// After the restart the task day is today again, and all three daily tasks are back at
			// zero progress.
			Assert.Equal(today, DPlayerHelper.Instance.Data.mTaskDayTime);
			string tasks = Play.Do("show UIPanelTaskDaily");
			Assert.Equal(3, tasks.Split('\n').Count(l => l.Contains("mTaskProgressText \"0/")));
		}

		[Fact]
		public void LevelOneTutorialRunsOnceOnAFreshSave()
		{
			string data = Play.StartInRoom();
			// A fresh save without tutorialDone opens the level-1 guide at its paw step, and each
			// later step starts once the player does what the step before asks.
			Assert.Contains("点击猫爪10次", Play.Do("show GuideHelper"));
			for (int i = 0; i < 10; i++) Play.Do("tap BtnTouchGold");
			Play.Do("tap GuideClickPanel", "wait 1");
			Assert.Contains("来买一件家具吧", Play.Do("show GuideHelper"));
			Play.Do("tap BtnFurniture", "wait 1", "tap n0/mBuyButton", "wait 1");
			Assert.Contains("收养猫咪", Play.Do("show GuideHelper"));
			Play.Do("tap BtnCat", "wait 1", "tap n0/mBtnGet", "wait 2");
			// Adopting during the guide gives exactly one cat.
			Assert.Single(DPlayerHelper.Instance.Data.mDMiaoList);
			Play.Do("op UIPanelGetNewCat fadeout", "wait 1");
			Assert.Contains("努力赚取猫爪币", Play.Do("show GuideHelper"));
			Play.Do("tap GuideClickPanel", "wait 2", "quit");

			Play.Start(data);
			Play.Do("wait 4");
			string guide = Play.Do("show GuideHelper");
			// After a restart the finished guide shows no hand and no text, and its level-1 object
			// is not shown.
			Assert.DoesNotContain("GuideHand", guide);
			Assert.DoesNotContain("GuideTextObject", guide);
			Assert.False(Shown("GuideLv1"));
		}

		[Fact]
		public void SettingsKeepTheSwitchesAndVolumeAndCheckTheExchangeCode()
		{
			string data = Play.StartInRoom();
			int diamonds = Diamonds;
			// Music and sound start off; tapping turns both on, and the slider saves the volume as
			// 40.
			Play.Do("op Canvas Menu_Setting", "tap BtnMusic", "tap BtnSound", "set mSliderSound 40");
			Assert.Equal((1, 1, 40), (PlayerPrefs.GetInt("music_enable"), PlayerPrefs.GetInt("sound_enable"), PlayerPrefs.GetInt("sound_value")));
			// An empty code and an unknown code each get their own tip; the code set after them
			// pays 2000 diamonds.
			Play.Do("tap BtnExchange");
			Assert.Contains("请输入兑换码", Play.Do("show MessageTipHelper"));
			Play.Do("set mInputField_XCode nothing", "tap BtnExchange");
			Assert.Contains("兑换码无效", Play.Do("show MessageTipHelper"));
			// Both tips share the prefab's clips: each still ends with one finish event.
			Assert.Single(MessageTipHelper.Instance.mTipMessage.GetComponent<DMessage>().AniClip_In.events);
			Play.Do("set mInputField_XCode Whosyourdaddy", "tap BtnExchange");
			Assert.Equal(diamonds + 2000, Diamonds);
			Play.Do("quit");

			Play.Start(data);
			Play.Do("wait 4", "op Canvas Menu_Setting");
			var setting = GMainGame.Instance.mUIPanelSetting;
			// After the restart the settings panel restores both switches and the slider from
			// PlayerPrefs.
			Assert.Equal((true, true, 40f), (setting.mBtnMusic.Select, setting.mBtnSound.Select, setting.mSliderSound.value));
		}

		[Fact]
		public void GmOpsGiveThingsAndClearDataReloadsWithAFreshPlayer()
		{
			Play.StartInRoom();
			Play.Do("op Canvas Menu_Setting");
			// Each GM op gives one thing: 1000 diamonds, 100000 gold, every configured item, one
			// cat, and all furniture placed in the navigation area.
			Play.Do("op UIPanelSetting touch_test_getdiamond", "op UIPanelSetting touch_test_getcoin", "op UIPanelSetting touch_test_getitem",
				"op UIPanelSetting touch_test_addcat", "op UIPanelSetting touch_test_unlockfurniture", "wait 1");
			Assert.Equal((1000, new BigInteger(100000)), (Diamonds, Gold));
			Assert.Single(DPlayerHelper.Instance.Data.mDMiaoList);
			Assert.Equal(CfgDataHelper.Instance.CfgCD2ItemList.Count, DPlayerHelper.Instance.Data.mDItemList.Count);
			Assert.Contains("Furniture300001(Clone)", Play.Do("show PolyNav2D"));

			// Clearing data reloads the main_ui scene with a zeroed player and no cat list.
			Play.Do("op UIPanelSetting touch_test_clear", "wait 2");
			Assert.Equal("main_ui", Play.Scene);
			Assert.Equal((0, BigInteger.Zero), (Diamonds, Gold));
			Assert.Null(DPlayerHelper.Instance.CatList);
			Assert.DoesNotContain("Furniture300001(Clone)", Play.Do("show PolyNav2D"));
		}

		[Fact]
		public void SoundsPlayOnlyWhileSoundIsOnAndMusicFollowsItsSwitch()
		{
			Play.StartInRoom();
			var effects = IFSoundManager.Instance.GetComponent<AudioSource>();
			Play.Do("tap BtnFurniture", "wait 1");
			// With sound off by default, no effect plays and no Music object exists.
			Assert.Null(effects.lastPlayed);
			Assert.False(Shown("Music"));

			// Turning both on with the slider at 50 sets both audio sources to volume 0.5.
			Play.Do("key escape", "op Canvas Menu_Setting", "tap BtnSound", "tap BtnMusic", "set mSliderSound 50", "wait 0.1");
			Assert.True(Shown("Music"));
			Assert.Equal((0.5f, 0.5f), (effects.volume, IFSoundManager.Instance.mAudioSourceMusic.volume));
			Play.Do("tap BtnExchange");
			// Buttons play the click clip, and claiming a reward plays get_reward.
			Assert.Equal("click", effects.lastPlayed.name);
			Play.Do("op Canvas Menu_DailySign", "op UIPanelDailySign getsignaward");
			Assert.Equal("get_reward", effects.lastPlayed.name);
			Play.Do("tap BtnGetItemClose", "op Canvas Menu_Setting");

			Play.Do("tap BtnSound", "tap BtnMusic");
			// lastPlayed is cleared by hand so that the next check sees only what plays after
			// sound is switched off.
			effects.lastPlayed = null;
			Play.Do("tap BtnExchange");
			Assert.Null(effects.lastPlayed);
			Assert.False(Shown("Music"));
		}

		[Fact]
		public void RightMenuSignInAndSettingsButtonsOpenTheirPanels()
		{
			Play.StartInRoom();
			Play.Do("tap BtnDailySign");
			Assert.True(Shown("UIPanelDailySign"));
			// Escape closes the sign-in panel before the settings button opens its own panel.
			Play.Do("key escape", "wait 1", "tap BtnSetting");
			Assert.False(Shown("UIPanelDailySign"));
			Assert.True(Shown("UIPanelSetting"));
		}

		[Fact]
		public void AutoTestLoadsTestDataAndTapsThePawEveryTenthOfASecond()
		{
			string data = Play.StartInRoom();
			// testdata.json sets diamonds to 321 and an empty statistics list, and the AutoTest
			// component loads these over the save's values.
			File.WriteAllText(Path.Combine(data, "testdata.json"), "{\"mDiamond\": 321, \"mDStatisticsList\": []}");
			var auto = Player.Scenes.Add<AutoTest>("AutoTest");
			auto.mGMainGame = GMainGame.Instance;
			// The component needs the game and paw-button references set before it runs.
			auto.mBtnTouchGold = Player.Commands.Find("BtnTouchGold").GetComponent<BtnTouchGold>();
			Play.Do("wait 1");
			Assert.Equal(321, Diamonds);
			// One second at one tap per 0.1 s comes to about ten taps; the range allows one more
			// or one fewer for frame timing.
			Assert.InRange(DPlayerHelper.Instance.GetStatistics(1001).param1Value, 9, 11);
		}
	}
}
