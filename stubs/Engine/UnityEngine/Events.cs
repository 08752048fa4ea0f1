// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners
// (no persistent, inspector-set listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Unlike Unity, neither event type here has RemoveListener; only RemoveAllListeners drops
	/// listeners.
	/// </summary>
	public abstract class UnityEventBase
	{
		protected readonly List<Delegate> mCalls = new List<Delegate>();

		public void RemoveAllListeners() => mCalls.Clear();
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => mCalls.Add(call);

		public void Invoke()
		{
			foreach (UnityAction call in mCalls.ToArray()) call();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => mCalls.Add(call);

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in mCalls.ToArray()) call(arg0);
		}
	}
}
