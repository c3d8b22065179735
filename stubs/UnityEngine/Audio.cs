// Stand-in for the Unity engine: audio clips, sources and the listener. No sound is made; they keep
// state only (what is set to play, the last one-shot) for the host to show.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool playOnAwake = true;
		public float dopplerLevel = 1f;
		public bool isPlaying { get; private set; }
		// Host: the clip of the last PlayOneShot, until Stop.
		public AudioClip lastOneShot { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; lastOneShot = null; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;

		internal static new void ResetState() { volume = 1f; pause = false; }
	}
}
