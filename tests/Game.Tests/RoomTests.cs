/*
 * Drives the room scene end to end through Play: each test starts a fresh process in the main
 * scene, adopts a cat through DPlayerHelper and GameScene, then advances time and input with
 * Play.Do commands and checks the cat's animation, its saved DMiao row, depth order, the camera
 * and the demand panel. OwnCat uses GameScene.instance, so it must run after StartInRoom. All
 * tests share the game's static state, which Play.Start resets, so they rely on running one at a
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using BrinoRel.IFSprite;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J13, J15–J18: the cats in the room (wander, pose, tap, demand), depth sorting and the camera.
	public class RoomTests
	{
		/// <summary>Owns the cat the way the game adopts one, then waits for the room to spawn it.</summary>
		private static SpineCat OwnCat(int id)
		{
			DPlayerHelper.Instance.AddNewCat(id);
			GameScene.instance.UpdateNavItems();
			// The short wait lets the room spawn the adopted cat before GetCat looks it up.
			Play.Do("wait 0.2");
			return GameScene.instance.GetCat(id);
		}

		private static Vector3 CameraAt => Camera.main.transform.position;

		/// <summary>
		/// Packs the fields a cat writes into its DMiao row into one tuple, so a change in any of
		/// them shows up in one comparison.
		/// </summary>
		private static (float, float, CatAniState, int) Row(DMiao m) => (m.px, m.py, m.mCatAniState, m.mLeftRight);

		[Fact]
		public void CatsWanderToMovePointsTurnAndTheirPoseComesBackAfterARestart()
		{
			string data = Play.StartInRoom();
			var cat = OwnCat(100001);
			var anim = cat.GetComponent<SpineCatAnimationController>();
			var points = CatMovePoint.Instance.mCatMovePoint.Select(p => p.position).ToList();
			var row = DPlayerHelper.Instance.GetCatById(100001);
			var states = new HashSet<CatAniState>();
			bool arrived = false, left = false, right = false;
			int writes = 0;
			var last = Row(row);
			// Up to 20000 steps of 0.03 s, about 600 s of game time, so several 10 s writes
			// happen; the loop stops early once more than one write has been seen and the cat has
			// reached a move point, faced both ways and shown more than two states.
			for (int i = 0; i < 20000; i++)
			{
				Play.Do("wait 0.03");
				states.Add(anim.catstate);
				// Exact equality, so this only counts when the cat stands precisely on a move
				// point.
				arrived |= points.Any(p => p == cat.transform.position);
				left |= anim.IsLeft();
				right |= !anim.IsLeft();
				if (Row(row) == last) continue;
				// Every 10 s the cat writes its place, state and facing into its DMiao row.
				last = Row(row);
				// The written row must match the live local position and state, with facing stored
				// as 0 for left and 1 for right.
				Assert.Equal((cat.transform.localPosition.x, cat.transform.localPosition.y, anim.catstate, anim.IsLeft() ? 0 : 1), last);
				if (++writes > 1 && arrived && left && right && states.Count > 2) break;
			}
			Assert.True(arrived && left && right && states.Count > 2, $"arrived {arrived} left {left} right {right} states {string.Join(",", states)}");
			Play.Do("wait 6", "quit");

			// Restarts on the same data folder, so the room must rebuild the cat from the saved
			// row.
			Play.Start(data);
			// Polls up to 300 × 0.03 s for the cat to respawn; the null-conditional covers the
			// time before GameScene exists.
			for (int i = 0; i < 300 && GameScene.instance?.GetCat(100001) == null; i++) Play.Do("wait 0.03");
			Play.Do("wait 0.03");
			cat = GameScene.instance.GetCat(100001);
			anim = cat.GetComponent<SpineCatAnimationController>();
			// The respawned cat must match the last row written before quit.
			Assert.Equal(last, (cat.transform.localPosition.x, cat.transform.localPosition.y, anim.catstate, anim.IsLeft() ? 0 : 1));
		}

		[Fact]
		public void AWalkThatCutsAPoseShortKeepsWalkingPastItsFirstLoop()
		{
			Play.StartInRoom();
			var cat = OwnCat(100001);
			var anim = cat.GetComponent<SpineCatAnimationController>();
			// Together with the turn played just before the move, this makes the walk interrupt a
			// pose and then run longer than one walk loop.
			cat.transform.position = new Vector3(30, 10, 0); // far from every move point: no arrival soon
			anim.PlayAnimationTurned();
			anim.ChangeState(CatAniState.STATE_Move);
			Play.Do("wait 1.5");
			Assert.True(anim.IsAnimationMove());
			// After 1.5 s the skeleton must still be on a walking clip.
			Assert.Contains(cat.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName, new[] { "Walk", "Run" });
		}

		[Fact]
		public void RoomObjectsGetTheirDepthRankEveryTenthOfASecond()
		{
			Play.StartInRoom();
			var cat = OwnCat(100001).GetComponent<Renderer>();
			var windows = EngineLoop.FindObjectsOfType<FurnitureObject>().Select(f => f.GetComponentInChildren<Renderer>()).ToList();
			Play.Do("wait 0.2");
			// Cat at the spawn point (0,-2), windows at y 2.5: the windows are drawn behind it.
			var ranks = EngineLoop.FindObjectsOfType<SortObject>().Select(o => o.GetComponentInChildren<Renderer>().sortingOrder).OrderBy(r => r);
			// Three SortObjects get ranks 0, 1 and 2, with no gaps or ties.
			Assert.Equal(new[] { 0, 1, 2 }, ranks);
			Assert.All(windows, w => Assert.True(w.sortingOrder < cat.sortingOrder));

			// Raised to y 3, above the windows at 2.5, the cat must drop to rank 0 by the next 0.1
			// s tick.
			cat.transform.position = new Vector3(10, 3, 0);
			Play.Do("wait 0.15");
			Assert.Equal(0, cat.sortingOrder);
		}

		[Fact]
		public void TappingACatOpensItsMenuUnderTheMainGameAndTheCameraFollowsIt()
		{
			Play.StartInRoom();
			var cat = OwnCat(100001);
			// Dragging left from the screen centre pans the camera right past x 2.
			Play.Do("drag 540 960 140 960");
			Assert.True(CameraAt.x > 2);
			var onCat = Camera.main.WorldToScreenPoint(cat.transform.position);
			// A drag that starts on the cat must not open its menu; only the tap after it does.
			Play.Do(System.FormattableString.Invariant($"drag {onCat.x} {onCat.y} {onCat.x - 200} {onCat.y}"));
			Assert.DoesNotContain("CatMenu", Play.Do("show RoomUI"));
			Play.Do("tap Cat(Clone)", "wait 3");
			// The tap makes the cat's CatTouched the camera target, and 3 s later the camera is
			// centred on it within 0.1.
			Assert.Same(cat.GetComponent<CatTouched>(), SCameraController.Instance.target);
			Assert.Equal(cat.transform.position.x, CameraAt.x, 0.1f);
			Assert.Contains("CatMenu(Clone)", Play.Do("show RoomUI"));

			// Opening the details panel closes the cat menu.
			Play.Do("tap BtnCatDetails", "wait 0.5");
			Assert.True(GMainGame.Instance.mUIPanelCatLike.gameObject.activeSelf);
			Assert.DoesNotContain("CatMenu", Play.Do("show RoomUI"));
		}

		[Fact]
		public void DemandBubbleLeadsToPettingAJumpAndTheRewardInTheBag()
		{
			Play.StartInRoom();
			OwnCat(100001);
			// Polls for up to 40 s of game time until the demand bubble shows.
			for (int i = 0; i < 40 && !Play.Do("show RoomPopUI").Contains("BtnCatDemand"); i++) Play.Do("wait 1");
			Play.Do("tap BtnCatDemand");
			var panel = GMainGame.Instance.mUIPanelDemand;
			Assert.True(panel.gameObject.activeSelf);
			Assert.DoesNotContain("BtnCatDemand", Play.Do("show RoomPopUI"));

			// Four petting drags fill the progress to between 0.7 and 0.9; two more complete it,
			// play Idle3, and 1.5 s later the panel is closed with item 210105 in the bag.
			Play.Do("drag 100 100 1000 1800", "drag 100 100 1000 1800", "drag 100 100 1000 1800", "drag 100 100 1000 1800");
			Assert.InRange(panel.mProgressImage.fillAmount, 0.7f, 0.9f);
			Play.Do("drag 100 100 1000 1800", "drag 100 100 1000 1800");
			Assert.Equal("Idle3", panel.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().AnimationName);
			Play.Do("wait 1.5");
			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal(1, DPlayerHelper.Instance.GetItemCountByID(210105));
		}

		[Fact]
		public void DemandRewardRarityRunsOppositeToTheCatRarity()
		{
			Play.StartInRoom();
			// Each cat id 2 higher pairs with an item id 1 lower, and completing each cat's demand
			// must add exactly one of its item.
			foreach (var (cat, item) in new[] { (100001, 210105), (100003, 210104), (100005, 210103), (100007, 210102), (100009, 210101) })
			{
				GameScene.instance.UpdateCatDemandComplated(cat);
				Assert.Equal(1, DPlayerHelper.Instance.GetItemCountByID(item));
			}
		}

		[Fact]
		public void DragPansWithinTheAreaAndNewPiecesAndCatsBringTheCameraToThem()
		{
			Play.StartInRoom();
			// Area 1 is 24 wide and the view 6.75: the camera stays within x ±8.625.
			Play.Do("drag 100 900 1000 900", "drag 100 900 1000 900", "drag 100 900 1000 900", "wait 2");
			Assert.Equal(-8.625f, CameraAt.x, 0.01f);
			Play.Do("drag 1000 900 100 900", "drag 1000 900 100 900", "drag 1000 900 100 900", "drag 1000 900 100 900", "drag 1000 900 100 900", "wait 2");
			Assert.Equal(8.625f, CameraAt.x, 0.01f);

			// Window 300004 at level 10 opens area 2 (x -12..36); piece 300007 stands there at (14,-2).
			DPlayerHelper.Instance.DFurnitureList.First(f => f.id == 300004).lv = 10;
			// The test coin button in the settings panel supplies gold for the purchase that
			// follows.
			Play.Do("drag 540 900 600 900", "op Canvas Menu_Setting", "op UIPanelSetting touch_test_getcoin", "op UIPanelSetting close");
			Play.Do("tap BtnFurniture", "op UIPanelFurniture buyitem id=300007", "wait 3");
			// Buying the piece moves the camera to x 14 and y −1, next to the piece at (14, −2).
			Assert.Equal(14f, CameraAt.x, 0.1f);
			Assert.Equal(-1f, CameraAt.y, 0.1f);
			// Getting a new cat brings the camera back to x 0, where cats spawn.
			Play.Do("tap BtnCat", "op UIPanelCat getitem id=100001", "wait 3");
			Assert.Equal(0f, CameraAt.x, 0.1f);
		}
	}
}
