/*
 * Drives a Google Play Games menu with leaderboard, achievement, sign-out and close buttons, and
 * every one of them returns the player to the title screen through the main controller. Start runs
 * GetAllHandler before InitScreen, because InitScreen wires delegates onto the transforms and
 * buttons that GetAllHandler looks up. ShowScreen records the requested index pair in static
 * fields shared by all instances, activates the object, and then lays out and labels the buttons
 * in UpdateScreen. The leaderboard and achievement handlers sync data and open the platform UI
 * only when a user is logged in.
 */
using UnityEngine;

public class GameCenterScreen : BaseScreen, IScreen
{
    
	/// <summary>
	/// Looked up once by object name in GetAllHandler and then used by every tap handler to switch
	/// back to the title screen.
	/// </summary>
	private MainController m_objMainControllerHandle;
	#region MAIN SCREEEN
	private Transform m_transleaderboard;
    private Transform m_transachievement;
    private Transform m_transHeader;
    private Transform m_transGoogleButtonLogoutbutton;
    private SpriteText m_signOut;
	
	private UIButton m_objleaderboard;
    private UIButton m_objachievement;   
    private UIButton m_objCloseButton;
    private UIButton m_objGoogleButtonLogoutbutton;

	private Transform m_title_text;
    /// <summary>
    /// Three-button layout used by UpdateScreen, which stacks the leaderboard, achievement and
    /// logout buttons 3 units apart at y = 3, 0 and -3, with z = -1.
    /// </summary>
    Vector3 m_GooglePlayButPos1 = new Vector3(0, 3, -1);
    Vector3 m_GooglePlayButPos2 = new Vector3(0, 0, -1);
    Vector3 m_GooglePlayButPos3 = new Vector3(0, -3, -1);
    /// <summary>
    /// Two-button layout with the same 3-unit gap, centred on y = 0.
    /// </summary>
    Vector3 m_NormalButPos1 = new Vector3(0, 1.5f, -1);
    Vector3 m_NormalButPos2 = new Vector3(0, -1.5f, -1);
    #endregion
    /// <summary>
    /// These are static, so the last non-zero values passed to ShowScreen are kept across instances
    /// and are what GetIndex and GetSubIndex return.
    /// </summary>
    static int m_iIndex = 0;
	static int m_iSubIndex = 0;

	void Start() {
	
		base.Start();
		
		GetAllHandler();

		InitScreen();	
	}
	
	public void InitScreen() 
	{

        #region Main Screen
        // The leaderboard and achievement UIButtons are fetched here, while the close and logout
        // buttons were already fetched in GetAllHandler, so both methods must have run before any
        // tap arrives.
        m_objleaderboard = m_transleaderboard.GetComponent<UIButton>();
        m_objleaderboard.SetValueChangedDelegate(onTapLeaderBoard);
        m_objachievement = m_transachievement.GetComponent<UIButton>();
        m_objachievement.SetValueChangedDelegate(onTapAchievement);
        m_objGoogleButtonLogoutbutton.SetValueChangedDelegate(GooglePlayLogOut);
        m_objCloseButton.SetValueChangedDelegate(onTapClose);
        // The logout button starts hidden and only becomes visible when ShowScreen calls
        // UpdateScreen.
        m_transGoogleButtonLogoutbutton.gameObject.SetActive(false);
        #endregion
    }
	
	public void ShowScreen(int index, int subIndex) 
	{
		// Zero means no change, so ShowScreen(2, 0) after ShowScreen(1, 5) leaves the index at 2
		// and the sub-index at 5.
		if (index != 0)
		{
			m_iIndex = index;
		}
		if (subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		
		gameObject.SetActive(true);
        // Positions and localized texts are applied again on every show, not only once at start.
        UpdateScreen();

    }
	
	public void GetAllHandler() 
	{
		// The controller is fetched only when the field is still empty, so repeated calls keep the
		// existing one.
		if (m_objMainControllerHandle == null)
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        #region Main Screen
        m_transleaderboard = m_CM.Find("gc_leaderbd_button");
        m_transachievement = m_CM.Find("gc_achivement_button");
        m_transGoogleButtonLogoutbutton = m_CM.Find("gc_logout_button");
        m_signOut = m_transGoogleButtonLogoutbutton.Find("gc_logout_bt_text").GetComponent<SpriteText>();
        m_transHeader = m_CM.Find("gc_bg_header");
        m_title_text = m_transHeader.Find("gc_popup_title");
        // The rename happens after the reference is stored, so m_title_text stays valid even
        // though a later lookup by the old name would no longer match.
        m_title_text.name = "popup_title";
        m_objCloseButton = m_transHeader.Find("gamecenter_close_btn").GetComponent<UIButton>();
        m_objGoogleButtonLogoutbutton = m_transGoogleButtonLogoutbutton.GetComponent<UIButton>();
        #endregion
    }
	
	public void HideScreen()
	{
		gameObject.SetActive(false);		
	}
	
	public void UpdateScreen() {

        #region Main Screen
        // Shows the logout button that InitScreen hid and moves all three buttons into the
        // three-button layout.
        m_transGoogleButtonLogoutbutton.gameObject.SetActive(true);
        m_transleaderboard.localPosition = m_GooglePlayButPos1;
        m_transachievement.localPosition = m_GooglePlayButPos2;
        m_transGoogleButtonLogoutbutton.localPosition = m_GooglePlayButPos3;
        m_title_text.GetComponent<SpriteText>().Text = (GetValueText("google_play_services"));
        // m_signOut is null when the logout text child has no SpriteText, and in that case the
        // label is left as it is.
        if (m_signOut != null)
        {
            m_signOut.Text = (GetValueText("google_play_services_logout"));
        }
        #endregion
    }
	
	public void ShowPanel(string strPanelName) {
	}
	
	public void HidePanel() {
	}
	
	public string GetBackScreenName() {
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
    public void onTapLeaderBoard(IUIObject obj)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onTapLeaderBoard press");
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("### GPGS onTapLeaderBoard");
        }

        // Syncing and the platform UI run only for a logged-in user, while the analytics event and
        // the return to the title screen below happen either way.
        if (GameCenter.IsUserLoggedIn())
        {
            // Achievement and leaderboard data are both pushed before the native leaderboard view
            // opens.
            GameCenter.SyncAchievementsWithGameCenter();
            Leaderboard.Instance.SyncLeaderboardData();
            if (Debug.isDebugBuild)
            {
                Debug.Log("### GPGS : Before showLeaderboards call");
            }
            Social.ShowLeaderboardUI();
            if (Debug.isDebugBuild)
            {
                Debug.Log("### GPGS : After showLeaderboards call");
            }
       }
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Gamecenter", "Leaderboards", string.Empty, string.Empty, string.Empty);
        }
        // Switches the menu back to the title screen right after the native UI is requested.
        m_objMainControllerHandle.ShowScreen("title_screen", true);
    }

    public void onTapAchievement(IUIObject obj)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("onTapAchievement press");
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("### GPGS onTapAchievement");
        }
        // Follows the same flow as onTapLeaderBoard, but opens the achievements view and logs an
        // Achievements event.
        if (GameCenter.IsUserLoggedIn())
        {
            GameCenter.SyncAchievementsWithGameCenter();
            Leaderboard.Instance.SyncLeaderboardData(); 

            if (Debug.isDebugBuild)
            {
                Debug.Log("### GPGS : Before showAchievements call");
            }
            Social.ShowAchievementsUI();
            if (Debug.isDebugBuild)
            {
                Debug.Log("### GPGS : After showAchievements call");
            }
        }
        if (Globals.gRGAEnable)
        {
            RalletecMobileAnalyticsManager.getInstance().SendEvent("Gamecenter", "Achievements", string.Empty, string.Empty, string.Empty);
        }
        m_objMainControllerHandle.ShowScreen("title_screen", true);
    }

    public void onTapClose(IUIObject obj)
    { 
           m_objMainControllerHandle.ShowScreen("title_screen", true); 
    }

    /// <summary>
    /// Signs out of Google Play Games without checking the login state, then returns to the title
    /// screen.
    /// </summary>
    private void GooglePlayLogOut(IUIObject obj)
    {
        
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        m_objMainControllerHandle.ShowScreen("title_screen", true);
    }
}
