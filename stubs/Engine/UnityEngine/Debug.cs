// Stand-in for UnityEngine.Debug: logs go to standard error.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => System.Console.Error.WriteLine(message);
		public static void LogWarning(object message) => System.Console.Error.WriteLine("warning: " + message);
		public static void LogError(object message) => System.Console.Error.WriteLine("error: " + message);
	}
}
