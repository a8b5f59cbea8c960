/*
 * Polls internet reachability every two seconds in a coroutine that runs for as long as the object
 * lives, and keeps the result in static fields that other code reads directly, such as
 * EventSelectionScreen reading bInternetAvailable. When any network is reported, it also fetches
 * pingAddress and counts only an error-free, finished request as online. The static event is
 * raised only on a change tracked by prevState, so subscribers hear transitions, not every poll.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InternetCheker : MonoBehaviour
{
	private const bool		allowCarrierDataNetwork = false;
	private const float		waitingTime				= 2.0f;
	
	public static bool		bInternetAvailable = false;
	public static string	msg = string.Empty;

	private string			pingAddress = "https://www.google.com"; // the address Ping will try to connect to
	private Ping			ping;
	private float			pingStartTime;
	/// <summary>
	/// Starts false, so the first successful check raises the event with true, while an initial
	/// offline result raises nothing.
	/// </summary>
	private bool			prevState;

	
	public static event Action<bool> OnInternetConnectivityStatusChange;

	
	//--------------------------------
	// Use this for initialization
	public void Start()
    {
        // Kept across scene loads so polling and the static state continue.
        DontDestroyOnLoad(this);
        StartCoroutine("checkInternet");

	}
	
	IEnumerator checkInternet()
		
	{
		while(true)
		{
			// Any reachability other than NotReachable leads to a request; the last two clauses
			// add no further cases.
			if(Application.internetReachability != NetworkReachability.NotReachable || 
			   Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || 
			   Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				WWW www = new WWW(pingAddress);
				yield return www;
				if(String.IsNullOrEmpty(www.error) && www.isDone)
				{
					msg = "Done";
					bInternetAvailable = true;
					
					// The event fires and prevState changes only when a subscriber exists, so a
					// state change seen with no subscribers is reported later to whoever
					// subscribes.
					if(OnInternetConnectivityStatusChange != null && !prevState)
					{
						OnInternetConnectivityStatusChange(true);
						prevState = true;
					}
				}
				else
				{
					msg = "Error";
					Debug.LogError("checking for internet....Error");

					bInternetAvailable = false;
					
					if(OnInternetConnectivityStatusChange != null && prevState)
					{
						OnInternetConnectivityStatusChange(false);
						prevState = false;
					}
					 
				}
			}
			else
			{
				Debug.LogError("OFFLINE!!!");
				bInternetAvailable = false;
				
				if(OnInternetConnectivityStatusChange != null && prevState)
				{
					OnInternetConnectivityStatusChange(false);
					prevState = false;
				}
				  
			}
			
			yield return new WaitForSeconds(waitingTime);
		}
	}
	
	private void InternetIsNotAvailable()
	{
		Debug.Log("No Internet :(");
		

		bInternetAvailable = false;
	}
	
	private void InternetAvailable()
	{
		Debug.Log("Internet is available! ;)");
		
		bInternetAvailable = true;
	}
}
