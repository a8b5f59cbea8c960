/*
 * Forwards fade-in and fade-out calls, with their duration, to the FadeInOut handle, which must be
 * assigned through CameraFadeHandle first.
 */
using UnityEngine;

public class MenuSpCamAnimEvents : MonoBehaviour 
{
	public FadeInOut CameraFadeHandle
	{
		get{return m_objCameraFade;}
		set{m_objCameraFade = value;}
	}
	
	private FadeInOut m_objCameraFade;
	
	public void FadeInCurrentCut(float fduration)
	{
		m_objCameraFade.FadeIn(fduration);
	}
	
	public void FadeOutCurrentCut(float fduration)
	{
		m_objCameraFade.FadeOut(fduration);
	}
}
