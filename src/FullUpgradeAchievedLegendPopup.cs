using UnityEngine;

/*
    FullUpgradeAchievedLegendPopup:- Shows the full upgrade achieved popup.
*/
public class FullUpgradeAchievedLegendPopup : PopupMessageScreen 
{
	//######################################
	// COMPONENT VARIABLES

	private MainController m_objMainControllerHandle;

	private UIButton m_objCloseButton;
	private SpriteText m_objUpgradelegendHeaderText;
	private SpriteText m_objUpgradelegendSubHeaderText;

	//######################################
	// UNITY DEFAULT FUNCTIONS

	void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void GetAllHandler()
	{
		//Global Controller.
		if(m_objMainControllerHandle == null)
		{
			// Throws when no MainUIController exists, so this popup works only in scenes that have
			// one.
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}

		// Paths must match the popup prefab; a missing child makes GetComponent throw.
		m_objCloseButton        		= m_CM.Find("popup_bg_header/popup_close_btn").GetComponent<UIButton>();
		m_objUpgradelegendHeaderText      = m_CM.Find("popup_bg_header/popup_header_text").GetComponent<SpriteText>();
		m_objUpgradelegendSubHeaderText   = m_CM.Find("popup_msg_text").GetComponent<SpriteText>();
	}

	/*
	 * Function Name:- InitScreen.
	 * Input        :- null.
	 * Description  :- This function is used to initialize widgets in this screen.
	 * Return       :- void.
	*/
	private void InitScreen()
	{
		//Set Callback Button Click Function. 
        m_objCloseButton.SetValueChangedDelegate(OnCloseButtonClicked);
	}

	/*
	 * Function Name:- OnCloseButtonClicked.
	 * Input        :- null.
	 * Description  :- This function is called when closed button is clicked.
	 * Return       :- void.
	*/
	public void OnCloseButtonClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        // Closing goes through MainController so that it can update its own popup state as well as
        // hide this one.
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.FULL_UPGRADE_ACHIEVED_LEGEND_POPUP);
	}

    /*
     * Function Name:- ShowScreen.
     * Input        :- null.
     * Description  :- This function is used to show the screen.
     * Return       :- void.
    */
    public void ShowScreen()
    {
        this.gameObject.SetActive(true);
        // Text is set each time the popup is shown, so changes to the localised strings take
        // effect on the next show.
        UpdateScreen();
    }

    public void UpdateScreen()
    {
		m_objUpgradelegendHeaderText.Text = BaseScreen.GetValueText("full_upgrade_achieved_legend_title_text");
		m_objUpgradelegendSubHeaderText.Text = BaseScreen.GetValueText("full_upgrade_achieved_legend_subtitle_text");

        // Runs after the texts are set, so the texts just assigned are the ones it processes.
        BaseScreen.ChangSpriteTextObject(this.gameObject);
    }

    /*
	 * Function Name:- HideScreen.
	 * Input        :- null.
	 * Description  :- This function is used to hide the screen.
	 * Return       :- void.
	*/
    public void HideScreen()
    {
        this.gameObject.SetActive(false);
    }
}
