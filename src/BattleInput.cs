/*
 * Turns player input into calls on the CharacterMaster on the same object. Movement and jumps come
 * from a left-side touch joystick, a gamepad stick or keyboard axes, and directional actions come
 * from a right-side swipe joystick, face buttons or the first frame a keyboard direction is held.
 * Update first reads the controller chosen in Start, then routes each touch to the jump or action
 * handlers by screen half and finger id, and finally jumps when jumpTouchDiff is non-zero and the
 * fighter is grounded. jumpTouchDiff is shared by every input path, so whichever path wrote it
 * last decides the jump.
 */
using UnityEngine;

public class BattleInput : MonoBehaviour
{
    //cached vars
    private CharacterMaster cMaster;
    /// <summary>
    /// Turns touch positions into world points for placing both joysticks; it is found by name in
    /// Awake.
    /// </summary>
    private Camera cam;
    private RaycastHit2D hit;
    private Touch touch;
    private Transform jumpJoystick;
    private Transform jumpKnob;
    private Transform actionJoystick;
    private Transform actionKnob;

    //vars start
    private float touchTime = 0.2f;
    /// <summary>
    /// Distance along the camera ray at which a touch becomes a world point; every joystick
    /// position and offset below is measured at this depth.
    /// </summary>
    private float pointDist = 9f; 
    /// <summary>
    /// Finger id that owns the action joystick, or -1 when none does; ActionJoystickBegan only
    /// claims a finger while this is negative.
    /// </summary>
    private int actionID = -1;
    /// <summary>
    /// True once a swipe on the current action finger has prepared an action. It decides whether
    /// lifting that finger calls ResetActiveBlock or PrepareAction with a zero vector.
    /// </summary>
    private bool prepAction;
    private float actionTimer;
    private Ray actionTouchRay;
    private Vector2 actionTouchStart;
    private Vector2 actionTouchCur;
    private Vector2 actionTouchDiff;
    /// <summary>
    /// World-unit distance on either axis that a finger must move from the action joystick base
    /// before the move counts as a swipe.
    /// </summary>
    private float touchTolerance = 0.15f;
    /// <summary>
    /// Radius of the jump knob: the offset sent as preferred velocity is clamped to this length,
    /// and dragging past it pulls the joystick base along.
    /// </summary>
    private float jumpTouchTolerance = 0.3f;
    private float jumpTimer;
    /// <summary>
    /// Finger id owning the jump joystick, or -1 for none. The controller branches set it to 0,
    /// which also makes JumpJoystickBegan ignore new touches and makes a touch with finger id 0
    /// count as the jump finger.
    /// </summary>
    private int jumpID = -1;
    private float jumpTime = 0.35f;
    private Ray jumpTouchRay;
    private Vector2 jumpTouchStart;
    private Vector2 jumpTouchCur;
    private Vector2 jumpTouchDiff;
    private Vector2 jumpDir;
    /// <summary>
    /// Set when a jump fires and cleared when jumpTimer runs out, so a held direction cannot jump
    /// again until that countdown ends. Lifting the jump finger also reads it to choose between
    /// dodging and not dodging.
    /// </summary>
    private bool hasJumped;
    private Color colTrans = new Color(1f, 1f, 1f, 0f);
    private Vector3 pos;
    [SerializeField] private LayerMask uiLayer;

    //new numbers
    private int screenWidth;
    private int screenHeight;
    /// <summary>
    /// 0 means touch only; Update reads 1 and 2 as gamepads and 3 to 5 as keyboard layouts.
    /// </summary>
    private int controllerId;

    /// <summary>
    /// Caches references by object name. GameObject.Find does not return inactive objects, so the
    /// joysticks must be active when this runs; Start hides them afterwards. A missing object makes
    /// the following GetComponent call throw.
    /// </summary>
    private void Awake()
    {
        cMaster = GetComponent<CharacterMaster>();
        cam = GameObject.Find("UICamera").GetComponent<Camera>();
        jumpJoystick = GameObject.Find("JumpJoystick").GetComponent<Transform>();
        jumpKnob = jumpJoystick.Find("JoystickKnob").GetComponent<Transform>();
        actionJoystick = GameObject.Find("ActionJoystick").GetComponent<Transform>();
        actionKnob = actionJoystick.Find("JoystickKnob").GetComponent<Transform>();

    }

    void Start()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        // Both joysticks stay hidden until a touch claims them in JumpJoystickBegan or
        // ActionJoystickBegan.
        jumpJoystick.gameObject.SetActive(false);
        actionJoystick.gameObject.SetActive(false);

        // The controller choice is taken from the object's name. Any name other than "P1" or "P2"
        // leaves controllerId at 0, so no controller branch in Update runs and the fighter takes
        // only touches.
        if(name == "P1")
        {
            controllerId = GameMaster.instance.qfP1Controller;
        }
        else if (name == "P2")
        {
            controllerId = GameMaster.instance.qfP2Controller;
        }

    }

    void Update()
    {
        if (controllerId == 1) //p1 xbox controller
        {
            // Uses a 0.05 dead zone on either axis. Horizontal input is scaled by 0.3 and vertical
            // is kept whole, so full right gives (0.3, 0) and full up gives (0, 1) before the jump
            // check clamps the length to 0.5.
            if (Mathf.Abs(Input.GetAxis("XBLSH1")) > 0.05f || Mathf.Abs(Input.GetAxis("XBLSV1")) > 0.05f)
            {
                jumpTouchDiff.x = Input.GetAxis("XBLSH1") * 0.3f;
                jumpTouchDiff.y = Input.GetAxis("XBLSV1") * 1f;
                cMaster.SetPrefVelocity(jumpTouchDiff);
                // Marks the jump joystick as in use so new left-side touches are ignored; this
                // branch leaves it at 0 after the stick is released.
                jumpID = 0;
            }
            else
            {
                jumpTouchDiff = Vector2.zero;
                cMaster.SetPrefVelocity(jumpTouchDiff);
            }

            // Only one face button is read per frame, in the order right, left, up, down.
            if (Input.GetKeyDown(KeyCode.Joystick1Button1))
            {
                cMaster.PrepareAction(Vector2.right);
            }
            else if (Input.GetKeyDown(KeyCode.Joystick1Button2))
            {
                cMaster.PrepareAction(Vector2.left);
            }
            else if (Input.GetKeyDown(KeyCode.Joystick1Button3))
            {
                cMaster.PrepareAction(Vector2.up);
            }
            else if (Input.GetKeyDown(KeyCode.Joystick1Button0))
            {
                cMaster.PrepareAction(Vector2.down);
            }

            // Releasing the right-action button ends the block, as lifting a right-swipe finger
            // does in ActionJoystickEnded.
            if (Input.GetKeyUp(KeyCode.Joystick1Button1))
            {
                cMaster.ResetActiveBlock();
            }
        }
        else if (controllerId == 2) //p2 xbox controller
        {
            if (Mathf.Abs(Input.GetAxis("XBLSH2")) > 0.05f || Mathf.Abs(Input.GetAxis("XBLSV2")) > 0.05f)
            {
                jumpTouchDiff.x = Input.GetAxis("XBLSH2") * 0.3f;
                jumpTouchDiff.y = Input.GetAxis("XBLSV2") * 1f;
                cMaster.SetPrefVelocity(jumpTouchDiff);
                jumpID = 0;
            }
            else
            {
                jumpTouchDiff = Vector2.zero;
                cMaster.SetPrefVelocity(jumpTouchDiff);
            }

            if (Input.GetKeyDown(KeyCode.Joystick2Button1))
            {
                cMaster.PrepareAction(Vector2.right);
            }
            else if (Input.GetKeyDown(KeyCode.Joystick2Button2))
            {
                cMaster.PrepareAction(Vector2.left);
            }
            else if (Input.GetKeyDown(KeyCode.Joystick2Button3))
            {
                cMaster.PrepareAction(Vector2.up);
            }
            else if (Input.GetKeyDown(KeyCode.Joystick2Button0))
            {
                cMaster.PrepareAction(Vector2.down);
            }

            if (Input.GetKeyUp(KeyCode.Joystick2Button1))
            {
                cMaster.ResetActiveBlock();
            }
        }
        else if (controllerId == 3) //p1 keyboard controls
        {
            if (Mathf.Abs(Input.GetAxis("KBH2")) > 0.05f || Mathf.Abs(Input.GetAxis("KBV2")) > 0.05f)
            {
                jumpTouchDiff.x = Input.GetAxis("KBH2") * 0.3f;
                jumpTouchDiff.y = Input.GetAxis("KBV2") * 1f;
                cMaster.SetPrefVelocity(jumpTouchDiff);
                jumpID = 0;
            }
            else
            {
                jumpTouchDiff = Vector2.zero;
                cMaster.SetPrefVelocity(jumpTouchDiff);
            }

            if (Input.GetButtonDown("KBR"))
            {
                cMaster.PrepareAction(Vector2.right);
            }
            else if (Input.GetButtonDown("KBL"))
            {
                cMaster.PrepareAction(Vector2.left);
            }
            else if (Input.GetButtonDown("KBU"))
            {
                cMaster.PrepareAction(Vector2.up);
            }
            else if (Input.GetButtonDown("KBD"))
            {
                cMaster.PrepareAction(Vector2.down);
            }

            if (Input.GetButtonUp("KBR"))
            {
                cMaster.ResetActiveBlock();
            }
        }
        else if (controllerId == 4) //p2 wasd controls
        {
            // Modes 4 and 5 fire an action on the first frame a direction is held, because
            // jumpTouchDiff is zero only when the previous frame had no input. They also set
            // jumpID back to -1 on release.
            if (Mathf.Abs(Input.GetAxis("KBH1")) > 0.05f || Mathf.Abs(Input.GetAxis("KBV1")) > 0.05f)
            {
                if (jumpTouchDiff == Vector2.zero) //this means we're just starting the direction, so we'll automatically prestrike
                {
                    jumpTouchDiff.x = Input.GetAxis("KBH1") * 0.3f;
                    jumpTouchDiff.y = Input.GetAxis("KBV1") * 1f;
                    
                    // Compared after scaling: horizontal input 1 with vertical 0.5 gives 0.3
                    // against 0.5 and takes the vertical branch. A tie also goes vertical.
                    if (Mathf.Abs(jumpTouchDiff.x) > Mathf.Abs(jumpTouchDiff.y)) //if the horizontal is more than the vertical
                    {
                        if (jumpTouchDiff.x > 0) //if it's moving right
                        {
                            // cMotor.dir scales the horizontal vector, so the direction sent
                            // depends on facing as well as on the key.
                            cMaster.PrepareAction(Vector2.right * cMaster.cMotor.dir); //attack in the direction we are facing
                        }
                        else //if it's moving left
                        {
                            cMaster.PrepareAction(Vector2.left * cMaster.cMotor.dir); //attack opposite to the direction we are facing
                        }    
                    }
                    else //if the vertical is more than the horizontal
                    {
                        if (jumpTouchDiff.y > 0) //if the movement is up
                        {
                            cMaster.PrepareAction(Vector2.up);
                        }
                        else
                        {
                            cMaster.PrepareAction(Vector2.down);
                        }
                        
                    }
                }
                else
                {
                    jumpTouchDiff.x = Input.GetAxis("KBH1") * 0.3f;
                    jumpTouchDiff.y = Input.GetAxis("KBV1") * 1f;
                }

                cMaster.SetPrefVelocity(jumpTouchDiff);
                jumpID = 0;
            }
            else
            {
                jumpTouchDiff = Vector2.zero;
                cMaster.SetPrefVelocity(jumpTouchDiff);
                jumpID = -1;
            }
        }
        else if (controllerId == 5) //p2 arrow keys controls
        {
            if (Mathf.Abs(Input.GetAxis("KBH2")) > 0.05f || Mathf.Abs(Input.GetAxis("KBV2")) > 0.05f)
            {
                if(jumpTouchDiff == Vector2.zero) //this means we're just starting the direction, so we'll automatically prestrike
                {
                    jumpTouchDiff.x = Input.GetAxis("KBH2") * 0.3f;
                    jumpTouchDiff.y = Input.GetAxis("KBV2") * 1f;
                    
                    if (Mathf.Abs(jumpTouchDiff.x) > Mathf.Abs(jumpTouchDiff.y)) //if the horizontal is more than the vertical
                    {
                        if (jumpTouchDiff.x > 0) //if it's moving right
                        {
                            cMaster.PrepareAction(Vector2.right * cMaster.cMotor.dir); //attack in the direction we are facing
                        }
                        else //if it's moving left
                        {
                            cMaster.PrepareAction(Vector2.left * cMaster.cMotor.dir); //attack opposite to the direction we are facing
                        }
                            
                    }
                    else //if the vertical is more than the horizontal
                    {
                        if (jumpTouchDiff.y > 0) //if the movement is up
                        {
                            cMaster.PrepareAction(Vector2.up);
                        }
                        else
                        {
                            cMaster.PrepareAction(Vector2.down);
                        }
                            
                    }
                }
                else
                {
                    jumpTouchDiff.x = Input.GetAxis("KBH2") * 0.3f;
                    jumpTouchDiff.y = Input.GetAxis("KBV2") * 1f;
                }

                cMaster.SetPrefVelocity(jumpTouchDiff);
                jumpID = 0;
            }
            else
            {
                jumpTouchDiff = Vector2.zero;
                cMaster.SetPrefVelocity(jumpTouchDiff);
                jumpID = -1;
            }
        }

        // Touches that begin on the left half of the screen drive the jump joystick and those on
        // the right half the action joystick; later phases go to the joystick that the finger
        // claimed.
        for (int i = 0; i < Input.touches.Length; i++)
        {
            // touch is a field, so every joystick helper called below reads this same touch.
            touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                // The screen is split at half the width cached in Start. A Began touch only claims
                // a joystick if that side has no finger yet.
                if (touch.position.x < screenWidth * 0.5f)
                {
                    JumpJoystickBegan();
                }
                else
                {
                    ActionJoystickBegan();
                }
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                // Moves and lifts are matched by finger id, so only the finger that claimed a
                // joystick drives it; stationary touches fall through every branch.
                if (touch.fingerId == jumpID)
                {
                    JumpJoystickMoved();
                }
                else if (touch.fingerId == actionID)
                {
                    ActionJoystickMoved();
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (touch.fingerId == jumpID)
                {
                    JumpJoystickEnded();
                }
                else if (touch.fingerId == actionID)
                {
                    ActionJoystickEnded();
                }
            }
        }

        // Jump cooldown: hasJumped stays set for touchTime seconds after a jump, which blocks the
        // jump check below.
        if (hasJumped)
        {
            if (jumpTimer > 0)
            {
                jumpTimer -= Time.deltaTime;
            }
            else
            {
                hasJumped = false;
            }
        }
        else if(jumpTouchDiff != Vector2.zero && cMaster.IsGrounded())
        {
            jumpDir = jumpTouchDiff;
            // The touch knob already limits jumpTouchDiff to 0.3, so this clamp only shortens
            // controller input, such as (0, 1) to (0, 0.5).
            jumpDir = Vector2.ClampMagnitude(jumpDir, 0.5f);
            if (jumpDir.magnitude > 0.1f)
            {
                // A jump must not point mostly straight down. Stick full down gives (0, -0.5),
                // which fails both tests, while full right gives (0.3, 0) and jumps.
                if (jumpDir.y > -0.1f || Mathf.Abs(jumpDir.x) > 0.1f)
                {
                    cMaster.Jump(jumpDir);
                    if (!hasJumped)
                    {
                        hasJumped = true;
                        jumpTimer = touchTime;
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Claims the first free left-side finger: the joystick appears under the touch with the knob
    /// centred, and the fighter is told to prepare a jump.
    /// </summary>
    private void JumpJoystickBegan()
    {
        if (jumpID < 0) //if we haven't started using the jump joystick yet
        {
            jumpJoystick.gameObject.SetActive(true);
            jumpID = touch.fingerId;
            jumpTimer = touchTime;
            jumpTouchRay = cam.ScreenPointToRay(touch.position);
            jumpTouchStart = jumpTouchRay.GetPoint(pointDist);
            jumpTouchCur = jumpTouchStart;
            pos = jumpTouchStart;
            jumpJoystick.position = pos;
            jumpKnob.localPosition = Vector2.zero;

            cMaster.PrepareJump();
        }
    }

    /// <summary>
    /// The knob offset is the finger's distance from the joystick base, clamped to
    /// jumpTouchTolerance. It is also sent as the preferred velocity, so the check at the end of
    /// Update can jump on it.
    /// </summary>
    private void JumpJoystickMoved()
    {
        jumpTouchRay = cam.ScreenPointToRay(touch.position);
        jumpTouchStart = jumpJoystick.position;
        jumpTouchCur = jumpTouchRay.GetPoint(pointDist);
        // The Vector3 difference is stored in a Vector2, which drops z.
        jumpTouchDiff = Vector3.ClampMagnitude(jumpTouchCur - jumpTouchStart, jumpTouchTolerance);
        jumpKnob.localPosition = jumpTouchDiff;

        cMaster.SetPrefVelocity(jumpTouchDiff);
        // When the finger passes the knob radius, the base is dragged after it so the finger stays
        // one radius away.
        if ((jumpTouchCur - jumpTouchStart).magnitude > jumpTouchTolerance)
        {
            UpdateJumpJoystickPos();
        }
    }

    /// <summary>
    /// Lifting the jump finger dodges along the last knob direction if no jump fired during the
    /// drag; otherwise it only clears the jump flag. A tap with no movement dodges with a zero
    /// vector, since normalizing a zero Vector2 gives zero. Then the joystick is released and
    /// hidden, and preferred velocity is zeroed.
    /// </summary>
    private void JumpJoystickEnded()
    {
        if (!hasJumped)
        {
            cMaster.Dodge(jumpTouchDiff.normalized);
        }
        else
        {
            hasJumped = false;
        }
        
        jumpID = -1;
        jumpTouchDiff = Vector2.zero;
        jumpKnob.localPosition = Vector2.zero;
        cMaster.SetPrefVelocity(Vector2.zero);
        jumpJoystick.gameObject.SetActive(false);

    }

    /// <summary>
    /// Moves the base to sit one knob radius behind the finger along the drag direction. Example: a
    /// finger 0.5 right of the base gives a diff of (0.3, 0), so the base moves to 0.3 left of the
    /// finger, a step of 0.2.
    /// </summary>
    private void UpdateJumpJoystickPos()
    {
        jumpTouchRay = cam.ScreenPointToRay(touch.position);
        jumpTouchStart = jumpTouchRay.GetPoint(pointDist);
        jumpTouchStart -= (jumpTouchDiff.normalized * jumpTouchTolerance);
        pos = jumpTouchStart;
        jumpJoystick.position = pos;
    }

    /// <summary>
    /// Releases the jump joystick as JumpJoystickEnded does but without a dodge; Freeze calls it.
    /// </summary>
    private void ResetJumpJoystick()
    {
        hasJumped = false;
        jumpID = -1;
        jumpTouchDiff = Vector2.zero;
        jumpKnob.localPosition = Vector2.zero;
        cMaster.SetPrefVelocity(Vector2.zero);
        jumpJoystick.gameObject.SetActive(false);
    }

    /// <summary>
    /// Claims the first free right-side finger, shows the action joystick under it and clears
    /// prepAction for the new gesture.
    /// </summary>
    private void ActionJoystickBegan()
    {
        if (actionID < 0) //if we haven't started using the action joystick yet
        {
            actionJoystick.gameObject.SetActive(true);
            actionID = touch.fingerId;
            actionTouchRay = cam.ScreenPointToRay(touch.position);
            actionTouchStart = actionTouchRay.GetPoint(pointDist);
            actionTouchCur = actionTouchStart;
            pos = actionTouchStart;
            actionJoystick.position = pos;
            actionKnob.localPosition = Vector2.zero;

            prepAction = false;
        }
    }

    /// <summary>
    /// The knob follows the finger up to 0.5 from the base. Once either axis passes touchTolerance,
    /// the move is read as a swipe along its larger axis and the raw offset goes to PrepareAction.
    /// Example: an offset of (0.2, 0.1) is a right swipe, while (-0.1, 0.05) stays under 0.15 on
    /// both axes and does nothing.
    /// </summary>
    private void ActionJoystickMoved()
    {
        actionTouchRay = cam.ScreenPointToRay(touch.position);
        actionTouchStart = actionJoystick.position;
        actionTouchCur = actionTouchRay.GetPoint(pointDist);
        pos = actionTouchCur;
        pos = pos - actionJoystick.position;
        pos = Vector2.ClampMagnitude(pos, 0.5f);
        actionKnob.localPosition = pos;
        actionTouchDiff = actionTouchCur - actionTouchStart;

        if (Mathf.Abs(actionTouchDiff.x) > touchTolerance || Mathf.Abs(actionTouchDiff.y) > touchTolerance)
        {
            if (Mathf.Abs(actionTouchDiff.x) > Mathf.Abs(actionTouchDiff.y)) //if the horizontal is more than the vertical
            {
                if (actionTouchDiff.x < 0) //if it's a swipe left
                { 
                    UpdateActionJoystickPos();
                    cMaster.PrepareAction(actionTouchDiff);
                    prepAction = true;
                    // Left, up and down swipes release the finger, so its later moves and its lift
                    // are ignored and a new touch can claim the joystick.
                    actionID = -1;
                }
                else if(!prepAction) //if it's a swipe right
                {
                    // A right swipe keeps the finger claimed and fires once, because prepAction
                    // blocks repeats; lifting that finger later calls ResetActiveBlock.
                    UpdateActionJoystickPos();
                    cMaster.PrepareAction(actionTouchDiff);
                    prepAction = true;
                    actionTouchStart = touch.position;
                }
            }
            else //if the vertical is more than the horizontal
            {
                if (actionTouchDiff.y < 0) //if the swipe is down
                { 
                    UpdateActionJoystickPos();
                    cMaster.PrepareAction(actionTouchDiff);
                    prepAction = true;
                    actionID = -1;
                }
                else
                {
                    UpdateActionJoystickPos();
                    cMaster.PrepareAction(actionTouchDiff);
                    prepAction = true;
                    actionID = -1;
                }
            }
            // Every swipe hides the joystick right after UpdateActionJoystickPos has re-centred it
            // under the finger.
            actionKnob.localPosition = Vector2.zero;
            actionJoystick.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Runs only for a finger that is still claimed. After a right swipe it ends the block; after a
    /// touch that never passed the swipe threshold it prepares an action with a zero vector.
    /// </summary>
    private void ActionJoystickEnded()
    {
        if (prepAction)
        {
            cMaster.ResetActiveBlock();
        }
        else
        {
            cMaster.PrepareAction(Vector2.zero);
        }
        
        actionID = -1;
        actionKnob.localPosition = Vector2.zero;
        actionJoystick.gameObject.SetActive(false);
    }

    /// <summary>
    /// Re-centres the action base on the current finger point with the knob at rest.
    /// </summary>
    private void UpdateActionJoystickPos()
    {
        actionTouchRay = cam.ScreenPointToRay(touch.position);
        actionTouchStart = actionTouchRay.GetPoint(pointDist);
        actionTouchCur = actionTouchStart;
        pos = actionTouchStart;
        actionJoystick.position = pos;
        actionKnob.localPosition = Vector2.zero;
    }

    private void ResetActionJoystick()
    {
        actionID = -1;
        actionKnob.localPosition = Vector2.zero;
        actionJoystick.gameObject.SetActive(false);
    }

    /// <summary>
    /// Releases both joysticks and zeroes preferred velocity, so fingers already down stop driving
    /// the fighter until a new touch begins.
    /// </summary>
    public void Freeze()
    {
        hasJumped = true;
        ResetJumpJoystick();
        ResetActionJoystick();
    }

}
