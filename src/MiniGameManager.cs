/*
 * Drives the phases of a mini-game run. Init checks the player references and hands the objective
 * to the stat tracker, and the intro start sets the motor moving. The intro end turns on input,
 * enemy spawning, stat tracking and environment timing. The outro start turns input off and picks
 * a death or victory camera.
 */
using UnityEngine;
using ThriftDataModel;

public class MiniGameManager : MonoBehaviour {
	public PlayerStatTracker playerStats;
	public PlayerStateMachine playerSM;
	public PlayerMotor motor;
	public Light mainDirectionalLight;

	/// <summary>
	/// The null checks only log an error; execution continues to the load call either way.
	/// </summary>
	public void Init(Objective currentObjective) {
		if (playerStats == null) {
			Log.Error("PlayerStatTracker not found!");
		}
		
		if (playerSM == null) {
			Log.Error("No PlayerStateMachine found!");
		}
		
		if (motor == null) {
			Log.Error("No PlayerMotor found!");
		}
		
		playerStats.LoadObjectiveData(currentObjective);
	}
	
	public void StartMiniGameIntro() {
		motor.started = true;
	}
	
	public void EndMiniGameIntro() {
		//run intro's cleanup
		InputController.instance.enabled = true;
		EnemySpawner.instance.started = true;
		playerStats.tracking = true;
		PathManager.instance.environmentSystem.startTiming = true;
	}
	
	public void StartMiniGameOutro() {
		// We don't want the player to continue input
		InputController.instance.enabled = false;
		
		// If player died, go into following camera mode
		if (playerStats.playerDied) {
			CameraManager.instance.SetCameraMode(CameraMode.DyingFollow);
		} else {
			// A player who survived the run is switched to car form and the mission-end state
			// before the victory camera is set.
			playerSM.AttemptXform(PlayerActionState.CarForm);
			playerSM.AttemptSetState(PlayerActionState.MissionEnd);
			CameraManager.instance.SetCameraMode(CameraMode.VictoryFollow);
		}
	}
	
	public PlayerStatTracker GetPlayerStats() {
		return playerStats;
	}
	
	/// <summary>
	/// Reports the motor's started flag, which StartMiniGameIntro sets.
	/// </summary>
	public bool MiniGameStarted() {
		return motor.started;
	}
}
