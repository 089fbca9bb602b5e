/*
 * Slow-motion camera mode that keeps following the player while turning the view toward queued
 * targets, each held for targetHoldTime. Entering scales timeScale and fixedDeltaTime by
 * slowMoFactor, and exiting restores 1 and 0.02. Each late update shifts the camera by the
 * player's movement and damps it toward player plus targetOffset. It then damps the look-at toward
 * a point above the front target. When the queue is empty it asks CameraManager to switch back to
 * Follow.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraDeathblow : CameraModeInterface {
    /// <summary>
    /// Hold time builds up from scaled Time.deltaTime, so with slowMoFactor 0.1 a hold of 1 lasts
    /// about 10 real seconds.
    /// </summary>
    public float targetHoldTime = 1f;
    public float slowMoFactor = 0.1f;
    /// <summary>
    /// AddTarget ignores targets once this many are queued.
    /// </summary>
    public int maxSequentialTargets = 3;
    float currTargetTime = 0f;

    /// <summary>
    /// Set on entering, so the first update with a target seeds both last positions and the deltas
    /// start at zero.
    /// </summary>
    bool bNeedsReinit = false;
    List<Transform> targets = new List<Transform>();
    CameraFollow cameraFollow;

    Vector3 lastPlayerPosition;

    // Use this for initialization
    void Start () {
        cameraFollow = GetComponent<CameraFollow>();
    }

    public override void OnEnterMode(Vector3 lastPos)
    {
        Time.timeScale = slowMoFactor;
        // The physics step shrinks with the time scale: a factor of 0.1 gives 0.002.
        Time.fixedDeltaTime = 0.02F * slowMoFactor;

        bNeedsReinit = true;
    }

    public override void OnExitMode()
    {
        currTargetTime = 0f;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02F;
    }

    public override CameraState ComponentLateUpdate(CameraState currentState)
    {
        CameraState newState = currentState;

        if (targets.Count > 0)
        {
            if (bNeedsReinit)
            {
                bNeedsReinit = false;
                lastTargetPosition = targets[0].position;
                lastPlayerPosition = cameraFollow.target.position;
            }

            // Update the time held on the enemy

            currTargetTime += Time.deltaTime;

            // Compute change in player position for adding to the target
            Vector3 playerDeltaPosition = cameraFollow.target.position - lastPlayerPosition;


            // New immediate targets
            var intendedTargetPos = cameraFollow.target.position + targetOffset;

            // Desired camera position
            var desiredCamPos = transform.position + playerDeltaPosition;

            // Damps from the current transform moved by the player's delta toward player plus
            // targetOffset. The velocity is carried in the state.
            var posX = Mathf.SmoothDamp(desiredCamPos.x, intendedTargetPos.x, ref currentState.positionVelocity.x, timeToPositionTarget);
            var posY = Mathf.SmoothDamp(desiredCamPos.y, intendedTargetPos.y, ref currentState.positionVelocity.y, timeToPositionTarget);
            var posZ = Mathf.SmoothDamp(desiredCamPos.z, intendedTargetPos.z, ref currentState.positionVelocity.z, timeToPositionTarget);
            newState.position = new Vector3(posX, posY, posZ);
            newState.positionVelocity = currentState.positionVelocity;

            // Update for next frame
            lastPlayerPosition = cameraFollow.target.position;

            // Checked again because the front target may have been destroyed, which Unity's null
            // comparison detects.
            if (targets.Count > 0 && targets[0] != null)
            {
                // Compute change in enemy position for adding to lookat
                Vector3 enemyDeltaPosition = targets[0].position - lastTargetPosition;

                var intendedPosition = targets[0].position + Vector3.up * lookatAbove;

                // The previous look-at moves with the enemy's motion, then is damped toward a
                // point lookatAbove over it.
                newState.lookAt = Vector3.SmoothDamp(currentState.lookAt + enemyDeltaPosition, intendedPosition, ref currentState.lookAtVelocity, timeToLookAtTarget);
                newState.lookAtVelocity = currentState.lookAtVelocity;

                // Update for next frame
                lastTargetPosition = targets[0].position;
            }


            // Drops the front target once it has been held long enough or has been destroyed, so
            // the next one is used from the following frame.
            if (currTargetTime >= targetHoldTime || targets[0] == null)
            {
                currTargetTime = 0f;                
                targets.RemoveAt(0);
            }
        }
        else
        {
            // Unforced switch; it succeeds because the current mode is Deathblow, not Highlight.
            CameraManager.instance.SetCameraMode(CameraMode.Follow);
        }

        return newState;
    }

    public override void AddTarget(Transform newTarget)
    {
        if (targets.Count < maxSequentialTargets)
        {
            targets.Add(newTarget);
        }
    }
}
