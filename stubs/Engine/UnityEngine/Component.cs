// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (components on a GameObject,
// enabled flag, coroutines) and the SerializeField / HideInInspector attributes.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken;
		internal bool mStarted;

		public GameObject gameObject => mGameObject;
		public Transform transform => mGameObject?.transform;
		public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }

		public T GetComponent<T>() => mGameObject.GetComponent<T>();
		public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>(false);
		public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInParent<T>() => mGameObject.GetComponentsInParent<T>(false);
		public void SendMessage(string methodName) => mGameObject.SendMessage(methodName);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Unlike Unity, which refuses with an error when the GameObject is inactive, this stub
		/// starts the routine regardless and runs it to its first yield.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			EngineLoop.StartCoroutine(co);
			return co;
		}

	}

	public sealed class SerializeField : Attribute { }

	public sealed class HideInInspector : Attribute { }
}
