using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// This class is used to show the achievement popup on profile screen.
/// this class is used in other classes which need this class feature
/// </summary>
public class AchievementPopUp : BaseScreen, IScreen
{

    private SpriteText m_discText;									//reference to the main message text
    private SpriteText m_achievementText;							//reference to the achievement text
    private Transform m_transAchievement_bg;						//refence to the achievement transform
    private static int m_iIndex = 0;									
    private static int m_iSubIndex = 0;
    public static float m_achi_popup_displayCnt;				//to tell how much time the achievement popup needs to display
    private bool bIsAnimatuionEnabled = true;
    private float m_MAX_SPRIP_Y = 1.0f;
    private Vector3 m_InitposLeft = new Vector3(1, 1, 1);
    private float m_movYStrip = 0.01f;
    private float m_StripMovSpeed = 0.006f;
    private TweenPosition tw_position;
    private List<string> m_strQueue = new List<string>();						//reference variable to the string list

    /// <summary>
    /// To Start the current script
    /// </summary>
    void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    /// <summary>
    /// To get all the required variable for the current script
    /// </summary>
    public void GetAllHandler()
    {
        m_transAchievement_bg = m_CT.Find("bg");
        m_discText = m_transAchievement_bg.Find("discText").GetComponent<SpriteText>();
        m_achievementText = m_transAchievement_bg.Find("achievementText").GetComponent<SpriteText>();
        tw_position = m_transAchievement_bg.GetComponent<TweenPosition>();
    }

    /// <summary>
    /// To initialize the variable and other required scripts
    /// </summary>
    public void InitScreen()
    {
    }

    /// <summary>
    /// To set data in the achievement popup
    /// </summary>
    /// <param name="strAchievement">To get which achievement is display</param>
    void SeAchievementData(string strAchievement)
    {
        // The part after the first underscore must name an eAchievement member, so "achievement_X"
        // maps to X; a message with no underscore or an unknown name throws here.
        eAchievement eAchiev = (eAchievement)System.Enum.Parse(typeof(eAchievement), strAchievement.Split('_')[1]);

        int achievementno = (int)eAchiev;

        string strAchievementPath = "menuprefabs/profile_screen/achievement/achievement_icon_image";
        // Any poster from an earlier message is destroyed first so only one "poster" child exists
        // under the background at a time.
        Transform childPosterr = m_transAchievement_bg.Find("poster");
        if (childPosterr != null)
            Destroy(childPosterr.gameObject);

        GameObject m_achievement_allposter = (GameObject)GameObject.Instantiate(AssetBundles.LoadResource(strAchievementPath, null, typeof(GameObject)));
        m_achievement_allposter.name = "poster";

        m_discText.Text = "";

        m_achievement_allposter.transform.parent = m_transAchievement_bg.transform;
        m_achievement_allposter.transform.localPosition = new Vector3(-4.89f, 0f, -0.1f);

        // NoOfAchievement selects the newsfeed text with the icon hidden instead of the
        // achievement text.
        if (eAchiev != eAchievement.NoOfAchievement)
        {
            m_achievementText.Text = GetValueText("achievements_text_popup");
            m_achievement_allposter.SetActive(true);
        }
        else
        {
            m_achievement_allposter.SetActive(false);
            m_achievementText.Text = GetValueText("newsfeed_popup");
        }
    }

    /// <summary>
    /// To set data for message
    /// </summary>
    /// <param name="message">To get what type of message need to display</param>
    void SetDataForMsg(string message)
    {
        // Only messages of the form "achievement_<eAchievement name>" are routed to the achievement
        // parser; any other text, including text mentioning achievements, is shown as a plain message.
        if (message.StartsWith("achievement_", System.StringComparison.Ordinal) && System.Enum.IsDefined(typeof(eAchievement), message.Split('_')[1]))
        {
            SeAchievementData(message);
        }
        else
        {
            Transform childPoster = m_transAchievement_bg.Find("poster");
            if (childPoster != null)
                Destroy(childPoster.gameObject);

            m_achievementText.Text = "";

            m_discText.Text = message;
            message = "";
        }

    }

    /// <summary>
    /// To run the banner animation
    /// </summary>
    /// <param name="eCurrentAchievement">To get which achievement is complete</param>
    public void RunBannerAnim(eAchievement eCurrentAchievement)
    {
        // Only one achievement entry may wait in the queue; while one is pending, further
        // achievements are dropped rather than queued.
        string str = m_strQueue.Find(entry => entry.ToLower().Contains("achievement"));
        if (string.IsNullOrEmpty(str))
        {
            m_strQueue.Add("achievement_" + eCurrentAchievement);
            // A disabled tween means no banner is showing, so this entry is shown at once;
            // otherwise OnTweenFinished picks it up when the current banner ends.
            if (tw_position != null && tw_position.enabled == false)
            {
                SetDataForMsg(m_strQueue[0]);
                PlayBannerAnimation();
            }
        }
    }

    /// <summary>
    /// To run the banner animation
    /// </summary>
    /// <param name="msg">To get what type of message want to diaply</param>
    public void RunBannerAnim(string msg)
    {
        // Plain messages are always queued, duplicates included; the head of the queue is the one
        // currently displayed.
        m_strQueue.Add(msg);
        if (tw_position != null && tw_position.enabled == false)
        {
            SetDataForMsg(m_strQueue[0]);
            PlayBannerAnimation();
        }

    }



    /// <summary>
    /// To play the banner animation
    /// </summary>
    public void PlayBannerAnimation()
    {
        // Resetting before playing makes each banner slide in from the start position even if the
        // previous run left the tween at its end.
        tw_position.ResetToBeginning();
        tw_position.PlayForward();
    }

    /// <summary>
    /// To get response once the animation is finishe
    /// </summary>
    public void OnTweenFinished()
    {
        // The head entry is the banner that just finished, so it is removed before the next one is
        // shown; this assumes the tween only finishes after a banner was started from the queue.
        m_strQueue.RemoveAt(0);
        if (m_strQueue.Count > 0)
        {
            SetDataForMsg(m_strQueue[0]);
            PlayBannerAnimation();
        }

    }

    #region UIBase

    /// <summary>
    /// To show the screen with provided index value
    /// </summary>
    /// <param name="index">This is the index value</param>
    /// <param name="subIndex">This is the sub index value of the provided index</param>
    public void ShowScreen(int index, int subIndex)
    {
        // Zero means "keep the previous value", so the static index and sub index survive a call
        // that passes 0.
        if (index != 0)
        {
            m_iIndex = index;
        }
        if (subIndex != 0)
        {
            m_iSubIndex = subIndex;
        }
        transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// To Hide the current screen
    /// </summary>
    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// To update the screen if required
    /// </summary>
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
        return null;
    }
    #endregion

    public int GetIndex()
    {
        return m_iIndex;
    }

    public int GetSubIndex()
    {
        return m_iSubIndex;
    }
}
