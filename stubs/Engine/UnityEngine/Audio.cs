// Stand-in for UnityEngine.AudioClip and AudioSource: no sound; the source remembers its settings
// and the last clip played, and prints each clip it plays on standard error.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public float volume = 1f;
		public AudioClip lastPlayed;

		public void PlayOneShot(AudioClip clip)
		{
			lastPlayed = clip;
			Debug.Log("sound: " + clip?.name);
		}
	}
}
