/*
 * A UIButton that opens the page in its URL field when the button's configured pointer event
 * fires. OnInput passes every event to the base class first. If the control is still enabled and
 * visible, it then schedules DoURL after the button's delay through Unity's Invoke. DoURL skips
 * opening when the device reports no network reachability. Copy takes URL across only from
 * UIBtnWWW sources, and only when the Settings flag is set.
 */
using UnityEngine;


/// <summary>
/// UIBtnWWW derives from UIButton and adds a public variable to link to a URL / weblink.
/// </summary>
[AddComponentMenu("EZ GUI/Controls/Weblink Button")]
public class UIBtnWWW : UIButton
{
	public string URL;
	//----------------------------------------------------------------------
	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (deleted) return;
		
		base.OnInput(ref ptr); // let base class take care of disabled/hidden states
		
		if (!m_controlIsEnabled || IsHidden()) return;
		
		// Invoke finds DoURL by its name as a string, so renaming that method stops the link from
		// opening.
		if (ptr.evt == whenToInvoke) Invoke("DoURL", delay);
	}
	//----------------------------------------------------------------------
	protected void DoURL()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
			Application.OpenURL(URL);
	}
	//----------------------------------------------------------------------
	public override void Copy(SpriteRoot s)
	{
		Copy(s, ControlCopyFlags.All);
	}
	//----------------------------------------------------------------------
	public override void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		base.Copy(s, flags);
		
		// Other SpriteRoot types get only the base copy, and URL keeps its current value.
		if (!(s is UIBtnWWW)) return;
		
		UIBtnWWW c = (UIBtnWWW)s;
		
		if ((flags & ControlCopyFlags.Settings) == ControlCopyFlags.Settings)
		{
			URL = c.URL;
		}
	}
	//----------------------------------------------------------------------
	public static new UIBtnWWW Create( string name, Vector3 pos )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		return (UIBtnWWW)go.AddComponent( typeof(UIBtnWWW) );
	}
	//----------------------------------------------------------------------
	public static new UIBtnWWW Create( string name, Vector3 pos, Quaternion rotation )
	{
		GameObject go = new GameObject( name );
		go.transform.position = pos;
		go.transform.rotation = rotation;
		return (UIBtnWWW)go.AddComponent( typeof(UIBtnWWW) );
	}
	//----------------------------------------------------------------------
}
