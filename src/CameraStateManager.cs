/*
 * Enumerates camera modes and groups a camera's position, look-at point and field of view, each
 * beside a velocity value.
 */
using UnityEngine;

public enum CameraMode {
	Follow,
	Deathblow,
	Highlight,
	CarFollow,
	DashFollow,
	RoadRageFollow,
	DyingFollow,
	VictoryFollow,
	JumpUp,
	JumpDown,
	JumpHover
}

public struct CameraState {
	public Vector3 position;
	public Vector3 positionVelocity;
	
	public Vector3 lookAt;
	public Vector3 lookAtVelocity;
	
	public float fov;
	public float fovVelocity;
}
