/*
 * Maps the control's angle to one of eight direction states and back, and lets keyboard keys drive
 * the same states. SetAnalogState() classifies the current AngleWithXDirn, SetAnalogState(js)
 * moves the pointer to the centre of a direction, and CheckForKeyInput sets the press flags and
 * forces states from keys.
 */
using UnityEngine;

public class Joystick : AnalogControl {

	#region For Joysticks
	//References:
	//http://stackoverflow.com/questions/2676719/what-is-the-division-of-the-euclidean-plane-into-4-quadrants
	//http://www.mathsisfun.com/algebra/trig-get-angle-from-point.html
	protected override void SetAnalogState()
	{
		// Each direction owns a 45° sector centred on its axis, bounded by odd multiples of π/8,
		// with the lower bound exclusive and the upper inclusive. Example: 0.5 rad lies between
		// π/8 ≈ 0.393 and 3π/8 ≈ 1.178, so the state becomes RIGHT_UP. LEFT straddles the ±π wrap,
		// so it is tested as two ranges; an angle outside [-π, π] matches no branch and leaves
		// State unchanged.
		if(AngleWithXDirn>(-Mathf.PI/8.0f) && AngleWithXDirn<=(Mathf.PI/8.0f) )
		{
			State = ANALOG_STATE.RIGHT;
		}else if(AngleWithXDirn>(Mathf.PI/8.0f) && AngleWithXDirn<=( 3.0f * Mathf.PI/8.0f) )
		{
			State = ANALOG_STATE.RIGHT_UP;
		}else if(AngleWithXDirn>(3.0f * Mathf.PI/8.0f) && AngleWithXDirn<=( 5.0f * Mathf.PI/8.0f) )
		{
			State = ANALOG_STATE.UP;
		}else if(AngleWithXDirn>(5.0f * Mathf.PI/8.0f) && AngleWithXDirn<=( 7.0f * Mathf.PI/8.0f) )
		{
			State = ANALOG_STATE.LEFT_UP;
		}else if( AngleWithXDirn>(7.0f * Mathf.PI/8.0f) && AngleWithXDirn<=(Mathf.PI))
		{
			State = ANALOG_STATE.LEFT;
		}else if(AngleWithXDirn<=(-7.0f * Mathf.PI/8.0f) && AngleWithXDirn>=(-Mathf.PI))
		{
			State = ANALOG_STATE.LEFT;
		}else if(AngleWithXDirn>(-7.0f * Mathf.PI/8.0f) && AngleWithXDirn<=( -5.0f * Mathf.PI/8.0f) )
		{
			State = ANALOG_STATE.LEFT_DOWN;
		}else if(AngleWithXDirn>(-5.0f * Mathf.PI/8.0f) && AngleWithXDirn<=( -3.0f * Mathf.PI/8.0f) )
		{
			State = ANALOG_STATE.DOWN;
		}else if(AngleWithXDirn>(-3.0f * Mathf.PI/8.0f) && AngleWithXDirn<=( -Mathf.PI/8.0f) )
		{
			State = ANALOG_STATE.RIGHT_DOWN;
		}
	}	

	/// <summary>
	/// Sets the angle to the centre of js's sector and places the pointer PointerMotionRadius away
	/// from PointerLocation along that angle. For UP, π/2 gives (cos, sin) = (0, 1), so the pointer
	/// sits directly above. NULL and any other value centre the pointer with angle 0. State is
	/// written last, so it ends as js.
	/// </summary>
	protected override void SetAnalogState(ANALOG_STATE js) 
	{
		switch(js)
		{
			case ANALOG_STATE.RIGHT:
				AngleWithXDirn = 0.0f; 
				PositionPointer(PointerLocation + PointerMotionRadius * (new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn))));
				break;
			case ANALOG_STATE.RIGHT_UP:
				AngleWithXDirn = Mathf.PI/4.0f; 
				PositionPointer(PointerLocation + PointerMotionRadius * (new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn))));
				break;
			case ANALOG_STATE.UP:
				AngleWithXDirn =  Mathf.PI/2.0f;
				PositionPointer(PointerLocation + PointerMotionRadius * (new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn))));
				break;
			case ANALOG_STATE.LEFT_UP:
				AngleWithXDirn = 3.0f*Mathf.PI/4.0f;
				PositionPointer(PointerLocation + PointerMotionRadius * (new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn))));
				break;
			case ANALOG_STATE.LEFT:
				AngleWithXDirn = Mathf.PI; 
				PositionPointer(PointerLocation + PointerMotionRadius * (new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn))));
				break;
			case ANALOG_STATE.LEFT_DOWN:
				AngleWithXDirn = -3.0f* Mathf.PI/4.0f; 
				PositionPointer(PointerLocation + PointerMotionRadius * (new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn))));
				break;
			case ANALOG_STATE.DOWN:
				AngleWithXDirn =  -Mathf.PI/2.0f;
				PositionPointer(PointerLocation + PointerMotionRadius * (new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn))));
				break;
			case ANALOG_STATE.RIGHT_DOWN:
				AngleWithXDirn = -Mathf.PI/4.0f;
				PositionPointer(PointerLocation + PointerMotionRadius * (new Vector2(Mathf.Cos(AngleWithXDirn), Mathf.Sin(AngleWithXDirn))));
				break;
			case ANALOG_STATE.NULL:
				AngleWithXDirn = 0.0f;
				PositionPointer(PointerLocation);
				break;
			default:
				AngleWithXDirn = 0.0f;
				PositionPointer(PointerLocation);
				break;
		}
		State = js;
	}
	#endregion

	#region Input Activations Checking
	/// <summary>
	/// Each of the eight keys is read through a down / held / up chain, so at most one branch per
	/// key runs in a frame and the press frame is not also counted as held. Keys are checked one
	/// after another in a fixed order, so when several are held the last one processed decides
	/// State; W and D held together end as UP. This method only ever sets the flags to true.
	/// </summary>
	protected override void CheckForKeyInput()
	{
		
		//Moving object Using Controller
		if(Input.GetKeyDown(KeyCode.D))  
		{
			// A fresh press sets bPressed as well as bDown; later held frames set only bDown.
			bPressed 	= true; 
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.RIGHT);			
		}
		else if(Input.GetKey(KeyCode.D))
		{
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.RIGHT);
		}
		else if(Input.GetKeyUp(KeyCode.D))
		{
			// The direction is reapplied on release so that State still holds this key's direction
			// when CheckForTapOrDoubleTap runs.
			bRelease 	= true;
			SetAnalogState(ANALOG_STATE.RIGHT);
			CheckForTapOrDoubleTap();
		}
		
		
		if(Input.GetKeyDown(KeyCode.E))  
		{	
			bPressed 	= true; 
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.RIGHT_UP);		
		}
		else if(Input.GetKey(KeyCode.E))
		{
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.RIGHT_UP);
		}
		else if(Input.GetKeyUp(KeyCode.E))
		{
			bRelease 	= true;
			SetAnalogState(ANALOG_STATE.RIGHT_UP);
			CheckForTapOrDoubleTap();
		}
		
		
		if(Input.GetKeyDown(KeyCode.W))  
		{
			bPressed 	= true; 
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.UP);
		}
		else if(Input.GetKey(KeyCode.W))
		{
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.UP);
		}
		else if(Input.GetKeyUp(KeyCode.W))
		{
			bRelease 	= true;
			SetAnalogState(ANALOG_STATE.UP);
			CheckForTapOrDoubleTap();
		}
		
		
		if(Input.GetKeyDown(KeyCode.Q))  
		{
			bPressed 	= true; 
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.LEFT_UP);
		}
		else if(Input.GetKey(KeyCode.Q))
		{
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.LEFT_UP);
		}
		else if(Input.GetKeyUp(KeyCode.Q))
		{
			bRelease 	= true;
			SetAnalogState(ANALOG_STATE.LEFT_UP);
			CheckForTapOrDoubleTap();
		}
		
		
		if(Input.GetKeyDown(KeyCode.A))  
		{
			bPressed 	= true; 
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.LEFT);
		}
		else if(Input.GetKey(KeyCode.A))
		{
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.LEFT);
		}
		else if(Input.GetKeyUp(KeyCode.A))
		{
			bRelease 	= true;
			SetAnalogState(ANALOG_STATE.LEFT);
			CheckForTapOrDoubleTap();
		}
		
		
		if(Input.GetKeyDown(KeyCode.Z))  
		{
			bPressed 	= true; 
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.LEFT_DOWN);
		}
		else if(Input.GetKey(KeyCode.Z))
		{
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.LEFT_DOWN);
		}
		else if(Input.GetKeyUp(KeyCode.Z))
		{
			bRelease 	= true;
			SetAnalogState(ANALOG_STATE.LEFT_DOWN);
			CheckForTapOrDoubleTap();
		}
		
		
		if(Input.GetKeyDown(KeyCode.X))  
		{
			bPressed 	= true; 
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.DOWN);
		}
		else if(Input.GetKey(KeyCode.X))
		{
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.DOWN);
		}
		else if(Input.GetKeyUp(KeyCode.X))
		{
			bRelease 	= true;
			SetAnalogState(ANALOG_STATE.DOWN);
			CheckForTapOrDoubleTap();
		}
		
		
		if(Input.GetKeyDown(KeyCode.C))  
		{
			bPressed 	= true; 
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.RIGHT_DOWN);
		}
		else if(Input.GetKey(KeyCode.C))
		{
			bDown 		= true;
			SetAnalogState(ANALOG_STATE.RIGHT_DOWN);
		}
		else if(Input.GetKeyUp(KeyCode.C))
		{
			bRelease 	= true;
			SetAnalogState(ANALOG_STATE.RIGHT_DOWN);
			CheckForTapOrDoubleTap();
		}
		
	}
	
	#endregion
}
