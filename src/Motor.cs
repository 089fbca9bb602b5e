/*
 * Holds an enemy's forward speed, set at runtime, plus inspector-set lateral, flying and turn
 * speeds that MoveAction reads as per-axis caps.
 */
using UnityEngine;

public class Motor : MonoBehaviour {
	float speed = 0.0f;
	
	public float lateralSpeed = 9.0f;
	public float flyingSpeed = 4.0f;
	public float turnSpeed = 5.0f;
	
	public void SetSpeed(float newSpeed) {
		speed = newSpeed;
	}
	
	public float Speed() {
		return speed;
	}
	
	public float LateralSpeed() {
		return lateralSpeed;
	}
	
	public float FlyingSpeed() {
		return flyingSpeed;
	}
	
	public float TurnSpeed() {
		return turnSpeed;
	}
	
}
