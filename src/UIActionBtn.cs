using UnityEngine;


/// <summary>
/// UIActionBtn derives from UIButton and adds the ability to make
/// RayCasts occur along the remote ray, despite this particular
/// control not having a collider. This is useful in situations where the Remote's
/// laser shouldn't be able to hit something when it's hovering over the UI,
/// but should still be able to hit scene geometry.
/// </summary>
[AddComponentMenu("EZ GUI/Controls/Action Button")]
public class UIActionBtn : UIButton
{
	//----------------------------------------------------------------------
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (deleted) return;
		
		// Disabled or hidden buttons leave the ray state untouched.
		if (!m_controlIsEnabled || IsHidden())
		{
			base.OnInput(ref ptr);
			return;
		}
		
		// In repeat mode, the ray state follows the control on every input. Rays run while the
		// button is active and stop otherwise.
		if (repeat)
		{
			UIManager.instance.RayActive = controlState == CONTROL_STATE.ACTIVE ?
				UIManager.RAY_ACTIVE_STATE.Constant :		// while active, make rays always occur along remote ray
				UIManager.RAY_ACTIVE_STATE.Inactive;		// while inactive, stop the rays
		}
		else if (ptr.evt == whenToInvoke)
		{
			// Non-repeat buttons fire a single ray, only on the invoke event.
			UIManager.instance.RayActive = UIManager.RAY_ACTIVE_STATE.Momentary;
		}
		
		// The ray state is set before the base class handles the input.
		base.OnInput(ref ptr);
	}				
	//----------------------------------------------------------------------
	public static new UIActionBtn Create( string name, Vector3 pos )
	{
		// Hides UIButton.Create so that callers get a UIActionBtn.
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		return (UIActionBtn)go.AddComponent( typeof(UIActionBtn) );
	}
	//----------------------------------------------------------------------
	public static new UIActionBtn Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		go.transform.rotation = rotation;
		return (UIActionBtn)go.AddComponent( typeof(UIActionBtn) );
	}
	//----------------------------------------------------------------------
}
