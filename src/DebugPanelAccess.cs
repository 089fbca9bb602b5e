/*
 * Samples the accelerometer every physics step and, once a shake is detected while
 * AppConfig.allowDebugPanel is set, pushes the debug panel scene a single time. A low-pass average
 * is subtracted from each reading, so only sudden changes count.
 */
using UnityEngine;

public class DebugPanelAccess : MonoBehaviour {
	private float lowPassFilterFactor;
	private Vector3 acceleration;
	private Vector3 deltaAcceleration;
	public float accelerometerUpdateInterval = (1.0f / 60.0f);
	public float lowPassKernelWidthInSeconds = 1.0f;
	public float shakeDetectionThreshold = 2.0f;
	private bool pushed = false;
	
	private Vector3 lowPassValue = Vector3.zero;
	
	void Start(){
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		// Squared so it can be compared against sqrMagnitude without a square root; the default 2
		// becomes 4.
		shakeDetectionThreshold *= shakeDetectionThreshold;
		lowPassValue = Input.acceleration;
		pushed = false;
	}
	
	void FixedUpdate(){
		acceleration = Input.acceleration;
		lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
		deltaAcceleration = acceleration - lowPassValue;
		
		if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold &&
		    !pushed &&
		    AppConfig.allowDebugPanel)
		{
			// Latched so a long shake pushes the scene only once; only Start clears it.
			pushed = true;
			SceneTransitionManager.PushToScene(SceneRegistry.Scene.DebugPanel, null, true);
		}
	}

}
