/*
 * Slow-motion camera mode that frames one queued target at a time with the base TransitionIn,
 * holding each for targetHoldTime. It forces a switch back to Follow once the queue empties.
 * Entering and exiting scale and restore timeScale and fixedDeltaTime as Deathblow does, and the
 * scale is set again every frame while targets remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraHighlight : CameraModeInterface {
    public float targetHoldTime = 1f;
    public float slowMoFactor = 0.5f;
    /// <summary>
    /// By default only one target can be queued, so later AddTarget calls are ignored.
    /// </summary>
    public int maxSequentialTargets = 1;
    float currTargetTime = 0f;

    bool bNeedsReinit = false;
    List<Transform> targets = new List<Transform>();

    public override void OnEnterMode(Vector3 lastPos)
    {
        Time.timeScale = slowMoFactor;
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
            }

            // Reset time scale (incase dev forgot to turn this off)
            Time.timeScale = slowMoFactor;

            currTargetTime += Time.deltaTime;

            // Expiry is checked before framing. On the frame the last target expires, the state
            // passes through unchanged.
            if (currTargetTime >= targetHoldTime || targets[0] == null)
            {
                currTargetTime = 0f;
                targets.RemoveAt(0);
            }

            if (targets.Count > 0 && targets[0] != null)
            {
                // Points the base target at the highlighted object, so TransitionIn centers on it
                // instead of the player.
                target = targets[0];
                newState = TransitionIn(currentState);
            }
        }
        else
        {
            // Must be forced, because CameraManager refuses to leave Highlight without force.
            CameraManager.instance.SetCameraMode(CameraMode.Follow, true);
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
