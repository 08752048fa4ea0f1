// Stand-in for the game's Android activity (UnityPlayer.currentActivity on the Java side): a plain
// stand-in, not a rebuilt native layer. It is the default AndroidJavaObject.CallHandler and answers
// the Cs2Java calls of AndroidSDK the way the native layer would, through UnitySendMessage to the
// object named by SetU3DGameObjectName, on a later frame (frame clock): a reward video loads
// (RewardVideoLoadedCallback after LoadSeconds), shows (RewardVideoActivityCallback on the next frame)
// and completes (RewardVideoActivityCompleteCallback after PlaySeconds); SetAdSDKParam with ads on
// answers InitSDKCallBack; Exit answers OnExitFromJava; interstitials only log; ReportTeaEvent*
// prints the event and its arguments on standard error. Other methods are ignored. No ad exists and
// nothing bills anyone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class AndroidActivity
	{
		private const float LoadSeconds = 0.5f;
		private const float PlaySeconds = 0.5f;

		private static string sObjectName;
		private static readonly List<Message> sQueue = new List<Message>();

		private class Message
		{
			public GameObject target;
			public string method;
			public string arg;
			public int frame;
			public float due;
		}

		static AndroidActivity() { EngineLoop.PostUpdate += Deliver; }

		internal static object Call(string method, object[] args)
		{
			switch (method)
			{
				case "SetU3DGameObjectName":
					sObjectName = (string)args[0];
					break;
				case "SetAdSDKParam":
					if (string.Equals((string)args[0], "true", StringComparison.OrdinalIgnoreCase))
						UnitySendMessage("InitSDKCallBack", "InitSDK success", 0);
					break;
				case "LoadRewardVideo":
					UnitySendMessage("RewardVideoLoadedCallback", null, LoadSeconds);
					break;
				case "StartRewardVideoActivity":
					UnitySendMessage("RewardVideoActivityCallback", null, 0);
					UnitySendMessage("RewardVideoActivityCompleteCallback", null, PlaySeconds);
					break;
				case "StartInterstitialActivity":
					Debug.Log("ads: interstitial shown (stand-in, no ad)");
					break;
				case "Exit":
					UnitySendMessage("OnExitFromJava", null, 0);
					break;
				default:
					if (method.StartsWith("ReportTeaEvent"))
						Debug.Log("analytics: " + method + " " + string.Join(" ", args));
					break;
			}
			return null;
		}

		// Queued for the live object of that name; it answers on a later frame once seconds have passed.
		private static void UnitySendMessage(string method, string arg, float seconds)
		{
			var target = EngineLoop.FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.name == sObjectName);
			if (target == null) return;
			sQueue.Add(new Message { target = target.gameObject, method = method, arg = arg, frame = Time.frameCount, due = Time.time + seconds });
		}

		private static void Deliver()
		{
			foreach (var m in sQueue.ToArray())
			{
				if (Time.frameCount <= m.frame || Time.time < m.due) continue;
				sQueue.Remove(m);
				// An object destroyed (or forgotten by EngineLoop.Reset) meanwhile gets nothing.
				if (!EngineLoop.FindObjectsOfType<Transform>().Contains(m.target.transform)) continue;
				if (m.arg == null) m.target.SendMessage(m.method);
				else SendMessage(m.target, m.method, m.arg);
			}
		}

		// SendMessage with one argument, which the core's SendMessage(string) lacks.
		private static void SendMessage(GameObject go, string method, object arg)
		{
			foreach (var c in go.GetComponents<Component>()) EngineLoop.Invoke(c, method, arg);
		}
	}
}
