/*
 * Shows and hides a tier selection screen, remembers in static fields the index and sub-index it
 * was opened with, and sends the back button to the title screen through MainController.
 */
using UnityEngine;

public class RobotTierSelectionScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Static, so these values persist across instances and later shows.
    /// </summary>
    private static int m_iIndex;
    private static int m_iSubIndex;
    private MainController m_objMainControllerHandle = null;

    // INTERFACE METHOD START

    private void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    public void GetAllHandler()
    {
        // Looked up once; later calls keep the cached controller.
        if (m_objMainControllerHandle == null)
        {
            m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
        }
    }

    public void InitScreen()
    {
    }

    /// <summary>
    /// A zero argument keeps the stored value, e.g. ShowScreen(0, 2) leaves the index as it was and
    /// sets the sub-index to 2.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        if (index != 0)
        {
            m_iIndex = index;
        }
		if (subIndex != 0)
        {
			m_iSubIndex = subIndex;
		}
        this.transform.gameObject.SetActive(true);
        UpdateScreen();
    }

    public void HideScreen()
    {
        this.transform.gameObject.SetActive(false);
    }

    public void UpdateScreen()
    {
    }

    public void ShowPanel(string strPanelName)
    {
    }

    public void HidePanel()
    {
    }

    public string GetBackScreenName()
    {
        return "title_screen";
    }

    public int GetIndex()
    {
        return m_iIndex;
    }

    /// <summary>
    /// get screen sub index.
    /// </summary>
    public int GetSubIndex()
    {
        return m_iSubIndex;
    }
    // INTERFACE METHOD END

    private void CallbackTierSelected(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        HideScreen();
    }

    #region UI_Panel_Back_Button
    /// <summary>
    /// Hides this screen and asks MainController for title_screen, the same name GetBackScreenName
    /// returns.
    /// </summary>
    public void BackButtonPress()
    {
        HideScreen();
        m_objMainControllerHandle.ShowScreen("title_screen", true);
    }
    #endregion UI_Panel_Back_Button
}
