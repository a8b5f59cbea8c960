/*
 * Orbits the camera around the swipe center from the SwipeController base by turning swipe drags
 * into horizontal and vertical angular speeds. Each Update, when swiping is enabled and the Camera
 * component is on, the base class updates the swipe state. SetAngularParametersBasedOnSwipe then
 * accelerates, drags and clamps the speeds, and RotateCameraAboutBothAxis applies them while
 * keeping the vertical angle m_fTheta inside its limits. InitCameraController sets the pivot and
 * puts the camera back at the position recorded in Awake. StopCameraController and
 * ContinueCameraController zero the spin or restart it.
 */
using UnityEngine;

public class DealerCameraController : SwipeController {

	[SerializeField]
	private float 		m_fInclinationAngleAtStart;
	
	[SerializeField]
	private float 		m_fCameraToLookAtObjDistance;

	[SerializeField]
	private Vector3 	m_Vect3_CameraPositionAtStart = Vector3.zero;

	/// <summary>
	/// Being const, these tunings are not serialized by Unity and can only be changed in code.
	/// </summary>
	[SerializeField]
	private const float m_fAngularAccelerationFactor = 30.0f;
	
	// Drag co-efficients
	[SerializeField]
	private const float m_fDragCoeff_Horz = 0.4f;
	
	[SerializeField]
	private const float m_fDragCoeff_Vert = 0.8f;

	// Horizontal Angular speed
	[SerializeField]
	private float 		m_fAngularSpeedHorz;
	
	[SerializeField]
	private const float m_fMinAngularSpeedHorz = 5f;

    [SerializeField]
	private const float m_fMaxAngularSpeedHorz = 60f;

	// Vertical angular speed
    [SerializeField]
	private float 		m_fAngularSpeedVert;
	
	// Lower bound
	[SerializeField]
	private const float m_fMinAngularSpeedVert = 5.0f;

	// Upper bound
	[SerializeField]
	private const float m_fMaxAngularSpeedVert = 30.0f;

	[SerializeField]
	private float 		m_fTheta;
	
	[SerializeField]
	private const float m_fThetaLimitBelow = 8.0f;
	
	[SerializeField]
	private const float m_fThetaLimitAbove = -20.0f;

    private float       m_fCameraSelfRotOffset;

    [SerializeField]
    private MainController m_objMainControllerHandle;




	// Use this for initialization
	void Awake () {

		// Find the handle for the Main Controller
		GameObject l_objMainController = GameObject.Find("MainUIController");
		
		if( l_objMainController != null )
		{
			m_objMainControllerHandle = l_objMainController.GetComponent<MainController>();
		}
		
		// Recorded once so that every InitCameraController call resets the camera to this same
		// spot.
		m_Vect3_CameraPositionAtStart = this.transform.position;
		m_fAngularSpeedHorz = 0f;
		m_fAngularSpeedVert = 0f;
	}

    void Start() {
        base.Start();
    }
	
	// Update is called once per frame
	void Update () {
	
		if( !IsSwipeControllerEnabled )
			return;
		
		// With the Camera off, the base Update is skipped too, so swipe state is not tracked while
		// hidden.
		if( !this.GetComponent<Camera>().enabled )
			return;
		
		base.Update();
		SetAngularParametersBasedOnSwipe();
		RotateCameraAboutBothAxis();       
        
	}

	void SetAngularParametersBasedOnSwipe()
	{
		switch( SwipeState ) {
		case eSwipeState.START_SWIPE:
		case eSwipeState.IN_SWIPE:

			// Per frame the change is 30 × swipe delta × dt, minus drag × speed × dt. Example:
			// delta.x 2, dt 0.02, speed 10 gives +1.2 − 0.08 = 11.12. The result is then capped at
			// ±60 horizontal and ±30 vertical, keeping its sign.
			m_fAngularSpeedHorz += m_fAngularAccelerationFactor * m_Vect2_SwipePositionDelta.x * Time.deltaTime -
				m_fDragCoeff_Horz*m_fAngularSpeedHorz*Time.deltaTime;
			m_fAngularSpeedVert += m_fAngularAccelerationFactor * m_Vect2_SwipePositionDelta.y * Time.deltaTime -
				m_fDragCoeff_Vert*m_fAngularSpeedVert*Time.deltaTime;

			// Check for limiting lower and upper bounds for Horizontal movement.
			if( Mathf.Abs(m_fAngularSpeedHorz) > (float)m_fMaxAngularSpeedHorz )
			{	
				m_fAngularSpeedHorz = ( Mathf.Sign( m_fAngularSpeedHorz ) * m_fMaxAngularSpeedHorz );
			}
			
			if( Mathf.Abs(m_fAngularSpeedVert) > m_fMaxAngularSpeedVert )
			{	
				m_fAngularSpeedVert = ( Mathf.Sign( m_fAngularSpeedVert ) * m_fMaxAngularSpeedVert );
			}
			break;

		case eSwipeState.NO_INPUT:
		case eSwipeState.END_SWIPE:
		case eSwipeState.TAP:

			// Horizontal speed decays only while above 5 in magnitude, and either speed that falls
			// below 5 snaps to 0, so coasting stops instead of creeping.
			if( Mathf.Abs(m_fAngularSpeedHorz) > m_fMinAngularSpeedHorz )
				m_fAngularSpeedHorz -= m_fDragCoeff_Horz*m_fAngularSpeedHorz*Time.deltaTime;
			m_fAngularSpeedVert -= m_fDragCoeff_Vert*m_fAngularSpeedVert*Time.deltaTime;

			// Check for limiting lower and upper bounds for Horizontal movement.
			if( Mathf.Abs(m_fAngularSpeedHorz) < m_fMinAngularSpeedHorz )
			{	
				m_fAngularSpeedHorz = 0;
			}
			
			if( Mathf.Abs(m_fAngularSpeedVert) < m_fMinAngularSpeedVert )
			{	
				m_fAngularSpeedVert = 0;
			}
			break;
		}
	}
	
	void RotateCameraAboutBothAxis()
	{	
		m_fTheta += (m_fAngularSpeedVert*Time.deltaTime);

		// m_fTheta is held within [-20, 8]. At either limit, only speed pushing further out is
		// zeroed, and speed heading back inward is kept.
		if( m_fTheta < m_fThetaLimitAbove ) {

			if(m_fAngularSpeedVert < 0f)
				m_fAngularSpeedVert = 0f;

			m_fTheta = m_fThetaLimitAbove;
		}
		
		if( m_fTheta > m_fThetaLimitBelow ) {

			if(m_fAngularSpeedVert > 0f)
				m_fAngularSpeedVert = 0f;

			m_fTheta = m_fThetaLimitBelow;
		}
		
		// Yaws about world up through the pivot, then pitches about the horizontal axis across the
		// view. LookAt re-aims at the pivot, and the self-rotation offset turns the view sideways
		// afterwards.
		transform.RotateAround(m_Vec3SwipeCenterPos, Vector3.up, m_fAngularSpeedHorz*Time.deltaTime);

		transform.RotateAround(m_Vec3SwipeCenterPos, Vector3.Cross(transform.forward, Vector3.up), m_fAngularSpeedVert*Time.deltaTime);

		transform.LookAt(m_Vec3SwipeCenterPos);
        transform.Rotate(Vector3.up, m_fCameraSelfRotOffset, Space.Self);
	}
	
	public void InitCameraController(Vector3 LookAtPos,float fleftOffset, float fbottomOffset,float frightOffset, float ftopOffset, float fCameraSelfRotOffset = 0.0f)
	{	
		InitSwipeController(LookAtPos, fleftOffset, fbottomOffset, frightOffset, ftopOffset);

		this.transform.position = m_Vect3_CameraPositionAtStart;

		// Set m_fCameraToLookAtObjDistance as distance between Camera and Pivot (dealer's panel) on enable
		m_fCameraToLookAtObjDistance = Vector3.Distance(this.transform.position, LookAtPos);

		// Gives the start angle in degrees from the height above the pivot and the straight-line
		// distance. Example: 0.5 up at distance 10 gives about 2.9.
		m_fInclinationAngleAtStart = Mathf.Rad2Deg * (Mathf.Atan2(m_Vect3_CameraPositionAtStart.y - m_Vec3SwipeCenterPos.y , 
			m_fCameraToLookAtObjDistance));
		
		m_fTheta = m_fInclinationAngleAtStart;

		m_fAngularSpeedHorz = 0.0f;
		m_fAngularSpeedVert = 0.0f;
        m_fCameraSelfRotOffset = fCameraSelfRotOffset;

        if (m_objMainControllerHandle != null)
            m_objMainControllerHandle.SetTimeScale((int)eTimeScale.FAST);
	}

	public void StopCameraController()
	{
		m_fAngularSpeedHorz = 0f;
		m_fAngularSpeedVert = 0f;
	}
	
	public void ContinueCameraController()
	{
		// Exactly 5 in magnitude is neither above the decay threshold nor below the snap
		// threshold, so this speed persists as a steady slow spin in the negative direction.
		m_fAngularSpeedHorz = -m_fMinAngularSpeedHorz;
		m_fAngularSpeedVert = 0f;

		if( m_objMainControllerHandle != null )
			m_objMainControllerHandle.SetTimeScale((int)eTimeScale.FAST); 
	}
}
