/*
 * Names the shake camera effect and the interface camera effects implement.
 */
using UnityEngine;

public enum CameraEffect {
	Shake,
}

public interface CameraEffectInterface {
	bool IsEffectActive();
	
	void OnEnter(float intensity);
	
	void EffectLateUpdate();
}
