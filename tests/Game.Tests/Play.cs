using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
	/// <summary>Starts the game through the Player's own scenes, as the program does.</summary>
	public static class Play
	{
		public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "cats-" + Guid.NewGuid().ToString("N"));

		/// <summary>A new process of the game on that data folder: the game's static state starts over.</summary>
		public static void Start(string dataFolder)
		{
			FreshProcess();
			Player.Game.Start(dataFolder);
		}

		private static Dictionary<FieldInfo, object> sInitialValues;

		public static void FreshProcess()
		{
			var statics = typeof(GMainGame).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral)).ToList();
			sInitialValues ??= statics.Where(f => !f.IsInitOnly && (f.FieldType.IsValueType || f.FieldType == typeof(string))).ToDictionary(f => f, f => f.GetValue(null));
			foreach (var f in statics)
			{
				var type = f.DeclaringType;
				object value = f.GetValue(null);
				if (sInitialValues.TryGetValue(f, out var initial)) f.SetValue(null, initial);
				else if (!f.IsInitOnly && (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType == type)) f.SetValue(null, null);
				else if (f.IsInitOnly && value != null && value.GetType() == type)
				{
					object fresh = Activator.CreateInstance(type, true);
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						field.SetValue(value, field.GetValue(fresh));
				}
			}
		}

		public static string Do(params string[] commands) => string.Concat(commands.Select(Player.Commands.Run));

		public static string Scene => SceneManager.GetActiveScene().name;

		/// <summary>Starts on a fresh data folder and plays until the main scene is up (optionally with the
		/// level-1 tutorial already done).</summary>
		public static string StartInRoom(bool tutorialDone = false)
		{
			string data = NewDataFolder();
			Application.persistentDataPath = data;
			PlayerPrefs.SetString("GuideStartingTimestamp", BrinoRel.Util.GameUtil.Instance.CurrentDayTimeStamp.ToString());
			if (tutorialDone) PlayerPrefs.SetString("GuideData", "{\"mGuideDataList\":[{\"key\":\"GuideLv1\",\"value\":\"done\"}]}");
			Start(data);
			Do("wait 4");
			return data;
		}
	}
}
