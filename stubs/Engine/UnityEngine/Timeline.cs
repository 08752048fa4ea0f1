// Stand-in for the UnityEngine.Timeline namespace: imported by a script, nothing in it is used.
namespace UnityEngine.Timeline
{
	internal static class TimelinePlaceholder { }
}
