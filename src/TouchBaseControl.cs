using UnityEngine;
using ThriftDataModel;


public class TouchBaseControl : MonoBehaviour
{
    public DpadManager dpad;

    public Camera uiCamera;

    //Touch slide variables
    private float touchDeadSpace = 30;
    /// <summary>
    /// Hold times grow while a direction is held and are never reset, so later presses reach full
    /// speed at once.
    /// </summary>
    private float leftHoldTime = 0;
    private float rightHoldTime = 0;
    private bool isLeftButtonHold = false;
    private bool isRightButtonHold = false;
    private bool buttonHold = false;
    private TouchPhase currentTouchPhase;
    private Vector2 touchStartPosition;
    private PlayerController playerController;
    private int buttonTouchId = -1;
    private int buttonFingerId = -1;
    private int previousTouchId = -1;

    [HideInInspector]
    public int ButtonTouchId
    {
        get { return buttonTouchId; }
    }

    public int PreviousTouchId
    {
        get { return previousTouchId; }
    }

    // Use this for initialization
    void Start()
    {
        playerController = PlayerController.instance;
    }

    // Update is called once per frame
    void Update()
    {

        // Handle the touch that pressed the move button
        int touchIndex = buttonTouchId >= 0 ? FindTouchIndex(buttonFingerId) : -1;
        if (touchIndex >= 0)
        {

            // Touch indices can shift when other fingers lift, so the finger is found by its id.
            buttonTouchId = touchIndex;
            Touch touch = Input.GetTouch(touchIndex);
            currentTouchPhase = touch.phase;

            Vector3 worldPos = uiCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0.0f));

            switch (currentTouchPhase)
            {
                case TouchPhase.Began:

                    touchStartPosition = new Vector2(touch.position.x, touch.position.y);
                    break;

                case TouchPhase.Moved:

                    //only change direction of character if we are holding the button.
                    //this is a case where the user might slip off the button.
                    if (buttonHold == true)
                    {
                        if (touch.position.x < touchStartPosition.x - touchDeadSpace)
                        {
                            isLeftButtonHold = true;
                            isRightButtonHold = false;
                            dpad.Left();

                        }
                        else if (touch.position.x > touchStartPosition.x + touchDeadSpace)
                        {
                            isRightButtonHold = true;
                            isLeftButtonHold = false;
                            dpad.Right();
                        }
                        else
                        {
                            isRightButtonHold = false;
                            isLeftButtonHold = false;
                            dpad.Neutral();
                            // Neutral stops the character at once instead of waiting for the hold
                            // flags.
                            playerController.SetHorizontalSpeed(0);
                        }
                    }
                    break;

                case TouchPhase.Ended:

                    isRightButtonHold = false;
                    isLeftButtonHold = false;
                    buttonHold = false;
                    previousTouchId = buttonTouchId;
                    buttonTouchId = -1;
                    dpad.Release();
                    playerController.SetHorizontalSpeed(0);

                    break;
            }

        }

        //update the character move speed while move button is held in either direction
		if (isLeftButtonHold)
        {

            leftHoldTime += Time.deltaTime;
            // Speed ramps with hold time and is capped at full left after one second.
            playerController.SetHorizontalSpeed(ConvertToTouchControl(-leftHoldTime));

        }
		else if (isRightButtonHold)
        {

            rightHoldTime += Time.deltaTime;
            playerController.SetHorizontalSpeed(ConvertToTouchControl(rightHoldTime));

        }
    }

    public void OnButtonPress()
    {
        previousTouchId = buttonTouchId;
        // Assumes the pressing finger is the newest touch.
        buttonTouchId = Input.touchCount - 1;
        buttonFingerId = Input.touchCount > 0 ? Input.GetTouch(Input.touchCount - 1).fingerId : -1;
        buttonHold = true;

        dpad.Touch();
    }

    public void OnButtonRelase()
    {
    }

    private int FindTouchIndex(int fingerId)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).fingerId == fingerId)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Converts the touch control value to a value that fits between 1 and -1 which is 
    /// the only acceptable value from control.
    /// </summary>
    /// <returns>
    /// The touch control.
    /// </returns>
    /// <param name='touchVal'>
    /// Touch value.
    /// </param>
    public float ConvertToTouchControl(float touchVal)
    {

        // Speed input must lie in -1..1, so longer holds saturate at 1.
        float returnVal = Mathf.Clamp(touchVal, -1.0f, 1.0f);
        return returnVal;

    }
}
