/*
 * Plays a video through an Android Java player and forwards pause, resume, hide, overlay text,
 * image and Wi-Fi calls to it through a lazily created singleton. bFinished starts true and is
 * cleared only when PlayVideo succeeds on Android. Every other call returns early while it is set,
 * so PlayVideo must come first. On iPhone PlayVideo does nothing, so every other call stays a
 * no-op there.
 */
using UnityEngine;

public class NativeVideo {
	
	private static NativeVideo m_instance = null;
	private AndroidJavaObject videoplayer;
	private AndroidJavaObject jo;

	private bool bFinished = true;

	private NativeVideo() {
	
	}

	public static NativeVideo Instance
	{
		get
		{
			if( m_instance == null )
				m_instance = new NativeVideo();
			
			return m_instance;
		}
	}

	/// <summary>
	/// Each call fetches the activity again and builds a new Java player that replaces the previous
	/// reference. If the constructor throws, the earlier player, if any, is kept and shown with the
	/// new name.
	/// </summary>
	public void PlayVideo(string vindeoname)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
		}
		else if( Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			try
			{
				videoplayer = new AndroidJavaObject( "com.seldetro.NativeVideo" );
			}
			catch (System.Exception e)
			{
				if(Debug.isDebugBuild)Debug.Log ("Catch Error" + e.ToString());
			}
			
			if(videoplayer != null)
			{
				if(Debug.isDebugBuild)Debug.Log("Native Video Player Intialization Complete");
				videoplayer.Call("show",jo,vindeoname);
				bFinished=false;
				if(Debug.isDebugBuild)Debug.Log("Native Player Intialization Complete2");
			}
		}
	}

	public void Pause()
	{
		// Pause and Resume only reach Java between a successful PlayVideo and the next hide or
		// VideoFinished.
		if(videoplayer == null || jo == null || bFinished) return;

		videoplayer.Call ("pause",jo);
	}
	public void Resume()
	{
		if(videoplayer == null || jo == null || bFinished) return;

		videoplayer.Call ("resume",jo);
	}

	public void hide()
	{
		if(videoplayer == null || jo == null || bFinished) return;
		// The flag is set before the Java call, so the video counts as finished even if that call
		// throws.
		VideoFinished();
		videoplayer.Call ("hide",jo);
	}

	public void VideoFinished()
	{

		bFinished = true;

	}

	/// <summary>
	/// True from a successful PlayVideo until hide or VideoFinished runs; nothing here observes the
	/// Java player ending on its own.
	/// </summary>
	public bool isVideoPlaying()
	{
		return !bFinished;
	}

	public void ShowOverlayText(string overlayText1 ,string overlayText2 )
	{
		if(videoplayer == null || jo == null || bFinished)return;
		
		videoplayer.Call ("showText",jo, overlayText1 , overlayText2 ) ;
	}

	/// <summary>
	/// Sends the same "showText" call as ShowOverlayText.
	/// </summary>
	public void SetOverlayText(string overlayText1 ,string overlayText2 )
	{
		if(videoplayer == null || jo == null || bFinished)return;
		
		videoplayer.Call ("showText",jo,overlayText1 , overlayText2 ) ;
	}

	public void SetOverlayText1( string overlayText )
	{
		if(videoplayer == null || jo == null || bFinished)return;
		
		videoplayer.Call ("showText1",jo,overlayText) ;
	}

	public void SetOverlayText2( string overlayText )
	{
		if(videoplayer == null || jo == null || bFinished)return;
		
		videoplayer.Call ("showText2",jo,overlayText) ;
	}

	/// <summary>
	/// Positions and width are truncated to int before the call, as in the other positioned
	/// overloads.
	/// </summary>
	public void SetOverlayText1( string overlayText , float xPos , float yPos, float width)
	{
		if(videoplayer == null || jo == null || bFinished)return;
		
		videoplayer.Call ("showText1",jo,overlayText , (int)xPos , (int)yPos , (int)width) ;
	}
	
	public void SetOverlayText2( string overlayText , float xPos , float yPos , float width)
	{
		if(videoplayer == null || jo == null || bFinished)return;
		
		videoplayer.Call ("showText2",jo,overlayText , (int)xPos , (int)yPos , (int)width) ;
	}
	
	public void ShowImage( string imagename , string weakWifiImage , string strongWifiImage , float xPos , float yPos , int msDuration)
	{
		// Unlike the other guarded calls, this one logs, in debug builds only, before returning.
		if(videoplayer == null || jo == null || bFinished)
		{
			if(Debug.isDebugBuild)Debug.Log ("Video play is not intialized or running");
			return;
		}
		
		videoplayer.Call ("showImage",jo , imagename , weakWifiImage, strongWifiImage, (int)xPos , (int)yPos , msDuration);
	}
	
	public void ShowWifiState(bool isWeak)
	{
		if(videoplayer == null || jo == null || bFinished)return;

		videoplayer.Call ("SetWifiState",jo,isWeak);
	}

	public void HideWifiImages()
	{
		if(videoplayer == null || jo == null || bFinished)return;

		videoplayer.Call ("HideWifiImage",jo);
	}

}
