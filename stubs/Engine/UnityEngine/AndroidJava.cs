// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass, the bridge to Java. There is no
// Java here: Call(method, args) goes to the pluggable CallHandler, by default the activity stand-in
// AndroidActivity.Call (AndroidActivity.cs); null = no activity, nothing happens. A static
// field read of an object (GetStatic<AndroidJavaObject>) gives a handle named "Class.field" while a
// handler is set, else null; other static fields read as default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// (methodName, args) -> result; whoever plays the Android side may replace it.
		public static Func<string, object[], object> CallHandler = AndroidActivity.Call;

		public readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			if (CallHandler != null && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default;
		}

		public void Call(string methodName, params object[] args) => CallHandler?.Invoke(methodName, args);

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
