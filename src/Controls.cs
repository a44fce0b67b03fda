/*
 * Reads one XInput gamepad at the robot's player index and turns it into robot actions. While
 * enabledControls is true, triggers fire weapons, shoulder buttons boost once per press when the
 * legs are online, and the sticks build movement and rotation vectors sent to Movement every
 * frame. When controls are off and the robot's menu camera is active, the left stick instead steps
 * CustomScript through parts and slots. Vibration set through SetVibration fades in FixedUpdate,
 * which pushes it to the pad every physics step.
 */
using UnityEngine;
using XInputDotNetPure; // Required in C#

public class Controls : MonoBehaviour {

    [SerializeField]
    Movement movement;
    [SerializeField]
    RobotClass robot;

    /// <summary>
    /// True once a connected pad was found at playerID's index; Update probes again while it is
    /// false or the last read showed the pad disconnected.
    /// </summary>
    bool playerIndexSet = false;
    PlayerIndex controllerID;
    [SerializeField]
    int playerID = 0;

    GamePadState state;
    GamePadState prevState;

    /// <summary>
    /// Each value is both motor strength and remaining time: it drops by one per second, so 0.5
    /// starts at half strength and reaches zero after half a second.
    /// </summary>
    float rightVibration = 0;
    float leftVibration = 0;

    /// <summary>
    /// Menu step latches: an axis must return inside the 0.05 dead zone before it can step again,
    /// so a held stick moves only one step.
    /// </summary>
    bool returnX = true;
    bool returnY = true;

    /* Joysticks */
    /*
     * state.ThumbSticks.Left.X       
     * state.ThumbSticks.Left.Y       
     * state.ThumbSticks.Right.X       
     * state.ThumbSticks.Right.Y       
     */

    /* Triggers */
    /*
     * state.Triggers.Left
     * state.Triggers.Right
     */
    [SerializeField]
    bool boostPressed = false;

    /* Buttons */
    /*
     * Start:          state.Buttons.Start == ButtonState.Pressed 
     * Back:           state.Buttons.Back == ButtonState.Pressed 
     * X:              state.Buttons.X == ButtonState.Pressed 
     * Y:              state.Buttons.Y == ButtonState.Pressed 
     * A:              state.Buttons.A == ButtonState.Pressed 
     * B:              state.Buttons.B == ButtonState.Pressed 
     * LeftShoulder:   state.Buttons.LeftShoulder == ButtonState.Pressed 
     * RightShoulder:  state.Buttons.RightShoulder == ButtonState.Pressed 
     * LeftStick:      state.Buttons.LeftStick == ButtonState.Pressed 
     * RightStick:     state.Buttons.RightStick == ButtonState.Pressed 
     */

    // Use this for initialization
    void Start () {
        rightVibration = 0;
        leftVibration = 0;
        // The pad index is copied from the robot here, so RobotClass.PlayerID must already be set
        // when Start runs.
        playerID = robot.PlayerID;
    }

    private void FixedUpdate()
    {
        
        if(leftVibration > 0)
        {
            leftVibration -= Time.fixedDeltaTime;
            if (leftVibration < 0)
            {
                leftVibration = 0;
            }
        }
        if (rightVibration > 0)
        {
            rightVibration -= Time.fixedDeltaTime;
            if (rightVibration < 0)
            {
                rightVibration = 0;
            }
        }


        // Sent every physics step, zeros included, so the motors stop once both values have
        // decayed.
        GamePad.SetVibration(controllerID, leftVibration, rightVibration);
    }

    // Update is called once per frame
    void Update () {

        if (!playerIndexSet || !prevState.IsConnected)
        {
            PlayerIndex testPlayerIndex = (PlayerIndex)playerID;
            if (GamePad.GetState(testPlayerIndex).IsConnected)
            {
                Debug.Log($"GamePad found {testPlayerIndex}");
                controllerID = testPlayerIndex;
                playerIndexSet = true;
            }
            else
            {
                playerIndexSet = false;
            }
        }

        // Reset each frame, so without a pad, or with the sticks inside the dead zone, Movement
        // receives zero and the robot stops.
        Vector3 movementVector = Vector3.zero;
        Vector2 rotationVector = Vector2.zero;
        if (enabledControls)
        { 
            if (playerIndexSet)
            {
                prevState = state;
                state = GamePad.GetState(controllerID);


                // Triggers count from half pulled; the left passes false and the right passes
                // true, and both can fire in the same frame.
                if (state.Triggers.Left >= 0.5f)
                {
                    robot.FireWeapon(false);
                }

                if (state.Triggers.Right >= 0.5f)
                {
                    robot.FireWeapon(true);
                }


                // FindPart is checked for null before online is read, so a robot without legs
                // cannot boost.
                if (robot.FindPart(RobotClass.PartType.Legs) != null && robot.FindPart(RobotClass.PartType.Legs).online)
                {
                    if (state.Buttons.LeftShoulder == ButtonState.Pressed || state.Buttons.RightShoulder == ButtonState.Pressed)
                    {
                        // boostPressed makes the boost edge-triggered: one Boost per press,
                        // cleared only after both shoulders are released.
                        if (!boostPressed)
                        {
                            movement.Boost();
                            boostPressed = true;
                        }
                    }
                }

                if (state.Buttons.LeftShoulder == ButtonState.Released && state.Buttons.RightShoulder == ButtonState.Released)
                {
                    boostPressed = false;
                }
                

                // Axes inside 0.05 are ignored; the others scale the robot's local right and
                // forward, so X 0.5 with Y 1 gives 0.5·right + 1·forward, a vector that is not
                // normalized.
                if (Mathf.Abs(state.ThumbSticks.Left.X) >= 0.05f)
                {
                    movementVector += transform.right * state.ThumbSticks.Left.X;
                }

                if (Mathf.Abs(state.ThumbSticks.Left.Y) >= 0.05f)
                {
                    movementVector += transform.forward * state.ThumbSticks.Left.Y;
                }

                if (Mathf.Abs(state.ThumbSticks.Right.X) >= 0.05f)
                {
                    rotationVector.x = state.ThumbSticks.Right.X;
                }

                if (Mathf.Abs(state.ThumbSticks.Right.Y) >= 0.05f)
                {
                    rotationVector.y = state.ThumbSticks.Right.Y;
                }

                if (state.Buttons.Start == ButtonState.Pressed)
                {

                }

                if (state.Buttons.Back == ButtonState.Pressed)
                {

                }

                if (state.Buttons.X == ButtonState.Pressed)
                {

                }

                if (state.Buttons.Y == ButtonState.Pressed)
                {
                    
                }

                if (state.Buttons.A == ButtonState.Pressed)
                {
                }

                if (state.Buttons.B == ButtonState.Pressed)
                {

                }
            }

            // MOVEMENT
            movement.SetMovement(movementVector);
            // ROTATION
            movement.setRotation(rotationVector);

        }
        else if(robot.camMenu.gameObject.activeSelf && playerIndexSet)
        {
            // Menu mode reads the pad itself, because the battle branch above is skipped while
            // controls are off.
            prevState = state;
            state = GamePad.GetState(controllerID);

            if (Mathf.Abs(state.ThumbSticks.Left.X) >= 0.05f && returnX)
            {
                returnX = false;
                customScript.SetPart(state.ThumbSticks.Left.X);
            }

            if (Mathf.Abs(state.ThumbSticks.Left.Y) >= 0.05f && returnY)
            {
                returnY = false; 
                // Y is negated, so pushing the stick up passes a negative direction and
                // SetPartDirection steps to the previous slot.
                customScript.SetPartDirection(-1 * state.ThumbSticks.Left.Y);
            }

            // Re-arms each axis once the stick is back inside the dead zone.
            if (Mathf.Abs(state.ThumbSticks.Left.Y) <= 0.05f)
            {
                returnY = true;
            }

            if (Mathf.Abs(state.ThumbSticks.Left.X) <= 0.05f)
            {
                returnX = true;
            }

        }
    }

    void SetPlayerID(int value)
    {
        playerID = value;
    }

    int GetPlayerID()
    {
        return playerID;
    }

    /// <summary>
    /// Stops both motors, since FixedUpdate no longer runs to decay them after destruction.
    /// </summary>
    void OnDestroy()
    {
        GamePad.SetVibration(controllerID, 0, 0);
    }

    // value goes from 0 to 1
    public void SetVibration(float leftSide, float rightSide)
    {
        // Only positive values take effect, and they replace rather than add, so a weaker later
        // call softens or shortens a stronger one still running; zero leaves that side unchanged.
        if (leftSide > 0)
        {
            leftVibration = leftSide;
        }

        if (rightSide > 0)
        {
            rightVibration = rightSide;
        }
    }

    [SerializeField]
    CustomScript customScript;
    /// <summary>
    /// LobbyScript clears this while a robot waits in the lobby and sets it again when the match
    /// starts.
    /// </summary>
    public bool enabledControls = true; 
}
