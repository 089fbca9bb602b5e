/*
	A transition that utilizes the TimeScaler singleton.
	It is very simple, but is either set to stop counting time when the game is paused or continue to count it.
*/

using UnityEngine;

namespace FSM{
	/// <summary>
	/// timer is set only in Start, so re-entering the state does not restart the countdown.
	/// </summary>
	public class TimedTransition : Transition
	{
		public float waitTime;
		
		public bool ignorePause;
		
		private float timer;
		
		void Start()
		{
			timer = this.waitTime;
		}
		
		void Update()
		{
			float deltaTime = 0.0f;
			if( ignorePause )
			{
				deltaTime = Singleton<TimeScaler>.Instance.UnscaledDeltaTime();
			}
			else
			{
				deltaTime = Time.deltaTime;
			}
			this.timer -= deltaTime;
		}
		
		public override bool IsReady() {
			if( timer <= 0.0f )
				return true;
			else 
				return false;
		}
	}
}
