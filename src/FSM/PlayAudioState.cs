/*
 * StateMachine.PlayAudioState
 * 
 * Set needs done state to true when audio playback is complete
 * 
 */

using UnityEngine;

namespace FSM
{
	public class PlayAudioState : State
	{
		AudioSource audioSource;
		public AudioClip audioClip;
		bool started = false;
		bool done = false;

		void Awake()
		{
			// This Awake hides State.Awake, so the call is needed to collect the outgoing
			// transitions; without it GetFirstReadyTransition reads a null array.
			base.Awake ();
			
			audioSource = GetComponent<AudioSource>();
		}

		void OnEnable()
		{
			// With no AudioSource or no clip nothing plays, and done keeps its previous value.
			if(!started && audioSource != null && audioClip != null)
			{
				started = true;
				done = false;
				audioSource.clip = audioClip;
				audioSource.Play();
			}
        }

		void OnDisable()
		{
			started = false;
		}

        void Update()
        {
			if(started && !(audioSource.isPlaying))
			{
				done = true;
				started = false;
			}
		}

		public override bool IsDone()
		{
			return done;
		}
	}
}
