/*
 * Checks the platform layer: the remote config fetched from ConfigServer, reward videos and
 * interstitials, analytics lines and the back key. Logged captures what a step writes to the error
 * stream, where the ad and analytics calls are logged, so tests can search that text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J35–J37: remote config and ads, analytics, the back key.
	public class PlatformTests
	{
		private static string Logged(Action play)
		{
			var old = Console.Error;
			var log = new StringWriter();
			Console.SetError(log);
			// The finally puts the old writer back even when the step throws, so later output
			// still reaches it.
			try { play(); }
			finally { Console.SetError(old); }
			return log.ToString();
		}

		[Fact]
		public void ConfigIsFetchedAndRefetchedAndAdsCallBack()
		{
			using (ConfigServer.Serve())
			{
				// RequestsAtLeast(0) returns the current count at once, so before holds the
				// requests that earlier tests made.
				int before = ConfigServer.RequestsAtLeast(0);
				Play.StartInRoom();
				Assert.True(SDKManager.Instance.CanShowAD_Vivo());
				Assert.Equal(before + 1, ConfigServer.RequestsAtLeast(before + 1));

				bool rewarded = false;
				SDKManager.Instance.ShowRewardVideo(() => rewarded = true);
				Play.Do("wait 1");
				Assert.True(rewarded);

				// The reward show started the shared cooldown: a resume shows no interstitial until it ends.
				Assert.DoesNotContain("interstitial", Logged(() => Play.Do("pause", "resume")));
				// Waiting 150 s ends the cooldown and lets the config be fetched a second time;
				// only after that does a resume show an interstitial.
				Play.Do("wait 150");
				Assert.Equal(before + 2, ConfigServer.RequestsAtLeast(before + 2));
				Assert.Contains("interstitial", Logged(() => Play.Do("pause", "resume")));
			}
		}

		[Fact]
		public void WithoutTheServerOrWithAReplyThatIsNotJsonAdsFallBackToTheBundledConfig()
		{
			Play.StartInRoom();
			Assert.True(SDKManager.Instance.CanShowAD_Vivo());

			// A folder served in place of the config stubs answers the app's config path with an
			// HTML page, so the reply is not JSON.
			string portal = Play.NewDataFolder();
			Directory.CreateDirectory(Path.Combine(portal, "app/appid"));
			File.WriteAllText(Path.Combine(portal, "app/appid/com.example.dreamkittyhome.vivo.json"), "<html>sign in to the wifi</html>");
			using (ConfigServer.Serve(portal))
			{
				Play.StartInRoom();
				Assert.True(SDKManager.Instance.CanShowAD_Vivo());
			}
		}

		[Fact]
		public void AdoptingACatReportsTheCatEvent()
		{
			Play.StartInRoom();
			string log = Logged(() => Play.Do("tap BtnCat", "wait 1", "op UIPanelCat getitem id=100001", "wait 1"));
			Assert.Contains("analytics: ReportTeaEventI1 Cat count 1", log);
		}

		[Fact]
		public void BackKeyClosesTheTopPanelElseQuitsThroughTheAndroidLayer()
		{
			Play.StartInRoom();
			Play.Do("tap BtnFurniture", "wait 1");
			Assert.True(GMainGame.Instance.mMenuButton.IsShown());
			// The first escape closes the open menu without quitting; the second, with nothing
			// open, quits.
			Play.Do("key escape", "wait 1");
			Assert.False(GMainGame.Instance.mMenuButton.IsShown());
			Assert.False(EngineLoop.HasQuit);
			Play.Do("key escape", "wait 1");
			Assert.True(EngineLoop.HasQuit);
		}
	}
}
