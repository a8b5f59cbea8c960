/*
 * Read-only holder for an animation event's name, string parameter and time in seconds.
 */
using UnityEngine;


class AnimationEventDetail  {
	
	private string eventName;
	private float eventTime;

	private string param;

	public AnimationEventDetail(string evtName, string par, int frame)
	{
		eventName = evtName;
		param = par;
		// Frame 45 becomes 1.5 seconds at 30 frames per second.
		eventTime = (float)frame / 30f;

	}

	public string EventName
	{
		get
		{ return eventName; }
	}

	public float EventTime
	{
		get
		{ return eventTime; }
	}

	public string StringParam
	{
		get
		{
			return param;
		}
	}

}
