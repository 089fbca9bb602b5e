/*
 * Drives the scene camera. Init stores one CameraModeInterface per CameraMode value, preferring a
 * component on the player transformer's CameraOverrides object over one on this camera. It then
 * places the camera from the Follow settings. Each RealLateUpdate passes the carried CameraState
 * through the current mode, applies position, look-at and field of view, then runs active effects.
 * The update is skipped while timeScale equals the pause scale. SetCameraMode hands the outgoing
 * mode's last target position to the incoming mode.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (Camera))]
public class CameraManager : LateLoadedBehavior {
    /// <summary>
    /// Set in Awake, so the last CameraManager to wake is the one reached through this field.
    /// </summary>
    public static CameraManager instance;

    public PlayerController playerController;

    [HideInInspector]
    public CameraMode mode;

    /// <summary>
    /// Filled by Init for every enum value; lookups before Init throw KeyNotFoundException.
    /// </summary>
    Dictionary<CameraMode, CameraModeInterface> cameraComponents = new Dictionary<CameraMode, CameraModeInterface>();
    Dictionary<CameraEffect, CameraEffectInterface> cameraEffects = new Dictionary<CameraEffect, CameraEffectInterface>();
    /// <summary>
    /// Kept between frames so the SmoothDamp velocities inside it persist.
    /// </summary>
    CameraState currentState;
    Camera thisCamera;

    void Awake () {
        instance = this;
        thisCamera = GetComponent<Camera>();
    }

    CameraModeInterface FindCameraModeForCharacter(PlayerTransformer playerTransformer, CameraMode cameraMode)
    {
        // Get camera mode class type based on given camera mode
        System.Type type = typeof(CameraModeInterface);
        // Any value not listed keeps the abstract base type, so GetComponent may return any mode
        // component present.
        switch (cameraMode)
        {
            case CameraMode.Follow: type = typeof(CameraFollow); break;
            case CameraMode.Deathblow: type = typeof(CameraDeathblow); break;
            case CameraMode.Highlight: type = typeof(CameraHighlight); break;
            case CameraMode.CarFollow: type = typeof(CameraCarForm); break;
            case CameraMode.DashFollow: type = typeof(CameraDash); break;
            case CameraMode.RoadRageFollow: type = typeof(CameraRoadRage); break;
            case CameraMode.DyingFollow: type = typeof(CameraDying); break;
            case CameraMode.VictoryFollow: type = typeof(CameraVictory); break;
            case CameraMode.JumpUp: type = typeof(CameraJumpUp); break;
            case CameraMode.JumpDown: type = typeof(CameraJumpDown); break;
            case CameraMode.JumpHover: type = typeof(CameraJumpHover); break;

            default: // Don't know this one; lawn dart!
                break;
        }

        // Check for override for this character mode
        CameraModeInterface cmi = null;
        // Unity's object-to-bool check is false when CameraOverrides is null or destroyed.
        if (playerTransformer.CameraOverrides)
        {
            cmi = playerTransformer.CameraOverrides.GetComponent(type) as CameraModeInterface;
        }
        // No override; use default from camera gameobject
        if (cmi == null)
        {
            cmi = GetComponent(type) as CameraModeInterface;
        }

        // Return component with all customizations
        return cmi;
    }

    void InstantiateCamera(PlayerTransformer playerTransformer, CameraMode cameraMode)
    {
        CameraModeInterface cmi = FindCameraModeForCharacter(playerTransformer, cameraMode);
        // Overwrites the entry, so calling Init again replaces the components.
        cameraComponents[cameraMode] = cmi;

        // Set target to player
        cmi.Init(playerController.transform);
    }

    public void Init (PlayerTransformer playerTransformer)
    {
        // Find customized camera components
        foreach (CameraMode camMode in System.Enum.GetValues(typeof(CameraMode)))
        {
            InstantiateCamera(playerTransformer, camMode);
        }

        // Shake is the only registered effect; SetCameraEffect with any other value throws
        // KeyNotFoundException.
        cameraEffects[CameraEffect.Shake] = GetComponent<CameraShake>();

		// Start in follow mode
		mode = CameraMode.Follow;

        // Move camera into position
        currentState = new CameraState();
        // The first pose comes straight from the Follow component's offsets, with no smoothing.
        currentState.position = playerController.transform.position + cameraComponents[mode].targetOffset;
        currentState.fov = cameraComponents[mode].fov;
        currentState.lookAt = playerController.transform.position + Vector3.up * cameraComponents[mode].lookatAbove;
        transform.position = currentState.position;
        transform.LookAt(currentState.lookAt);

        Init();
	}

    /// <summary>
    /// Steps run in order: read the outgoing last position, exit, switch, enter. While in
    /// Highlight, only a forced call can change the mode.
    /// </summary>
    public void SetCameraMode(CameraMode newMode, bool force)
    {
        // Check for previous time scale mode; can't stack this
        if (mode == CameraMode.Highlight && !force)
        {
            return;
        }

        if (mode == newMode)
        {
            return;
        }

        // Captured before exiting so the incoming mode measures the player's movement from where
        // the old mode last saw it.
        Vector3 lastPos = cameraComponents[mode].GetLastTargetPosition();

        cameraComponents[mode].OnExitMode();
        mode = newMode;
        cameraComponents[mode].OnEnterMode(lastPos);
    }
    
    public void SetCameraMode(CameraMode newMode)
    {
        SetCameraMode(newMode, false);
    }
    
    public void SetCameraEffect(CameraEffect newEffect, float intensity)
    {
        // The effect only starts here; its per-frame work runs in RealLateUpdate while
        // IsEffectActive is true.
        cameraEffects[newEffect].OnEnter(intensity);
    }

    public void AddTarget(Transform newTarget)
    {
        // Goes to the current mode only; modes that don't override AddTarget ignore it.
        cameraComponents[mode].AddTarget(newTarget);
    }

    protected override void RealLateUpdate()
    {
        // Exact equality, so slow-motion scales that differ from the pause scale still update.
        if (Time.timeScale == Singleton<TimeScaler>.Instance.pauseScale)
        {
            return;
        }

        // The mode returns a new state, which becomes the input for the next frame.
        currentState = cameraComponents[mode].ComponentLateUpdate(currentState);

        transform.position = currentState.position;
        transform.LookAt (currentState.lookAt);

        if (thisCamera)
        {
            thisCamera.fieldOfView = currentState.fov;
        }

        // Handle active effects
        foreach (CameraEffectInterface cei in cameraEffects.Values)
        {
            // Runs after LookAt, so a shake's rotation changes this frame's orientation.
            if (cei.IsEffectActive())
            {
                cei.EffectLateUpdate();
            }
        }
    }

    public Camera GetCameraComponent()
    {
        return thisCamera;
    }
}
