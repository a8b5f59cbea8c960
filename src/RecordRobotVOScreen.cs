/*
 * Drives the popup where the player names their custom robot and records a short voice clip for
 * it. GetAllHandler and InitScreen wire the controls once on Start, and ShowScreen resets the
 * popup each time it opens. Recording and playback both run startProgressbar, which locks the
 * controls for the capture length and unlocks them when it ends. The main controller's tempVOClip
 * holds the last confirmed clip: OK or the replace prompt copies the new recording into it and
 * saves it, while Close puts it back into the capture object or resets the sound. The name is
 * cleaned on commit and written to the selected custom robot.
 */
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using ZalreLia.Utilities;
using UnityEngine;

public class RecordRobotVOScreen : PopupMessageScreen
{
	#region VARIABLES

	/// <summary>
	/// Android permission name checked before recording and matched against the entry returned to
	/// CbPermissionStatus.
	/// </summary>
	private const string RECORD_AUDIO = "android.permission.RECORD_AUDIO";
	private MainController m_objMainControllerHandle;

	private UIButton m_objCloseBtn;
	private UIButton m_objRecordBtn;
	private UIButton m_objListenBtn;
	private UIButton m_objOkBtn;

	private SpriteText m_objHeaderTxt;
	private SpriteText m_objTimeTxt;
	private SpriteText m_objNameYorRobotTxt;
	private SpriteText m_objScreenDescTxt;
	private SpriteText m_objVoHeaderTxt;
	private SpriteText m_objTut_narrator_Txt;
	private SpriteText m_objTutrecord_vo_Txt;
	private SpriteText m_objRecordingBtn_Txt;

	private UITextField m_objCustRobName;

	private GameObject 	m_objRecording;

	private UIProgressBar m_objTimeProgress;
	/// <summary>
	/// True from StartRecording until the recording progress run finishes or Close cancels it;
	/// Close reads it to know whether capture must be stopped.
	/// </summary>
	private bool bRecording = false;
	/// <summary>
	/// Holds only the progress run started by StartRecording, so CloseBtnClicked can stop it.
	/// </summary>
	private Coroutine m_objProgressRoutine;
    /// <summary>
    /// Set when a recording starts and cleared when the replace prompt is shown or the screen
    /// hides; OkBtnClicked asks before replacing only while it is set.
    /// </summary>
    private bool bIsEditedVo;
	private Transform m_transNameInputTutorial;
	private Transform m_transRecordVOTutorial;

	private const string pattern_alphabet_numbers_only = "[^a-zA-Z0-9]";
	private const string pattern_alphabet_numbers_some_specials_only = "[^a-zA-Z0-9_:#!\\-+]";
	private const string pattern_allow_most = "[\\s\\p{Cs}]|[.@?%&*=|]|[/\\\\\\//]|[^\\u1F600-\\u1F6FF]";
	/// <summary>
	/// Same character class ValidateUserName applies: a match is any character other than a letter,
	/// digit, or one of _ : # ! - +, and matches are removed.
	/// </summary>
	private const string pattern = "[^a-zA-Z0-9_:#!\\-+]";
	#endregion
	#region MONOBEHAVIOUR FUNCTIONS

	private void Awake ()
	{
		
	}
	private void Start () 
	{
		// GetAllHandler must run before InitScreen, because InitScreen attaches delegates to the
		// button handles it fills in.
		base.Start ();
		GetAllHandler ();
		InitScreen ();
	}

	private void Update ()
	{
		
	}

	#endregion

	#region USER INTERFACE
	private void GetAllHandler ()
	{
		// The controller is looked up by object name only once and reused after that.
		if (m_objMainControllerHandle == null) 
		{
			m_objMainControllerHandle = GameObject.Find ("MainUIController").GetComponent<MainController>();	
		}

		// Every path below must exist under popup_bg; a missing child makes Find return null and
		// the following GetComponent call throws.
		Transform objBaseTrans = m_CM.Find ("popup_bg");

		m_objCloseBtn = objBaseTrans.Find ("popup_bg_header/popup_close_btn").GetComponent<UIButton>();
		m_objScreenDescTxt = objBaseTrans.Find ("screen_desc_text").GetComponent<SpriteText>();
		m_objScreenDescTxt.Text = BaseScreen.GetValueText("record_screen_desc_text");
		m_objRecordBtn = objBaseTrans.Find("record_vo_section/record_button").GetComponent<UIButton>();
		m_objListenBtn = objBaseTrans.Find("record_vo_section/listen_button").GetComponent<UIButton>();
		m_objOkBtn = objBaseTrans.Find("ok_button").GetComponent<UIButton>();
		m_objTimeProgress = objBaseTrans.Find("record_vo_section/time_progress").GetComponent<UIProgressBar>();
		m_objHeaderTxt =  objBaseTrans.Find("popup_bg_header/popup_header_text").GetComponent<SpriteText>();
		m_objTimeTxt =   objBaseTrans.Find("record_vo_section/time_text").GetComponent<SpriteText>();
		m_objCustRobName = objBaseTrans.Find("name_input_section/name_input_btn").GetComponent<UITextField>();
		m_objNameYorRobotTxt = objBaseTrans.Find("name_input_section/name_input_header_text").GetComponent<SpriteText>();
		m_objNameYorRobotTxt.Text = BaseScreen.GetValueText("name_your_robo_text");

		m_objRecording = objBaseTrans.Find("record_vo_section/recording_button").gameObject;
		m_objRecordingBtn_Txt = objBaseTrans.Find("record_vo_section/recording_button/recording_button_text").GetComponent<SpriteText>();
		m_objRecordingBtn_Txt.Text = BaseScreen.GetValueText("recording_button_text");

		m_transNameInputTutorial = objBaseTrans.Find("name_input_section/name_input_tutorial");
		m_objTut_narrator_Txt = m_transNameInputTutorial.Find("tut_narrator_text").GetComponent<SpriteText>();
		m_transRecordVOTutorial = objBaseTrans.Find("record_vo_section/record_vo_tutorial");
		m_objTutrecord_vo_Txt = m_transRecordVOTutorial.Find("tut_narrator_text").GetComponent<SpriteText>();
		m_objTutrecord_vo_Txt.Text = string.Empty;
		m_objVoHeaderTxt = objBaseTrans.Find("record_vo_section/vo_header_text").GetComponent<SpriteText>();
		m_objVoHeaderTxt.Text = BaseScreen.GetValueText("vo_header_text");
    
	}

	private void InitScreen () 
	{
		// Each control forwards to its handler; the name field reports on commit rather than on
		// every keystroke.
		m_objCloseBtn.SetValueChangedDelegate(delegate(IUIObject obj) { CloseBtnClicked(obj); });
		m_objRecordBtn.SetValueChangedDelegate(delegate(IUIObject obj) { RecordBtnClicked(obj); });
		m_objListenBtn.SetValueChangedDelegate(delegate(IUIObject obj) { ListenBtnClicked(obj); });
		m_objOkBtn.SetValueChangedDelegate(delegate(IUIObject obj) { OkBtnClicked(obj); });
		m_objCustRobName.SetCommitDelegate(delegate(IKeyFocusable obj) { GetInputFromUser(obj); });
		m_objTimeTxt.Text = "0.00";
	}

	/// <summary>
	/// ShowScreen calls this on every open, so a change of language shows the next time the popup
	/// appears.
	/// </summary>
	public void UpdateText()
	{
		m_objScreenDescTxt.Text = BaseScreen.GetValueText("record_screen_desc_text");
		m_objNameYorRobotTxt.Text = BaseScreen.GetValueText("name_your_robo_text");
		m_objRecordingBtn_Txt.Text = BaseScreen.GetValueText("recording_button_text");
		m_objVoHeaderTxt.Text = BaseScreen.GetValueText("vo_header_text");
		
	}
	public void ShowScreen () 
	{
	
		UpdateText ();
		
		this.gameObject.SetActive (true);
		m_objRecording.SetActive (false);
		m_objTimeTxt.Text = "0.00";
		m_objTimeProgress.Value = 0;
		m_objRecordBtn.controlIsEnabled = true;
		m_objOkBtn.controlIsEnabled = true;
		m_objListenBtn.controlIsEnabled = true;
		// Camera swiping is paused while the popup is open; CloseBtnClicked starts it again.
		m_objMainControllerHandle.m_objCamController.StopSwipeController();
		// A saved clip for the slot is loaded only when nothing has been confirmed this session;
		// if no clip is loaded and no temp clip exists, Listen stays disabled because there is
		// nothing to play.
		if ((!m_objMainControllerHandle.bIsVORecorded) && (MainController.m_objCustomRobotData != null) &&
			(m_objMainControllerHandle.IsVOSoundExist(MainController.m_objCustomRobotData.CustomRobotSlot)))
		{
			StartCoroutine(m_objMainControllerHandle.LoadVOSound(MainController.m_objCustomRobotData.CustomRobotSlot));
		}
		else if (m_objMainControllerHandle.tempVOClip==null)
		{
			m_objListenBtn.controlIsEnabled = false;
		}
		m_objHeaderTxt.Text = BaseScreen.GetValueText("record_header_text");

		// The stored display name is shown in upper case, or "PLAYER BOT" when it is empty.
		if(m_objCustRobName!=null)
			m_objCustRobName.Text = string.IsNullOrEmpty(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotDisplayName) ? "PLAYER BOT" : SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotDisplayName.ToUpper();

		ShowTutorial ();
	}

	public  void HideScreen () 
	{
		this.gameObject.SetActive(false);
        bIsEditedVo = false;
	}
   
  
	private void GetInputFromUser(IKeyFocusable field)
	{
		// Trims, removes *, $ and £, then applies ValidateUserName; for example " bolt $9 "
		// becomes "bolt 9" and then "bolt9", because the space is not in the allowed set.
		m_objCustRobName.Text = m_objCustRobName.Text.Trim();
		if (m_objCustRobName.Text.Contains("*"))
			m_objCustRobName.Text = m_objCustRobName.Text.Replace("*", string.Empty);

		if (m_objCustRobName.Text.Contains("$"))
			m_objCustRobName.Text = m_objCustRobName.Text.Replace("$", string.Empty);
        
		if (m_objCustRobName.Text.Contains("£"))
			m_objCustRobName.Text = m_objCustRobName.Text.Replace("£", string.Empty);
		m_objCustRobName.Text = ValidateUserName(m_objCustRobName.Text);

		// The cleaned text is saved at once, so the name persists even if the popup is closed
		// without OK.
		SetCustomRobotName ();
		
		if (Globals.gRGAEnable)
    		RalletecMobileAnalyticsManager.getInstance().SendEvent("Robot_Name", m_objCustRobName.Text + ";R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString(),
				string.Empty, string.Empty, string.Empty);
	}


	public string  ValidateUserName(string uName)
	{
	
		if (string.IsNullOrEmpty(uName))
			return string.Empty;
		 
		// Keeps only letters, digits and _ : # ! - +, so "Iron Man!" becomes "IronMan!".
		return   Regex.Replace(uName,"[^a-zA-Z0-9_:#!\\-+]", string.Empty);
	}

    private void CallBackOK(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.HideCustomPopUp(m_objMainControllerHandle.currentPopUpType);
        ClosePopUpMessage();

    }
	#endregion

	#region BUTTON FUNCTIONS
	private void CloseBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);

		// Closing during a recording stops capture and the lock timer, re-enables the name field
		// and discards the temp clip.
		if(bRecording)
		{
			m_objMainControllerHandle.microphoneCapture.StopRecording();
			// Stops the progress coroutine started by StartRecording and unlocks the name field.
			if (m_objProgressRoutine != null)
				StopCoroutine(m_objProgressRoutine);
			m_objCustRobName.controlIsEnabled = true;
			m_objMainControllerHandle.tempVOClip=null;
			bRecording = false;
		}
		m_objMainControllerHandle.m_objCamController.StartSwipeController();
		m_objMainControllerHandle.HideCustomPopUp(m_objMainControllerHandle.currentPopUpType);
		// Restores the last confirmed clip into the capture object, or clears it when none exists,
		// so an unconfirmed recording is dropped.
		if (m_objMainControllerHandle.tempVOClip!=null)
		{
			m_objMainControllerHandle.microphoneCapture.AssignCurrentSound(m_objMainControllerHandle.tempVOClip);
		}
		else
		{
			m_objMainControllerHandle.microphoneCapture.ResetSound();
		}
		
	}

	private void RecordBtnClicked(IUIObject obj)
	{
		// Without the permission, a request dialog opens only if the platform still allows asking;
		// otherwise the tap does nothing. CbPermissionStatus starts the recording once access is
		// granted.
		if (!AndroidPermissionUtil.IsPermissionGranted(RECORD_AUDIO))
		{
			string hasAskedBefore = PlayerPrefs.GetString("CameraPermissionsAsked", string.Empty);
			string permissionDialogueDescriptionString ="Dear Player, you need to allow 'Real Steel Boxing Champians to record audio' in the "+
				"next permission pop-up. This permission is required for Real Steel Boxing Champians to record audio for the feature.";
			string permissionDialogueTitleString = "Enable Record permission to allow the app to record voice over";

			if (AndroidPermissionUtil.CanAskForPermission(RECORD_AUDIO))
			{
				AndroidPermissionUtil.RequestSelectiveAndroidPermission(permissionDialogueDescriptionString,
					permissionDialogueTitleString, AndroidPermissionUtil.PERMISSION_RECORD_AUDIO,
					CbPermissionStatus);
			}
		}
		else
		{
			BaseScreen.SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
			bIsEditedVo = true;
			StartRecording();
		}
	}

	private void ListenBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
		// Playback runs as a coroutine on the capture object, while the progress bar runs on this
		// screen and locks the controls for the full maximum record time.
		m_objMainControllerHandle.microphoneCapture.StartCoroutine(m_objMainControllerHandle.microphoneCapture.PlayCurrentSound() );
		StartCoroutine(startProgressbar(false));

		if (Globals.gRGAEnable)
    		RalletecMobileAnalyticsManager.getInstance().SendEvent("Record_Sound", "Listen;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + ";" +
				m_objMainControllerHandle.microphoneCapture.GetMaxRecordTime(), string.Empty, string.Empty, string.Empty);
	}

	
	
	private void OkBtnClicked(IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);

        

        // A recording made this session replacing an existing clip needs a yes/no confirmation;
        // CallBackReplacePopup then finishes the work.
        if ((m_objMainControllerHandle.tempVOClip != null) && (bIsEditedVo))
		{
			string m_Text = BaseScreen.GetValueText("replace_sound_text");
			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, m_Text.Trim(), null, delegate(IUIObject obj1) { CallBackReplacePopup(obj1); });
            bIsEditedVo = false;
        }
		else
		{
			// Direct commit: saves the name, copies the current recording into tempVOClip, marks
			// the VO as recorded and saves it to the selected robot's slot.
			SetCustomRobotName ();
			replaceSound();
			m_objMainControllerHandle.bIsVORecorded = true;
			m_objMainControllerHandle.HideCustomPopUp(m_objMainControllerHandle.currentPopUpType);
			m_objMainControllerHandle.SaveVOSound(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot);
			MainController.bHidePersonalizeSection=false;
		}
		// The tutorial ends on OK whichever branch ran above.
		if(Globals.bIsPersonalizeTutorialActive)
		{
			Globals.bIsPersonalizeTutorialActive=false;
			m_transNameInputTutorial.gameObject.SetActive(false);
			m_transRecordVOTutorial.gameObject.SetActive(false);

		}

		if (Globals.gRGAEnable)
		    RalletecMobileAnalyticsManager.getInstance().SendEvent("Record_Sound", "OK;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + ";" +
				m_objMainControllerHandle.microphoneCapture.GetMaxRecordTime(), string.Empty, string.Empty, string.Empty);
         
        
	}


	/// <summary>
	/// Has an effect only for a custom robot: it stores the display name, saves the robot data and
	/// refreshes the controller's robot info. PlayerRobotName is taken from CustomRobotName, not
	/// from the display name written here.
	/// </summary>
	private void SetCustomRobotName()
	{

		string strRobName = string.IsNullOrEmpty(m_objCustRobName.Text) ? "PLAYER BOT" : m_objCustRobName.Text;
		if (SecureData.UserData.Instance.SelectedRobot.IsCustomRobot)
		{
			SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotDisplayName = strRobName;
			CustomRobotHandler.Instance.SaveCustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData);
			SecureData.UserData.Instance.PlayerRobotName = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotName;
			m_objMainControllerHandle.UpdateRobotInfo();

			
		}
	}
	private void CallBackReplacePopup(IUIObject obj)
	{
		ClosePopUpMessage();
		// Dispatches on the clicked button's object name; any other name only closes the message.
		switch(obj.name)
		{
			
			// Yes does the same commit as OkBtnClicked's direct branch.
			case "yes_button":
			BaseScreen.SoundMangerHandle.PlaySound (SoundEffect.Button_Tap_Positive);
            
			SetCustomRobotName ();
			replaceSound();
			m_objMainControllerHandle.bIsVORecorded = true;
			m_objMainControllerHandle.HideCustomPopUp(m_objMainControllerHandle.currentPopUpType);
			
			m_objMainControllerHandle.SaveVOSound(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotSlot);
			MainController.bHidePersonalizeSection=false;
			
			break;

			// No discards the temp clip and the saved VO state but still keeps the entered name.
			case "no_button":
			BaseScreen.SoundMangerHandle.PlaySound (SoundEffect.Button_Tap_Negative);
            m_objMainControllerHandle.tempVOClip = null;
            m_objMainControllerHandle.ResetVOSound();
            m_objMainControllerHandle.bIsVORecorded = false;
            SetCustomRobotName ();
			m_objMainControllerHandle.HideCustomPopUp(m_objMainControllerHandle.currentPopUpType);
			
			
			MainController.bHidePersonalizeSection=false;
			break;


		}

	}


	/// <summary>
	/// Locks every control for GetMaxRecordTime seconds, both while recording and during playback,
	/// then unlocks them. The bRecording parameter hides the field, so the field is cleared
	/// through this.
	/// </summary>
	private IEnumerator startProgressbar(bool bRecording)
	{
		m_objOkBtn.controlIsEnabled = false;
		m_objListenBtn.controlIsEnabled = false;
		m_objRecordBtn.controlIsEnabled =  false;
		m_objCustRobName.controlIsEnabled = false;
		m_objTimeProgress.Value = 0;
		// Counts down from the maximum record time; elapsed equals max minus the remaining time.
		// With a max of 5, after 2 s the text reads "2.00" and progress is 0.4. A max of 0 skips
		// the loop and goes straight to the finished state.
		float time = m_objMainControllerHandle.microphoneCapture.GetMaxRecordTime();

		while (time > 0)
		{ 
			m_objTimeTxt.Text = (m_objMainControllerHandle.microphoneCapture.GetMaxRecordTime()-time).ToString("0.00");

			m_objTimeProgress.Value = (m_objMainControllerHandle.microphoneCapture.GetMaxRecordTime()-time)/m_objMainControllerHandle.microphoneCapture.GetMaxRecordTime();

			time -= Time.deltaTime;

			yield return null;
		}
	
		// Finish state: the full time is shown, the bar is full, the recording flag is cleared and
		// every control is unlocked.
		m_objTimeTxt.Text = m_objMainControllerHandle.microphoneCapture.GetMaxRecordTime().ToString("0.00");
		this.bRecording = false;
		m_objTimeProgress.Value = 1;
		m_objOkBtn.controlIsEnabled = true;
		m_objListenBtn.controlIsEnabled = true;
		m_objRecordBtn.controlIsEnabled = true;
		m_objCustRobName.controlIsEnabled = true;
		m_objRecording.SetActive(false);
		
	}
	#endregion

	#region GENERAL FUNCTIONS
	public void StartRecording()
	{
		// Without a capture object nothing starts and the flag stays false.
		if ((m_objMainControllerHandle.microphoneCapture==null))
		{
			Debug.LogError("microphoneCapture is null");
			return;
		}

		bRecording = true;
		// Capture runs under the name "TempRecording" on the capture object's own coroutine; the
		// progress run is kept so Close can cancel it.
		m_objMainControllerHandle.microphoneCapture.StartCoroutine(m_objMainControllerHandle.microphoneCapture.StartRecording("TempRecording"));
		m_objRecording.SetActive(true);
		m_objProgressRoutine = StartCoroutine(startProgressbar(true));

	}

	/// <summary>
	/// Copies the capture object's current clip into the shared tempVOClip and stops any playback
	/// before the slot is saved.
	/// </summary>
	private void replaceSound()
	{
		m_objMainControllerHandle.tempVOClip =  m_objMainControllerHandle.microphoneCapture.GetCurrentClip();
		m_objMainControllerHandle.microphoneCapture.StopSound ();
	}

	
	private void CbPermissionStatus(PermissionData[] permissionDataArr)
	{
		if (permissionDataArr != null)
		{
			// Picks the record-audio entry from the results; a null array or a missing entry
			// leaves the popup as it is.
			PermissionData data = permissionDataArr.FirstOrDefault(x => x.name == AndroidPermissionUtil.PERMISSION_RECORD_AUDIO);

			if (data != null)
			{
				ZalreLiaLogs.Log("CbPermissionStatus->>Called, data: " + data);
				// Clears the shared permission callback so later results are not sent here.
				AndroidPermissionUtil.OnPermissionRequestCallback = null;
				// Continues only if the entry's name also equals this screen's RECORD_AUDIO
				// constant.
				if (data.name != RECORD_AUDIO)
				{
					return;
				}

				if (AndroidPermissionUtil.IsPermissionGranted(AndroidPermissionUtil.PERMISSION_RECORD_AUDIO))
				{
					ZalreLiaLogs.Log("CbPermissionStatus->>PlayLogoVideo Called");
					BaseScreen.SoundMangerHandle.PlaySound (SoundEffect.Button_Tap);
                    bIsEditedVo = true;
                    StartRecording();
					if (Globals.gRGAEnable)
    					RalletecMobileAnalyticsManager.getInstance().SendEvent("Record_Sound", "Record;R" + (Tournament.Instance.CurrentProgressedTier + 1).ToString() + ";" +
							m_objMainControllerHandle.microphoneCapture.GetMaxRecordTime(), string.Empty, string.Empty, string.Empty);
				}
				else
				{
					ZalreLiaLogs.Log("CbPermissionStatus->>Exit Called");

					// A denied request closes the custom popup and any open message.
					m_objMainControllerHandle.HideCustomPopUp(m_objMainControllerHandle.currentPopUpType);
					ClosePopUpMessage();
				}
			}
			else
			{
				ZalreLiaLogs.Log("CbPermissionStatus->>Permission data not found");
			}
		}
	}

	private void ShowTutorial()
	{ 
		if(Globals.bIsPersonalizeTutorialActive)
		{
			m_transRecordVOTutorial.gameObject.SetActive(true);
			m_transNameInputTutorial.gameObject.SetActive(true);

			// Labels are filled on each show, and the running movement on each arrow is removed
			// before a new horizontal loop starts on it.
			m_transRecordVOTutorial.Find("tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("record_vo_tutorial_text");;
			m_transNameInputTutorial.Find("tut_narrator_text").GetComponent<SpriteText>().Text = BaseScreen.GetValueText("tut_name_your_robot_text");
			m_objMainControllerHandle.obj_MoveSystem.Remove(Utility.FindTransform(m_transRecordVOTutorial,"arrow"),false);
			m_objMainControllerHandle.obj_MoveSystem.LoopX(Utility.FindTransform(m_transRecordVOTutorial,"arrow"),0.15f,0.13f,0);
			m_objMainControllerHandle.obj_MoveSystem.Remove(Utility.FindTransform(m_transNameInputTutorial,"arrow"),false);
			m_objMainControllerHandle.obj_MoveSystem.LoopX(Utility.FindTransform(m_transNameInputTutorial,"arrow"),0.15f,0.13f,0);
		}
		else
		{
			m_transRecordVOTutorial.gameObject.SetActive(false);

			m_transNameInputTutorial.gameObject.SetActive(false);
		}
	}

	#endregion
}
