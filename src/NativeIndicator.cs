/*
 * Drives a loading indicator built in an Android Java class, reached through one lazily created
 * GameObject that survives scene loads. Init fetches the current Unity activity and tries to
 * construct the Java display object. Every public call runs Init when that object is missing and
 * passes the activity as the first argument. Create must come before Show, ShowWifiState,
 * HideWifiImages, SetText and Hide, which otherwise only log and return.
 */
using UnityEngine;

public class NativeIndicator : MonoBehaviour {
	

	public static int referenceHeight = 720;

	private static NativeIndicator m_instance;

	private bool bIndicatorCreated;
	private bool bIndicatorShowing;

	private AndroidJavaObject nativeIndicatorDisplay;
	private AndroidJavaObject jo;

	private NativeIndicator() {

	}

	/// <summary>
	/// DontDestroyOnLoad keeps the same indicator object and its flags across scene changes.
	/// </summary>
	public static NativeIndicator Instance
	{
		get
		{
			if( m_instance == null )
			{
				GameObject go = new GameObject();
				go.name = "Native Indicator";
				DontDestroyOnLoad ( go );
				m_instance = go.AddComponent< NativeIndicator >();
			}
			
			return m_instance;
		}
	}

	private void Init()
	{
		// The guard tests jo, not the display object, so if the Java constructor throws once,
		// later Init calls return without retrying and every Java call is then skipped.
		if( jo == null)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

			try
			{
				nativeIndicatorDisplay = new AndroidJavaObject( "com.seldetro.NativeLoadingDisplay" );
			}
			catch (System.Exception e)
			{
				Debug.Log ("NativeIndicator Error" + e.ToString());
			}
		}
	}

	/// <summary>
	/// Float positions and width are cast to int, which truncates toward zero: xPos 12.9 is sent as
	/// 12.
	/// </summary>
	public void Create( string imagename , string weakWifiImage , string strongWifiImage , float xPos , float yPos , int msDuration, string msg , float msgXPos , float msgYpos , float width )
	{
		if( nativeIndicatorDisplay == null)
			Init();
		if( nativeIndicatorDisplay != null )
			nativeIndicatorDisplay.Call( "createindicator" , jo, imagename , weakWifiImage , strongWifiImage , (int)xPos , (int)yPos , msDuration, msg, (int)msgXPos , (int)msgYpos , (int)width);

		// The flags are set even when the Java object is null, so later calls pass the Create
		// check but make no Java call.
		bIndicatorCreated = true;
		bIndicatorShowing = false;
	}

	public void Show()
	{
		if( !bIndicatorCreated )
		{
			Debug.Log("Native Indicator Call Create before calling show");
			return;
		}

		if( nativeIndicatorDisplay == null)
			Init();
		if( nativeIndicatorDisplay != null )
			nativeIndicatorDisplay.Call( "showindicator",jo );

		bIndicatorShowing = true;
	}

	public void ShowWifiState(bool isWeak)
	{
		if( !bIndicatorCreated )
		{
			Debug.Log("Native Indicator Call Create before calling show");
			return;
		}
		
		if( nativeIndicatorDisplay == null)
			Init();
		
		if( nativeIndicatorDisplay != null )
			nativeIndicatorDisplay.Call ("SetWifiState",jo,isWeak);
	}
	public void HideWifiImages()
	{
		if( !bIndicatorCreated )
		{
			Debug.Log("Native Indicator Call Create before calling show");
			return;
		}

		if( nativeIndicatorDisplay == null)
			Init();

		if( nativeIndicatorDisplay != null )
			nativeIndicatorDisplay.Call ("HideWifiImage",jo);
	}

	public void SetText( string text )
	{
		if( !bIndicatorCreated )
		{
			Debug.Log("Native Indicator Call Create before calling show");
			return;
		}

		if( nativeIndicatorDisplay == null)
			Init();
		if( nativeIndicatorDisplay != null )
			nativeIndicatorDisplay.Call( "settext",jo , text );
	}


	public void SetText( string text , float xPos , float yPos , float width)
	{
		if( !bIndicatorCreated )
		{
			Debug.Log("Native Indicator Call Create before calling show");
			return;
		}
		
		if( nativeIndicatorDisplay == null)
			Init();
		if( nativeIndicatorDisplay != null )
			nativeIndicatorDisplay.Call( "settext",jo , text , (int)xPos , (int)yPos , (int)width);
	}

	public void Hide()
	{
		if( !bIndicatorCreated )
		{
			Debug.Log("Native Indicator Call Create before calling hide");
			return;
		}

		if( nativeIndicatorDisplay == null)
			Init();

		if( nativeIndicatorDisplay != null )
			nativeIndicatorDisplay.Call( "hideindicator" , jo );

		bIndicatorShowing = false;
	}

	void OnApplicationPause( bool bPause )
	{
	}
}
