// The start: does the Unity player's part for the game's scripts. It registers the scenes and
// prefabs (Scenes.cs), loads the boot scene, then reads commands from standard input, one a line
// (Commands.cs); end of input or `quit` quits the way a phone app does (OnApplicationQuit).
using System;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = "data";
			for (int i = 0; i < args.Length - 1; i++)
				if (args[i] == "--data") data = args[i + 1];
			Game.Start(data);
			string line;
			while (!EngineLoop.HasQuit && (line = Console.ReadLine()) != null)
			{
				string output = Commands.Run(line);
				if (output.Length > 0) Console.Write(output);
			}
			if (!EngineLoop.HasQuit) Commands.Run("quit");
			return 0;
		}
	}

	public static class Game
	{
		public const string BootScene = "MainLoad";

		/// <summary>A fresh player on the given data folder, with the boot scene loaded.</summary>
		public static void Start(string dataFolder)
		{
			EngineLoop.Reset();
			Application.persistentDataPath = dataFolder;
			Scenes.Register();
			UnityEngine.SceneManagement.SceneManager.LoadNow(BootScene);
			EngineLoop.Frame();
		}
	}
}
