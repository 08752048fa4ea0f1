// Stand-in for Unity's player loop: the frame clock (Time), message dispatch to the most derived
// Awake/Start/Update/LateUpdate/OnApplicationPause/OnApplicationQuit (any visibility), coroutines
// (WaitForSeconds, WaitForEndOfFrame, AsyncOperation, a plain value = one frame), Destroy at the end
// of the frame and pending scene loads. The Player (stubs/Player) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameSeconds = 1f / 30f;

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<Object> sDestroyQueue = new List<Object>();
		internal static int sAssetScope;
		internal static int sDeferAwake;
		private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Each frame after every Update, before LateUpdate (tweens run here).</summary>
		public static event Action PostUpdate;
		/// <summary>After the end of each frame (one-frame input is cleared here).</summary>
		public static event Action FrameEnd;

		public static bool QuitRequested { get; internal set; }
		public static bool HasQuit { get; private set; }

		/// <summary>Forgets every object, coroutine, scene and clock value: a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (var go in sObjects)
			{
				go.mDestroyed = true;
				foreach (var c in go.mComponents) c.mDestroyed = true;
			}
			sObjects.Clear();
			sDestroyQueue.Clear();
			sCoroutines.Clear();
			sAssetScope = sDeferAwake = 0;
			QuitRequested = HasQuit = false;
			Time.Reset();
			SceneManagement.SceneManager.Reset();
			PlayerPrefs.Reset();
		}

		/// <summary>Objects created inside this scope are assets (prefabs): they get no messages. Their
		/// empty slots are filled at the end of the scope, inside their own tree.</summary>
		public static IDisposable AssetScope()
		{
			sAssetScope++;
			int first = sAssets.Count;
			return new Scope(() =>
			{
				foreach (var go in sAssets.GetRange(first, sAssets.Count - first)) FillSlots(go, false);
				if (--sAssetScope == 0) sAssets.Clear();
			});
		}

		/// <summary>Objects created inside this scope are awoken together at its end, as a scene load does;
		/// before that the slots the builder left empty are filled.</summary>
		public static IDisposable SceneScope()
		{
			sDeferAwake++;
			int first = sObjects.Count;
			return new Scope(() =>
			{
				if (--sDeferAwake > 0) return;
				sBuilt = FindObjectsOfType<Component>(true);
				foreach (var go in sObjects.GetRange(first, sObjects.Count - first)) FillSlots(go, true);
				sBuilt = null;
				foreach (var go in sObjects.ToArray()) if (go.transform.parent == null) AwakeTree(go);
			});
		}

		private static readonly List<GameObject> sAssets = new List<GameObject>();
		private static List<Component> sBuilt;

		/// <summary>Slots ("DeclaringClass.field") that stay empty, as runtime-only references do in a scene.</summary>
		public static readonly HashSet<string> EmptySlots = new HashSet<string>();

		// Unity never hands a script an empty list or [Serializable] field, and the editor scene wires the
		// component slots. Here: a list or class gets an empty one; a component slot gets that component on
		// the same object, else one the scene builder made below it, else (the scene's singletons and the
		// camera) one the builder made anywhere, else a new child named after the field carrying that
		// component; a GameObject slot gets a new child.
		// Assets (and the Animator/AudioSource that play them) stay empty.
		private static void FillSlots(GameObject go, bool scene)
		{
			foreach (var c in go.mComponents.ToArray())
			{
				if (c is Transform || c.GetType().Assembly == typeof(Object).Assembly) continue;
				foreach (var f in Object.SerialisedFields(c.GetType()))
				{
					if (f.GetValue(c) != null || EmptySlots.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
					var t = f.FieldType;
					if (t == typeof(string)) continue;
					if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
					else if (!typeof(Object).IsAssignableFrom(t)) f.SetValue(c, Activator.CreateInstance(t, true));
					else if (t == typeof(GameObject)) f.SetValue(c, NewChild(go, f.Name).gameObject);
					else if (t == typeof(Transform) || t == typeof(RectTransform)) f.SetValue(c, NewChild(go, f.Name));
					else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !typeof(Animator).IsAssignableFrom(t) && !typeof(AudioSource).IsAssignableFrom(t))
					{
						Component found = go.GetComponent(t);
						if (found == null && scene && t.Assembly != typeof(Object).Assembly)
							found = sBuilt.FirstOrDefault(x => t.IsInstanceOfType(x) && x.transform.IsChildOf(go.transform));
						if (found == null && scene && (t == typeof(Camera) || Singleton(t)))
							found = sBuilt.FirstOrDefault(t.IsInstanceOfType);
						if (found == null)
						{
							var child = NewChild(go, f.Name).gameObject;
							found = child.GetComponent(t) ?? child.AddComponent(t);
							FillSlots(child, scene);
						}
						f.SetValue(c, found);
					}
				}
			}
		}

		// The scene's singletons (a static field of their own type) are found wherever the builder put them.
		private static bool Singleton(Type t) =>
			t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t);

		private static Transform NewChild(GameObject parent, string name)
		{
			var child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			return child.transform;
		}

		private sealed class Scope : IDisposable
		{
			private Action mEnd;
			public Scope(Action end) { mEnd = end; }
			public void Dispose() { mEnd?.Invoke(); mEnd = null; }
		}

		internal static void Register(GameObject go)
		{
			if (go.mIsAsset) sAssets.Add(go);
			else sObjects.Add(go);
		}

		public static IEnumerable<GameObject> Roots => sObjects.Where(g => !g.mDestroyed && g.transform.parent == null && !g.mIsAsset).ToArray();

		public static List<T> FindObjectsOfType<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			foreach (var go in sObjects.ToArray())
				if (!go.mDestroyed && !go.mIsAsset && (includeInactive || go.activeInHierarchy))
					foreach (var c in go.mComponents) if (!c.mDestroyed && c is T t) list.Add(t);
			return list;
		}

		internal static bool Live(Component c) => !c.mDestroyed && c.mGameObject != null && !c.mGameObject.mIsAsset && c.mGameObject.activeInHierarchy;

		// Live and, for a Behaviour, enabled: it gets Start, Update and LateUpdate.
		private static bool Runs(Component c) => Live(c) && (!(c is Behaviour b) || b.enabled);

		internal static void AwakeTree(GameObject go)
		{
			if (go.mIsAsset || sDeferAwake > 0 || !go.activeInHierarchy) return;
			foreach (var c in go.mComponents.ToArray()) AwakeComponent(c);
			foreach (Transform child in go.transform) if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
		}

		internal static void AwakeComponent(Component c)
		{
			if (c.mAwoken || c.mGameObject.mIsAsset || sDeferAwake > 0) return;
			c.mAwoken = true;
			Invoke(c, "Awake");
		}

		internal static MethodInfo Method(Type t, string name, int argc)
		{
			lock (sMethods)
			{
				if (sMethods.TryGetValue((t, name + argc), out var m)) return m;
				for (var k = t; k != null && m == null; k = k.BaseType)
					m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && !x.IsGenericMethod && x.GetParameters().Length == argc);
				return sMethods[(t, name + argc)] = m;
			}
		}

		internal static object Invoke(Component c, string name, params object[] args)
		{
			var m = Method(c.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				return m.Invoke(c, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError($"{c.GetType().Name}.{name}: {e.InnerException}");
				return null;
			}
		}

		/// <summary>Sends a message (OnApplicationPause, OnApplicationQuit…) to every live component.</summary>
		public static void Broadcast(string name, params object[] args)
		{
			foreach (var c in FindObjectsOfType<Component>()) Invoke(c, name, args);
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Time.Advance(FrameSeconds);
			var comps = FindObjectsOfType<Component>();
			foreach (var c in comps)
				if (!c.mStarted && c.mAwoken && Runs(c)) { c.mStarted = true; Invoke(c, "Start"); }
			foreach (var c in comps)
				if (c.mStarted && Runs(c)) Invoke(c, "Update");
			StepCoroutines(false);
			PostUpdate?.Invoke();
			foreach (var c in comps)
				if (c.mStarted && Runs(c)) Invoke(c, "LateUpdate");
			StepCoroutines(true);
			DestroyPending();
			SceneManagement.SceneManager.LoadPending();
			FrameEnd?.Invoke();
			if (QuitRequested && !HasQuit) { Broadcast("OnApplicationQuit"); HasQuit = true; }
		}

		/// <summary>Runs frames until the given number of seconds has passed on the frame clock.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
			for (int i = 0; i < frames && !HasQuit; i++) Frame();
		}

		private static void DestroyPending()
		{
			while (sDestroyQueue.Count > 0)
			{
				var list = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.mDestroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				go.transform.mParent?.mChildren.Remove(go.transform);
				go.transform.mParent = null;
				foreach (var c in go.mComponents) c.mDestroyed = true;
				sObjects.Remove(go);
			}
			else if (o is Component c && !(c is Transform))
			{
				c.mGameObject?.mComponents.Remove(c);
			}
			o.mDestroyed = true;
		}

		internal static void StartCoroutine(Coroutine co)
		{
			if (co.Step()) sCoroutines.Add(co);
		}

		private static void StepCoroutines(bool endOfFrame)
		{
			foreach (var co in sCoroutines.ToArray())
			{
				if (!Live(co.mOwner)) { sCoroutines.Remove(co); continue; }
				if (co.Ready(endOfFrame) && !co.Step()) sCoroutines.Remove(co);
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour mOwner;
		private readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		private object mWait;
		private float mWaitUntil;
		private int mWaitFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { mOwner = owner; mStack.Push(routine); }

		internal bool Ready(bool endOfFrame)
		{
			switch (mWait)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= mWaitUntil - 1e-4f;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				default: return !endOfFrame && Time.frameCount > mWaitFrame;
			}
		}

		/// <summary>Runs to the next yield; false when the routine is over (or threw, which is logged).</summary>
		internal bool Step()
		{
			while (mStack.Count > 0)
			{
				var it = mStack.Peek();
				try
				{
					if (!it.MoveNext()) { mStack.Pop(); continue; }
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					return false;
				}
				mWait = it.Current;
				if (mWait is IEnumerator nested) { mStack.Push(nested); continue; }
				if (mWait is WaitForSeconds w) mWaitUntil = Time.time + w.mSeconds;
				mWaitFrame = Time.frameCount;
				return true;
			}
			return false;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; protected internal set; }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal ResourceRequest(Object asset) { this.asset = asset; isDone = true; }
		public Object asset { get; }
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime => deltaTime;
		public static float time { get; private set; }
		public static float realtimeSinceStartup => time;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
		internal static void Reset() { deltaTime = time = 0; frameCount = 0; }
	}
}
