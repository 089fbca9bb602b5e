/*
 * Moves the player each frame once `started` is set to true by another component, since `Start`
 * resets it to false. `Update` picks the forward speed from the active action state, updates the
 * dash offset node, adds forward and sideways motion, applies jump height, clamps x to the lane
 * and reports forward distance to `PathManager`. A jump needs two things: the state machine must
 * be in Jump, and `Jump()` must have been run to start the Up phase. `CalculateDeceleration` must
 * be called whenever `carSpeed` or `moveSpeed` changes, or the slowdown after car form stays at
 * its old rate.
 */
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class PlayerMotor : MonoBehaviour
{
    private enum JumpPhase
    {
        None = 0,
        Up,
        Hover,
        Down
    }

    public float moveSpeed;
    public float carSpeed;
    public float carAcceleration;
    /// <summary>
    /// Only read by CalculateDeceleration; for example carSpeed 30, moveSpeed 16 and 1.4 seconds
    /// give a deceleration of 10 units per second.
    /// </summary>
    public float carDecelerationTime = 1.4f; //How many seconds it would take the player to decelerate to the default moveSpeed
    public float jumpSpeed;
    public float dashSpeed;
    public float returnSpeed;
    public float roadRageSpeed;
    public float crashThruPenalty;
    public float dashPenalty;

    public float horizontalSpeed;

    [HideInInspector]
    public bool started;

    //Jump
    public float jumpMaxHeight;

    public float jumpUpTime;
    public float jumpDownTime;
    public float jumpHoverTime;

    public float currSpeed = 0;
    /// <summary>
    /// Stays 0 until CalculateDeceleration runs, and with 0 the default branch never lowers
    /// currSpeed, so speed kept from car form or a dash would stay up.
    /// </summary>
    private float deceleration = 0;

    private CharacterForm form;

    private PlayerStateMachine stateMachine;

    private Transform thisTransform;

    private Vector3 prevLoc = Vector3.zero;

    private JumpPhase jumpPhase;

    private float jumpStartHeight;

    private float currJumpUpTime;
    private float currJumpHoverTime;
    private float currJumpDownTime;

    // Use this for initialization
    public void Start()
    {
        thisTransform = transform;
        stateMachine = GetComponent<PlayerStateMachine>();
        jumpPhase = JumpPhase.None;
        started = false;
    }

    // Update is called once per frame
    public void Update()
    {
        if(!started) { return; }

        // Stored before any of this frame's movement, so it holds the node position from the end
        // of the previous frame.
        PlayerController.instance.prevPosition = PlayerController.instance.DashOffsetNode.position;

        // These always start at 0, but still apply for all forms. Side-grade like close call, but offers an interesting effect.
        float currentSpeedModifier = 0;

        // The penalty goes into the modifier used by the road rage, jump and dash speeds and the
        // walking floor, but the car branch ignores it.
        if (stateMachine.InState(PlayerActionState.CrashThru))
        {
            currentSpeedModifier += crashThruPenalty;
        }

        // The else-if order sets precedence: RoadRage beats Jump, Jump beats Dash, Dash beats
        // CarForm, whenever several states are active at once.
        if (stateMachine.InState(PlayerActionState.RoadRage))
        {
            currSpeed = roadRageSpeed + currentSpeedModifier;
        }
        else if (stateMachine.InState(PlayerActionState.Jump))
        {
            currSpeed = jumpSpeed + currentSpeedModifier;

        }
        else if (stateMachine.InState(PlayerActionState.Dash))
        {
            currSpeed = dashSpeed + currentSpeedModifier;

        }
        else if (stateMachine.InState(PlayerActionState.CarForm))
        {
            // Car speed ramps up instead of being set directly; with carAcceleration 10, currSpeed
            // 20 and deltaTime 0.1 it becomes 21, and it never goes past carSpeed.
            currSpeed += carAcceleration * Time.deltaTime;
            if(currSpeed > carSpeed)
            {
                currSpeed = carSpeed;
            }
        }        
        else
        {
            // Any faster speed left from car, dash or jump bleeds off at the deceleration rate; if
            // it drops below the floor of moveSpeed plus the modifier, it is raised back to that
            // floor.
            currSpeed -= deceleration * Time.deltaTime;
            if (currSpeed < (moveSpeed + currentSpeedModifier))
            {
                currSpeed = moveSpeed + currentSpeedModifier;
            }
        }


        UpdateOffsetNode();

        // form only changes in these two states; in any other state it keeps its last value, and
        // before either state has been seen it is the enum's default.
        if (stateMachine.InState(PlayerActionState.CarForm))
        {
            form = CharacterForm.Alt;
        }
        else if (stateMachine.InState(PlayerActionState.RobotForm))
        {
            form = CharacterForm.Robot;
        }
        
        // The sideways slide is added to this same vector, so the position is written once for
        // both forward and lateral motion.
        Vector3 forwardDelta = thisTransform.forward * currSpeed * Time.deltaTime;
        UpdateHorizontalMove(ref forwardDelta);
        thisTransform.position += forwardDelta;
        
        // Vector3 is a struct, so the jump edits the y of a copy and the copy must be written
        // back.
        Vector3 thisPosition = thisTransform.position;
        UpdateJump(ref thisPosition.y);
        thisTransform.position = thisPosition;
        //Just to clamp value after jump
        ClampToLaneWidth();

        UpdatePathManager();
    }

    public CharacterForm CurrentForm()
    {
        return form;
    }

    private void UpdateOffsetNode()
    {
        // This local hides the field and stays 0 during AttackDash, which freezes the node's z
        // offset while that dash lasts.
        float returnSpeed = 0;

        Transform dashOffsetNode = PlayerController.instance.DashOffsetNode;

        if (!stateMachine.InState(PlayerActionState.AttackDash))
        {
            returnSpeed = this.returnSpeed;
        }

        Vector3 dashOffset = dashOffsetNode.localPosition;
        dashOffset.z += returnSpeed * Time.deltaTime;
        // Outside AttackDash, z grows by returnSpeed per second until it reaches
        // nightmareAttackDist, and it never goes below 0.
        dashOffset.z = Mathf.Clamp(dashOffset.z, 0f, PlayerController.instance.nightmareAttackDist);
        dashOffsetNode.localPosition = dashOffset;

        // for the rotating side swipe
        if (stateMachine.InState(PlayerActionState.CarForm))
        {
            // The node turns toward a nonzero impulse at 60 degrees per second and back toward 0
            // at 30 degrees per second.
            float rotDelta = PlayerController.instance.rotImpulse == 0 ? 30 : 60;
            float oldTarget = dashOffsetNode.eulerAngles.y;
            float newTarget = Mathf.MoveTowardsAngle(oldTarget, PlayerController.instance.rotImpulse, rotDelta * Time.deltaTime);
            dashOffsetNode.eulerAngles = new Vector3(0, newTarget, 0);
            // When the node comes within 0.01 degrees of the impulse, the impulse is cleared, so
            // on later frames the node swings back toward 0.
            if (PlayerController.instance.rotImpulse != 0 && Mathf.Abs(Mathf.DeltaAngle(newTarget, PlayerController.instance.rotImpulse)) < 0.01)
            {
                PlayerController.instance.rotImpulse = 0;
            }
        }
        else
        {
            // In any state other than car form, the rotation is reset at once instead of eased.
            dashOffsetNode.eulerAngles = Vector3.zero;
        }
    }


    private void UpdateHorizontalMove(ref Vector3 newOffset)
    {
        float horizontalMoveDelta = horizontalSpeed * Time.deltaTime;
        if (stateMachine.InState(PlayerActionState.SlideLeft))
        {
            // A destination of exactly 0 means no limit and the full step is taken; otherwise the
            // step is clamped so it does not pass the destination, for example x 5, destination 3
            // and a step of 4 give a step of 2.
            if (PlayerController.instance.destHorizontalPos != 0)
            {
                horizontalMoveDelta = Mathf.Clamp(horizontalMoveDelta, 0, thisTransform.position.x - PlayerController.instance.destHorizontalPos);
            }
            newOffset += -thisTransform.right * horizontalMoveDelta;
        }

        // This is a separate if, not an else, so both slides apply in a frame where both states
        // are active.
        if (stateMachine.InState(PlayerActionState.SlideRight))
        {
            if (PlayerController.instance.destHorizontalPos != 0)
            {
                horizontalMoveDelta = Mathf.Clamp(horizontalMoveDelta, 0, PlayerController.instance.destHorizontalPos - thisTransform.position.x);
            }

            newOffset += thisTransform.right * horizontalMoveDelta;
        }

    }

    private void UpdateJump(ref float currHeight)
    {
        // If the state is not Jump, or the phase is None, height is left alone, so the Up phase
        // starts only after Jump() has set it.
        if (stateMachine.InState(PlayerActionState.Jump))
        {
            switch (jumpPhase)
            {
                case JumpPhase.Up:
                    // The height is read at the time before it is advanced, so the first Up frame
                    // puts the player exactly at jumpStartHeight.
                    currHeight = SimpleEasing.EaseOutCirc(currJumpUpTime, jumpUpTime, jumpStartHeight, jumpStartHeight + jumpMaxHeight);
                    currJumpUpTime = Mathf.Min(jumpUpTime, currJumpUpTime + Time.deltaTime);
                    //If done, move to hover phase
                    if (currJumpUpTime >= jumpUpTime)
                    {
                        //Final value before proceeding to hover phase
                        currHeight = jumpStartHeight + jumpMaxHeight;

                        jumpPhase = JumpPhase.Hover;
                        currJumpHoverTime = 0f;
                        CameraManager.instance.SetCameraMode(CameraMode.JumpHover);
                    }
                    break;
                case JumpPhase.Hover:
                    currHeight = jumpStartHeight + jumpMaxHeight;

                    currJumpHoverTime += Time.deltaTime;
                    // The strict comparison means the hover lasts a little longer than
                    // jumpHoverTime, by up to one frame.
                    if (currJumpHoverTime > jumpHoverTime)
                    {
                        jumpPhase = JumpPhase.Down;
                        currJumpDownTime = 0f;
                        CameraManager.instance.SetCameraMode(CameraMode.JumpDown);
                    }
                    break;
                case JumpPhase.Down:
                    currHeight = SimpleEasing.EaseInCirc(currJumpDownTime, jumpDownTime, jumpStartHeight + jumpMaxHeight, jumpStartHeight);
                    currJumpDownTime = Mathf.Min(jumpDownTime, currJumpDownTime + Time.deltaTime);
                    if (currJumpDownTime >= jumpDownTime)
                    {
                        currHeight = jumpStartHeight;
                        jumpPhase = JumpPhase.None;

                        // we don't want to call exit on the jump state, otherwise we get weird behavior if the players jump is interrupted by crashthru
                        stateMachine.AttemptEndState(PlayerActionState.Jump);
                        CameraManager.instance.SetCameraMode(CameraMode.Follow);
                    }
                    break;
            }
        }
    }

    private void ClampToLaneWidth()
    {
        // The lane bounds are fixed at plus and minus 10 units in world x, whatever the lane
        // setup, and this runs after the jump so every write this frame is clamped.
        if (thisTransform.position.x < -10f)
        {
            Vector3 clampedPosition = transform.position;
            clampedPosition.x = -10f;
            thisTransform.position = clampedPosition;
        }
        else if (thisTransform.position.x > 10f)
        {
            Vector3 clampedPosition = transform.position;
            clampedPosition.x = 10f;
            thisTransform.position = clampedPosition;
        }
    }

    /// <summary>
    /// This only arms the Up phase and records the starting height, then yields once; the actual
    /// height change happens in Update while the Jump state is active.
    /// </summary>
    public IEnumerator Jump()
    {
        jumpPhase = JumpPhase.Up;
        jumpStartHeight = thisTransform.position.y;
        currJumpUpTime = 0f;
        CameraManager.instance.SetCameraMode(CameraMode.JumpUp);
        yield return null;
    }

    private void UpdatePathManager() {
        // Vector3.zero serves as the "no previous position" marker, so the first frame after start
        // sends nothing.
        if(prevLoc != Vector3.zero) {
            Vector3 delta = thisTransform.position - prevLoc;
            // The dot product keeps only the distance along the facing direction, so sideways
            // slides and jump height do not advance the path.
            float forwards = Vector3.Dot(delta, thisTransform.forward);
            PathManager.instance.Run(forwards);
        }
        
        prevLoc = thisTransform.position;
    }

    /// <summary>
    /// tells us how long it takes to decelerate exactly from car speed to normal speed
    /// call this any time we change car speed to get accurate results
    /// </summary>
    public void CalculateDeceleration()
    {
        float speedDiff = carSpeed - moveSpeed;
        deceleration = speedDiff / carDecelerationTime;
    }
}
