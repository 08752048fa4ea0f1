// Stand-in for UnityEngine.Resources and TextAsset: text assets are read from the Resources folder
// beside the build output (Resources/<path>.json|.txt); other assets (prefabs) are what the Player
// registered under a path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		/// <summary>The Player and tests register prefabs here under the path the code loads them by.</summary>
		public static void Register(string path, Object asset) => sAssets[path] = asset;

		public static Object Load(string path)
		{
			if (sAssets.TryGetValue(path, out var asset)) return asset;
			foreach (var ext in new[] { ".json", ".txt", ".bytes" })
			{
				var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object => Load(path) as T;

		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest(Load<T>(path));
	}
}
