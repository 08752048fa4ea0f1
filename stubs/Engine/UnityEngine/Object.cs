// Stand-in for UnityEngine.Object: Unity's null for destroyed objects, Destroy at the end of the
// frame, DontDestroyOnLoad, and Instantiate as a deep copy of the object tree with the serialised
// fields of every component copied and references inside the copied tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string mName;
		internal bool mDestroyed;

		public string name { get => this is Component c && c.gameObject != null ? c.gameObject.name : mName; set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else mName = value; } }

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.mDestroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : ReferenceEquals(o, null) && mDestroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => mDestroyed ? "null" : $"{name} ({GetType().Name})";

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) EngineLoop.sDestroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.mKeepOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

		public static Object Instantiate(Object original, Transform parent)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				// A non-GameObject object is copied shallowly here and shares its arrays, lists
				// and nested objects with the original. It also keeps its name, whereas Unity
				// copies its serialised fields into new ones and adds (Clone) to the name.
				var copy = (Object)original.MemberwiseClone();
				copy.mDestroyed = false;
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(go, map);
			clone.name = go.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component src && !(src is Transform))
					CopyFields(src, (Component)pair.Value, map);
			clone.transform.SetParent(parent, false);
			clone.transform.localPosition = go.transform.localPosition;
			clone.transform.localRotation = go.transform.localRotation;
			clone.transform.localScale = go.transform.localScale;
			if (parent == null && !go.mIsAsset) clone.transform.position = go.transform.position;
			EngineLoop.AwakeTree(clone);
			return original is Component oc ? (Object)map[oc] : clone;
		}

		private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.mActiveSelf = src.mActiveSelf;
			map[src] = dst;
			dst.transform.CopyFrom(src.transform);
			map[src.transform] = dst.transform;
			foreach (var c in src.mComponents)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform)
			{
				var cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(dst.transform, false);
				cc.transform.CopyFrom(child);
			}
			return dst;
		}

		private static readonly Dictionary<Type, FieldInfo[]> sFieldCache = new Dictionary<Type, FieldInfo[]>();

		// Unity copies serialised fields: public or [SerializeField], not [NonSerialized]. The engine's own
		// components keep all their state fields (their "native" data).
		internal static FieldInfo[] SerialisedFields(Type t)
		{
			lock (sFieldCache)
			{
				if (sFieldCache.TryGetValue(t, out var fields)) return fields;
				var list = new List<FieldInfo>();
				bool engine = t.Assembly == typeof(Object).Assembly;
				for (var k = t; k != null && k != typeof(Component) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
				{
					bool kEngine = k.Assembly == typeof(Object).Assembly;
					foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
						if (!kEngine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						if (!kEngine && !Serialisable(f.FieldType)) continue;
						list.Add(f);
					}
				}
				return sFieldCache[t] = list.ToArray();
			}
		}

		private static bool Serialisable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Jagged and multidimensional arrays, and lists of lists or arrays, pass this check;
			// Unity does not serialise such nested collections.
			if (t.IsArray) return Serialisable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsSerializable;
			return t.IsSerializable && !t.IsAbstract && !typeof(IDictionary).IsAssignableFrom(t);
		}

		private static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in SerialisedFields(src.GetType()))
			{
				var v = f.GetValue(src);
				if (TryCopyValue(v, f.FieldType, map, out var copy)) f.SetValue(dst, copy);
			}
		}

		private static bool TryCopyValue(object v, Type type, Dictionary<object, object> map, out object copy)
		{
			copy = v;
			// A null field stays null in the copy; Unity's serialiser instead gives a null field
			// of a serialisable class type a new default instance.
			if (v == null || v is string || type.IsPrimitive || type.IsEnum) return true;
			if (v is Object o) { if (map.TryGetValue(o, out var m)) copy = m; return true; }
			if (v is Events.UnityEventBase) { copy = Activator.CreateInstance(v.GetType()); return true; }
			if (v is Array arr)
			{
				var et = arr.GetType().GetElementType();
				var na = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++) if (TryCopyValue(arr.GetValue(i), et, map, out var e)) na.SetValue(e, i);
				copy = na;
				return true;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var et = v.GetType().GetGenericArguments()[0];
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list) nl.Add(TryCopyValue(item, et, map, out var e) ? e : null);
				copy = nl;
				return true;
			}
			if (type.IsValueType) return true;
			if (v.GetType().IsSerializable && v.GetType().Assembly != typeof(Object).Assembly)
			{
				// The copy takes the value's runtime type, whereas Unity, without
				// SerializeReference, serialises by the field's declared type, so a subclass
				// instance comes back as the base class.
				var n = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, n, map);
				copy = n;
				return true;
			}
			return false;
		}
	}
}
