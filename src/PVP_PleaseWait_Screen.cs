/// <summary>
/// A popup that shows a localized wait message and exposes through a public flag whether it is
/// currently visible. Start runs the base setup and then looks up the main and PvP controllers and
/// the text label, setting the label's wait message once. ShowScreen and HideScreen toggle the
/// GameObject and keep isPleaseWaitOn in step with it; the remaining screen methods do nothing or
/// return fixed values.
/// </summary>
public class PVP_PleaseWait_Screen : PopupMessageScreen
{
    private MainController m_objMainControllerHandle;
    private PVPUIController m_objPVPUIControllerHandle;
    SpriteText pleasewait_txt;
    /// <summary>
    /// Set true in ShowScreen and false in HideScreen, so other code can read it to tell whether
    /// the popup is up.
    /// </summary>
    public bool isPleaseWaitOn;
    // Use this for initialization
    void Start()
    {
        base.Start();
        GetAllHandler();
    }
    public void GetAllHandler()
    {
        UnityEngine.GameObject objTmp = UnityEngine.GameObject.Find("MainUIController");
        if (objTmp != null)
        {
            m_objMainControllerHandle = objTmp.GetComponent<MainController>();
        }
        objTmp = UnityEngine.GameObject.Find("PVPUIController");
        if (objTmp != null)
        {
            m_objPVPUIControllerHandle = objTmp.GetComponent<PVPUIController>();
        }

        pleasewait_txt = Utility.FindTransform(m_CM, "checking_text").GetComponent<SpriteText>();
        pleasewait_txt.Text = GetValueText("wait_msg_on_image_save_text");
    }

    public void InitScreen() { }
	public void ShowScreen()
	{
        this.gameObject.SetActive(true);
        isPleaseWaitOn = true;
    }
	public void HideScreen()
	{
        isPleaseWaitOn = false;
        this.gameObject.SetActive(false);
	}
	public void UpdateScreen() { }
	public void ShowPanel(string strPanelName) { }
	public void HidePanel() { }
	public string GetBackScreenName() { return string.Empty; }
	public int GetIndex() { return 0; }
	public int GetSubIndex() { return 0; }
}
