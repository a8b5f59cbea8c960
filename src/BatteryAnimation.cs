using UnityEngine;

/// <summary>
/// Draws the battery bar. When a change is reported, it overlays a fading segment and a glow over
/// the changed markers.
/// </summary>
public class BatteryAnimation : MonoBehaviour {
	
	public delegate void BatteryLevelDecreased();
	public delegate void BatteryLevelIncreased();
	
	public BatteryLevelDecreased delegateBatteryLevelDecreased;
	public BatteryLevelIncreased delegateBatteryLevelIncreased;
	
	private UIProgressBar m_objBatteryProgressBar;
	private UIProgressBar m_objBatteryFadingProgressBar;
	
	//Battery glow
	private UIButton m_objGlowBatteryRed;
	private UIButton m_objGlowBatteryGreen;
	
	// Use this for initialization
	void Start () {
		m_objBatteryProgressBar = gameObject.transform.Find("battery_progress").GetComponent<UIProgressBar>();
		m_objBatteryFadingProgressBar = gameObject.transform.Find("battery_progress_fade").GetComponent<UIProgressBar>();
		
		m_objGlowBatteryRed = gameObject.transform.Find("battery_glow_red").GetComponent<UIButton>();
		m_objGlowBatteryGreen = gameObject.transform.Find("battery_glow_green").GetComponent<UIButton>();
		
		// The fading bar and both glows stay hidden until the first change event.
		m_objBatteryFadingProgressBar.gameObject.SetActive(false);
		m_objGlowBatteryRed.gameObject.SetActive(false);
		m_objGlowBatteryGreen.gameObject.SetActive(false);
		
		UpdateBattery();

	}
	
	// Update is called once per frame
	void Update () {
		// Runs first so the bar is refreshed after the battery update in the same frame.
		BatteryAnimationLogic();
		UpdateBattery();
	}
	
	public void UpdateBattery()
	{
		if(SecureData.UserData.Instance.RobotBattery == null)
		{
			return;
		}
		
		// Fill is shown level over max, for example 4 / 10 gives 0.4.
		m_objBatteryProgressBar.Value = (float) SecureData.UserData.Instance.RobotBattery.m_iShowLevel / (float) SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel;
	}
	
	private void BatteryAnimationLogic() 
	{
		if(SecureData.UserData.Instance.RobotBattery == null)
		{
			return;
		}
		
		// The single | does not short-circuit, so UpdateBatteryLevel() runs every frame even when
		// BatteryConsumed is already true. Using || would skip it.
		if((SecureData.UserData.Instance.RobotBattery.UpdateBatteryLevel() | 
			SecureData.UserData.Instance.RobotBattery.BatteryConsumed)     ||
			SecureData.UserData.Instance.RobotBattery.BatteryMadeFull)
		{
			// For example, a width of 200 gives 20 per marker.
			float fEachBatteryMarkerLocation =  m_objBatteryProgressBar.width / (float) 10;//Max level of battery is always 10, so calculated accordingly
			int batteryStartIndex =  SecureData.UserData.Instance.RobotBattery.BatteryStartIndex;//here start index represents the event start index in the event window 
			int batteryEndIndex = SecureData.UserData.Instance.RobotBattery.BatteryEndIndex;
			
			/*
			 * As the battery ending position increases or decreases but the start position always remams att he same for tweening so we take battery start index as starting point
			 * For both increasing and decreasing for level of the battery 
			 * 
			 */
			float fAdjustingAmount =   fEachBatteryMarkerLocation * batteryStartIndex;
			
			// For example, start index 3 with 20 per marker places the fading bar 60.02 to the
			// right of the main bar.
			float fAbsFadedOutBucketLocationXPos = fAdjustingAmount + 0.02f;//As some space is segregated between battery marker so we require to add some amount
			
			if(SecureData.UserData.Instance.RobotBattery.BatteryConsumed)
			{
				UpdateBattery();
				m_objBatteryFadingProgressBar.transform.position = new Vector3(m_objBatteryProgressBar.transform.position.x + fAbsFadedOutBucketLocationXPos, m_objBatteryProgressBar.transform.position.y, m_objBatteryFadingProgressBar.transform.position.z);
				
				//need to activate here..
				m_objGlowBatteryRed.gameObject.transform.gameObject.SetActive(true);
				m_objBatteryFadingProgressBar.transform.gameObject.SetActive(true);
				
				//for Decreasing battery level
				m_objBatteryFadingProgressBar.GetComponent<BatteryBlinkingEffect>().m_fMaxFadeFactor = 0.5f;
				
				// Fading segment length is (end - start) / 10, for example 3 to 5 gives 0.2.
				m_objBatteryFadingProgressBar.Value = (float) (batteryEndIndex - batteryStartIndex) / (float) 10;
				
				Debug.Log("Here in Battery Animation update Decrease ....................!");
				

				if(delegateBatteryLevelDecreased != null)
				{
					delegateBatteryLevelDecreased();
				}
				
			}
			else
			{
				m_objGlowBatteryGreen.gameObject.transform.gameObject.SetActive(true);
				m_objBatteryFadingProgressBar.transform.position = new Vector3(m_objBatteryProgressBar.transform.position.x + fAbsFadedOutBucketLocationXPos, m_objBatteryProgressBar.transform.position.y, m_objBatteryFadingProgressBar.transform.position.z);
				
				m_objBatteryFadingProgressBar.transform.gameObject.SetActive(true);
				
				//for Increasing battery level
				m_objBatteryFadingProgressBar.GetComponent<BatteryBlinkingEffect>().m_fMaxFadeFactor = 1.0f;
				
				m_objBatteryFadingProgressBar.Value = (float)  (batteryEndIndex - batteryStartIndex) / (float) 10;
				
				Debug.Log("Here in Battery Animation update Increase....................!");
				
				if(delegateBatteryLevelIncreased != null)
				{
					delegateBatteryLevelIncreased();
				}
				
			}
			
			// Clearing both flags makes each consume or refill event animate once.
			SecureData.UserData.Instance.RobotBattery.BatteryConsumed = false;
			SecureData.UserData.Instance.RobotBattery.BatteryMadeFull = false;
		}
		
	}
	
}
