/*
 * Keeps a handle to the victory GUI screen, hides it at start and shows it on request, while the
 * Escape key closes any open popup. Start must run GetAllVictoryScreenHandles before
 * HideAllVicoryScreens, because the handle it fills is used there.
 */
using UnityEngine;

public class VictoryScreenNames
{
	/// <summary>
	/// These are used as switch labels, so each must match a child object's name exactly.
	/// </summary>
	public const string NONE = "";
	public const string VictoryGUIScreen = "victory_gui_screen";
}

public class VictoryMenuController : MonoBehaviour 
{
	#region CLASS_MEMBERS
		IScreen m_objCurrentScreen=null;
		
		Transform m_transVictoryGUIScreen = null;
		VictoryGUIScreen m_objVictoryGUIScreen = null;
	#endregion // CLASS_MEMBERS
	
	#region INBUILT_FUNCTIONS
		

		void Start () 
		{
	  		GetAllVictoryScreenHandles();
			HideAllVicoryScreens();		
			Globals.EnableDisable2DChristmaxDecoration(transform);
		}
	
		void Update () 
		{
			if(Input.GetKeyUp(KeyCode.Escape)== true)
			{
				if(PopupMessageScreen.m_bIsPopUpActive)
				{	
					PopupMessageScreen.ClosePopUpOnBackKeyPress();
					return;
				}
			}
		}
	#endregion // INBUILT_FUNCTIONS

	
	#region HELPER_FUNCTIONS
		
		/// <summary>
		/// Scans only direct children; non-matching names are skipped, and a later child with the
		/// same name replaces the earlier handle.
		/// </summary>
		private void GetAllVictoryScreenHandles()
		{
			int iTotalChildLevelZero = transform.GetChildCount();
			for(int i = 0; i < iTotalChildLevelZero; i++)
			{
				switch(transform.GetChild(i).name)
				{	
					case VictoryScreenNames.VictoryGUIScreen:
						m_transVictoryGUIScreen = transform.GetChild(i);
						m_objVictoryGUIScreen = m_transVictoryGUIScreen.GetComponent<VictoryGUIScreen>();
					break;
				
				}	
			}
		}
		
		private void HideAllVicoryScreens()
		{
			// Needs a direct child named victory_gui_screen to have been found, since the handle
			// is dereferenced without a check.
			m_objVictoryGUIScreen.HideScreen();
		}

		/// <summary>
		/// An unrecognised name does nothing and leaves m_objCurrentScreen unchanged.
		/// </summary>
		public void ShowSpecificVictoryScreen(string strVictoryScreenName)
		{
			switch(strVictoryScreenName)
			{
				case VictoryScreenNames.VictoryGUIScreen:
					m_objVictoryGUIScreen.ShowScreen(0,0);
					m_objCurrentScreen = m_objVictoryGUIScreen;
				break;
			}
		}
		
	#endregion // HELPER_FUNCTIONS
}
