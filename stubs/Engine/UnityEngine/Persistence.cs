// Stand-in for UnityEngine.Application, PlayerPrefs and JsonUtility. The data folder is set by the
// Player (tests use a temp folder); PlayerPrefs are kept in a file there so they survive a restart
// as on a phone. JsonUtility keeps Unity's field rules and hands the work on to Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Application
	{
		private static string sDataPath = Path.Combine(Environment.CurrentDirectory, "data");

		/// <summary>The data folder; the Player sets it from --data.</summary>
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(sDataPath); return sDataPath; }
			set { sDataPath = Path.GetFullPath(value); PlayerPrefs.Reset(); }
		}

		/// <summary>The Player stands in for the phone, not the editor.</summary>
		public static bool isEditor => false;

		public static void Quit() => EngineLoop.QuitRequested = true;
	}

	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		private static Store sStore;
		private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

		private static Store Data
		{
			get
			{
				if (sStore == null)
					sStore = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
				return sStore;
			}
		}

		internal static void Reset() => sStore = null;
		private static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(sStore, Formatting.Indented));

		public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
	}

	public static class JsonUtility
	{
		// Unity's rules: public or [SerializeField] fields, no properties, [NonSerialized] left out,
		// nested classes only when [Serializable], no dictionaries; missing keys keep their defaults.
		private class UnityRules : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type t)
			{
				var list = new List<MemberInfo>();
				for (var k = t; k != null && k != typeof(object); k = k.BaseType)
					foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && Allowed(f.FieldType))
							list.Add(f);
				return list;
			}

			private static bool Allowed(Type t)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
				if (typeof(Delegate).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t)) return false;
				if (t.IsArray) return Allowed(t.GetElementType());
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Allowed(t.GetGenericArguments()[0]);
				return t.IsSerializable;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
			{
				var p = base.CreateProperty(member, ms);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		private static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings
		{
			ContractResolver = new UnityRules(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};

		public static string ToJson(object obj) => ToJson(obj, false);

		public static string ToJson(object obj, bool prettyPrint) =>
			obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, sSettings);

		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrEmpty(json)) return default;
			return JsonConvert.DeserializeObject<T>(json, sSettings);
		}
	}
}
