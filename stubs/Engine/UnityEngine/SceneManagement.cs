// Stand-in for UnityEngine.SceneManagement: scenes are builders the Player registers by name.
// Loading destroys the objects not kept by DontDestroyOnLoad, then runs the builder; the objects it
// creates are awoken together when it ends, as after a scene load in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		private static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
		private static Scene sActive;
		private static string sPending;
		private static AsyncOperation sPendingOp;

		public static void Register(string sceneName, Action builder) => sBuilders[sceneName] = builder;

		internal static void Reset() { sActive = default; sPending = null; sPendingOp = null; }

		public static Scene GetActiveScene() => sActive;

		public static void LoadScene(string sceneName) => sPending = sceneName;

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			sPending = sceneName;
			return sPendingOp = new AsyncOperation();
		}

		internal static void LoadPending()
		{
			if (sPending == null) return;
			string name = sPending;
			var op = sPendingOp;
			sPending = null;
			sPendingOp = null;
			LoadNow(name);
			if (op != null) op.isDone = true;
		}

		/// <summary>Loads a scene at once (the Player's first scene).</summary>
		public static void LoadNow(string sceneName)
		{
			if (!sBuilders.TryGetValue(sceneName, out var builder)) { Debug.LogError($"Scene '{sceneName}' is not registered"); return; }
			foreach (var go in EngineLoop.Roots)
				if (!go.mKeepOnLoad) EngineLoop.DestroyNow(go);
			sActive = new Scene { name = sceneName };
			using (EngineLoop.SceneScope()) builder();
		}
	}
}
