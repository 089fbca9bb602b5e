/*
 * StateMachine.PauseState
 * 
 * Pauses the TimeScaler while on.
 * 
 * Automatically calls the Pause() and Unpause() methods when entering state
 * and upon exiting.
 * 
 */


namespace FSM
{
	/// <summary>
	/// Pause runs on entry and Unpause on exit, so pausing lasts exactly as long as this state is
	/// active.
	/// </summary>
	public class PauseGameState : State
	{
		void OnEnable()
		{
			Singleton<TimeScaler>.Instance.Pause();
		}

		void OnDisable()
		{
			Singleton<TimeScaler>.Instance.Unpause();
		}
	}
}
