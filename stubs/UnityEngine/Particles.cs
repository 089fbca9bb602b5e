// Stand-in for the Unity engine (UnityEngine): the particle system as a data holder. No particles are made; it only keeps whether it plays.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public bool enableEmission = true;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			playing = true;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Clear()
		{
		}
	}
}
