/*
 * Shows a daily-login calendar popup with a primary track and a special track, each of which
 * grants one reward box per server day. ShowScreen shows a waiting overlay and starts
 * CheckDateFromServer, which fetches the day from a time server, parses it into serverDate and
 * then decides the outcome. Today's special reward is granted first, then the primary one. If
 * nothing is due, the grids are only displayed when m_bIsCalendarBtnClicked is set; otherwise the
 * screen returns to the title screen. Each track's progress is persisted as a last-collect date
 * and a zero-based day index through CustomPlayerPref. Granting rebuilds the grid and shows an
 * animated reward panel that also credits the items to the inventory. Dismissing the panel runs
 * HideAnim, which after a special grant goes on to check the primary track, while LateUpdate keeps
 * a countdown to the end of the server day.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SecureData;
using UnityEngine;

public class CalendarScreen : PopupMessageScreen, IScreen
{
    /// <summary>
    /// Static, so it survives between instances; ShowScreen overwrites it only with a non-zero
    /// value, so passing 0 keeps the index from the previous call, and GetIndex reports it.
    /// </summary>
    private static int m_iIndex = 0;
    private static int m_iSubIndex;

    private MainController m_objMainControllerHandle;

    /// <summary>
    /// Midnight of the day reported by the time server; every availability, grid and timer check
    /// compares against it. Until a fetch succeeds it holds default(DateTime), so LateUpdate's
    /// start-date comparisons fail and no countdown is drawn.
    /// </summary>
    private DateTime serverDate;
    /// <summary>
    /// 23:59:59 of the server day; LateUpdate subtracts the current multiplayer time from it to get
    /// the countdown.
    /// </summary>
    private DateTime dayEndTimer;
    
    /// <summary>
    /// Preference keys for persisted progress. Collect dates are written as "{year}-{month}-{day}"
    /// without zero padding and are read back by splitting on '-', with index 0 as year, 1 as month
    /// and 2 as day.
    /// </summary>
    private const string sKeyPrimaryCalCollectDate = "PrimaryCalCollectDate";
    private const string sKeyPrimaryCalCurrDay = "PrimaryCalCurrDay";
    private const string sKeySpecialCalCollectDate = "SpecialCalCollectDate";
    private const string sKeySpecialCalCurrDay = "SpecialCalCurrDay";
    
    private Transform m_transWaitinPopup;
    private Transform m_transRewardSection;
    private UIButton m_btnTapToCont;
    private SpriteText m_txtCalType;

    private Transform m_transPrimaryCal;
    private UIScrollList m_scrollPrimaryCal;
    private Transform m_transPrimaryExclReward;
    private SpriteText m_txtRemDays;
    private SpriteText m_txtRemTimer;

    private Transform m_transSpecialCal;
    private UIScrollList m_scrollSpecialCal;
    private Transform m_transSplExclReward;
    private SpriteText m_txtSplRemTimer;

    private UIRadioBtn m_btnPrimary;
    private UIRadioBtn m_btnSpecial;
    private UIButton m_btnClose;

    /// <summary>
    /// Seconds to wait for the time server. The coroutine adds Time.deltaTime once per frame, so at
    /// 60 fps the limit is reached after about 600 frames.
    /// </summary>
    public float m_fMaxTimeOut = 10.0f;
    /// <summary>
    /// Set by IsSpecialCalendarAvailable when today's grant comes from the special calendar.
    /// ShowTodaysReward reads it to choose the header text and the analytics label, and HideAnim
    /// reads it to decide whether to chain a primary grant afterwards.
    /// </summary>
    private bool m_bIsSpecialCalAvailable;
    /// <summary>
    /// Static and not set in this class. When neither calendar has a reward due, the grids are
    /// shown only if this is true; otherwise the screen goes back to the title screen.
    /// </summary>
    public static bool m_bIsCalendarBtnClicked;
    /// <summary>
    /// An empty or missing value means the primary calendar has never been collected, which
    /// IsPrimaryCalAvailable treats as day 0.
    /// </summary>
    private string m_sPrimaryCalCollectDate
    {
        get
        {
            return CustomPlayerPref.GetString(sKeyPrimaryCalCollectDate);
        }
        set
        {
            CustomPlayerPref.SetString(sKeyPrimaryCalCollectDate, value, true);
        }
    }

    /// <summary>
    /// Zero-based index of the latest collected entry in the primary reward list. Grid slots with
    /// an index up to and including it are drawn as claimed.
    /// </summary>
    private int m_sPrimaryCalCurrDay
    {
        get
        {
            return CustomPlayerPref.GetInt(sKeyPrimaryCalCurrDay);
        }
        set
        {
            CustomPlayerPref.SetInt(sKeyPrimaryCalCurrDay, value, true);
        }
    }

    /// <summary>
    /// Cleared by IsSpecialCalendarAvailable when the stored date falls outside the current special
    /// event's window, so a new event starts again from day 0.
    /// </summary>
    private string m_sSpecialCalCollectDate
    {
        get
        {
            return CustomPlayerPref.GetString(sKeySpecialCalCollectDate);
        }
        set
        {
            CustomPlayerPref.SetString(sKeySpecialCalCollectDate, value, true);
        }
    }

    /// <summary>
    /// Zero-based index of the latest collected special entry; it plays the same role as
    /// m_sPrimaryCalCurrDay for the special grid and the special timer.
    /// </summary>
    private int m_sSpecialCalCurrDay
    {
        get
        {
            return CustomPlayerPref.GetInt(sKeySpecialCalCurrDay);
        }
        set
        {
            CustomPlayerPref.SetInt(sKeySpecialCalCurrDay, value, true);
        }
    }


    /// <summary>
    /// GetAllHandler must run before InitScreen, because InitScreen attaches callbacks to the
    /// button fields that GetAllHandler fills.
    /// </summary>
    private void Start()
    {
        base.Start();
        GetAllHandler();
        InitScreen();
    }

    /// <summary>
    /// Caches the main controller and the child transforms and components by hierarchy path. The
    /// paths must match the prefab, because each result is dereferenced at once.
    /// </summary>
    public void GetAllHandler()
    {
        GameObject objMainUIcontroller = GameObject.Find("MainUIController");
        if(objMainUIcontroller != null)
        {
            m_objMainControllerHandle = objMainUIcontroller.GetComponent<MainController>();
        }

        m_transWaitinPopup = Utility.FindTransform(m_CM, "waiting_popup_bg");
        m_transRewardSection = m_CM.Find("reward_section");
        m_btnTapToCont = m_transRewardSection.Find("continue_btn").GetComponent <UIButton>();
        m_txtCalType = m_transRewardSection.Find("calendar_type_text").GetComponent<SpriteText>();
        
        m_transPrimaryCal = m_CM.Find("primary_calendar");
        m_scrollPrimaryCal = m_transPrimaryCal.Find("primary_calendar_scroll").GetComponent<UIScrollList>();
        m_transPrimaryExclReward = m_transPrimaryCal.Find("exclusive_reward");
        m_txtRemDays = m_transPrimaryCal.Find("calendar_reset_in").GetComponent<SpriteText>();
        m_txtRemTimer = m_transPrimaryCal.Find("next_day_timer").GetComponent<SpriteText>();

        m_transSpecialCal = m_CM.Find("special_calendar");
        m_scrollSpecialCal = m_transSpecialCal.Find("special_calendar_scroll").GetComponent<UIScrollList>();
        m_transSplExclReward = m_transSpecialCal.Find("exclusive_reward");
        m_txtSplRemTimer = m_transSpecialCal.Find("next_day_timer").GetComponent<SpriteText>();

        m_btnPrimary = m_CM.Find("primary_cal_btn").GetComponent<UIRadioBtn>();
        m_btnSpecial = m_CM.Find("special_cal_btn").GetComponent<UIRadioBtn>();
        m_btnClose = m_CM.Find("calendar_bg/close_btn").GetComponent<UIButton>();
    }

    /// <summary>
    /// Both radio buttons share one callback, which tells them apart by object name. The continue
    /// button ends the reward panel through its own callback.
    /// </summary>
    public void InitScreen()
    {
        m_btnPrimary.SetValueChangedDelegate(CallbackCalendarTypeSelected);
        m_btnSpecial.SetValueChangedDelegate(CallbackCalendarTypeSelected);
        m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
        m_btnTapToCont.SetValueChangedDelegate(CallbackTapToContClicked);
    }

    /// <summary>
    /// Zero arguments leave the stored indices unchanged. The reward section is hidden so that a
    /// panel left from an earlier visit does not show while the new fetch runs.
    /// </summary>
    public void ShowScreen(int index, int subIndex)
    {
        if (0 != index)
        {
            m_iIndex = index;
        }
        if (0 != subIndex)
        {
            m_iSubIndex = subIndex;
        }
        gameObject.SetActive(true);
        m_transWaitinPopup.gameObject.SetActive(true);
        m_transRewardSection.gameObject.SetActive(false);
        ChangSpriteTextObject(gameObject);

        // All further work (deciding on and granting rewards, building the grids) happens inside
        // this coroutine once the server date arrives or the timeout expires.
        StartCoroutine(CheckDateFromServer());
    }

    public void HideScreen()
    {
        gameObject.SetActive(false);
    }

    public void UpdateScreen()
    {
        m_transWaitinPopup.gameObject.SetActive(false);
        ShowPrimaryCalendar();
        ShowSpecialCalendar();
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

    public int GetSubIndex()
    {
        return m_iSubIndex;
    }

    /// <summary>
    /// Coroutine that resolves the server date and picks the screen state. Every failure path (no
    /// connection, timeout, request error, empty text) ends in
    /// MainController.ShowScreen("title_screen"), so no reward is granted without a server date.
    /// </summary>
    private IEnumerator CheckDateFromServer()
    {
        float fTime = 0.0f;
        bool bIsServerisUp = true;

        if (Utility.CheckInternetConnection())
        {
            string url = "http://time.server.example/ServerTime/time.php";
            WWW versionRequestFormServer = new WWW(url);
            // The elapsed time is checked before isDone. A reply that completes on the same frame
            // the limit is passed therefore counts as a timeout.
            while (true)
            {
                fTime += Time.deltaTime;
                if (fTime > m_fMaxTimeOut)
                {
                    bIsServerisUp = false;
                    break;
                }

                if (versionRequestFormServer.isDone)
                {
                    bIsServerisUp = true;
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            if (bIsServerisUp)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("############ CheckDateFromServer : versionRequestFormServer.error " + versionRequestFormServer.error + " ######### versionRequestFormServer.text " + versionRequestFormServer.text);
                }
                // A reply must have no error and non-empty text in the form "year-month-day"; the
                // time part of serverDate stays at midnight.
                if (versionRequestFormServer.error == null && versionRequestFormServer.text != null && versionRequestFormServer.text != string.Empty)
                {
                    string[] dateArr = versionRequestFormServer.text.Split('-');
                    int day = Convert.ToInt32(dateArr[2]);
                    int month = Convert.ToInt32(dateArr[1]);
                    int year = Convert.ToInt32(dateArr[0]);
                    serverDate = new DateTime(year, month, day);
                    dayEndTimer = new DateTime(year, month, day, 23, 59, 59);

                    // Both timers are cleared here. LateUpdate refills them only for a calendar
                    // that is running and not yet finished.
                    m_txtRemTimer.Text = string.Empty;
                    m_txtSplRemTimer.Text = string.Empty;

                    // The special check runs first and also advances the special day counter when
                    // a reward is due, so it must be evaluated once per fetch. The primary check
                    // is evaluated only if it returns false.
                    if (IsSpecialCalendarAvailable())
                    {
                        m_btnSpecial.Value = true;
                        m_transPrimaryCal.gameObject.SetActive(false);
                        m_transSpecialCal.gameObject.SetActive(true);
                        m_btnSpecial.gameObject.SetActive(true);
                        // x = -3.5 and 3.5 place the two tab buttons side by side, while 0 centres
                        // a lone button. Here the special grant comes first, and the primary grant
                        // is left to HideAnim after the panel is dismissed.
                        m_btnPrimary.transform.localPosition = new Vector3(-3.5f, m_btnPrimary.transform.localPosition.y, m_btnPrimary.transform.localPosition.z);
                        GiveSpecialReward();
                    }
                    else if (IsPrimaryCalAvailable())
                    {
                        // IsPrimaryCalAvailable has already advanced and saved the primary day
                        // counter. GivePrimaryReward records the date and grants the reward for
                        // that index.
                        m_btnPrimary.Value = true;
                        m_transPrimaryCal.gameObject.SetActive(true);
                        m_transSpecialCal.gameObject.SetActive(false);
                        GivePrimaryReward();
                        // The special event is running but was already collected today, so its tab
                        // is offered next to the primary one and its grid is built for browsing.
                        if (CalendarSystem.Instance.m_objSpecialCalendar.IsActive(serverDate))
                        {
                            m_btnSpecial.gameObject.SetActive(true);
                            m_btnPrimary.transform.localPosition = new Vector3(-3.5f, m_btnPrimary.transform.localPosition.y, m_btnPrimary.transform.localPosition.z);
                            ShowSpecialCalendar();
                        }
                        else
                        {
                            m_btnSpecial.gameObject.SetActive(false);
                            m_btnPrimary.transform.localPosition = new Vector3(0.0f, m_btnPrimary.transform.localPosition.y, m_btnPrimary.transform.localPosition.z);
                        }
                        
                    }
                    else if(m_bIsCalendarBtnClicked)
                    {
                        // Nothing is due today, but the player opened the calendar. Both grids are
                        // rebuilt for viewing, and the branches below pick which tab and buttons
                        // to show from which calendars are active.
                        UpdateScreen();
                        if (CalendarSystem.Instance.m_objPrimaryCalendar != null && CalendarSystem.Instance.m_objPrimaryCalendar.IsActive(serverDate) && CalendarSystem.Instance.m_objSpecialCalendar.IsActive(serverDate))
                        {
                            m_btnSpecial.Value = true;
                            m_transPrimaryCal.gameObject.SetActive(false);
                            m_transSpecialCal.gameObject.SetActive(true);

                            m_btnPrimary.transform.localPosition = new Vector3(-3.5f, m_btnPrimary.transform.localPosition.y, m_btnPrimary.transform.localPosition.z);
                            m_btnSpecial.transform.localPosition = new Vector3(3.5f, m_btnSpecial.transform.localPosition.y, m_btnSpecial.transform.localPosition.z);
                        }
                        else if (CalendarSystem.Instance.m_objSpecialCalendar.IsActive(serverDate))
                        {
                            m_btnPrimary.gameObject.SetActive(false);
                            m_btnSpecial.Value = true;
                            m_transPrimaryCal.gameObject.SetActive(false);
                            m_transSpecialCal.gameObject.SetActive(true);
                            m_btnSpecial.transform.localPosition = new Vector3(0.0f, m_btnSpecial.transform.localPosition.y, m_btnSpecial.transform.localPosition.z);
                        }
                        else if (CalendarSystem.Instance.m_objPrimaryCalendar != null && CalendarSystem.Instance.m_objPrimaryCalendar.IsActive(serverDate))
                        {
                            m_btnSpecial.gameObject.SetActive(false);
                            m_btnPrimary.Value = true;
                            m_transPrimaryCal.gameObject.SetActive(true);
                            m_transSpecialCal.gameObject.SetActive(false);
                            m_btnPrimary.transform.localPosition = new Vector3(0.0f, m_btnPrimary.transform.localPosition.y, m_btnPrimary.transform.localPosition.z);
                        }
                        else
                        {
                            // Opened from the button, but neither calendar is active on the server
                            // date, so there is nothing to display.
                            m_objMainControllerHandle.ShowScreen("title_screen", true);
                        }
                    }
                    else
                    {
                        // Nothing was granted and the screen was not opened from the button, so
                        // the popup is skipped.
                        m_objMainControllerHandle.ShowScreen("title_screen", true);
                    }
                }
                else
                {
                    // The request finished but returned an error or empty text.
                    m_objMainControllerHandle.ShowScreen("title_screen", true);
                }
            }
            else
            {
                // The request did not finish within m_fMaxTimeOut seconds.
                m_objMainControllerHandle.ShowScreen("title_screen", true);
            }
        }
        else
        {
            // Utility.CheckInternetConnection reported no connection, so the server is not
            // contacted.
            m_objMainControllerHandle.ShowScreen("title_screen", true);
        }
    }

    /// <summary>
    /// Returns true when a primary reward is due today and leaves the day counter pointing at it. A
    /// first visit gives day 0. A later server date advances the counter by one, however many days
    /// were missed (collected at index 2 and back after five days gives 3), or resets it to 0 when
    /// the current calendar name differs. The same or an earlier date returns false.
    /// </summary>
    private bool IsPrimaryCalAvailable()
    {
        // This refresh can leave m_objPrimaryCalendar null, and that is checked next.
        CalendarSystem.Instance.UpdatePrimaryCalendarInfo(serverDate);

        if (CalendarSystem.Instance.m_objPrimaryCalendar == null)
        {
            Debug.LogError("Primary Calendar : Calendar not available.");
            return false;
        }

        if (string.IsNullOrEmpty(m_sPrimaryCalCollectDate))
        {
            Debug.LogError("Primary Calendar : User coming for the first time.");
            CalendarSystem.Instance.m_iCurrentCal = CalendarSystem.Instance.m_objPrimaryCalendar.m_sCalendarName;
            m_sPrimaryCalCurrDay = 0;
            // The reward list is read on every path after the null check, so ShowPrimaryCalendar
            // and GivePrimaryReward can index it whether or not a reward is due.
            CalendarSystem.Instance.ReadPrimaryCalendarSet();
            return true;
        }

        string[] dateArr = m_sPrimaryCalCollectDate.Split('-');
        int day = Convert.ToInt32(dateArr[2]);
        int month = Convert.ToInt32(dateArr[1]);
        int year = Convert.ToInt32(dateArr[0]);
        DateTime userDate = new DateTime(year, month, day);

        TimeSpan ts = serverDate.Subtract(userDate);
        double diff = ts.TotalDays;
        if(diff > 0)
        {
            // A different stored calendar name means a new primary calendar has started, so its
            // progress restarts at the first entry instead of continuing the old count.
            if (!Globals.Equals(CalendarSystem.Instance.m_iCurrentCal, CalendarSystem.Instance.m_objPrimaryCalendar.m_sCalendarName))
            {
                CalendarSystem.Instance.m_iCurrentCal = CalendarSystem.Instance.m_objPrimaryCalendar.m_sCalendarName;
                m_sPrimaryCalCurrDay = 0;
            }
            else
            {
                m_sPrimaryCalCurrDay++;
            }
            CalendarSystem.Instance.ReadPrimaryCalendarSet();
            return true;
        }
        Debug.LogError("Primary Calendar : It's a same date.");
        CalendarSystem.Instance.ReadPrimaryCalendarSet();
        return false;
    }

    /// <summary>
    /// Rebuilds the primary grid in rows of four. totalContainer uses integer division, so 30 days
    /// gives 7 rows and 28 slots, and slots beyond the reward list's size stay unfilled. After the
    /// loop, count is the next unused list index, and the separate exclusive slot shows that entry:
    /// with 7 rows and 29 entries, the grid holds 0 to 27 and the exclusive slot shows 28.
    /// </summary>
    private void ShowPrimaryCalendar()
    {
        // Clearing first stops repeated visits or repeated grants from stacking duplicate rows.
        if (m_scrollPrimaryCal.Count > 0)
        {
            m_scrollPrimaryCal.ClearList(true);
        }

        if (CalendarSystem.Instance.m_objPrimaryCalendar != null)
        {
            int count = 0;
            int totalContainer = CalendarSystem.Instance.m_objPrimaryCalendar.m_iDays/4;
            for (int container = 0; container < totalContainer; container++)
            {
                // The container prefab is expected to have four children named day_reward_0 to
                // day_reward_3, which are matched by the inner loop's counter.
                GameObject Container = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/calendar/calendar_container", null, typeof(GameObject)));
                Container.name = "container_" + container;
                
                for (int calendar = 0; calendar < 4; calendar++)
                {
                    if (count < CalendarSystem.Instance.m_listPrimaryCalendarSet.Count)
                    {
                        Transform transDay = Container.transform.Find("day_reward_" + calendar);
                        UpdatePrimaryCalendarReward(transDay, count);
                        count++;
                    }
                }
                m_scrollPrimaryCal.AddItem(Container);
                // Applied to each new container after it joins the list, as ShowScreen does for
                // the whole screen.
                ChangSpriteTextObject(Container);
            }
            UpdatePrimaryCalendarReward(m_transPrimaryExclReward, count);
            // The remaining whole and fractional days until expiry are passed to the localized
            // "calendar_reset_text" format.
            TimeSpan ts = CalendarSystem.Instance.m_objPrimaryCalendar.m_objExpiryDate.Subtract(serverDate);
            m_txtRemDays.Text = string.Format(GetValueText("calendar_reset_text"), ts.TotalDays);
        }
        else
        {
            m_txtRemDays.Text = string.Empty;
            m_txtRemTimer.Text = string.Empty;
        }
    }

    /// <summary>
    /// Fills one primary slot from m_listPrimaryCalendarSet[index]. The label is the 1-based day
    /// number. A single-item box shows that item's image and quantity. A box with several items
    /// shows the generic reward-box image with "X 1".
    /// </summary>
    private void UpdatePrimaryCalendarReward(Transform transDay, int index)
    {
        SpriteText txtDay = transDay.Find("day_bg/calendar_day").GetComponent<SpriteText>();
        SpriteText txtQty = transDay.Find("reward_qty").GetComponent<SpriteText>();
        Transform imgReward = transDay.Find("reward_img");
        Transform imgReward_bg = transDay.Find("reward_bg");
        Transform imgClaimed = transDay.Find("claimed_section");

        txtDay.Text = GetValueText("day_text") + " " + (index + 1);
        // A font size of 0 or less from the localization data leaves the prefab's character size
        // in place.
        if (GetFontSizeofText("day_text") > 0)
        {
            txtDay.SetCharacterSize(GetFontSizeofText("day_text"));
        }
        if (CalendarSystem.Instance.m_listPrimaryCalendarSet[index].m_rewardItems.Count == 1)
        {
            string sTexturePath = Globals.GetRewardImagePath(CalendarSystem.Instance.m_listPrimaryCalendarSet[index].m_rewardItems[0]);
            Texture objTempTexture = (Texture)AssetBundles.LoadResource(sTexturePath, null, typeof(Texture));
            if (objTempTexture != null)
            {
                imgReward.GetComponent<Renderer>().material.SetTexture("_MainTex", objTempTexture);
            }
            txtQty.Text = "X " + CalendarSystem.Instance.m_listPrimaryCalendarSet[index].m_rewardItems[0].m_quantity;
        }
        else
        {
            txtQty.Text = "X 1";
            string sTexturePath = "menuprefabs/gacha_system/images/reward_box";
            Texture objTempTexture = (Texture)AssetBundles.LoadResource(sTexturePath, null, typeof(Texture));
            if (objTempTexture != null)
            {
                imgReward.GetComponent<Renderer>().material.SetTexture("_MainTex", objTempTexture);
            }
        }

        // The slot for the current day is included, so the reward granted today shows as claimed
        // straight away.
        if (index <= m_sPrimaryCalCurrDay)
        {
            Utility.UnhideTransform(imgClaimed, -0.5f);
        }
        else
        {
            Utility.HideTransform(imgClaimed, -50f);
        }

        // The name encodes the track and list index, which CallBackCalendarRewardClicked splits on
        // '_' to find the box behind a tapped image.
        transDay.name = "primary_" + index;
        UIButton btnReward = imgReward.GetComponent<UIButton>();
        btnReward.SetValueChangedDelegate(CallBackCalendarRewardClicked);

        UIStateToggleBtn toggleBtn = imgReward_bg.GetComponent<UIStateToggleBtn>();
        // Toggle state 0 styles the slot background for the primary track, while the special track
        // uses state 1.
        toggleBtn.SetToggleState(0, true);
    }

    /// <summary>
    /// The collect date is saved before anything is shown, so a second visit on the same server day
    /// makes IsPrimaryCalAvailable return false. Rebuilding the grid after the counter has advanced
    /// marks today's slot as claimed.
    /// </summary>
    private void GivePrimaryReward()
    {
        m_sPrimaryCalCollectDate = string.Format("{0}-{1}-{2}", serverDate.Year, serverDate.Month, serverDate.Day);
        m_transWaitinPopup.gameObject.SetActive(false);
        ShowPrimaryCalendar();

        // A counter beyond the list means every entry has been collected. The panel then shows the
        // "all claimed" text, and nothing is granted.
        if (m_sPrimaryCalCurrDay < CalendarSystem.Instance.m_listPrimaryCalendarSet.Count)
        {
            ShowTodaysReward(CalendarSystem.Instance.m_listPrimaryCalendarSet[m_sPrimaryCalCurrDay]);
        }
        else
        {
            ShowTodaysReward(null);
        }
    }

    /// <summary>
    /// Returns true when a special reward is due today and leaves the counter on it. The event must
    /// have at least one day and the server date must lie in [start, start + iTotalDays). A first
    /// visit gives day 0. A stored date inside that window and earlier than today advances the
    /// counter by one. A stored date outside it resets progress, and the same day returns false.
    /// </summary>
    private bool IsSpecialCalendarAvailable()
    {
        // Reset on every call, so a stale true from an earlier grant cannot leak into
        // ShowTodaysReward or HideAnim.
        m_bIsSpecialCalAvailable = false;

        if (CalendarSystem.Instance.m_objSpecialCalendar.m_iDays > 0)
        {
            double totalDays = CalendarSystem.Instance.m_objSpecialCalendar.iTotalDays;
            DateTime calExpiryDate = CalendarSystem.Instance.m_objSpecialCalendar.m_objStartDate.AddDays(totalDays);
            if(serverDate >= CalendarSystem.Instance.m_objSpecialCalendar.m_objStartDate && serverDate < calExpiryDate)
            {
                // The special reward list is loaded only while the event window is open.
                CalendarSystem.Instance.ReadSpecialCalendarSet();

                if (string.IsNullOrEmpty(m_sSpecialCalCollectDate))
                {
                    Debug.LogError("Special Calendar : User coming for the first time.");
                    m_sSpecialCalCurrDay = 0;
                    m_bIsSpecialCalAvailable = true;
                }
                else
                {
                    string[] dateArr = m_sSpecialCalCollectDate.Split('-');
                    int day = Convert.ToInt32(dateArr[2]);
                    int month = Convert.ToInt32(dateArr[1]);
                    int year = Convert.ToInt32(dateArr[0]);
                    DateTime userDate = new DateTime(year, month, day);

                    if(userDate >= CalendarSystem.Instance.m_objSpecialCalendar.m_objStartDate && userDate < calExpiryDate)
                    {
                        TimeSpan ts = serverDate.Subtract(userDate);
                        double diff = ts.TotalDays;
                        if(diff > 0)
                        {
                            Debug.LogError("Special Calendar : It's the next day.");
                            m_sSpecialCalCurrDay++;
                            m_bIsSpecialCalAvailable = true;
                        }
                    }
                    else
                    {
                        // The date is cleared along with the counter, and GiveSpecialReward then
                        // writes today's date.
                        m_sSpecialCalCollectDate = string.Empty;
                        m_sSpecialCalCurrDay = 0;
                        m_bIsSpecialCalAvailable = true;
                    }
                }
            }
        }
        return m_bIsSpecialCalAvailable;
    }

    /// <summary>
    /// Works like ShowPrimaryCalendar for the special track, but is gated by IsActive(serverDate)
    /// and has no remaining-days text. If the event is not active, the grid stays empty and its
    /// timer is cleared.
    /// </summary>
    private void ShowSpecialCalendar()
    {
        if (m_scrollSpecialCal.Count > 0)
        {
            m_scrollSpecialCal.ClearList(true);
        }

        if(CalendarSystem.Instance.m_objSpecialCalendar.IsActive(serverDate))
        {
            int count = 0;
            int totalContainer = CalendarSystem.Instance.m_objSpecialCalendar.m_iDays / 4;
            for (int container = 0; container < totalContainer; container++)
            {
                GameObject Container = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/calendar/calendar_container", null, typeof(GameObject)));
                Container.name = "container_" + container;

                for (int calendar = 0; calendar < 4; calendar++)
                {
                    if (count < CalendarSystem.Instance.m_listSpecialCalendarSet.Count)
                    {
                        Transform transDay = Container.transform.Find("day_reward_" + calendar);
                        UpdateSplCalReward(transDay, count);
                        count++;
                    }
                }
                m_scrollSpecialCal.AddItem(Container);
                ChangSpriteTextObject(Container);
            }
            UpdateSplCalReward(m_transSplExclReward, count);
        }
        else
        {
            m_txtSplRemTimer.Text = string.Empty;
        }
    }

    /// <summary>
    /// Same layout rules as UpdatePrimaryCalendarReward, reading m_listSpecialCalendarSet and
    /// comparing against the special counter. Slots are named "special_&lt;index&gt;" so taps are
    /// routed to the special list.
    /// </summary>
    private void UpdateSplCalReward(Transform transDay, int index)
    {
        SpriteText txtDay = transDay.Find("day_bg/calendar_day").GetComponent<SpriteText>();
        SpriteText txtQty = transDay.Find("reward_qty").GetComponent<SpriteText>();
        Transform imgReward = transDay.Find("reward_img");
        Transform imgReward_bg = transDay.Find("reward_bg");
        Transform imgClaimed = transDay.Find("claimed_section");

        txtDay.Text = GetValueText("day_text") + " " + (index + 1);
        if(GetFontSizeofText("day_text") > 0)
        {
            txtDay.SetCharacterSize(GetFontSizeofText("day_text"));
        }

        if (CalendarSystem.Instance.m_listSpecialCalendarSet[index].m_rewardItems.Count == 1)
        {
            string sTexturePath = Globals.GetRewardImagePath(CalendarSystem.Instance.m_listSpecialCalendarSet[index].m_rewardItems[0]);
            Texture objTempTexture = (Texture)AssetBundles.LoadResource(sTexturePath, null, typeof(Texture));
            if (objTempTexture != null)
            {
                imgReward.GetComponent<Renderer>().material.SetTexture("_MainTex", objTempTexture);
            }
            txtQty.Text = "X " + CalendarSystem.Instance.m_listSpecialCalendarSet[index].m_rewardItems[0].m_quantity;
        }
        else
        {
            txtQty.Text = "X 1";
            string sTexturePath = "menuprefabs/gacha_system/images/reward_box";
            Texture objTempTexture = (Texture)AssetBundles.LoadResource(sTexturePath, null, typeof(Texture));
            if (objTempTexture != null)
            {
                imgReward.GetComponent<Renderer>().material.SetTexture("_MainTex", objTempTexture);
            }
        }

        if(index <= m_sSpecialCalCurrDay)
        {
            Utility.UnhideTransform(imgClaimed, -0.5f);
        }
        else
        {
            Utility.HideTransform(imgClaimed, -50f);
        }

        transDay.name = "special_" + index;
        UIButton btnReward = imgReward.GetComponent<UIButton>();
        btnReward.SetValueChangedDelegate(CallBackCalendarRewardClicked);

        UIStateToggleBtn toggleBtn = imgReward_bg.GetComponent<UIStateToggleBtn>();
        toggleBtn.SetToggleState(1, true);
    }

    /// <summary>
    /// Mirrors GivePrimaryReward for the special track. The saved date blocks a second special
    /// grant on the same server day, and an index past the list shows the "all claimed" state.
    /// </summary>
    private void GiveSpecialReward()
    {
        m_sSpecialCalCollectDate = string.Format("{0}-{1}-{2}", serverDate.Year, serverDate.Month, serverDate.Day);
        m_transWaitinPopup.gameObject.SetActive(false);
        ShowSpecialCalendar();

        if (m_sSpecialCalCurrDay < CalendarSystem.Instance.m_listSpecialCalendarSet.Count)
        {
            ShowTodaysReward(CalendarSystem.Instance.m_listSpecialCalendarSet[m_sSpecialCalCurrDay]);
        }
        else
        {
            ShowTodaysReward(null);
        }
    }

    /// <summary>
    /// Shows the reward panel and grants the box: each item is credited to the inventory and
    /// reported to analytics as it is laid out. Each call grants again, so callers invoke it once
    /// per grant. A null box only shows the "all claimed" text.
    /// </summary>
    private void ShowTodaysReward(RewardBox box)
    {
        m_transRewardSection.gameObject.SetActive(true);

        SpriteText txtCalendarDay = m_transRewardSection.Find("calendar_day").GetComponent<SpriteText>();
        m_txtCalType.Text = m_bIsSpecialCalAvailable ? GetValueText("spl_reward_header") : GetValueText("primary_reward_header");

        Transform transRewards = m_transRewardSection.Find("rewards");
        if(transRewards.childCount > 0)
        {
            // Children are destroyed from the last index down, so removing one does not shift the
            // indices still to be visited.
            for(int index = transRewards.childCount - 1; index >=0;index--)
            {
                DestroyImmediate(transRewards.GetChild(index).gameObject);
            }
        }

        if (box != null)
        {
            // The day label shows the box's m_boxType value instead of a counter.
            txtCalendarDay.Text = GetValueText("day_text") + " " + box.m_boxType;

            float multiSpacing = 8.5f;
            // Items are centred on x = 0 at a spacing of 8.5. Two items give a start of -4.25, so
            // they sit at -4.25 and 4.25. Four items start at -12.75, giving -12.75, -4.25, 4.25
            // and 12.75. Three items (odd) start at -8.5, giving -8.5, 0 and 8.5.
            bool isItemCountEven = (box.m_rewardItems.Count % 2 == 0);
            float startPos = 0;
            if (isItemCountEven)
            {
                startPos = -(multiSpacing / 2 + (box.m_rewardItems.Count / 2 - 1) * multiSpacing);
            }
            else
            {
                startPos = -(((box.m_rewardItems.Count - 1) / 2)) * multiSpacing;
            }
            Vector3 parentPos = transRewards.localPosition;
            string sBoxType = m_bIsSpecialCalAvailable ? "Special_Calendar" : "Daily_Calendar";

            for (int index = 0; index < box.m_rewardItems.Count; index++)
            {
                GameObject Reward = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/calendar/calendar_reward", null, typeof(GameObject)));
                SpriteText txtRewardName = Reward.transform.Find("reward_name").GetComponent<SpriteText>();
                SpriteText txtRewardQty = Reward.transform.Find("reward_qty").GetComponent<SpriteText>();
                Transform imgReward = Reward.transform.Find("reward_img");

                Reward.transform.SetParent(transRewards);
                TweenPosition properties = Reward.GetComponent<TweenPosition>();
                properties.enabled = true;
                properties.ResetToBeginning();
                // Each item slides in from x = 20 + 20 * index towards its slot, and the delays
                // are staggered by 0.35 s, so the third item starts after 0.85 s.
                properties.from = new Vector3(20 + 20 * index, parentPos.y, -0.25f);
                properties.to = new Vector3(startPos + (index * multiSpacing), parentPos.y, -0.25f);
                properties.delay = 0.15f + (0.35f * index);
                properties.PlayForward();

                string sTexturePath = Globals.GetRewardImagePath(box.m_rewardItems[index]);
                Texture objTempTexture = (Texture)AssetBundles.LoadResource(sTexturePath, null, typeof(Texture));
                if (objTempTexture != null)
                {
                    imgReward.GetComponent<Renderer>().material.SetTexture("_MainTex", objTempTexture);
                }
                txtRewardQty.Text = "X " + box.m_rewardItems[index].m_quantity;
                string sRewardName = Globals.GetRewardItemName(box.m_rewardItems[index]);
                // Line breaks in item names are replaced by spaces so the label stays on one line.
                if(Globals.Contains(sRewardName, "\n"))
                {
                    sRewardName = sRewardName.Replace('\n', ' ');
                }
                txtRewardName.Text = sRewardName;

                // The reward is credited here, inside the display loop, so showing the panel and
                // granting happen together.
                AddRewardToInventory(box.m_rewardItems[index]);
                RewardDiscription rDiscription = box.m_rewardItems[index].GetRewadDiscription();
                Globals.SendRGA("Reward_Calendar", sBoxType, box.m_boxType,
                    box.m_rewardItems[index].m_type.ToString(), box.m_rewardItems[index].m_name, box.m_rewardItems[index].m_quantity.ToString(),
                    ""+ UserData.Instance.CurrentUserLevel.CurrentLevel,string.Empty,string.Empty,
                    string.Empty,string.Empty,rDiscription.sourceStr, rDiscription.rgaId, rDiscription.qty, rDiscription.balance);
            }
        }
        else
        {
            txtCalendarDay.Text = GetValueText("calendar_rwds_claimed_text");
        }
    }

    /// <summary>
    /// Credits one reward item according to its type. Several types encode their data in m_name:
    /// Parts "part-bodypart-league[-element]", Legend "robot-league", Moves "move-animtype", Mod
    /// "item_subitem", and Modules uses the element name. Each segment is uppercased before
    /// Enum.Parse, and types not listed in the switch add nothing.
    /// </summary>
    private void AddRewardToInventory(RewardItem item)
    {
        switch (item.m_type)
        {
            case eRewardType.Currency:
                // Only names containing "coin" or "cash" change a balance. Any other currency name
                // still refreshes the on-screen values but adds nothing.
                if (Globals.Contains(item.m_name, "coin"))
                {
                    // When the analytics manager is enabled, a conversion event records the
                    // calendar as the source of the coins.
                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                    {
                        Dictionary<string, long> param = new Dictionary<string, long>();
                        param.Add("CALENDER_REWARD", -1);
                        param.Add("SILVER_COINS_SOURCE", item.m_quantity);
                        RGGameOfWhalesManager.Converting("CALENDER_REWARD", param);
                    }
                    UserData.Instance.Balance.AddCoins(item.m_quantity);
                }
                else if (Globals.Contains(item.m_name, "cash"))
                {
                    if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
                    {
                        Dictionary<string, long> param = new Dictionary<string, long>();
                        param.Add("CALENDER_REWARD", -1);
                        param.Add("GOLD_COINS_SOURCE", item.m_quantity);
                        RGGameOfWhalesManager.Converting("CALENDER_REWARD", param);
                    }
                    UserData.Instance.Balance.AddCash(item.m_quantity);
                }
                m_objMainControllerHandle.UpdateUserDataOnScreen();
                break;

            case eRewardType.Energycore:
                GachaCard energycoreCard = new GachaCard();
                energycoreCard.CardType = eCardType.EnergyCore;
                energycoreCard.Item = "energycore";
                energycoreCard.SubItem = string.Empty;
                energycoreCard.Qty = item.m_quantity;
                GachaInventoryData.Instance.AddGachaCard(energycoreCard);
                break;
            
            case eRewardType.Boost:
                GachaCard boostCard = new GachaCard();
                boostCard.CardType = eCardType.Booster;
                boostCard.Item = item.m_name.ToLower();
                boostCard.SubItem = string.Empty;
                boostCard.Qty = item.m_quantity;
                GachaInventoryData.Instance.AddGachaCard(boostCard);
                break;

            case eRewardType.Parts:
                string[] sPartData = Globals.Split(item.m_name, '-', false);
                eBodyPartType eType = (eBodyPartType)Enum.Parse(typeof(eBodyPartType), sPartData[1].ToUpper());
                eLeague eLeagueType = (eLeague)Enum.Parse(typeof(eLeague), sPartData[2].ToUpper());
                eElement element = eElement.NONE;
                // The element segment is optional; a part without a fourth segment is added with
                // eElement.NONE.
                if (sPartData.Length > 3)
                {
                    element = (eElement)Enum.Parse(typeof(eElement), sPartData[3].ToUpper());
                }
                COwnedPartsInfo.Instance.AddPartInOwnedList(sPartData[0], eType, eLeagueType, element);
                COwnedPartsInfo.Instance.SaveDataToPrefs();
                break;

            case eRewardType.Legend:
                string[] sLegendData = Globals.Split(item.m_name, '-', false);
                eLeague eLeagueTypeLegend = (eLeague)Enum.Parse(typeof(eLeague), sLegendData[1].ToUpper());
                COwnedRobotsInfo.Instance.AddRobotInOwnedList(sLegendData[0], eLeagueTypeLegend);
                break;

            case eRewardType.Modules:
                eElement elementType = (eElement)Enum.Parse(typeof(eElement), item.m_name.ToUpper());
                UserData.Instance.Balance.AddElementalCurrency(elementType, item.m_quantity);
                m_objMainControllerHandle.UpdateUserDataOnScreen();
                break;

            case eRewardType.Moves:
                string[] sMoveData = Globals.Split(item.m_name, '-', false);
                eCustomRobotAnimTypes eAnimType = (eCustomRobotAnimTypes)Enum.Parse(typeof(eCustomRobotAnimTypes), sMoveData[1].ToUpper());
                OwnedAnims.Instance.AddAnimInOwnedList(eAnimType, sMoveData[0], item.m_quantity);
                OwnedAnims.Instance.SaveAnimDataToPrefs();
                break;

            case eRewardType.Shards:
                // Shards are merged into an existing card by adding to its quantity and saving it,
                // and a new card is created only when none exists.
                GachaCard shardCard = GachaInventoryData.Instance.GetGachaCardInfo(eCardType.Shards);
                if(shardCard != null)
                {
                    shardCard.Qty = (ObscuredInt)((int)shardCard.Qty + item.m_quantity);
                    GachaInventoryData.Instance.UpdatePref(shardCard);
                }
                else
                {
                    shardCard = new GachaCard();
                    shardCard.CardType = eCardType.Shards;
                    shardCard.Item = "shards";
                    shardCard.SubItem = string.Empty;
                    shardCard.Qty = item.m_quantity;
                    GachaInventoryData.Instance.AddGachaCard(shardCard);
                }
                break;

            case eRewardType.PvPEnergycore:
                GachaCard pvpEnergycoreCard = new GachaCard();
                pvpEnergycoreCard.CardType = eCardType.PvPEnergyCore;
                pvpEnergycoreCard.Item = "pvpenergycore";
                pvpEnergycoreCard.SubItem = string.Empty;
                pvpEnergycoreCard.Qty = item.m_quantity;
                GachaInventoryData.Instance.AddGachaCard(pvpEnergycoreCard);
                break;

            case eRewardType.Steel:
                UserData.Instance.Balance.AddSteel(item.m_quantity);
                m_objMainControllerHandle.UpdateUserDataOnScreen();
                break;

            case eRewardType.Mod:
                string[] sModData = Globals.Split(item.m_name, '_', false);
                GachaCard modCard = new GachaCard();
                modCard.CardType = eCardType.Mod;
                modCard.Item = sModData[0];
                modCard.SubItem = sModData[1];
                modCard.Qty = item.m_quantity;
                GachaInventoryData.Instance.AddGachaCard(modCard);
                break;

            case eRewardType.Core:
                UserData.Instance.Balance.AddRobotCores(item.m_name, item.m_quantity);
                break;
        }
    }

    /// <summary>
    /// Radio buttons report both selection and deselection, so only the button that became selected
    /// switches which grid is visible.
    /// </summary>
    private void CallbackCalendarTypeSelected(IUIObject obj)
    {
        if (((UIRadioBtn)obj).Value)
        {
            BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

            if (obj.name == m_btnPrimary.name)
            {
                m_transPrimaryCal.gameObject.SetActive(true);
                m_transSpecialCal.gameObject.SetActive(false);
            }
            else
            {
                m_transPrimaryCal.gameObject.SetActive(false);
                m_transSpecialCal.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows a tooltip for a tapped grid slot. The parent's name, for example "primary_3", is split
    /// on '_' to pick the list and the index. The exclusive slot follows the same scheme, with
    /// index equal to the number of filled grid slots.
    /// </summary>
    private void CallBackCalendarRewardClicked(IUIObject obj)
    {
        Debug.Log("CallBackMilestoneRewardClicked " + obj.transform.parent.name);
        string[] strArr = Globals.Split(obj.transform.parent.name, '_', false);
        RewardBox box;
        int index;
        string sBoxType;
        string sCalendarTypeGA = string.Empty;
        if (Globals.Contains(strArr[0], "primary"))
        {
            index = Globals.ConvertToInt(strArr[1]);
            box = CalendarSystem.Instance.m_listPrimaryCalendarSet[index];
            sBoxType = GetValueText("primary_reward_header").ToUpper();
            sCalendarTypeGA = "Daily_Calendar";
        }
        else
        {
            index = Globals.ConvertToInt(strArr[1]);
            box = CalendarSystem.Instance.m_listSpecialCalendarSet[index];
            sBoxType = GetValueText("spl_reward_header").ToUpper();
            sCalendarTypeGA = "Special_Calendar";
        }

        if (box.m_rewardItems.Count == 1)
        {
            // For a single item, the tooltip text is split on line breaks: the first line becomes
            // the header and the second, if present, the body.
            string[] sRewardTooltipString = Globals.GetTooltipText(box.m_rewardItems[0]).Split('\n');
            ShowTooltip(obj.transform.parent, sRewardTooltipString[0], sRewardTooltipString.Length > 1 ? sRewardTooltipString[1] : string.Empty);

            Globals.SendRGA("Reward_Calendar_Tap", sCalendarTypeGA, box.m_boxType,
                box.m_rewardItems[0].m_type.ToString(), box.m_rewardItems[0].m_name, box.m_rewardItems[0].m_quantity.ToString(),
                "" + UserData.Instance.CurrentUserLevel.CurrentLevel, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }
        else
        {
            // A box with several items gets a generic reward-box header with the box type in its
            // description, and is reported to analytics as one Box.
            ShowTooltip(obj.transform.parent,
                        GetValueText("tooltip20_hdr_rwdbox"),
                        string.Format(GetValueText("box_description_text"), box.m_boxType));

            Globals.SendRGA("Reward_Calendar_Tap", sCalendarTypeGA, box.m_boxType,
                eRewardType.Box.ToString(), box.m_boxID, "1",
                "" + UserData.Instance.CurrentUserLevel.CurrentLevel, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Slides every reward item to x = -20 from where it is now. Only the last tween triggers
    /// HideAnim, so the panel closes after the final item has moved. With no items (the all-claimed
    /// case), it closes at once.
    /// </summary>
    private void CallbackTapToContClicked(IUIObject obj)
    {
        Transform transRewards = m_transRewardSection.Find("rewards");
        int count = transRewards.childCount;
        if (count > 0)
        {
            for (int index = 0; index < count; index++)
            {
                Transform child = transRewards.GetChild(index);
                TweenPosition properties = child.GetComponent<TweenPosition>();
                properties.from = new Vector3(child.localPosition.x, child.localPosition.y, -0.25f);
                properties.to = new Vector3(-20f, child.localPosition.y, -0.25f);
                properties.ResetToBeginning();
                properties.PlayForward();
                if (index == (count - 1))
                {
                    properties.SetOnFinished(HideAnim);
                }
            }
        }
        else
        {
            HideAnim();
        }
    }

    /// <summary>
    /// Closes the reward panel. After a special grant it clears the flag before checking the
    /// primary track. This makes the chained primary panel use the primary header and
    /// "Daily_Calendar" analytics label, and stops that second dismissal from chaining again. If no
    /// primary reward is due, the primary grid is still shown when its calendar is active.
    /// Otherwise only the special button remains, centred.
    /// </summary>
    private void HideAnim()
    {
        m_transRewardSection.gameObject.SetActive(false);

        if (m_bIsSpecialCalAvailable)
        {
            m_bIsSpecialCalAvailable = false;
            if (IsPrimaryCalAvailable())
            {
                GivePrimaryReward();
                m_btnPrimary.gameObject.SetActive(true);
                m_btnSpecial.gameObject.SetActive(true);
                m_btnPrimary.transform.localPosition = new Vector3(-3.5f, m_btnPrimary.transform.localPosition.y, m_btnPrimary.transform.localPosition.z);
                m_btnSpecial.transform.localPosition = new Vector3(3.5f, m_btnSpecial.transform.localPosition.y, m_btnSpecial.transform.localPosition.z);
            }
            else if (CalendarSystem.Instance.m_objPrimaryCalendar != null && CalendarSystem.Instance.m_objPrimaryCalendar.IsActive(serverDate))
            {
                m_btnPrimary.gameObject.SetActive(true);
                m_btnSpecial.gameObject.SetActive(true);
                m_btnPrimary.transform.localPosition = new Vector3(-3.5f, m_btnPrimary.transform.localPosition.y, m_btnPrimary.transform.localPosition.z);
                m_btnSpecial.transform.localPosition = new Vector3(3.5f, m_btnSpecial.transform.localPosition.y, m_btnSpecial.transform.localPosition.z);
                ShowPrimaryCalendar();
            }
            else
            {
                m_btnPrimary.gameObject.SetActive(false);
                m_btnSpecial.transform.localPosition = new Vector3(0.0f, m_btnSpecial.transform.localPosition.y, m_btnSpecial.transform.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Leaving always goes to the title screen, whatever screen opened the calendar.
    /// </summary>
    private void CallbackCloseBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objMainControllerHandle.ShowScreen("title_screen", true);
    }

    /// <summary>
    /// Each frame, draws the time left until the end of the server day for any calendar whose
    /// window contains serverDate and whose counter has not passed its list. For example, 5 h 3 min
    /// 9 s left gives "05:03:09". Both tracks count down to the same dayEndTimer.
    /// </summary>
    void LateUpdate()
    {
        if (CalendarSystem.Instance.m_objPrimaryCalendar != null && serverDate >= CalendarSystem.Instance.m_objPrimaryCalendar.m_objStartDate && serverDate < CalendarSystem.Instance.m_objPrimaryCalendar.m_objExpiryDate && m_sPrimaryCalCurrDay < CalendarSystem.Instance.m_listPrimaryCalendarSet.Count)
        {
            TimeSpan ts = dayEndTimer - RG_Async.RG_AsyncMultiplayer.Instance.CurrentDateTime;
            m_txtRemTimer.Text = GetValueText("day_reset_text") + string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
        }

        if (CalendarSystem.Instance.m_objSpecialCalendar != null && serverDate >= CalendarSystem.Instance.m_objSpecialCalendar.m_objStartDate && serverDate < CalendarSystem.Instance.m_objSpecialCalendar.m_objExpiryDate && m_sSpecialCalCurrDay < CalendarSystem.Instance.m_listSpecialCalendarSet.Count)
        {
            TimeSpan ts = dayEndTimer - RG_Async.RG_AsyncMultiplayer.Instance.CurrentDateTime;
            m_txtSplRemTimer.Text = GetValueText("day_reset_text") + string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
        }
    }
}
