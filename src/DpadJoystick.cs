/*
 * Makes the AnalogControl base into a four-way pad. The pointer's angle from the x axis is sorted
 * into RIGHT, UP, LEFT or DOWN, and the matching "active" sprite child is shown while the control
 * is held down. The D, W, A and S keys drive the same states by placing the pointer at its motion
 * radius in that direction. Awake finds the four highlight sprites by child name and gives them,
 * and the parent's screen placement, the base's GUI camera. Start and Update refresh the highlight
 * after the base class runs.
 */
using UnityEngine;

public class DpadJoystick : AnalogControl {

    protected PackedSprite psLeftActive = null;
    protected PackedSprite psRightActive = null;
    protected PackedSprite psDownActive = null;
    protected PackedSprite psUpActive = null;

    /// <summary>
    /// Radians, as Mathf.Cos and Mathf.Sin below expect.
    /// </summary>
    private const float ANGLE_45 = Mathf.PI * 0.25f;
    private const float ANGLE_90 = Mathf.PI * 0.5f;
    private const float ANGLE_135 = Mathf.PI * 0.75f;
    private const float ANGLE_180 = Mathf.PI;

	// Use this for initialization
	void Awake () {
        base.Awake();

        // Each child must exist under exactly this name, otherwise GetComponent is called on null
        // and throws.
        psUpActive = transform.Find("JoyStickUpActive").GetComponent<PackedSprite>();
        psDownActive = transform.Find("JoyStickDownActive").GetComponent<PackedSprite>();
        psLeftActive = transform.Find("JoyStickLeftActive").GetComponent<PackedSprite>();
        psRightActive = transform.Find("JoyStickRightActive").GetComponent<PackedSprite>();
        psUpActive.renderCamera = m_camGUICamera;
        psDownActive.renderCamera = m_camGUICamera;
        psLeftActive.renderCamera = m_camGUICamera;
        psRightActive.renderCamera = m_camGUICamera;
        // The parent must carry an EZScreenPlacement so it draws with the same GUI camera.
        transform.parent.GetComponent<EZScreenPlacement>().renderCamera = m_camGUICamera;
    }

    void Start()
    {
        base.Start();
        HighLightJoyStickDir(State);
    }
	
	// Update is called once per frame
	void Update () {
        base.Update();
        HighLightJoyStickDir(State);
	}

    protected override void SetAnalogState()
    {
        // Each sector spans 90 degrees around one axis, with an exclusive lower bound and an
        // inclusive upper bound. So exactly π/4 counts as RIGHT and −π/4 counts as DOWN. LEFT
        // straddles ±π, so it needs two tests. An angle outside [−π, π] leaves State unchanged.
        if (AngleWithXDirn > -ANGLE_45 &&
            AngleWithXDirn <= ANGLE_45)
        {
            State = ANALOG_STATE.RIGHT;
        }
        else if (AngleWithXDirn > ANGLE_45 &&
            AngleWithXDirn <= ANGLE_135)
        {
            State = ANALOG_STATE.UP;
        }
        else if (AngleWithXDirn > ANGLE_135 &&
            AngleWithXDirn <= ANGLE_180)
        {
            State = ANALOG_STATE.LEFT;
        }
        else if (AngleWithXDirn <= -ANGLE_135 &&
            AngleWithXDirn >= -ANGLE_180)
        {
            State = ANALOG_STATE.LEFT;
        }
        else if (AngleWithXDirn > -ANGLE_135 &&
            AngleWithXDirn <= -ANGLE_45)
        {
            State = ANALOG_STATE.DOWN;
        }

    }

    void HighLightJoyStickDir(ANALOG_STATE st)
    {
        // When the control is not held, all highlights are hidden whatever the state.
        if (bDown == false)
        {
            psRightActive.gameObject.SetActive(false);
            psLeftActive.gameObject.SetActive(false);
            psDownActive.gameObject.SetActive(false);
            psUpActive.gameObject.SetActive(false);

            return;
        }

        // Each direction shows exactly its own sprite. Any other state, such as NULL, hides all
        // four.
        switch (st)
        {
            case ANALOG_STATE.RIGHT:
            {
                psRightActive.gameObject.SetActive(true);
                psLeftActive.gameObject.SetActive(false);
                psDownActive.gameObject.SetActive(false);
                psUpActive.gameObject.SetActive(false);

                break;
            }
            case ANALOG_STATE.UP:
            {
                psRightActive.gameObject.SetActive(false);
                psLeftActive.gameObject.SetActive(false);
                psDownActive.gameObject.SetActive(false);
                psUpActive.gameObject.SetActive(true);
                break;
            }
            case ANALOG_STATE.DOWN:
            {
                psRightActive.gameObject.SetActive(false);
                psLeftActive.gameObject.SetActive(false);
                psDownActive.gameObject.SetActive(true);
                psUpActive.gameObject.SetActive(false);
                break;
            }
            case ANALOG_STATE.LEFT:
            {
                psRightActive.gameObject.SetActive(false);
                psLeftActive.gameObject.SetActive(true);
                psDownActive.gameObject.SetActive(false);
                psUpActive.gameObject.SetActive(false);
                break;
            }
            default:
            {
                psRightActive.gameObject.SetActive(false);
                psLeftActive.gameObject.SetActive(false);
                psDownActive.gameObject.SetActive(false);
                psUpActive.gameObject.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Moves the pointer to PointerLocation plus the motion radius along the chosen angle. Example:
    /// RIGHT gives the offset (r, 0) and UP gives (about 0, r). NULL puts the pointer back at
    /// PointerLocation. State is assigned last so the highlight matches the placed pointer.
    /// </summary>
    protected override void SetAnalogState(ANALOG_STATE st)
    {
        switch (st)
        {
            case ANALOG_STATE.RIGHT:
            {
                AngleWithXDirn = 0.0f;
                PositionPointer(PointerLocation + PointerMotionRadius * new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn)));
                break;
            }
            case ANALOG_STATE.UP:
            {
                AngleWithXDirn = ANGLE_90;
                PositionPointer(PointerLocation + PointerMotionRadius * new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn)));
                break;
            }
            case ANALOG_STATE.LEFT:
            {
                AngleWithXDirn = ANGLE_180;
                PositionPointer(PointerLocation + PointerMotionRadius * new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn)));
                break;
            }
            case ANALOG_STATE.DOWN:
            {
                AngleWithXDirn = -ANGLE_90;
                PositionPointer(PointerLocation + PointerMotionRadius * new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn)));
                break;
            }
            case ANALOG_STATE.NULL:
            {
                AngleWithXDirn = 0.0f;
                PositionPointer(PointerLocation);
                break;
            }
            default:
                {
                    AngleWithXDirn = 0.0f;
                    PositionPointer(PointerLocation);
                    break;
                }
        }
        State = st;
    }

    protected override void CheckForKeyInput()
    {
        // One else-if chain is checked in the order D, W, A, S, so only one key is handled per
        // frame. Holding D and W together reports RIGHT. Key down sets bPressed and bDown, and a
        // held key keeps bDown set. Key up sets bRelease and runs the tap check while the
        // direction is still applied.
        if (Input.GetKeyDown(KeyCode.D))
        {
            bPressed = true;
            bDown = true;
            SetAnalogState(ANALOG_STATE.RIGHT);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            bDown = true;
            SetAnalogState(ANALOG_STATE.RIGHT);
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            bRelease = true;
            SetAnalogState(ANALOG_STATE.RIGHT);
            CheckForTapOrDoubleTap();
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            bPressed = true;
            bDown = true;
            SetAnalogState(ANALOG_STATE.UP);
        }
        else if (Input.GetKey(KeyCode.W))
        {
            bDown = true;
            SetAnalogState(ANALOG_STATE.UP);
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            bRelease = true;
            SetAnalogState(ANALOG_STATE.UP);
            CheckForTapOrDoubleTap();
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            bPressed = true;
            bDown = true;
            SetAnalogState(ANALOG_STATE.LEFT);
        }
        else if (Input.GetKey(KeyCode.A))
        {
            bDown = true;
            SetAnalogState(ANALOG_STATE.LEFT);
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            bRelease = true;
            SetAnalogState(ANALOG_STATE.LEFT);
            CheckForTapOrDoubleTap();
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            bPressed = true;
            bDown = true;
            SetAnalogState(ANALOG_STATE.DOWN);
        }
        else if (Input.GetKey(KeyCode.S))
        {
            bDown = true;
            SetAnalogState(ANALOG_STATE.DOWN);
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            bRelease = true;
            SetAnalogState(ANALOG_STATE.DOWN);
            CheckForTapOrDoubleTap();
        }
    }
}
