/*
 * Switches the visible in-app screen. ShowScreen records the name in m_strCurrentScreen and, for
 * the in-app screen, turns off user-data buttons that do not belong in the store before it
 * activates the holders. HideCurrentScreen uses that recorded name to deactivate the same holders.
 * Other names only update the field.
 */
using UnityEngine;
using SecureData;


/// <summary>
/// This file contains the general functions to be used by InAppController.cs
/// </summary>
public partial class InAppController : MonoBehaviour
{
	private void ShowScreen(string strScreenName)
	{
		m_strCurrentScreen = strScreenName;
		
		switch (strScreenName)
		{
		case ScreenNames.INAPP:
			
			obj_UserDataScreen.UpdateScreenHeading();
			
			obj_UserDataScreen.DisableAddCashCoinButton();
			obj_UserDataScreen.DeactivateAchievementButton();
			obj_UserDataScreen.DisableGachaInventoryBtn();
			obj_UserDataScreen.DisableInboxBtn();
			obj_UserDataScreen.UpdateContextualOfferAnim();

			m_transUserData.gameObject.SetActive(true);
			// In tag mode the battery tap button and the current robot info are also hidden.
			if(Globals.isTagMode)
			{
				obj_UserDataScreen.DisableBatteryTapButton();
				obj_UserDataScreen.HideCurrentRobotInfo();
			}

			obj_UserDataScreen.DisablePvPBatteryTapButton();
			obj_UserDataScreen.DisableFreeButton();
			// The store always opens at index 0, sub-index 0.
			obj_InAppScreen.ShowScreen(0,0);
			break;
		}
		
		// The native indicator is hidden for every name, including ones with no case.
		NativeIndicator.Instance.Hide ();
	}
	
	private void HideALLScreen ()
	{
		m_transUserData.gameObject.SetActive(false);
		m_transInAppScreen.gameObject.SetActive(false);
		obj_AchievementPopUp.HideScreen();

		obj_LevelUpPopUpScreen.HideScreen();
		obj_mRobotDuplicationPopUp.HideScreen();
		obj_ContextualOfferPopup.HideScreen();
	}
	
	private void HideCurrentScreen()
	{
		switch (m_strCurrentScreen)
		{
		case ScreenNames.INAPP:
			m_transInAppScreen.gameObject.SetActive(false);
			m_transUserData.gameObject.SetActive(false);
			break;
		}
	}
	
	
	/// <summary>
	/// The eScreens argument is not read. Every call hides the current screen and reopens the
	/// in-app screen.
	/// </summary>
	public void InAppSelectorButton (eInAppScreen eScreens)
	{
		HideCurrentScreen();
		m_strCurrentScreen = ScreenNames.INAPP;
		ShowScreen(m_strCurrentScreen);
		
	}
}
