// Stand-in for UnityEngine.GameObject: the object tree, components, activation (Awake on first
// activation, no messages while inactive) and component queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKeepOnLoad;
		internal bool mIsAsset;
		private RectTransform mTransform;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			mIsAsset = EngineLoop.sAssetScope > 0;
			// Every object gets a RectTransform here, whereas Unity's new GameObject gets a plain
			// Transform.
			mTransform = new RectTransform();
			Attach(mTransform);
			EngineLoop.Register(this);
		}

		public Transform transform => mTransform;
		public GameObject gameObject => this;
		public bool activeSelf => mActiveSelf;
		public bool activeInHierarchy => !mIsAsset && mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); // a prefab asset is in no scene

		internal void Attach(Component c)
		{
			c.mGameObject = this;
			mComponents.Add(c);
		}

		public void SetActive(bool value)
		{
			// Deactivating only clears the flag here; Unity would also call OnDisable on the
			// object's enabled behaviours.
			if (mActiveSelf == value) return;
			mActiveSelf = value;
			if (value && activeInHierarchy) EngineLoop.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { rc.m_Type0, rc.m_Type1 })
					if (t != null && !typeof(Transform).IsAssignableFrom(t) && GetComponent(t) == null) AddComponent(t);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) EngineLoop.AwakeComponent(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (var c in mComponents) if (!c.mDestroyed && c is T t) return t;
			return default;
		}

		public T[] GetComponents<T>() => mComponents.Where(c => !c.mDestroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default;
			var t = GetComponent<T>();
			if (t != null) return t;
			foreach (Transform child in mTransform)
			{
				t = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (t != null) return t;
			}
			return default;
		}

		// As in Unity, the object itself is searched even when inactive; the active check is for children.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>(GetComponents<T>());
			foreach (Transform child in mTransform) child.gameObject.Collect(list, includeInactive);
			return list.ToArray();
		}

		internal void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in mComponents) if (!c.mDestroyed && c is T t) list.Add(t);
			foreach (Transform child in mTransform) child.gameObject.Collect(list, includeInactive);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform tr = mTransform; tr != null; tr = tr.parent)
				if (includeInactive || tr.gameObject.activeInHierarchy)
					foreach (var c in tr.gameObject.mComponents) if (!c.mDestroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			foreach (var c in mComponents.ToArray()) if (!c.mDestroyed) EngineLoop.Invoke(c, methodName);
		}
	}
}
