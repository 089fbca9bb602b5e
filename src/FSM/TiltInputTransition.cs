/*
	Transition to be used in between states. It acts as a receiver of an input. This transition reacts upon 
	a number of changes to the tilt direction.
*/
using UnityEngine;

namespace FSM{
	/// <summary>
	/// count is never reset, so direction changes keep adding up across entries to the state.
	/// </summary>
	public class TiltInputTransition : Transition
	{
		int count = 0;
		float prevTiltValue;
		float prevDir = 0;
		public int directionChangeTrigger;
		private float accelTriggerValue = 0.2f;
		
		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
			CheckAccelerometer();
		}
		
		void CheckAccelerometer(){
			float accelValue = Input.acceleration.x;
			// Because x is divided by 0.2 and the result is compared with 1, tilts are ignored
			// below |x| = 0.2. For example, x = 0.05 gives 0.25, which does not count.
			float accelTriggerValueTest = accelValue / accelTriggerValue;
			
			if(Mathf.Abs(accelTriggerValueTest) < 1f){
				return;
			}
			
			float dir =  accelValue > 0 ? 1 : -1;						// get the current direction of the tilt
			// prevDir starts at 0, so the first tilt past the threshold counts as one change.
			if(dir != prevDir){											// if we have a new direction we count it
				count++;	
			}
			prevDir = dir;												// save this direction
		}
		
		public override bool IsReady(){ 
			return count >= directionChangeTrigger;						// only when we get X direction changes (left, right, left, right ..)
		}
		
	}
}
