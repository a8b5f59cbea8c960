/*
 * Shows the robot battery as a "level/max" label and plays a colored glow when the battery
 * changes. Start finds the label, icon and three glow sprites among the children and seeds the
 * shared shown level from the real level. Each frame, Update polls the battery in SecureData,
 * fires the decreased or increased delegate, plays a glow and then clears the change flags. The
 * glow schedules a delayed copy of the real level into the shown level. When a MainController
 * exists, the label follows the shown level; otherwise it tracks the PvP energy core in PvP
 * fights, or the raw battery level.
 */
using UnityEngine;

public class UserBattery : MonoBehaviour 
{
	#region Class_Members
		private UIButton m_BatteryButton;
		private SpriteText m_BatteryValue;
		private UIButton	m_batteryIcon;

		private PackedSprite m_RedGlow		= null;
		private PackedSprite m_BlueGlow		= null;
		private PackedSprite m_GreenGlow	= null;

		private MainController m_objMainControllerHandle;
		
		/// <summary>
		/// Subscribers are optional; Update checks each delegate for null before calling it.
		/// </summary>
		public delegate void BatteryLevelDecreased();
		public BatteryLevelDecreased delegateBatteryLevelDecreased;
		
		public delegate void BatteryLevelIncreased();
		public BatteryLevelIncreased delegateBatteryLevelIncreased;
		
		/// <summary>
		/// Cached copies of the last drawn values, compared each frame so the text is rebuilt only
		/// on change; all start at 0, so a 0/0 battery on the first frame leaves the label as
		/// authored.
		/// </summary>
		private int showLevel,batteryLevel,maxBatteryLevel;
		string batteryText = string.Empty;
	#endregion // Class_Members
	
	#region DEDUCTED_FUNCTIONS
		
		void Start () 
		{
			// When no MainUIController object exists, the handle stays null and Update uses the
			// PvP or raw battery display instead.
			GameObject objMainUicontrollerHandle = GameObject.Find("MainUIController");						
			if(objMainUicontrollerHandle != null)
			{
				if(m_objMainControllerHandle == null)
				{
					m_objMainControllerHandle = objMainUicontrollerHandle.GetComponent<MainController>();	
				}														
			}	
			
			// These child paths must exist, since GetComponent is called directly on each Find
			// result.
			m_BatteryValue 		 = transform.Find("battery_tap_btn/battery_value").GetComponent<SpriteText>();
			m_batteryIcon		 = this.transform.Find ("battery_tap_btn/battery_icon").GetComponent<UIButton>();
			m_RedGlow			 = transform.Find ("redbatteryanim").GetComponent<PackedSprite>();
			m_GreenGlow			 = transform.Find ("greenbatteryanim").GetComponent<PackedSprite>();
			m_BlueGlow			 = transform.Find ("bluebatteryanim").GetComponent<PackedSprite>();
			
			// Seeds the shown level so the label starts at the real level instead of waiting for a
			// glow's delayed update.
			SecureData.UserData.Instance.RobotBattery.m_iShowLevel = SecureData.UserData.Instance.RobotBattery.BatteryLevel;
			
			UpdateBatteryImage();
		}
	
		void Update () 
		{
			// UpdateBatteryLevel() is the first operand, so it is evaluated every frame; both
			// flags are cleared at the end so one change does not retrigger on the next frame.
			if(SecureData.UserData.Instance.RobotBattery.UpdateBatteryLevel() || SecureData.UserData.Instance.RobotBattery.BatteryConsumed
				|| SecureData.UserData.Instance.RobotBattery.BatteryMadeFull)
			{
				// Consumption takes priority: if both flags are set, only the red glow (0) and the
				// decreased delegate fire.
				if(SecureData.UserData.Instance.RobotBattery.BatteryConsumed)
				{
					PlaybatteryGlowAnim(0);
					if(delegateBatteryLevelDecreased != null)
					{
						delegateBatteryLevelDecreased();
					}
				}
				
				else if(SecureData.UserData.Instance.RobotBattery.BatteryMadeFull)
				{
					if(delegateBatteryLevelIncreased != null)
					{
						delegateBatteryLevelIncreased();
					}
					PlaybatteryGlowAnim(1);
				}
				else
				{
					// Reached when only UpdateBatteryLevel() reported a change; this is treated as
					// an increase with the blue glow (2).
					if(delegateBatteryLevelIncreased != null)
					{
						delegateBatteryLevelIncreased();
					}
					PlaybatteryGlowAnim(2);
				}
				SecureData.UserData.Instance.RobotBattery.BatteryConsumed = false;
				SecureData.UserData.Instance.RobotBattery.BatteryMadeFull = false;
			}
			if(m_objMainControllerHandle != null)
			{
				// Shows m_iShowLevel rather than BatteryLevel, so the number changes 0.8 s after
				// the glow starts.
				if(showLevel != SecureData.UserData.Instance.RobotBattery.m_iShowLevel || maxBatteryLevel != SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel)
				{
					showLevel = SecureData.UserData.Instance.RobotBattery.m_iShowLevel;
					maxBatteryLevel = SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel;
					batteryText = SecureData.UserData.Instance.RobotBattery.m_iShowLevel + "/" + SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel;
					m_BatteryValue.Text = batteryText;
				}
			}
			else if(FightAnalysisData.Instance.FightModePlayed == eGameModes.PVP)
			{
				// Without a MainController, PvP fights show the PvP energy core instead of the
				// robot battery.
				if(batteryLevel!=SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel || maxBatteryLevel!=SecureData.UserData.Instance.PvPEnergyCore.MaxBatteryLevel)
				{
					batteryLevel = SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel;
					maxBatteryLevel = SecureData.UserData.Instance.PvPEnergyCore.MaxBatteryLevel;
					batteryText = SecureData.UserData.Instance.PvPEnergyCore.BatteryLevel +"/"+ SecureData.UserData.Instance.PvPEnergyCore.MaxBatteryLevel;
					m_BatteryValue.Text = batteryText;
				}
			}
			else
			{
				if(batteryLevel!=SecureData.UserData.Instance.RobotBattery.BatteryLevel || maxBatteryLevel!=SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel)
				{
					batteryLevel = SecureData.UserData.Instance.RobotBattery.BatteryLevel;
					maxBatteryLevel = SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel;
					batteryText = SecureData.UserData.Instance.RobotBattery.BatteryLevel + "/" + SecureData.UserData.Instance.RobotBattery.MaxBatteryLevel;
					m_BatteryValue.Text = batteryText;
				}
			}
		}
	#endregion // INBUILT_FUNCTIONS
	
	#region HELPER_FUNCTIONS	
		
		/// <summary>
		/// Resets to the plain icon: it hides everything, including any glow left active, then
		/// re-enables only the icon.
		/// </summary>
		public void UpdateBatteryImage()
		{
			HideAllBatteryImage();
			m_batteryIcon.gameObject.SetActive (true);
		}
		
		private void HideAllBatteryImage()
		{
			m_batteryIcon.gameObject.SetActive (false);
			m_RedGlow.gameObject.SetActive (false);
			m_GreenGlow.gameObject.SetActive (false);
			m_BlueGlow.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// color picks the glow: 0 red, 1 green, 2 blue; any other value activates nothing but
		/// still schedules the shown-level update.
		/// </summary>
		public void PlaybatteryGlowAnim(int color)
		{
			switch(color)
			{
				case 0:
					m_RedGlow.gameObject.SetActive (true);
					m_RedGlow.PlayAnim (0);
					break;
				
				case 1:
					m_GreenGlow.gameObject.SetActive (true);
					m_GreenGlow.PlayAnim (0);
					break;
				
				case 2:
					m_BlueGlow.gameObject.SetActive (true);
					m_BlueGlow.PlayAnim (0);
					break;
			}
			// Invoke finds the method by its name string, so renaming UpdateBatteryLevel would
			// stop the shown level from updating with no compile error.
			Invoke ("UpdateBatteryLevel", 0.8f);
		}

		void UpdateBatteryLevel()
		{
			// Brings the displayed level up to the real one once the glow has played.
			SecureData.UserData.Instance.RobotBattery.m_iShowLevel = SecureData.UserData.Instance.RobotBattery.BatteryLevel;
		}
	#endregion // HELPER_FUNCTIONS
}
