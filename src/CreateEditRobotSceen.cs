using UnityEngine;
public class CreateEditRobotSceen : PopupMessageScreen, IScreen
{
    UIButton			m_objCreateRobotBtn;					//this is to show create robot btn
    UIButton			m_objEditRobotBtn;						//this is to show edit robot btn
	UIButton			m_objOverlayBg;
	UIButton			m_objTutorialBg;
		
	MainController 		m_objMainControllerHandle;				//this will store the reference of main controller
		
	/// <summary>
	/// Static so the last non-zero index survives across instances and is what GetIndex returns.
	/// </summary>
	static int			m_iIndex;
	static int			m_iSubIndex;
	
	#region ### >> Unity Methods << ###

    /// <summary>
    /// Handlers must be found before InitScreen binds delegates to them.
    /// </summary>
    void Start()
    {
		base.Start();
        GetAllHandler();
        InitScreen();
    }

	#endregion


	#region ###> Public methods <###

	//this is to get all reference of the child gameobject and scripts
	public void GetAllHandler()
	{
		//if there is no reference in main controller then get it
		if(m_objMainControllerHandle == null)
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();

		m_objCreateRobotBtn = Utility.FindTransform(m_CM,"create_robot_btn").GetComponent<UIButton>();
		m_objEditRobotBtn = Utility.FindTransform(m_CM,"edit_robot_btn").GetComponent<UIButton>();
		m_objOverlayBg = Utility.FindTransform(m_CM, "overlay_bg").GetComponent<UIButton>();
		m_objTutorialBg =  Utility.FindTransform(m_CM, "tutorial_bubble_bg").GetComponent<UIButton>();
	}

	//this will init all the controls
	public void InitScreen()
	{
		m_objCreateRobotBtn.SetValueChangedDelegate(CallbackCreateRobotBtnClicked);
		m_objEditRobotBtn.SetValueChangedDelegate(CallbackEditRobotBtnClicked);

	}

	//this will show the Screen
	public void ShowScreen(int index, int subIndex)
	{
		// Zero means keep the previous value, so a caller passing 0 cannot reset the stored index.
		if(index != 0)
			m_iIndex = index;
		if(subIndex != 0)
			m_iSubIndex = subIndex;

		gameObject.SetActive(true);
		UpdateScreen();
	}
	
	//this will hide the Screen
	public void HideScreen()
	{
		gameObject.SetActive(false);
	}


	//this will update the controls only
	public void UpdateScreen()
	{	
		ChangSpriteTextObject();

		if(CustomPlayerPref.HasKey("BYOR_Tutorial_State"))
			MainController.eBYORTutorialState = (MainController.BYOR_TUORIAL_STATES)CustomPlayerPref.GetInt("BYOR_Tutorial_State");
		else
			MainController.eBYORTutorialState = MainController.BYOR_TUORIAL_STATES.CREATE_ROBOT;
	
		// Whatever was loaded above is overwritten here, so the tutorial overlay and bubble always
		// start hidden and the z-offset block below never runs from this path.
		MainController.eBYORTutorialState = MainController.BYOR_TUORIAL_STATES.END_OF_THE_FTUE;	
	
		bool state = (MainController.eBYORTutorialState == MainController.BYOR_TUORIAL_STATES.CREATE_ROBOT);
		m_objOverlayBg.gameObject.SetActive(state);
		m_objTutorialBg.gameObject.SetActive(state);
	
		if(state == true)
		{
			Vector3 pos = m_objCreateRobotBtn.transform.localPosition;
			// Pulls the create button forward to -3.5 so it draws in front of the tutorial
			// overlay; the click handler puts it back to -0.5.
			pos.z = -3.5f;
			m_objCreateRobotBtn.transform.localPosition = pos;
		
			SpriteText description_text = m_objTutorialBg.transform.Find("tutorial_bubble_text").GetComponent<SpriteText>();
			description_text.Text = "Let's create your very first custom robot!";
		}
		
		//if all slots are used then disable this button
		m_objCreateRobotBtn.controlIsEnabled = !Globals.AllBYORSlotsUsed();
		// Edit is enabled only when slot 0 holds a robot; other slots are not checked here.
		m_objEditRobotBtn.controlIsEnabled = CustomRobotHandler.Instance.IsBYORRobotExistInSlot(0);
	}


	//ShowPanel of Screen
    public void ShowPanel(string strPanelName)
    {

    }


	//HidePanel of Screen
	public void HidePanel()
    {

    }

    public string GetBackScreenName()
    {
        // "NONE" tells the caller there is no screen to go back to.
        return "NONE";
    }
	
	//this will return current screen index
	public int GetIndex()
	{
		return m_iIndex;
	}

	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
	#endregion
	
	#region callback Methods
	//this function is called when create robot btn is clicked
	void CallbackCreateRobotBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// Advancing to SELECT_TIER here only happens when the tutorial is at CREATE_ROBOT, and the
		// button depth is restored before the screen hides.
		if (MainController.eBYORTutorialState == MainController.BYOR_TUORIAL_STATES.CREATE_ROBOT)
		{
			MainController.eBYORTutorialState = MainController.BYOR_TUORIAL_STATES.SELECT_TIER;
			Vector3 pos = m_objCreateRobotBtn.transform.localPosition;
			pos.z = -0.5f;
			m_objCreateRobotBtn.transform.localPosition = pos;
		}

		HideScreen();
		// This screen hides itself first, so the tier selection screen is the only one left
		// showing.
		m_objMainControllerHandle.ShowScreen("RobotTierSelectionScreen",true);
	}

	void CallbackEditRobotBtnClicked(IUIObject obj)
    {
        SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        HideScreen();
        m_objMainControllerHandle.ShowCustomPopUp(ePopupType.EDIT_ROBOT_SELECTION_POPUP);
    }
	#endregion	

}
