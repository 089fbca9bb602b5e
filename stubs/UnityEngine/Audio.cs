// Stand-in for the Unity engine (UnityEngine): audio as data holders. Nothing plays, so no source is ever playing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		public bool isPlaying { get { return false; } }

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
		}
	}
}
