/*
 * Checks the start flow through Play: a first start on a new data folder shows loading tips and
 * then the GuideStarting story scene, and a later start goes to main_ui; the story ends by itself
 * or through its skip button; the main scene starts with its default windows; and gold survives a
 * quit and restart. Each Play.Start resets static state but reuses the same data folder, which
 * carries the save between starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J1–J4: the loading screen, the story, the main scene's start and the save across a restart.
	public class StartTests
	{
		[Fact]
		public void FirstStartOfTheDayGoesToTheStoryAndASecondToTheMainScene()
		{
			string data = Play.NewDataFolder();
			Play.Start(data);
			Assert.Contains("Tips", Play.Do("show TipsText"));
			Play.Do("wait 3");
			Assert.Equal("GuideStarting", Play.Scene);

			Play.Start(data);
			Play.Do("wait 3");
			Assert.Equal("main_ui", Play.Scene);
		}

		[Fact]
		public void StoryEndsInTheMainSceneByItselfAndByTheSkipButtonLater()
		{
			string data = Play.NewDataFolder();
			Play.Start(data);
			Play.Do("wait 3");
			Assert.Equal("GuideStarting", Play.Scene);
			Assert.Contains("收到一封信", Play.Do("show StoryText"));
			Assert.StartsWith("!", Play.Do("show StorySkipBtn"));
			Play.Do("wait 5");
			Assert.Contains("奶奶", Play.Do("show StoryText"));
			Play.Do("wait 25");
			Assert.Equal("main_ui", Play.Scene);

			// Resetting the stored timestamp to 0 makes the next start play the story again, so
			// the skip button can be tested.
			PlayerPrefs.SetString("GuideStartingTimestamp", "0");
			Play.Start(data);
			Play.Do("wait 3");
			Assert.Equal("GuideStarting", Play.Scene);
			Play.Do("tap StorySkipBtn", "wait 1");
			Assert.Equal("main_ui", Play.Scene);
		}

		[Fact]
		public void MainSceneStartsWithTheDefaultWindowsAndTheComfortLevelShown()
		{
			Play.StartInRoom();
			Assert.Equal("main_ui", Play.Scene);
			Assert.Equal(new[] { (300003, 0), (300004, 0) }, DPlayerHelper.Instance.DFurnitureList.Select(f => (f.id, f.lv)).OrderBy(f => f.id).Take(2));
			// With no windows levelled, gold income equals the base value.
			Assert.Equal(Room.Data.mBasicGoldcoinPlus, (int)Room.Data.mGoldcoinPlus.Value);
			Assert.Contains("Furniture300004(Clone)", Play.Do("show PolyNav2D"));
			Assert.Contains("mLvText \"1\"", Play.Do("show UIComfort"));
		}

		[Fact]
		public void GoldEarnedBeforeQuitIsThereAfterARestart()
		{
			string data = Play.StartInRoom();
			// Two gold taps followed by 6 s of play give a positive balance to carry across the
			// restart.
			Play.Do("op Canvas touch_gold", "op Canvas touch_gold", "wait 6");
			var gold = DPlayerHelper.Instance.Data.mGoldcoin.Value;
			Assert.True(gold > 0);
			Play.Do("quit");

			Play.Start(data);
			Play.Do("wait 4");
			Assert.Equal(gold, DPlayerHelper.Instance.Data.mGoldcoin.Value);
			// The gold label must show the same formatted string the helper produces.
			Assert.Contains($"\"{DPlayerHelper.Instance.GoldcoinString}\"", Play.Do("show UIGold"));
		}
	}
}
