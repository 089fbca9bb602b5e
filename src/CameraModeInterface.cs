using UnityEngine;

/// <summary>
/// Base camera mode: eases position, look-at and FOV toward the target using the tuning fields
/// below.
/// </summary>
public abstract class CameraModeInterface : MonoBehaviour {
    [HideInInspector] // center on player
    public Transform target;
    public Vector3 targetOffset; // offset from player

    public float lookatAbove; // look at a place this above player
    public float timeToPositionTarget; // seconds to, at each frame, close halfway the remaining distance to target position
    public float timeToLookAtTarget; // seconds to, at each frame, close halfway the remaining distance to target lookat
    public float timeToFOVTarget; // seconds to, at each frame, close halfway the remaining distance to target fov

    public float fov = 60;

    protected Vector3 lastTargetPosition;

    public virtual void Init (Transform target)
    {
        this.target = target;
    }

    public virtual void AddTarget(Transform newTarget)
    {}

    public virtual void OnEnterMode(Vector3 lastPos)
    {
        lastTargetPosition = lastPos;
    }

    public virtual void OnExitMode()
    {}

    public virtual CameraState ComponentLateUpdate(CameraState currentState)
    {
        return TransitionIn(currentState);
    }

    /// <summary>
    /// Each call needs lastTargetPosition from the previous call or from OnEnterMode; a stale value
    /// makes the first frame jump by the difference.
    /// </summary>
    protected CameraState TransitionIn(CameraState currentState)
    {
        CameraState newState = new CameraState();

        // Compute change in player position
        Vector3 playerDeltaPosition = target.position - lastTargetPosition;

        // Desired camera position + look target
        var desiredCamPos = target.position + targetOffset;
        var desiredCamLookat = target.position + Vector3.up * lookatAbove;

        // Add displacement incase this is a second frame in a row without a state transition
        var currCamPosOffset = currentState.position + playerDeltaPosition;

        var posX = Mathf.SmoothDamp(currCamPosOffset.x, desiredCamPos.x, ref currentState.positionVelocity.x, timeToPositionTarget);
        var posY = Mathf.SmoothDamp(currCamPosOffset.y, desiredCamPos.y, ref currentState.positionVelocity.y, timeToPositionTarget);
        var posZ = Mathf.SmoothDamp(currCamPosOffset.z, desiredCamPos.z, ref currentState.positionVelocity.z, timeToPositionTarget);
        newState.position = new Vector3(posX, posY, posZ);
        newState.positionVelocity = currentState.positionVelocity;

        newState.lookAt = Vector3.SmoothDamp(currentState.lookAt + playerDeltaPosition, desiredCamLookat, ref currentState.lookAtVelocity, timeToLookAtTarget);
        newState.lookAtVelocity = currentState.lookAtVelocity;

        // FOV is smoothed as an angle, so it takes the shortest way around 360 degrees.
        newState.fov = Mathf.SmoothDampAngle(currentState.fov, fov, ref currentState.fovVelocity, timeToFOVTarget);
        newState.fovVelocity = currentState.fovVelocity;

        lastTargetPosition = target.position;

        return newState;
    }

    public Vector3 GetLastTargetPosition()
    {
        return lastTargetPosition;
    }

    private void DebugState(CameraState state)
    {
        Debug.Log("p = " + state.position);
        Debug.Log("pv = " + state.positionVelocity);
        Debug.Log("la = " + state.lookAt);
        Debug.Log("lav = " + state.lookAtVelocity);
    }
}
