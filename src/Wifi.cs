/*
 * Lazily created singleton that, on first access, fetches the current Unity activity and tries to
 * create an Android Java Wi-Fi analyser. It then answers link-speed, RSSI and bar-count queries
 * through the analyser's static Java methods.
 */
using UnityEngine;

public class Wifi {

	private static Wifi m_instance = null;

	private AndroidJavaObject wifiAnalyser;
	private AndroidJavaObject activity;

	private Wifi() {

	}
	
	public static Wifi Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new Wifi();
			
				if(m_instance.activity == null )
				{
                    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                    m_instance.activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

                    // m_instance is already set here, so if construction fails it is never
                    // retried.
                    try
					{
						m_instance.wifiAnalyser = new AndroidJavaObject( "com.seldetro.wifi.rgwifianalyser" );
					}
					catch (System.Exception e)
					{
						if(Debug.isDebugBuild)Debug.Log ("wifiAnalyser Error" + e.ToString());
					}
				}
			}
			
			return m_instance;
		}
	}

	public int getSignalStrength()
	{
		// Each query returns 0 unless Unity reports local-area reachability and the analyser
		// exists, so 0 also means no data.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork && wifiAnalyser != null) {

			return wifiAnalyser.CallStatic<int>( "getlinkspeed" , activity);
		}
		return 0;
	}
	public int getRSSI()
	{
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork  && wifiAnalyser != null) 
		{			
			return wifiAnalyser.CallStatic<int>( "getrssi" , activity );
		}
		return 0;
	}


	public int getWifiBars()
	{
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork && wifiAnalyser != null) {
			return wifiAnalyser.CallStatic<int>( "getwifibars" ,activity );
		}
		return 0;
	}
}
