/*
 * Runs the boss intro cutscene. Init aims the highlight camera at the boss, hides the player UI
 * and triggers the entry animation. Step is then polled each tick and advances through states
 * keyed on layer-0 animator state names. It waits for "entry" to start and then to end, at which
 * point it raises the secondary ranged weapon. It then waits for "faceGunEquip" to appear and then
 * to leave. On the following Step it restores the UI, releases the camera and makes the boss
 * vulnerable. Each transition is logged on the boss.
 */
using UnityEngine;

public class MoveActionCBBossEntry : MoveActionCallback {
	private EnemyBoss boss;
	private CameraHighlight cameraHighlight;
	private BossAnimationController animationController;
	
	private BossIntroState state;
	/// <summary>
	/// Set once "faceGunEquip" has appeared, so FaceGunOut cannot advance before that animation has
	/// even started.
	/// </summary>
	private bool faceGunEquipSeen;
	
	public Vector3 cameraOffset;
	public float cameraLookatAbove;
	public float cameraFov;
	
    public override void Init() {
		boss = GetComponent<EnemyBoss>();
		state = BossIntroState.WaitForEntry;
		faceGunEquipSeen = false;
		cameraHighlight = CameraManager.instance.GetComponent<CameraHighlight>();
		
		if (cameraHighlight != null) {
			cameraHighlight.AddTarget(transform);
			cameraHighlight.targetOffset = cameraOffset;
			cameraHighlight.lookatAbove = cameraLookatAbove;
			cameraHighlight.fov = cameraFov;
			// The 999-second hold keeps the camera on the boss until the FaceGunIn step resets it
			// to 0.
			cameraHighlight.targetHoldTime = 999;
			cameraHighlight.slowMoFactor = 1;
			cameraHighlight.timeToPositionTarget = 0.5f;
			cameraHighlight.timeToLookAtTarget = 0.5f;
			cameraHighlight.timeToFOVTarget = 0.5f;
			
			CameraManager.instance.SetCameraMode(CameraMode.Highlight);
			PlayerController.instance.uiController.Hide();
		}
		
		animationController = GetComponent<BossAnimationController>();
		if (animationController != null) {
			animationController.TriggerEntryAnimation();
		}
    }
	
	public override bool Step (float dt) {
		AnimatorStateInfo curState = animationController.botAnimator.GetCurrentAnimatorStateInfo(0);
		AnimatorStateInfo nextState = animationController.botAnimator.GetNextAnimatorStateInfo(0);
		
		switch (state) {
			// Wait for entry
			case BossIntroState.WaitForEntry:
				if (curState.IsName("entry") || nextState.IsName("entry")) {
					state = BossIntroState.Entry;
					boss.LogBehavior("Entry");
				}
				break;
			
			// Wait for getting defense items out
			case BossIntroState.Entry:
				// Entry counts as over once "entry" is neither the current state nor the target of
				// a transition.
				if (!curState.IsName("entry") &&
						!nextState.IsName("entry")) {
					animationController.TriggerRaiseRangedWeapon(EnemyWeaponSlot.Secondary);
					state = BossIntroState.FaceGunOut;
					boss.LogBehavior("FaceGunOut");
				}
				break;
			
			// Wait for getting defense items in
			case BossIntroState.FaceGunOut:
				// Leaves this step once "faceGunEquip" has started and is neither current nor next.
				if (curState.IsName("faceGunEquip") ||
						nextState.IsName("faceGunEquip")) {
					faceGunEquipSeen = true;
				} else if (faceGunEquipSeen) {
					state = BossIntroState.FaceGunIn;
					boss.LogBehavior("FaceGunIn");
				}
				break;
			
			// Final wait...
			case BossIntroState.FaceGunIn:
				
				// This state finishes in a single Step, with no animator check.
				PlayerController.instance.uiController.UnHide();
				cameraHighlight.targetHoldTime = 0;
				if (boss != null) {
					// Only this step clears invulnerable, so the boss cannot be damaged until the
					// whole intro has played.
					boss.invulnerable = false;
				}
				
				state = BossIntroState.Done;
				break;
		}
		
		return (state == BossIntroState.Done);
	}
}
