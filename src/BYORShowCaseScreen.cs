/*
 * Shows the player's built robot with its name and a share caption, and lets them post a
 * screenshot of it to Facebook. Pressing the post button only raises a flag. LateUpdate then
 * starts a coroutine that hides the buttons, renders the arena and GUI cameras into one texture,
 * keeps the PNG bytes and restores the buttons. ShareScreenShotOnFB uploads those bytes, logging
 * in first when no session is valid and granting a one-time cash reward on the first login. Start
 * must call GetAllHandler before InitScreen, because the button delegates are attached to the
 * handles it finds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public class BYORShowCaseScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Static, so the index last passed to ShowScreen outlives this object and is shared by every
    /// instance; GetIndex reports it.
    /// </summary>
    private static int m_iIndex = 0;
    private static int m_iSubIndex = 0;
    /// <summary>
    /// Set by the post button and read each frame in LateUpdate; TakeScreenShot clears it first, so
    /// one press starts only one capture.
    /// </summary>
    private bool m_bTakeScreenShot = false;
    private UIButton m_objPostToFbBtn = null;   
    private UIButton m_objBackBtn = null;   
    private SpriteText m_ObjFshareText = null;
    /// <summary>
    /// PNG of the last capture; ShareScreenShotOnFB and SaveToGallery both write from it, so
    /// TakeScreenShot must have filled it before either runs.
    /// </summary>
    private byte[] m_aScreenShotBytes = null;
  
    private MainController m_objMainControllerHandle = null;
    private Camera m_objBYORCam = null;
    private Camera m_objGUICam = null;

    #region SCREEN_MANAGMENT
    public BYORShowCaseScreen()
    {
         
    }
    
    /// <summary>
    /// Handles are found before delegates are attached, because InitScreen uses the buttons
    /// GetAllHandler stores.
    /// </summary>
    private void Start()
    {
	     base.Start();
        GetAllHandler();
        InitScreen();
    }
    
    /// <summary>
    /// Runs every frame but starts the capture coroutine only while the post button's flag is set.
    /// </summary>
    void LateUpdate()
    {
        if(m_bTakeScreenShot)
            StartCoroutine(TakeScreenShot());
         
    }

    /// <summary>
    /// The main controller is looked up only once, while the cameras and buttons are found again on
    /// each call; every named object must exist in the scene for GetComponent to be reached.
    /// </summary>
    public void GetAllHandler()
    {
        if(m_objMainControllerHandle == null)
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();

        m_objBYORCam = GameObject.Find("ArenaCamera").GetComponent<Camera>();
        m_objGUICam = GameObject.Find("GUICamera").GetComponent<Camera>();

        m_objPostToFbBtn = m_RB.Find("post_to_fb").GetComponent<UIButton>();  
        m_objBackBtn   = m_LB.Find("backbutton").GetComponent<UIButton>();    
        
        m_ObjFshareText = Utility.FindTransform(m_RB,"fshare_text").GetComponent<SpriteText>();
    }

    public void InitScreen()
    {
        m_objPostToFbBtn.SetValueChangedDelegate(CallbackPostToFB);
        m_objBackBtn.SetValueChangedDelegate(CallbackForBackBtn);
    }
    
    
    /// <summary>
    /// Zero means keep the stored value, so ShowScreen(3) followed by ShowScreen() leaves m_iIndex
    /// at 3. The caption label is fetched again before UpdateScreen writes to it.
    /// </summary>
    public void  ShowScreen(int index=0, int subIndex=0)
    {
        if (index != 0)
            m_iIndex = index;
        if (subIndex != 0)
            m_iSubIndex = subIndex;
        
        m_ObjFshareText = Utility.FindTransform(m_RB,"fshare_text").GetComponent<SpriteText>();
        transform.gameObject.SetActive(true);
        
	    UpdateScreen();
    }

    public void  HideScreen()
    { 
        transform.gameObject.SetActive(false); 
    }
    
    
    /// <summary>
    /// A legend robot is labelled with its transform name, and any other robot with the player's
    /// custom display name; both are upper-cased.
    /// </summary>
    public void UpdateScreen()
    {
        Transform robotNameTransform = Utility.FindTransform(transform,"robot_name");
		SpriteText robotNameLable = robotNameTransform.GetComponent<SpriteText>();
        
        if (robotNameLable != null)
		{    
            string legendRobot = MainController.m_objCustomRobot.GetRobotTransform().name;
            if(m_objMainControllerHandle.IsLegendRobot(legendRobot))
            {
             robotNameLable.Text = legendRobot.ToUpper(); 
            }else
            {
                robotNameLable.Text = (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotDisplayName).ToUpper();
            }
        } 
        
        m_ObjFshareText.Text = GetValueText("share_txt");
        
        // For languages other than English, the caption's font size is set through SetTextFontSize
        // using the same text key.
        if (m_eSelectedLanguage != eLangauges.English)
        {
            SetTextFontSize(m_ObjFshareText, "share_txt", 1);
        }
    }

	public void ShowPanel(String strPanelName)
	{		
	}
	
	public void HidePanel()
	{		
	}
	public string GetBackScreenName()
    {
        return "NONE";
    }
    public int GetIndex()
    {
        return m_iIndex;
    }
    public int GetSubIndex()
    {
        return m_iSubIndex;
    }
    #endregion

    #region  BUTTON_PRESS_HANDLERS

    /// <summary>
    /// With no recorded previous screen the fallback is the owned-robot screen; HandleBackKey makes
    /// the same choice for the device back key.
    /// </summary>
    private void CallbackForBackBtn(IUIObject obj)
    {
        if(string.IsNullOrEmpty(m_objMainControllerHandle.PreviousScreenName))
            m_objMainControllerHandle.ShowScreen("new_owned_robot_screen",true);
        else m_objMainControllerHandle.ShowScreen(m_objMainControllerHandle.PreviousScreenName,true);
    }
#region HANDLE_BACKKEY
    public void HandleBackKey()
    {
        if(string.IsNullOrEmpty(m_objMainControllerHandle.PreviousScreenName))
            m_objMainControllerHandle.ShowScreen("new_owned_robot_screen",true);
        else m_objMainControllerHandle.ShowScreen(m_objMainControllerHandle.PreviousScreenName,true);
    }
#endregion

    /// <summary>
    /// Only raises the flag; the capture itself starts on the next LateUpdate.
    /// </summary>
    private void CallbackPostToFB(IUIObject obj)
    {
        if(Debug.isDebugBuild)
        {
            Debug.Log("#### CallbackPostToFB");
        }
        
        m_bTakeScreenShot = true;
    }
    
    private void SetUnwatedGUIBtns(bool state)
    {
        m_objBackBtn.gameObject.SetActive(state);
        m_objPostToFbBtn.gameObject.SetActive(state);
    }
    #endregion

    #region  TAKE_SCREEN_SHOT

     /// <summary>
     /// The flag is cleared at once, so later frames don't start another coroutine while this one
     /// waits. The buttons are hidden and a frame end is awaited so they are left out of the
     /// render.
     /// </summary>
     private IEnumerator TakeScreenShot()
    {
        m_bTakeScreenShot = false;
        SetUnwatedGUIBtns(false);
        yield return new WaitForEndOfFrame();
 
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        RenderTexture rt = RenderTexture.GetTemporary(Screen.width , Screen.height,24);
        
        // ReadPixels below reads from the active render texture, so it is bound before the cameras
        // draw.
        RenderTexture.active = rt;
        m_objBYORCam.targetTexture = rt;
        m_objBYORCam.hdr = false;
        m_objBYORCam.Render();
        m_objBYORCam.targetTexture = null;
        
        
        // The GUI camera draws into the same texture after the arena camera, layering the
        // interface over the robot scene in the final image.
        m_objGUICam.targetTexture = rt;
        m_objBYORCam.hdr = false;
        m_objGUICam.Render();
        m_objGUICam.targetTexture = null;

        screenShot.ReadPixels(new Rect( 0, 0, Screen.width ,Screen.height ), 0, 0);
        // The active texture is unbound before it is released, and the Texture2D is destroyed
        // after encoding because only the PNG bytes are kept.
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt); 
        m_aScreenShotBytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        
        // The buttons return one frame after the read, and then sharing begins.
        yield return new WaitForEndOfFrame();
        SetUnwatedGUIBtns(true);
        ShareScreenShotOnFB();
    }

    #endregion

    /// <summary>
    /// With no connection, only a warning popup is shown and nothing is posted.
    /// </summary>
    private void ShareScreenShotOnFB()
    {
        if(Utility.CheckInternetConnection())
        {
             // With a valid session the upload starts right away. The analytics event is sent from
             // the upload callback, while the confirmation popup opens immediately without waiting
             // for that callback.
             if(MyFaceBook.Instance.IsSessionValid)
             {
                 
                MyFaceBook.Instance.FacebookImagePosting(m_aScreenShotBytes,null,delegate(string error)
                                                                                 {
                                                                                     if(Globals.gRGAEnable) RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Share", "BYOR_Menu",  string.Empty, string.Empty, string.Empty);
                                                                                 });
                
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("snapshot_title"), GetValueText("facebook_result_share_response"), CallBackShareScreenshot);
            }
            else
            {
                // Without a session the player is asked to log in, and everything else runs inside
                // the login callback.
                MyFaceBook.Instance.Login(delegate(bool status)
                                          {
                                              if(status)
                                              {
                                // FacebookRewardGiven gates the cash bonus: on the first
                                // successful login it is 0, so the cash is added and the flag is
                                // set to 1; later logins only send the plain connect event.
                                if(Globals.FacebookRewardGiven == 0)
                                {
                                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                                    {
                                        // When enabled, the reward is also reported to
                                        // RGGameOfWhalesManager with a balance map holding the
                                        // reward key and the cash amount.
                                        var balanceMap = new Dictionary<string, long>();
                                        balanceMap.Add("FB_SHARE_REWARD", -1);
                                        balanceMap.Add("GOLD_COINS_SOURCE", Globals.FacebookRewardCash);
                                        RGGameOfWhalesManager.Converting("FB_SHARE_REWARD", balanceMap);
                                    }
                                    SecureData.UserData.Instance.Balance.AddCash(Globals.FacebookRewardCash);
                                    if(Globals.gRGAEnable) RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Connect_Success", "BYOR_Menu;;;;;;;;;;Source", "3" , Globals.FacebookRewardCash.ToString(),SecureData.UserData.Instance.Balance.Cash.ToString());
                                      Globals.FacebookRewardGiven = 1;
                                      // Refreshes the shown balance after the cash is added.
                                      if(m_objMainControllerHandle != null)
                                      {
                                          m_objMainControllerHandle.UpdateUserDataOnScreen();
                                      }
                                }
                                else
                                {
                                    if(Globals.gRGAEnable) RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Connect_Success", "BYOR_Menu",  string.Empty, string.Empty, string.Empty);
                                }
                                
                                MyFaceBook.Instance.FacebookImagePosting(m_aScreenShotBytes,null,delegate(string error)
                                                                                                 {
                                                                                                     if(Globals.gRGAEnable) RalletecMobileAnalyticsManager.getInstance().SendEvent("FB_Share", "BYOR_Menu",  string.Empty, string.Empty, string.Empty);
                                                                                                 });
                                                                     
                                 ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("snapshot_title"), GetValueText("facebook_result_share_response"), CallBackShareScreenshot);
                                              }
                                              else
                                              {
                                                  // A failed login leaves the flag cleared and the
                                                  // buttons shown, which returns the screen to its
                                                  // idle state.
                                                  m_bTakeScreenShot = false; 
                                                  SetUnwatedGUIBtns(true);
                                              }
                                              
                          });
            }
        }
        else  
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"), CallBackShareScreenshot);
        }
            
            
    }

    /// <summary>
    /// Every listed button closes the popup and differs only in the sound it plays; any other name
    /// does nothing.
    /// </summary>
    void CallBackShareScreenshot(IUIObject obj)
    {
         switch(obj.name)
         {
            case "yes_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                ClosePopUpMessage();
            break;
            
            case "no_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
            break;
            
            case "ok_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            break;
            
            case "popup_close_btn":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            break;
            
         }
    }

    /// <summary>
    /// Writes the last capture to a screenshots folder as a PNG named after the selected robot plus
    /// a timestamp.
    /// </summary>
    private IEnumerator SaveToGallery()
    {
        if(Debug.isDebugBuild)
        {
            Debug.Log("#### SaveToGallery");
        }
        
            // Drops the last five characters of the data path, then cuts at the last slash to
            // reach the folder above what remains, and appends Documents/screenshots there.
            string dirName =  Application.dataPath.Substring(0,Application.dataPath.Length-5);
            dirName = dirName.Substring(0,dirName.LastIndexOf("/"));
            dirName +="/Documents/screenshots/";
        
            if(!Directory.Exists (dirName)) 
            {
                Directory.CreateDirectory(dirName);
            }
            if(Debug.isDebugBuild)
            {
                Debug.Log(dirName);  
            }
            // The name is the robot name upper-cased, an underscore, then the date and time joined
            // by dashes, so captures taken in different seconds get distinct files.
            string filename = string.Format(SecureData.UserData.Instance.SelectedRobot.RobotName.ToString().ToUpper() + "_{0}.png",System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));   
            string filepathName = Path.Combine(dirName, filename);    
            
            FileStream filehandle = new FileStream(filepathName, FileMode.OpenOrCreate, FileAccess.Write);
            filehandle.Write(m_aScreenShotBytes ,0,m_aScreenShotBytes.Length);
            
            if(Debug.isDebugBuild)
            {
                Debug.Log(string.Format("Took screenshot to: {0}", filename));  
            }
            
            filehandle.Close();  
            yield return new WaitForEndOfFrame();  
    
    }
    
}
