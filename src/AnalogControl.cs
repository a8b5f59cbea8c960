/*
 * Base for on-screen analog sticks. Touches in a ring around a sprite move a pointer sprite, give
 * an angle and a 0-1 amplitude, and raise press, hold, release, tap and double-tap flags each
 * frame. Awake and Start attach both sprites to the GUI camera and convert the sprite size into
 * pixel radii. Update resets the flags and checks each touch against the ring; for the tracked
 * finger it lets the subclass pick a state through SetAnalogState, then places the pointer.
 * Subclasses implement both SetAnalogState overloads and CheckForKeyInput, and read the angle
 * through GetAngleWithXDirn.
 */
using UnityEngine;



public abstract class AnalogControl : MonoBehaviour {
	
	public float TouchRadiusScale;
	public float PointerRadiusScale;
	
    [SerializeField] private bool bIsControlEnabled = true;
	[SerializeField] protected bool bPressed;
	[SerializeField] protected bool bDown;
	[SerializeField] protected bool bRelease;
	
	protected bool bTap;
	protected bool bDoubleTap;
	protected bool bDoubleTapPossible;
	
	/// <summary>
	/// A release counts as a tap if the touch was held at most TapDuration seconds; a second tap in
	/// the same state within DoubleTapInterval seconds is a double tap.
	/// </summary>
	protected float TapDuration = 0.3f;
	protected float DoubleTapInterval = 0.5f;
	
	protected float DownTime;
	/// <summary>
	/// Seconds since the last tap; it grows only while a double tap is possible.
	/// </summary>
	protected float InterTapInterval;
	
    protected float pixWidth,pixHeight,pixRadius;
    protected PackedSprite psAnalogControl, psPointer;
	protected Vector2 LocationAnalogControl;
	protected Vector2 PointerLocation;
	protected float TouchRadius,PointerMotionRadius;

	protected int ActiveFingerID; 	
	protected float zValueAnalogControl, zValuePointer;
	protected float AngleWithXDirn;
    protected float NormAmplitude;
	
    protected ANALOG_STATE State;
    /// <summary>
    /// State before this frame's update, compared by StateChange.
    /// </summary>
    protected ANALOG_STATE prevState;
    /// <summary>
    /// State of the last single tap, which a second tap must match.
    /// </summary>
    protected ANALOG_STATE PrevTapState;
	protected POINTER_STATE Pt_State;

	private float scaleReposRatio = 1.0f;
	
	protected Rect TextDisplayRect;

	protected Camera m_camGUICamera;

    protected virtual void Awake()
    {
        psAnalogControl = gameObject.GetComponent<PackedSprite>();
        
        psPointer 		= transform.Find("JoyStickPointer").GetComponent<PackedSprite>();

        m_camGUICamera = GameObject.Find("GUICamera").GetComponent<Camera>();
		psAnalogControl.renderCamera=m_camGUICamera;
		psPointer.renderCamera=m_camGUICamera;
    }

	// Use this for initialization
    protected virtual void Start()
    {

        if (psAnalogControl != null)
            LocationAnalogControl = (Vector2)psAnalogControl.renderCamera.WorldToScreenPoint(transform.position);
        else
            Debug.LogError("Packed Sprite not assigned for the JoyStick");

        if (psPointer != null)
            PointerLocation = (Vector2)psPointer.renderCamera.WorldToScreenPoint(transform.position);
        else
            Debug.LogError("Packed Sprite not assigned for the JoyStick Pointer");

        //Setting the values of Radii, to respond when finger hovers
		pixHeight = psAnalogControl.height * transform.localScale.y * Screen.height / (2.0f * psAnalogControl.renderCamera.orthographicSize);
		pixWidth = psAnalogControl.width * transform.localScale.x * Screen.height / (2.0f * psAnalogControl.renderCamera.orthographicSize);

        pixRadius = (pixWidth + pixHeight) / 4.0f;

        TouchRadius = pixRadius * TouchRadiusScale;

        // The pointer can travel PointerRadiusScale times the sprite radius from the centre.
        PointerMotionRadius = pixRadius * PointerRadiusScale;

        // Distance in front of the camera, used as the z for ScreenToWorldPoint so the pointer
        // stays on its own plane.
        zValueAnalogControl = psAnalogControl.transform.position.z - psAnalogControl.renderCamera.transform.position.z;
        zValuePointer = psPointer.transform.position.z - psPointer.renderCamera.transform.position.z;
		if(Debug.isDebugBuild) Debug.Log("pointer at distance " + zValuePointer);

		DownTime = 0.0f;
		TextDisplayRect = new Rect(Screen.width/2.0f - 200.0f, Screen.height - 20.0f, 400.0f,20.0f);
		// Starts above DoubleTapInterval, so the first tap cannot complete a double tap.
		InterTapInterval = 2*DoubleTapInterval;
    }
	
	// Update is called once per frame
    protected virtual void Update()
    {
		LocationAnalogControl = (Vector2)psAnalogControl.renderCamera.WorldToScreenPoint(transform.position);
		PointerLocation = (Vector2)psPointer.renderCamera.WorldToScreenPoint(transform.position);
				
		bPressed = false;
		bDown = false;
		bRelease = false;
		bTap = false;
		bDoubleTap = false;
	

		if(!bIsControlEnabled)
		{
			return;
		}
		else
		{				
			// Saved before SetAnalogState(NULL), so StateChange sees any change made this frame.
			prevState = State;			
			//To keep track of interval between taps, to detect double taps..
			if(bDoubleTapPossible)
				InterTapInterval += Time.deltaTime;

			//Set analog state to null, for the case when the finger moves outside the analog control, then set it to normal
			SetAnalogState(ANALOG_STATE.NULL);
			
			
			if (Input.touchCount>0)
			{	
			foreach (Touch touch in Input.touches)
			{
				if(CheckInputInAnalogRange(touch.position))
				{
					CalculateAngleWithXDirn(touch.position);
					
					if(touch.phase==TouchPhase.Began)
					{
						ActiveFingerID = touch.fingerId;
						bPressed = true;
						bDown = true;
						SetAnalogState();
						PositionPointer(touch.position);
					}
					else if(touch.phase==TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
					{	
						if(touch.fingerId==ActiveFingerID)
						{
							bDown = true;
							SetAnalogState();
							PositionPointer(touch.position);
						}
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						if(touch.fingerId==ActiveFingerID)
						{
							bRelease = true;
							SetAnalogState();
							PositionPointer(touch.position);
							// Called before DownTime is updated below, so it sees the hold time
							// accumulated up to the previous frame.
							CheckForTapOrDoubleTap();
						}
					}
				}


				//if input finger leaves the analog control, or onto the control of the analog
				else if(touch.fingerId == ActiveFingerID)
				{
					// A tracked finger leaving the ring leaves the state NULL and the pointer
					// where it last was.
					SetAnalogState(ANALOG_STATE.NULL);
				}
			}	
			}
			else
			{
				SetAnalogState(ANALOG_STATE.NULL);
			}

			
			// The timer grows only while bDown is set, and resets to 0 otherwise.
			DownTime = bDown ? (DownTime + Time.deltaTime) : 0.0f;

		}
	}


	
	public bool ControlIsEnabled
	{
		get { return bIsControlEnabled; }
		set { bIsControlEnabled=value; }
	}
	
    public bool GetPress()
    {
        return bPressed;
    }
    public bool GetDown()
    {
        return bDown;
    }
    public bool GetRelease()
    {
        return bRelease;
    }
	   
    public bool GetTap()
    {
        return bTap;
    }
	
    public bool GetDoubleTap()
    {
        return bDoubleTap;
    }
	
	/// <summary>
	/// True only on a frame where the state changed while the finger is down.
	/// </summary>
	public bool StateChange()
    {
        if (prevState != State)
        {
            return bDown;
        }
        else return false;
    }
	public float GetButtonDownTime ()
	{
		return DownTime;
	}
	
    public float GetNormAmplitude()
    {
        return NormAmplitude;
    }
	
	public ANALOG_STATE GetAnalogState()
    {
        return State;
    }
	
	protected abstract void  SetAnalogState();
	protected abstract void SetAnalogState(ANALOG_STATE st);
	protected abstract void CheckForKeyInput();
	
	/// <summary>
	/// Example: a 0.2-second touch is a tap. If the previous tap had the same state and came 0.4
	/// seconds earlier, it becomes a double tap, and the pair is reset so that a third tap starts a
	/// new one. A touch held longer than 0.3 seconds cancels any pending double tap.
	/// </summary>
	protected void CheckForTapOrDoubleTap()
	{
		if(DownTime <= TapDuration )
		{
			bTap = true;
			if(State == PrevTapState && InterTapInterval <= DoubleTapInterval)
			{
				bDoubleTap = true;
				bDoubleTapPossible = false;
				PrevTapState = ANALOG_STATE.NULL;
				InterTapInterval = 2*DoubleTapInterval;
			}
			else
			{
				bDoubleTap = false;
				bDoubleTapPossible = true;
				
				PrevTapState = State;
				InterTapInterval = 0.0f;
			}
		
		}
		else
		{
			bTap = false;
			bDoubleTap = false;
			bDoubleTapPossible = false;
			
			InterTapInterval = 2*DoubleTapInterval;
			PrevTapState = ANALOG_STATE.NULL;
		}
	}
	
	protected bool CheckInputInAnalogRange(Vector2 InputPos)
	{
		bool flag = false;
		InputPos -= LocationAnalogControl;
		// Accepts distances above a fifth of TouchRadius up to TouchRadius itself. With 100 pixels
		// that is 20 < d ≤ 100, so the centre is a dead zone.
		if(InputPos.magnitude > (TouchRadius/5) &&  InputPos.magnitude <= TouchRadius)
		{
			flag = true;			
			InputPos += LocationAnalogControl;
			
		}
		else
		{
			flag = false;
		}
		return flag;
	}
	

	
	protected void PositionPointer(Vector2 InputPos)
	{
		InputPos -= PointerLocation;
		// Clamps the offset to PointerMotionRadius: with radius 50, an 80-pixel offset shrinks to
		// 50 and gives amplitude 1, while a 25-pixel offset gives 0.5.
		InputPos = InputPos.magnitude <= PointerMotionRadius ? InputPos : InputPos.normalized * PointerMotionRadius;
		
		Vector3 moveInputPosition;

		if(bDown || bPressed)
		{
			NormAmplitude = InputPos.magnitude/PointerMotionRadius;
			
			moveInputPosition = (Vector3)(PointerLocation + InputPos);
				
			moveInputPosition += Vector3.forward * zValuePointer;
            psPointer.gameObject.transform.position = psPointer.renderCamera.ScreenToWorldPoint(moveInputPosition);
			Pt_State = POINTER_STATE.ACTIVE;
            psPointer.SetState((int)Pt_State);
		}
		else
		{
			// On the release frame neither flag is set, so the pointer recentres and the amplitude
			// drops to 0.
			NormAmplitude = 0.0f;
			
			moveInputPosition = (Vector3)PointerLocation;
				
			moveInputPosition += Vector3.forward * zValuePointer;
            psPointer.gameObject.transform.position = psPointer.renderCamera.ScreenToWorldPoint(moveInputPosition);
			Pt_State = POINTER_STATE.NORMAL;
            psPointer.SetState((int)Pt_State);
		}
		

		
		
	}
	
	protected void CalculateAngleWithXDirn(Vector2 InputPos)
	{
		AngleWithXDirn = 0.0f;

		InputPos -= LocationAnalogControl;
		// Atan2 gives radians from -π to π, so an offset straight up gives π/2. Inside an eighth
		// of TouchRadius or beyond TouchRadius the angle stays 0.
		if(InputPos.magnitude > (TouchRadius/8) &&  InputPos.magnitude <= TouchRadius)
		{
			AngleWithXDirn = Mathf.Atan2(InputPos.y,InputPos.x);
		}
	}
	
	protected float GetAngleWithXDirn()
	{
		return AngleWithXDirn;
	}
	

	
	
}
