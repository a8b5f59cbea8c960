/*
 * Turns touches inside a circle around a sprite into per-frame press and hold flags for an
 * on-screen button. Awake attaches the sprite and its screen placement to the GUI camera and
 * starts the button disabled, and Start converts the sprite's size into a touch radius in pixels.
 * Update clears the flags each frame, sets them from touches inside the radius and switches the
 * sprite's animation state to match. GetPress and GetDown read the flags and report false while
 * the button is disabled or inactive.
 */
using UnityEngine;


public class ActionButton : MonoBehaviour {


	public float TouchRadiusScale;
	public KeyCode HotKey;
	
	[SerializeField] bool bPressed;
	[SerializeField] bool bDown;
	[SerializeField] bool bRelease;

    [SerializeField] bool bIsControlEnabled = true;
	
	float pixWidth,pixHeight,pixRadius;
	PackedSprite ps;
	Vector2 ButtonLocation;
	float TouchRadius,TouchRadiusSq;
	int ActiveFingerID;

    private ActionButtonState ButtonState = ActionButtonState.Disabled;

	private float scaleReposRatio = 1.0f;
	
	EZScreenPlacement  MyEzComp;
	Camera m_camGUICamera;

    void Awake()
    {
        // Adding for 3D.
        ps=GetComponent<PackedSprite>();
		m_camGUICamera=GameObject.Find("GUICamera").GetComponent<Camera>();
			ps.renderCamera=m_camGUICamera;
		transform.parent.GetComponent<EZScreenPlacement>().renderCamera=m_camGUICamera;
		// The button starts disabled, so Update shows the disabled state until ControlIsEnabled is
		// set true.
		ControlIsEnabled = false;
    }
	
	// Use this for initialization
	void Start () {
		ButtonLocation = (Vector2)ps.renderCamera.WorldToScreenPoint(transform.position);
		
		// World size times scale, converted to pixels by Screen.height over the orthographic view
		// height. Example: height 1, scale 1, a 768-pixel screen and orthographic size 4 give 96
		// pixels.
		pixHeight = ps.height * transform.localScale.x * Screen.height/(2.0f*ps.renderCamera.orthographicSize);
		pixWidth = ps.width * transform.localScale.x * Screen.height/(2.0f*ps.renderCamera.orthographicSize);
		
		// Half the average of width and height: 80 by 60 pixels gives 35.
		pixRadius = (pixWidth + pixHeight)/4;
		
		TouchRadius = pixRadius * TouchRadiusScale;
		
		TouchRadiusSq = TouchRadius * TouchRadius;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Recomputed each frame, so the touch area follows the button if it moves.
		ButtonLocation = (Vector2)ps.renderCamera.WorldToScreenPoint(transform.position);
		
		bPressed = false;
		bDown = false;
		bRelease = false;

		#region Control and State
			
		if(!bIsControlEnabled)
		{
			ButtonState = ActionButtonState.Disabled;
			ps.SetState((int)ButtonState);
			return;
		}

			if (Input.touchCount>0)
			{
		
				foreach (Touch touch in Input.touches)
				{
				// Only the finger that began inside keeps the button down; other fingers sliding
				// in do not.
				if(DecideButtonPress(touch.position))
				{
					if(touch.phase==TouchPhase.Began)
					{
						ActiveFingerID = touch.fingerId;
						bPressed = true;
						bDown = true;
					}
					else if(touch.phase==TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
					{	if(touch.fingerId==ActiveFingerID)
						{
							bDown = true;	
						}
					}
					else if(touch.phase == TouchPhase.Ended)
					{
						if(touch.fingerId==ActiveFingerID)
						bRelease = true;
					}
				}
				}
			}

			// The enum value doubles as the sprite's animation index.
			ButtonState = bDown ? ActionButtonState.Active : ActionButtonState.Normal;
			if((int)ButtonState != ps.CurAnimIndex)
			{
				ps.SetState((int)ButtonState);
			}
			
			if(!ps.IsAnimating())
			{
				ps.PlayAnim((int)ButtonState);
			}

		#endregion

	}
	
	/// <summary>
	///  DecideButtonPress() checks whether the input falls within the area 
	///  of the action button.. 
	/// </summary>
    public bool DecideButtonPress(Vector2 TchPos)
	{
		bool flag = false;
		TchPos -= ButtonLocation;
		// Comparing squared distances avoids a square root; a touch exactly on the edge does not
		// count.
		if(TchPos.sqrMagnitude < TouchRadiusSq )
		{
			flag = true;
		}
		else 
		{
			flag = false;
		}

		return flag;
	}

    public bool ControlIsEnabled
    {
        get { return bIsControlEnabled; }
        set { bIsControlEnabled = value; }
    }
	
	/// <summary>
	/// Mirrors the touch flags from HotKey: pressed on the key-down frame, down while the key is
	/// held, released on key-up.
	/// </summary>
	void CheckForKeyInput()
	{
		if(bIsControlEnabled)
		{
			if(Input.GetKeyDown(HotKey))
			{
				bPressed = true;
				bDown = true;
			}
			else if(Input.GetKey(HotKey))
			{
				bDown = true;
			}
			else if(Input.GetKeyUp(HotKey))
			{
				bRelease = true;
			}
		}
	}
	
	/// <summary>
	/// Also forced false when the GameObject is inactive in the hierarchy, because its Update then
	/// no longer clears the flag.
	/// </summary>
	public bool GetPress()
	{
		if(!bIsControlEnabled)
		{
			bPressed = false;
		}
		else if(!gameObject.activeInHierarchy)
		{
			bPressed = false;
		}

		return bPressed;
	}
	
	public bool GetDown()
	{
		if(!bIsControlEnabled)
		{
			bDown = false;
		}
		else if(!gameObject.activeInHierarchy)
		{
			bDown = false;
		}

		return bDown;
	}
	
	
	
	
	public ActionButtonState GetButtonState()
	{
		return ButtonState;
	}
	public void ResetActionButtonStates()
	{
		bPressed = false;
		bDown = false;
		bRelease =false;
	}
	
	
	
	
}
