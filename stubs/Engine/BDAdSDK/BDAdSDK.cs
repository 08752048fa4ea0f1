// Stand-in for the ad SDK (namespace BDAdSDK). No ads exist: a load marks the ad as loaded and
// answers its callback, a show clears the mark and answers the callback (full-screen and
// interstitial shows only log). Nothing is paid for.
using System;

namespace BDAdSDK
{
	public class DBParam
	{
		public string NativeIntersititialAdSlotId;
		public string FullScreenVideoAdSlotId;
		public string RewardVideoSlotId;

		public void SetNativeIntersititialAdSlotId(string slotId, string extra) => NativeIntersititialAdSlotId = slotId;
		public void SetFullScreenVideoAdSlotId(string slotId, string extra) => FullScreenVideoAdSlotId = slotId;
		public void SetRewardVideoSlotId(string slotId, string extra) => RewardVideoSlotId = slotId;
	}

	public class BDAdSDK
	{
		public static BDAdSDK Instance { get; } = new BDAdSDK();

		private DBParam mParam;
		private bool mFullScreenVideoLoaded;
		private bool mNativeIntersititialLoaded;
		private bool mRewardLoaded;

		public void Init(DBParam p) => mParam = p;

		public void LoadAllAd()
		{
			LoadFullScreenVideoAd();
			LoadNativeIntersititialAd();
			mRewardLoaded = true;
		}

		public bool IsFullScreenVideoAdLoaded() => mFullScreenVideoLoaded;
		public void LoadFullScreenVideoAd() => mFullScreenVideoLoaded = true;
		public void ShowFullScreenVideoAd()
		{
			mFullScreenVideoLoaded = false;
			UnityEngine.Debug.Log("ads: full-screen video shown (stand-in, no ad)");
		}

		public bool IsNativeIntersititialAdLoaded() => mNativeIntersititialLoaded;
		public void LoadNativeIntersititialAd() => mNativeIntersititialLoaded = true;
		public void ShowNativeIntersititialAd()
		{
			mNativeIntersititialLoaded = false;
			UnityEngine.Debug.Log("ads: native interstitial shown (stand-in, no ad)");
		}

		public bool IsRewardAdLoaded() => mRewardLoaded;

		public void LoadRewardAd(Action<bool> cb)
		{
			mRewardLoaded = true;
			cb?.Invoke(true);
		}

		public void ShowRewardAd(Action cb)
		{
			mRewardLoaded = false;
			cb?.Invoke();
		}
	}
}
