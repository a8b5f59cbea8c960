using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton that records one time value per location name and keeps a running text
/// log of them.
/// </summary>
public class TimeMgr {
	
	static TimeMgr m_objInstance = null;
	public Dictionary<string, float> m_allTimeValues = new Dictionary<string, float>();
	string txt = string.Empty;

	#region CONSTRUCTOR
	TimeMgr()
	{

	}
	#endregion
	
	#region PROPERTIES
	/// <summary>
	/// To get the instance of this class. This static object is created  
	/// and returned when someone requests it for the first time
	/// Subsequently, this static object is only returned if that is not null. 
	/// </summary>
	public static TimeMgr Instance
	{
		get
		{
			if(m_objInstance == null)
			{
				m_objInstance = new TimeMgr();
			}
			return m_objInstance;
		}		
	}
	#endregion
	
	/// <summary>
	/// Sets the time.
	/// </summary>
	/// <param name="a_location">A_location.</param>
	/// <param name="a_time">A_time.</param>
	public void SetTime( string a_location, float a_time )
	{
		// Only the first time given for a location is kept; later calls with the same name are
		// ignored and never reach the log text.
		if(!m_allTimeValues.ContainsKey(a_location) )
		{
			m_allTimeValues.Add(a_location,a_time);

			// Entries are appended as "||name = value", so the log reads like "||Load = 1.5||Menu
			// = 2.25".
			txt += "||"+a_location+" = "+a_time;
		}
	}

	/// <summary>
	/// Logs the time.
	/// </summary>
	public void LogTime()
	{
		Debug.Log ("TIME VALUE"+txt);
	}

	public string DisplayTime(){ 
		return txt;
	}
}
