/*
 * Shows the three exclusive abilities (last stand, second wind, encore) of the robot named in the
 * static m_sSelRobotName, which is read on each UpdateScreen. For each ability, UpdateScreen looks
 * up the league where it unlocks. The ability is marked achieved only if the robot is owned and
 * its current league is at or above that league. Values for unlocked abilities come from the
 * robot's info at its owned league. Values for locked ones come from the info at the unlock
 * league, so they preview the numbers the ability will have once unlocked.
 */
using UnityEngine;

public class ExclusiveRobotAbilityPopup : PopupMessageScreen
 {
		MainController m_objMainControllerHandle;

		UIButton m_btnClose;

		Transform m_transAbilitySection;
		SpriteText m_txtLSDesc;
		SpriteText m_txtSWDesc;
		SpriteText m_txtEncoreDesc;
		SpriteText m_txtLSUnlock;
		SpriteText m_txtSWUnlock;
		SpriteText m_txtEncoreUnlock;
		UIRadioBtn m_btnLSState;
		UIRadioBtn m_btnSWState;
		UIRadioBtn m_btnEncoreState;

		/// <summary>
		/// Static and set from outside. Every lookup in UpdateScreen uses this name.
		/// </summary>
		public static string m_sSelRobotName;

		void Start()
		 {
				base.Start();
				GetAllHandler();
				InitScreen();
		 }
		void Update()
		 {
		 }
		//initialize the ui elements
		public void GetAllHandler()
		 {
				if (m_objMainControllerHandle == null)
						m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();

				m_btnClose = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();

				m_transAbilitySection = Utility.FindTransform(m_CM, "popup_bg");
				m_txtLSDesc = m_transAbilitySection.Find("last_stand/last_stand_desc").GetComponent<SpriteText>();
				m_txtSWDesc = m_transAbilitySection.Find("second_wind/second_wind_desc").GetComponent<SpriteText>();
				m_txtEncoreDesc = m_transAbilitySection.Find("encore/encore_desc").GetComponent<SpriteText>();

				m_txtLSUnlock = m_transAbilitySection.Find("last_stand/ls_unlock_text").GetComponent<SpriteText>();
				m_txtSWUnlock = m_transAbilitySection.Find("second_wind/sw_unlock_text").GetComponent<SpriteText>();
				m_txtEncoreUnlock = m_transAbilitySection.Find("encore/encore_unlock_text").GetComponent<SpriteText>();

				m_btnLSState = m_transAbilitySection.Find("last_stand/last_stand_btn/achieved_state").GetComponent<UIRadioBtn>();
				m_btnSWState = m_transAbilitySection.Find("second_wind/second_wind_btn/achieved_state").GetComponent<UIRadioBtn>();
				m_btnEncoreState = m_transAbilitySection.Find("encore/encore_btn/achieved_state").GetComponent<UIRadioBtn>();
		 }
		//Add Callback and anything else that needed to be initialized
		void InitScreen()
		 {
				m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
		 }
		//Show the Selected UIElement with Data
		public void ShowScreen()
		 {
				transform.gameObject.SetActive(true);
				BaseScreen.ChangSpriteTextObject(transform.gameObject);
				UpdateScreen();
		 }

		public void UpdateScreen()
		 {
				string[] abilities = null;
				eLeague abilityUnlockLeague;

				abilityUnlockLeague = CRobotsInfo.Instance.GetAbilityUnlockStage(m_sSelRobotName, eExclusiveRobotAbility.LAST_STAND);
				// The && short-circuits, so GetOwnedRobotInfo is called only for an owned robot.
				// Leagues are compared as ints.
				m_btnLSState.Value = COwnedRobotsInfo.Instance.IsRobotOwned(m_sSelRobotName) &&
						(int)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(m_sSelRobotName).m_eCurrLeague >= (int)abilityUnlockLeague;
				if(m_btnLSState.Value == true) // ability unlocked
				 {
						// m_AbilityValue is split on '|'. Entries 0 and 1 fill the last stand text
						// and entries 2 and 3 fill second wind. For example, "10|20|30|40" gives
						// last stand 10 and 20, and second wind 30 and 40.
						abilities = CRobotsInfo.Instance.GetRobotInfo(m_sSelRobotName, COwnedRobotsInfo.Instance.GetOwnedRobotInfo(m_sSelRobotName).m_eCurrLeague).m_AbilityValue.Split('|');
				 }
				else // ability lock
				 {
						abilities = CRobotsInfo.Instance.GetRobotInfo(m_sSelRobotName, abilityUnlockLeague).m_AbilityValue.Split('|');
				 }
				// Unlocked abilities get no unlock text. Otherwise the shown league number is the
				// enum value plus one, with a leading space, e.g. value 2 shows " 3".
				m_txtLSUnlock.Text = (m_btnLSState.Value ? string.Empty : string.Format(GetValueText("unlock_ability_text"), " " + (int)(abilityUnlockLeague+1) ));
				m_txtLSDesc.Text = string.Format(GetValueText("last_stand_desc_text"), abilities[0], abilities[1]);

				abilityUnlockLeague = CRobotsInfo.Instance.GetAbilityUnlockStage(m_sSelRobotName, eExclusiveRobotAbility.SECOND_WIND);
				m_btnSWState.Value = COwnedRobotsInfo.Instance.IsRobotOwned(m_sSelRobotName) &&
						(int)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(m_sSelRobotName).m_eCurrLeague >= (int)abilityUnlockLeague;
				if(m_btnSWState.Value == true) // ability unlocked
				 {
						abilities = CRobotsInfo.Instance.GetRobotInfo(m_sSelRobotName, COwnedRobotsInfo.Instance.GetOwnedRobotInfo(m_sSelRobotName).m_eCurrLeague).m_AbilityValue.Split('|');
				 }
				else // ability lock
				 {
						abilities = CRobotsInfo.Instance.GetRobotInfo(m_sSelRobotName, abilityUnlockLeague).m_AbilityValue.Split('|');
				 }
				m_txtSWUnlock.Text = (m_btnSWState.Value ? string.Empty : string.Format(GetValueText("unlock_ability_text"), " " + (int)(abilityUnlockLeague+1) ));
				m_txtSWDesc.Text = string.Format(GetValueText("second_wind_desc_text"), abilities[2], abilities[3]);

				// Encore takes no numeric values. Only its unlock state and unlock text depend on
				// the robot, and its description is fixed text.
				abilityUnlockLeague = CRobotsInfo.Instance.GetAbilityUnlockStage(m_sSelRobotName, eExclusiveRobotAbility.ENCORE);
				m_btnEncoreState.Value = COwnedRobotsInfo.Instance.IsRobotOwned(m_sSelRobotName) &&
						(int)COwnedRobotsInfo.Instance.GetOwnedRobotInfo(m_sSelRobotName).m_eCurrLeague >= (int)abilityUnlockLeague;
				m_txtEncoreUnlock.Text = (m_btnEncoreState.Value ? string.Empty : string.Format(GetValueText("unlock_ability_text"), " " + (int)(abilityUnlockLeague+1) ));
				m_txtEncoreDesc.Text = GetValueText("encore_desc_text");
		 }

		public void HideScreen()
		 {
				transform.gameObject.SetActive(false);
		 }

		//Close the Notification
		void CallbackCloseBtnClicked( IUIObject obj )
		 {
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				m_objMainControllerHandle.HideCustomPopUp(ePopupType.EXCLUSIVE_ROBOT_ABILITY_POPUP);
		 }
}
