/*
	A transition that reacts only when there is at least one touch on the screen
*/

using UnityEngine;

namespace FSM{
	/// <summary>
	/// Readiness follows the touch count on every frame. No tap is remembered between frames.
	/// </summary>
	public class TouchInputTransition : Transition
	{
		private bool isReady = false;
		
		void Update(){
			
			//if atleast 1 touch
			isReady = Input.touchCount > 0;
		}
		
		public override bool IsReady(){
			return isReady;
		}
	}
}
