/*
 * Runs the boss defeat cutscene as a move-action callback. Init points the highlight camera at
 * this boss with half-second blends, hides the player UI and fires the defeated animation. Step is
 * then polled each tick and walks a small state machine over the animator's base layer. It first
 * waits until "defeated" is the current or next state, then until that state passes half its
 * normalized time. At that point the UI comes back, the camera hold ends and Step reports done.
 */
using UnityEngine;

public class MoveActionCBBossDefeated : MoveActionCallback {
	private CameraHighlight cameraHighlight;
	private BossAnimationController animationController;
	
	private BossDefeatState state;
	
	public Vector3 cameraOffset;
	public float cameraLookatAbove;
	public float cameraFov;
	
    public override void Init() {
		state = BossDefeatState.WaitForDefeat;
		cameraHighlight = CameraManager.instance.GetComponent<CameraHighlight>();
		
		if (cameraHighlight != null) {
			cameraHighlight.AddTarget(transform);
			cameraHighlight.targetOffset = cameraOffset;
			cameraHighlight.lookatAbove = cameraLookatAbove;
			cameraHighlight.fov = cameraFov;
			// A hold of 999 keeps the camera on the boss until Step sets it back to 0.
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
			animationController.TriggerDefeatedAnimation();
		}
    }
	
	public override bool Step (float dt) {
		// Step relies on Init having found both the animation controller and the camera highlight
		// component.
		AnimatorStateInfo curState = animationController.botAnimator.GetCurrentAnimatorStateInfo(0);
		AnimatorStateInfo nextState = animationController.botAnimator.GetNextAnimatorStateInfo(0);
		
		switch (state) {
			// Wait for boss to be defeated
			case BossDefeatState.WaitForDefeat:
				if (curState.IsName("defeated") || nextState.IsName("defeated")) {
					state = BossDefeatState.Defeat;
				}
				break;
			
			// Wait for boss to go limp
			case BossDefeatState.Defeat:
				// Checking the next state too covers a transition into "defeated" that is still
				// blending; a normalizedTime of 0.5 is halfway through the clip.
				if ((curState.IsName("defeated") && curState.normalizedTime > 0.5f) ||
					(nextState.IsName("defeated") && nextState.normalizedTime > 0.5f)) {
					
					PlayerController.instance.uiController.UnHide();
					cameraHighlight.targetHoldTime = 0;
					
					state = BossDefeatState.Done;
				}
				break;
		}
		
		return (state == BossDefeatState.Done);
	}
}
