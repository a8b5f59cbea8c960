/*
 * Keeps the live-event state in one lazily created controller and runs the popup where a player
 * heals a robot before an event fight. Building the controller reads the health-regeneration table
 * and the event list from data files. Each robot's health is stored in player prefs as a
 * percentage plus a time stamp, and regeneration is applied from the seconds that have passed
 * since that stamp. The popup reads and writes this stored health through the controller when the
 * player pays gold, pays event score points or watches an ad, and it counts down the time until
 * the robot is at full health. GetOpponentRobot builds the AI opponent from the selected event's
 * difficulty settings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton: the constructor is private, so instances come only from Instance or Init, and both
/// also load the data files.
/// </summary>
public class LiveEventsController
{
	/// <summary>
	/// Shared by Instance, Init, ClearInstance and the finalizer; it stays null until first use or
	/// after ClearInstance.
	/// </summary>
	private static LiveEventsController	instance;
	public List<LiveEvent> 				EventList;
    /// <summary>
    /// Filled by LoadOwnedRobotData; stays null until that method first runs.
    /// </summary>
    public List<PlayerRobotInfo>        m_lstOwnedRobots;
	/// <summary>
	/// Must be set before the health helpers and the heal popup run, because AssignRemainingHealth,
	/// GetHealth and the popup read it without a null check.
	/// </summary>
	public SelectedRobot 				selectedRobot;
	public LiveEvent 					selectedEvent;
	public bool							bOpenDifficultySection = false;
	public double						player_score;
    
	/// <summary>
	/// The heal popup waits this many seconds between re-reading stored health; with the default of
	/// 10 the bar refreshes about every ten seconds.
	/// </summary>
	public int healthUpdateFreq = 10; 

	/// <summary>
	/// Creates the controller on first access, which reads both data files; later calls return the
	/// same object until ClearInstance.
	/// </summary>
	public static LiveEventsController Instance
	{ 
		get
		{ 
			if(instance == null) 
			{
				instance = new LiveEventsController();
			}
			return instance;
		}
	}

	/// <summary>
	/// Gives the same result as reading Instance, and can be called early so the file loading
	/// happens at a chosen moment.
	/// </summary>
	public static void Init(){
		if(instance == null) 
		{
			instance = new LiveEventsController();
		}
	}
	
	/// <summary>
	/// Drops the shared reference, so the next Instance or Init builds a new controller and reads
	/// both files again.
	/// </summary>
	public static void ClearInstance()
	{
		instance = null;
	}
	
	/// <summary>
	/// Clears the static field only while it still points to this object, so a newer controller
	/// that replaced it is left in place.
	/// </summary>
	~LiveEventsController()
	{
		if (object.ReferenceEquals(instance, this))
		{
			instance = null;
		}
	}
	
	/// <summary>
	/// Field initializers run before this body, so the default table below already exists when
	/// LoadEventsData overwrites it from the file.
	/// </summary>
	private LiveEventsController()
	{
		LoadEventsData();
		LoadEvents();
	}
    #region Player Health
    /// <summary>
    /// Each row holds a rank threshold in column 0 and a regeneration rate in column 1, in health
    /// percent per second, because UpdateRobotHealth multiplies the rate by elapsed seconds. Rows
    /// are meant to rise by threshold, since GetHealthRegenCoefficient takes the first row whose
    /// threshold is above the rank.
    /// </summary>
    float[,] RankToHealthCoefficients = new float[,]
	{ 
		{200, 0.1f},
		{500, 0.125f},
		{1000, 0.150f},
		{2000, 0.175f},
		{3000, 0.200f}
	};

	/// <summary>
	/// Overwrites the table from the variables file; when the file lacks the lines for index 1 or
	/// 2, the defaults above remain.
	/// </summary>
	void LoadEventsData()
	{
		string contents = Utility.GetFileData("live_events/event_variables.txt"); 
		string[] lines = Globals.Split(contents,'\n', false);
		
		// Counts every line, blank and comment lines too, so the switch below picks lines by their
		// zero-based position in the file and not by their order among data lines.
		int nIndex = -1;
		
		foreach (string line in lines)
		{
			nIndex++;
			
			if (string.IsNullOrEmpty (line) || line.StartsWith ("#"))
				continue;
			
			// Line index 1 holds the rank thresholds and line index 2 holds the rates; each needs
			// at least five comma-separated values, one per table row, and values past the fifth
			// are ignored.
			switch (nIndex)
			{
			case 1:
				for(int i = 0; i < RankToHealthCoefficients.GetLength(0); i++)
				{
					// Thresholds are parsed as integers but stored in the float table, so a value
					// such as 200 becomes 200f.
					RankToHealthCoefficients[i, 0] = Convert.ToInt32(Globals.Split(line,',',false)[i]);
				}
				break;
			case 2:
				for(int i = 0; i < RankToHealthCoefficients.GetLength(0); i++)
				{
					RankToHealthCoefficients[i, 1] = Globals.ConvertToFloat(Globals.Split(line,',',false)[i]);
				}
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Rebuilds EventList from the event list file, keeping only events that can be built and have
	/// not expired.
	/// </summary>
	private void LoadEvents()
	{
		EventList = new List<LiveEvent>();

		string contents = Utility.GetFileData("live_events/event_list.txt"); 
		string[] lines = Globals.Split(contents, '\n', false);
		for( int i = 0 ; i < lines.Length ; i++)
		{
			if (string.IsNullOrEmpty (lines[i]) || lines[i].StartsWith ("#"))
				continue;

			// Columns 0 to 6 are required; column 7 is the image name, with le_image_1 as the
			// default, column 8 the event song and column 9 the animation name, both empty when
			// missing.
			string[]	tempStr = Globals.Split(lines[i],',',false);
            string imageName = "le_image_1";
            string eventSong = string.Empty;
            string animName = string.Empty;
            if (tempStr.Length > 7)
            {
                imageName = tempStr[7];
            }
            if (tempStr.Length > 8)
            {
                eventSong = tempStr[8];
            }
            if (tempStr.Length > 9)
            {
                animName = tempStr[9];
            }

            // Column 0 is both the config's first value and, below, the name handed to LiveEvent.
            LECustomConfig eventConfig = new LECustomConfig(tempStr[0], tempStr[1], tempStr[2], tempStr[3], tempStr[4], tempStr[5], tempStr[6] , imageName , eventSong, animName);
			if(eventConfig.isEventFileAvailable)
            {
                LiveEvent Event = null;
                // A failure while building one event is logged and that event is skipped, so one
                // bad entry does not stop the rest of the list from loading.
                try
                {
                    Event = new LiveEvent(tempStr[0], eventConfig);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Error : Not able to create event... " + ex);
                }

                if (Event != null)
                {
                    // Expired events get their cleanup here and never reach EventList, so every
                    // listed event had not expired at load time.
                    if (Event.IsEventExpired())
                    {
                        Event.CleanupOnEventExpier();
                    }
                    else
                    {
                        EventList.Add(Event);
                    }
                }
            }
		}
	}

	/// <summary>
	/// Returns true as soon as one event is running or upcoming; an unset or empty list gives
	/// false.
	/// </summary>
	public bool HasAnyValidEvent()
	{
		if(EventList != null && EventList.Count > 0)
		{
			for(int i=0; i < EventList.Count; i++)
			{
				if(EventList[i].IsEventRunning() || EventList[i].IsEventUpcomming())
				{
					return true;
				}
			}
		}
		return false;
	}
    
    /// <summary>
    /// Rebuilds the owned list from scratch on each call: first the robots from the owned-robots
    /// registry, then custom robots from every slot whose creation is complete.
    /// </summary>
    public void LoadOwnedRobotData()
    {
        if (m_lstOwnedRobots == null)
            m_lstOwnedRobots = new List<PlayerRobotInfo>();
        // Clearing keeps repeated calls from adding each robot twice.
        m_lstOwnedRobots.Clear();

        foreach (KeyValuePair<string, COwnedRobot> pair in COwnedRobotsInfo.Instance.GetOwnedRobotsList())
        {
            m_lstOwnedRobots.Add(new PlayerRobotInfo(pair.Value.m_sRobotName));
        }
        //Add BYOR robots 
        for (int nCustomRobotSlot = 0; nCustomRobotSlot < Globals.MAX_BYOR_SLOTS; nCustomRobotSlot++)
        {
            // A slot that exists but whose creation is not complete is skipped, so unfinished
            // custom robots cannot be picked.
            if (CustomRobotHandler.Instance.IsBYORRobotExistInSlot(nCustomRobotSlot))
            {
                CustomRobotData objCustomRobotData = CustomRobotHandler.Instance.GetCustomRobotInfo(nCustomRobotSlot);
                if (objCustomRobotData.IsRobotCreationComplete())
                {
                    string sRobotName = objCustomRobotData.CustomRobotName;
                    m_lstOwnedRobots.Add(new PlayerRobotInfo(sRobotName));
                }
            }
        }
    }


    #region Health Controll functions

    /// <summary>
    /// Returns the stored percentage as written, with no regeneration applied; UpdateRobotHealth is
    /// the method that adds regeneration. A stored value "80_5000" returns 80.
    /// </summary>
    public float GetHealthInPercent(string robotName)
    {
        if(CustomPlayerPref.HasKey(robotName + "_EventHealth"))
        {
            string result = CustomPlayerPref.GetString(robotName + "_EventHealth");
            string[] results = result.Split(new char[]{'_'});
            // A value with no underscore has no time stamp, so it is written back with the current
            // server time while the percentage stays the same.
            if(results.Length < 2)
            {
                SetHealthInPercent(robotName, Globals.ConvertToFloat(results[0]), ServerTimer.Instance.GetCurretTimeInSeconds);
            }
            return Globals.ConvertToFloat(results[0]);
        }
        else
        {
            // A robot with no stored entry starts at full health, and the entry is created now so
            // that later reads find a time stamp.
            SetHealthInPercent(robotName, 100, ServerTimer.Instance.GetCurretTimeInSeconds);  
            return 100;  
        }
    }

    /// <summary>
    /// Returns the server time in seconds at which the health was last written; for "80_5000" that
    /// is 5000.
    /// </summary>
    public long GetHealthTimeStamp(string robotName)
    {
        if(CustomPlayerPref.HasKey(robotName + "_EventHealth"))
        {
            string result = CustomPlayerPref.GetString(robotName + "_EventHealth");
            string[] results = result.Split(new char[]{'_'});
            // A value without a time stamp gets the current time written and returned, so the
            // elapsed time counts as zero.
            if(results.Length < 2)
            {
                SetHealthInPercent(robotName, Globals.ConvertToFloat(results[0]), ServerTimer.Instance.GetCurretTimeInSeconds);
                return ServerTimer.Instance.GetCurretTimeInSeconds;
            }
            // The value after the underscore is the time stamp in seconds.
            return Globals.ConvertToLong(results[1]);
        }
        else
        {
            SetHealthInPercent(robotName, 100, ServerTimer.Instance.GetCurretTimeInSeconds);
            return ServerTimer.Instance.GetCurretTimeInSeconds;
        }
    }

    /// <summary>
    /// Stores "percent_secs" under robotName + "_EventHealth"; for example 75 and 5000 are stored
    /// as "75_5000". Every write sets a new time stamp, so regeneration is measured from this
    /// moment.
    /// </summary>
    public void SetHealthInPercent(string robotName, float percent, long secs)
    {
        CustomPlayerPref.SetString(robotName + "_EventHealth", percent.ToString()+ "_" + secs.ToString() ,true);
    }
    
    /// <summary>
    /// Turns remaining armor into a percentage of the selected robot's full armor; with Armor 400
    /// and 100 remaining the result is 25.
    /// </summary>
    public void AssignRemainingHealth(float remainingArmor)
    {
        selectedRobot.healthPercent = (remainingArmor * 100f) / selectedRobot.r_playerRobotInfo.MyAPS.Armor;
    }
    
    /// <summary>
    /// Inverse of AssignRemainingHealth: 25 percent of Armor 400 gives 100.
    /// </summary>
    public float GetHealth(float healthPercent)
    {
        return (selectedRobot.r_playerRobotInfo.MyAPS.Armor * healthPercent) / 100;
    }

    /// <summary>
    /// Applies regeneration to the stored health and saves the result; a robot already at 100 is
    /// returned without any write.
    /// </summary>
    public float UpdateRobotHealth(PlayerRobotInfo robotInfo)
    {
        float currentHealth = GetHealthInPercent(robotInfo.RobotName);

        if(currentHealth < 100)
        {
            // Stored health 60, rate 0.15 and 100 seconds passed give 60 + 15 = 75, which is then
            // clamped to the 0 to 100 range.
            long timePassed = ServerTimer.Instance.GetCurretTimeInSeconds - GetHealthTimeStamp(robotInfo.RobotName);
            currentHealth += (GetHealthRegenCoefficient(robotInfo.MyAPS.Rank) * timePassed);
            currentHealth = Mathf.Clamp(currentHealth, 0 , 100);
            // Writing a new time stamp means the seconds just counted are not counted again on the
            // next call.
            SetHealthInPercent(robotInfo.RobotName, currentHealth, ServerTimer.Instance.GetCurretTimeInSeconds);
        }
        return currentHealth;
    }

    /// <summary>
    /// Picks the first row whose threshold is above Rank; with the defaults rank 1500 gets 0.175,
    /// and rank 5000 passes every threshold and gets the last row's rate, 0.2.
    /// </summary>
    private float GetHealthRegenCoefficient(int Rank)
    {
        for(var i = 0; i < RankToHealthCoefficients.GetLength(0); i++)
        {
            if(Rank < RankToHealthCoefficients[i, 0])
            {
                return RankToHealthCoefficients[i, 1];
            }
        }
        // Ranks at or above the last threshold use the last row's rate.
        return RankToHealthCoefficients[RankToHealthCoefficients.GetLength(0) -1, 1];
    }

    /// <summary>
    /// Returns the time needed to reach 100 at the rank's rate; health 50 at rank 300 (rate 0.125)
    /// gives 50 / 0.125 = 400 seconds, and full health gives zero.
    /// </summary>
    public TimeSpan GetTimeRemaining(int Rank, float currHelthPer)
    {
        // Clamping keeps the result at zero or more, even when the given health is below 0 or
        // above 100.
        float hourToWait = (100 - Mathf.Clamp(currHelthPer, 0 , 100))/ GetHealthRegenCoefficient(Rank);
        return TimeSpan.FromSeconds(hourToWait);
    }

    #endregion

    
    
	/// <summary>
	/// Returns the first event in EventList whose name matches, or null when none matches.
	/// </summary>
	public LiveEvent GetLiveEventInfo(string sEventName)
	{
		foreach (LiveEvent Event in EventList)
		{
			if (Globals.Equals (Event.eventName, sEventName))
			{
				return Event;
			}
		}
		
		return null;
	}
    
    /// <summary>
    /// Builds the AI opponent by copying the values that OpponentRobot derived from the event's
    /// difficulty mode onto a newly generated custom robot.
    /// </summary>
    public RobotInfo GetOpponentRobot(RobotInfo playerRobot, LiveEvent liveEvent)
    {
        // The name given here is the one used to generate the robot on the next line.
        OpponentRobot or = new OpponentRobot(playerRobot, liveEvent);
        RobotInfo oppenentRobot = Globals.GenerateCustomRobot(0, or.m_strRobotName, eLeague.NONE);
        oppenentRobot.m_objRobotInfo.m_eBehavior = or.eBhavior;
      
        oppenentRobot.SetBaseAps(or.aps);
        oppenentRobot.eSpLevel = or.m_spLevel;
        oppenentRobot.RobotAbility = or.m_eAbility;
        oppenentRobot.m_RobotAbilityValues.LoadValues(or.m_abilityVal, or.m_eAbility);
        oppenentRobot.tappableBuff = or.m_objAITappableBuff;
        // Elemental parts are made only when the opponent is elemental, has a part count above
        // zero and has a condition, and the condition yields an element for this player's robot.
        if (or.isElemental && or.noOfElementalParts > 0 && or.rpsCond != eRpsElementCond.NONE)
        {
            eElement conElement = Globals.GetConditionalElement(playerRobot, or.rpsCond);
            if (conElement != eElement.NONE)
            {
                Debug.Log("AI elemental " + conElement + " No of Parts " + or.noOfElementalParts + " Cat " + or.partCat);
				Globals.GenerateElementalParts(ref oppenentRobot.CustomRobotData, conElement, or.noOfElementalParts, or.partCat);
            }
        }
        // Logs the opponent's part in each of the six body-part slots, indexed 0 to 5.
        for (int nPart = 0; nPart < 6; nPart++)
        {
            Debug.Log("AI Part " + (eBodyPartType)nPart + " " + oppenentRobot.CustomRobotData.CustomRobotPartInfo[nPart]);
        }
        return oppenentRobot;
    }
}

/// <summary>
/// Pairs the robot the player picked for the event with its health percentage, and is read through
/// LiveEventsController.selectedRobot.
/// </summary>
public class SelectedRobot
{
    public PlayerRobotInfo r_playerRobotInfo;
    public float healthPercent;

    public SelectedRobot(PlayerRobotInfo r_playerRobotInfo, float healthPercent)
    {
        this.r_playerRobotInfo = r_playerRobotInfo;
        this.healthPercent = healthPercent;
    }
}

/// <summary>
/// Holds the opponent settings that GetOpponentRobot copies onto the generated robot; every value
/// is set in the constructor.
/// </summary>
class OpponentRobot
{
    public string m_strRobotName;
    public eCustomizationDecal m_eRobotDecal;
    public eRipOffLevel m_aiRipOffLevel;
    public eTappableBuff m_objAITappableBuff;
    public APS aps;
    public eSP_LEVEL m_spLevel;
    public eRobotAbility m_eAbility;
    public string m_abilityVal;
    public eRobotBehavior eBhavior;
    public bool isElemental = false;
    public int noOfElementalParts = 0;
    public eRobotCategory partCat;
    public eRpsElementCond rpsCond;

    /// <summary>
    /// Every value comes from the difficulty mode that the event's selected difficulty points to.
    /// </summary>
    public OpponentRobot(RobotInfo playerRobot, LiveEvent liveEvent)
    {
        // selectedDifficulty is used as an index into diffModes, so it must be a valid index for
        // that collection.
        DifficultyMode diffMode = liveEvent.diffModes[liveEvent.selectedDifficulty];
        m_strRobotName = "CR21";
        m_aiRipOffLevel = eRipOffLevel.High;
        m_objAITappableBuff = diffMode.GetAI1Buff();

        // The opponent's stats come from a rank that the difficulty mode derives from the player
        // robot's rank.
        aps = Globals.GetAPSFromRank(diffMode.GetOpponetRank(playerRobot.MyAPS.Rank));
        m_spLevel = diffMode.GetAiSpLevel();
        eBhavior = diffMode.GetAIbehavior(liveEvent.GetMileStone(), liveEvent.GetWinSteak());
        
        // Robots that are not custom are passed as having no element, eElement.NONE.
        this.isElemental = diffMode.IsAiElemental(playerRobot.MyAPS.Rank, playerRobot.IsCustomRobot ? playerRobot.CustomRobotData.IsAnyPartElement() : eElement.NONE);
        if (isElemental)
        {
            noOfElementalParts = diffMode.GetAIElemetalPartNo(playerRobot.MyAPS.Rank, playerRobot.CustomRobotData.IsAnyPartElement());
            partCat = diffMode.GetAIPartCategory();
            rpsCond = diffMode.GetRPSCondition();
        }
        // Decal, ability and ability value are the same fixed values for every opponent.
        m_eRobotDecal = eCustomizationDecal.Base;
        m_eAbility = eRobotAbility.None;

        m_abilityVal = string.Empty;
    }
}

/// <summary>
/// The heal popup: it shows the selected robot's health and regeneration countdown and offers
/// healing for gold, score points or a rewarded ad.
/// </summary>
public class RobotHealPopup : PopupMessageScreen
{
	LiveEventsUIController 	m_objLiveEventsController;
	private Transform		m_transPlayer;
	private Transform 		m_transPlayerRoboIcon;
	private SpriteText 		m_txtPlayerRoboName;
	private SpriteText 		m_txtPlayerRoboRank;
	private Transform 		m_transPlayerRoboHealth;
	private GameObject		regen_effect;
	private SpriteText 		m_txtPlayerRoboHealth;
	private SpriteText 		m_txtPlayerRoboElement;
	private UIButton 		m_btnClose;
	private SpriteText 		m_txtScore;
	private SpriteText 		m_txtHealTime;
	private Transform		m_transPricingSection;
	private UIButton 		m_btnGold;
	private SpriteText 		m_txtGoldHealPercetage;
	private UIButton 		m_btnScore;
	private SpriteText 		m_txtScoreHealPercetage;
	private UIButton 		m_btnWatch;
	private SpriteText 		m_txtWatchHealPercetage;
	private SpriteText		m_txtHealthMax;

	int						m_iGoldCost;
	int						m_iScoreCost;
    bool                    bIsPlayVideoAvaiable;


	/// <summary>
	/// Seconds left before LateUpdate re-reads stored health; it is reset from healthUpdateFreq.
	/// </summary>
	private float 			updateTime = 10.0f;
	/// <summary>
	/// Real time in seconds at the last countdown step, used so the countdown follows real time and
	/// not scaled game time.
	/// </summary>
	private float lastRealTime;
	/// <summary>
	/// Real seconds between the last two countdown steps.
	/// </summary>
	private float runningTime;

	/// <summary>
	/// Time still needed to reach full health, counted down each frame while the pricing section is
	/// visible.
	/// </summary>
	private TimeSpan		remainingTimeSpan;

	/// <summary>
	/// Handlers must be found before InitScreen wires the buttons, because InitScreen uses the
	/// button fields.
	/// </summary>
	void Start()
	{
		base.Start();
		
		GetAllHandler();
		InitScreen();
	}

	/// <summary>
	/// Each lookup uses a fixed child path under m_CM, so renaming a child in the popup's hierarchy
	/// breaks that lookup.
	/// </summary>
	public void GetAllHandler()
	{
		if( m_objLiveEventsController == null)
		{
			m_objLiveEventsController = GameObject.Find("LiveEventsUIController").GetComponent<LiveEventsUIController>();
		}

		// The robot card's parts are found under this player transform.
		m_transPlayer = Utility.FindTransform(m_CM, "player");
		m_transPlayerRoboIcon = m_transPlayer.Find("robot_img");
		
		m_txtPlayerRoboName = m_transPlayer.Find("name_bg/robot_name").GetComponent<SpriteText>();
		m_txtPlayerRoboRank = m_transPlayer.Find("rank_bg/robot_rank").GetComponent<SpriteText>();
		
		m_transPlayerRoboHealth = m_transPlayer.Find("health_bg/health_empty/health_fill");
		regen_effect = m_transPlayer.Find("health_bg/regen_effect").gameObject;
		m_txtPlayerRoboHealth = m_transPlayer.Find("health_bg/health_txt").GetComponent<SpriteText>();

		m_txtPlayerRoboElement = m_transPlayer.Find("rps_info/rps_element").GetComponent<SpriteText>();

		m_btnClose = Utility.FindTransform(m_CM, "popup_close_btn").GetComponent<UIButton>();

		m_txtScore = Utility.FindTransform(m_CM, "score_points").GetComponent<SpriteText>();
		m_txtHealTime = Utility.FindTransform(m_CM, "heal_time").GetComponent<SpriteText>();

		m_transPricingSection = Utility.FindTransform(m_CM, "pricing_section");
		m_btnGold = m_transPricingSection.Find("gold_btn").GetComponent<UIButton>();
		m_txtGoldHealPercetage = m_btnGold.transform.Find("heal_percentage").GetComponent<SpriteText>();
		m_btnScore = m_transPricingSection.Find("score_btn").GetComponent<UIButton>();
		m_txtScoreHealPercetage = m_btnScore.transform.Find("heal_percentage").GetComponent<SpriteText>();
		m_btnWatch = m_transPricingSection.Find("watch_btn").GetComponent<UIButton>();
		m_txtWatchHealPercetage = m_btnWatch.transform.Find("heal_percentage").GetComponent<SpriteText>();

		m_txtHealthMax = Utility.FindTransform(m_CM, "health_max_txt").GetComponent<SpriteText>();
	}

	/// <summary>
	/// Hooks each button to its handler; the handlers act on the selected robot and event at click
	/// time.
	/// </summary>
	private void InitScreen()
	{
		m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);

		m_btnGold.SetValueChangedDelegate(CallbackGoldBtnClicked);
		m_btnScore.SetValueChangedDelegate(CallbackScoreBtnClicked);
		m_btnWatch.SetValueChangedDelegate(CallbackWatchBtnClicked);

	}

	/// <summary>
	/// The screen is activated before its contents are refreshed.
	/// </summary>
	public void ShowScreen()
	{
		gameObject.SetActive(true);

		UpdateScreen();
		ChangSpriteTextObject(gameObject);
	}
	
	/// <summary>
	/// Refreshes costs, heal amounts and button states from the selected event each time the popup
	/// is shown.
	/// </summary>
	public void UpdateScreen()
	{
		// Restarts the LateUpdate refresh interval.
		updateTime = LiveEventsController.Instance.healthUpdateFreq;
		UpdatePlayerRobotCard();

		m_iGoldCost = LiveEventsController.Instance.selectedEvent.GetHPCostInGold();
		m_btnGold.Text = "$ " + m_iGoldCost.ToString();

		m_iScoreCost = LiveEventsController.Instance.selectedEvent.GetHPCostInMP();
		// The score button works only when the event's score points cover the cost.
		m_btnScore.controlIsEnabled = m_iScoreCost <= LiveEventsController.Instance.selectedEvent.GetScorePoints();
		m_btnScore.Text = m_iScoreCost.ToString();
		

		m_txtGoldHealPercetage.Text = GetValueText("heal_text") + " " + LiveEventsController.Instance.selectedEvent.goldHealPercent + "%";
		m_txtScoreHealPercetage.Text = GetValueText("heal_text") + " " + LiveEventsController.Instance.selectedEvent.scorePointsHealPercent + "%";
		m_txtWatchHealPercetage.Text = GetValueText("heal_text") + " " + LiveEventsController.Instance.selectedEvent.adHealPercent + "%";
        // Ad availability is read again on each refresh, so the watch button reflects the state at
        // the moment the popup opens.
        if (RGAdSupportManager.IsVideoAvailable("EVENT_PREFIGHT"))
        {
            bIsPlayVideoAvaiable = true;
        }
        else
        {
            bIsPlayVideoAvaiable = false;
        }
        if (Debug.isDebugBuild)
        {
            Debug.Log("Admonetization : fyber free boost -> " + bIsPlayVideoAvaiable);
        }
        // The watch button needs both the global ad flag and an available video.
        m_btnWatch.controlIsEnabled = Globals.gSupersonicEnable && bIsPlayVideoAvaiable;
	}

	public void HideScreen()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Redraws the robot card and either starts the heal countdown or shows the maxed-out state.
	/// </summary>
	private void UpdatePlayerRobotCard()
	{
		// When no texture is found, the icon keeps whatever texture it had before.
		Texture icon = null;
		if(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.IsCustomRobot)
		{
			icon= Utility.GetRobotSnapshot(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
		}
		else
		{	
			string path = "robotscards_ab/robot_bios_cards_medium/" + LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName  + "_card_0";
            icon = (Texture)AssetBundles.LoadResource(path, null, typeof(Texture));
		}
		
		// Only a found texture replaces the icon.
		if(icon != null)
		{
			m_transPlayerRoboIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", icon);
		}
		
		m_txtPlayerRoboName.Text = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotDisplayName.ToUpper ();
		m_txtPlayerRoboRank.Text = "* " + LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.MyAPS.Rank.ToString();

        m_txtScore.Text = GetValueText("total_event_points_text") + " : " + LiveEventsController.Instance.selectedEvent.GetScorePoints().ToString();
		
		float healthPercent = LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName);
		// The health bar is scaled on X by the fraction, so 50 percent shows a half-width bar.
		m_transPlayerRoboHealth.localScale = new Vector3( healthPercent /100, 1, 1);
		m_txtPlayerRoboHealth.Text = ((int)healthPercent).ToString();

		regen_effect.SetActive(healthPercent < 100);
		// Below full health the pricing section and countdown are shown; at full health both are
		// hidden and the maxed-out text is shown.
		if(healthPercent < 100)
		{
			m_transPricingSection.gameObject.SetActive(true);
			m_txtHealthMax.Text = string.Empty;
			m_txtHealTime.gameObject.SetActive(true);

			// Starting the countdown records the current real time so LateUpdate measures elapsed
			// real time from this moment.
			remainingTimeSpan = LiveEventsController.Instance.GetTimeRemaining(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.MyAPS.Rank, healthPercent);
			lastRealTime = Time.realtimeSinceStartup;
			runningTime = 0;
			
			// Days are folded into the hours, so 400 seconds shows as 00H:06M:40S and 26 hours
			// shows as 26H.
			m_txtHealTime.Text = GetValueText("healthregen_text") + " " + string.Format("{0:D2}H:{1:D2}M:{2:D2}S",(remainingTimeSpan.Days * 24 + remainingTimeSpan.Hours) , 
			                                                                            remainingTimeSpan.Minutes,
			                                                                            remainingTimeSpan.Seconds);
		} 
		else 
		{
			// At full health the heal options are hidden, so no paid heal can be bought.
			m_txtHealthMax.Text = GetValueText("robot_maxed_out_text");
			m_transPricingSection.gameObject.SetActive(false);
			m_txtHealTime.gameObject.SetActive(false);
		}

		// Only custom robots can have an element; others show no element symbol.
		eElement playerRoboElement = LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.IsCustomRobot?LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.CustomRobotData.IsAnyPartElement():eElement.NONE;
		if(playerRoboElement == eElement.NONE)
		{
			m_txtPlayerRoboElement.Text = string.Empty;
		}
		else
		{
			m_txtPlayerRoboElement.Text = Globals.GetElementSymbol(playerRoboElement);
		}
	}

	/// <summary>
	/// Closing hides this popup and goes back to the pre-fight screen.
	/// </summary>
	private void CallbackCloseBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		m_objLiveEventsController.HideCustomPopUp(ePopupType.ROBOT_HEAL_POPUP);
		m_objLiveEventsController.ShowScreen("EventPrefightScreen"); 
	}

	/// <summary>
	/// Pays gold for a heal of goldHealPercent; if cash is short it opens the mini store or an
	/// insufficient-funds message.
	/// </summary>
	private void CallbackGoldBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		// Cash is cast to int before it is compared with the cost.
		if((int)SecureData.UserData.Instance.Balance.Cash >= m_iGoldCost)
		{
			SecureData.UserData.Instance.Balance.SubtractCash(m_iGoldCost);

            //GOW
            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                Dictionary<string, long> gp = new Dictionary<string, long>();
                gp.Add("ROBOT_HEAL", -1);
                gp.Add("GOLD_COINS_SINK", -m_iGoldCost);
                RGGameOfWhalesManager.Converting("ROBOT_HEAL", gp);
            }

            

			// The stored value is read without applying regeneration, and the write below sets a
			// new time stamp, so regeneration restarts from this heal.
			float healthPercent = LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName);
			healthPercent = healthPercent + LiveEventsController.Instance.selectedEvent.goldHealPercent;
			healthPercent = Mathf.Clamp (healthPercent, 0, 100);
			// Health 70 with goldHealPercent 50 stores 100, because the clamp stops at 100.
			LiveEventsController.Instance.SetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName, healthPercent, ServerTimer.Instance.GetCurretTimeInSeconds);
            UpdatePlayerRobotCard();
			m_objLiveEventsController.UpdateUserDataOnScreen();

            
            if (Globals.gRGAEnable)
            {
                Globals.SendRGA("Robot_Healing" 
				                , LiveEventsController.Instance.selectedEvent.eventName
				                , LiveEventsController.Instance.selectedEvent.GetCurrentMileStoneNumber().ToString()
				                , LiveEventsController.Instance.selectedEvent.selectedDifficulty.ToString()
				                , LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName + "." + LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.MyAPS.Rank
                                , "Heal"
				                , "Gold"
				                , string.Empty, string.Empty, string.Empty
				                , LiveEventsController.Instance.selectedEvent.GetScorePoints().ToString()
				                , "Sink", "3"
				                , m_iGoldCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
            }
		} 
		else 
		{
			// The shortfall is what the mini store is asked to cover; for example, cost 30 with
			// cash 10 gives 20.
			int iDiff = m_iGoldCost - (int)SecureData.UserData.Instance.Balance.Cash;
            // The mini store opens only when it can offer this shortfall; otherwise a plain
            // message is shown.
            if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, iDiff))
            {
                m_objLiveEventsController.SetMinistoreData(eStoreType.CASH, iDiff, "RobotHealPopup", "RobotHealth");
                m_objLiveEventsController.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
            }
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("insufficient_funds_text"), 
					(IUIObject callback)=>
				{
                    ClosePopUpMessage();
				}
		    	);
		    }
		} 
	}

	/// <summary>
	/// Spends event score points for a heal of scorePointsHealPercent; with too few points nothing
	/// changes except the button state.
	/// </summary>
	private void CallbackScoreBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		// Points are checked again here, even though the button was enabled by the same test,
		// because points can change while the popup is open.
		if(LiveEventsController.Instance.selectedEvent.GetScorePoints() >= m_iScoreCost)
		{
			LiveEventsController.Instance.selectedEvent.SubtractScorePoints(m_iScoreCost);
			float healthPercent = LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName);
			healthPercent = healthPercent + LiveEventsController.Instance.selectedEvent.scorePointsHealPercent;
			healthPercent = Mathf.Clamp (healthPercent, 0, 100);
			LiveEventsController.Instance.SetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName, healthPercent, ServerTimer.Instance.GetCurretTimeInSeconds);
            UpdatePlayerRobotCard();
			m_objLiveEventsController.UpdateUserDataOnScreen();
            if (Globals.gRGAEnable)
            {
                Globals.SendRGA("Robot_Healing"
				                , LiveEventsController.Instance.selectedEvent.eventName
				                , LiveEventsController.Instance.selectedEvent.GetCurrentMileStoneNumber().ToString()
				                , ((eEventDifficulty)LiveEventsController.Instance.selectedEvent.selectedDifficulty).ToString()
				                , LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName + "." + LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.MyAPS.Rank
                                , "Heal"
				                , "Score"
				                , string.Empty, string.Empty, string.Empty
				                , LiveEventsController.Instance.selectedEvent.GetScorePoints().ToString()
				                , string.Empty, string.Empty, string.Empty, string.Empty);
            }
		} 


		// Runs whether or not the heal happened, so the button turns off once the remaining points
		// no longer cover the cost.
		m_btnScore.controlIsEnabled = m_iScoreCost <= LiveEventsController.Instance.selectedEvent.GetScorePoints();
	}

	/// <summary>
	/// Starts a rewarded ad; it adds no health itself, and AddFreeHealth is the method that applies
	/// adHealPercent.
	/// </summary>
	private void CallbackWatchBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

		// Without a connection the player sees a warning and no ad is requested.
		if(!Utility.CheckInternetConnection())
		{
			ShowPopUpMessage(	NotifyPopUp.NOTIFY_OK, GetValueText("warning_title"), GetValueText("no_internet_msg"),
							 	null, 
							 	(IUIObject callback)=>
							 	{
							 		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
							 		ClosePopUpMessage();
							 	}
							);
			return;
		}

        // Availability is checked again at click time, since it may have changed after
        // UpdateScreen enabled the button.
        if (RGAdSupportManager.IsVideoAvailable("EVENT_PREFIGHT"))
        {
            RGAdSupportManager.ShowVideoRewardAd("EVENT_PREFIGHT", null);
        }
		else
		{ 
			ShowPopUpMessage(	NotifyPopUp.NOTIFY_OK, null, GetValueText("adcolony_no_video"),
								null,
							  	(IUIObject obj1)=>
							 	{
							 		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
							 		ClosePopUpMessage();
							 	}
							  );
		}
	}

	/// <summary>
	/// Adds adHealPercent to the stored health, capped at 100, sets a new time stamp, redraws the
	/// card and sends analytics.
	/// </summary>
	public void AddFreeHealth()
	{
		float healthPercent = LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName);
		healthPercent = healthPercent + LiveEventsController.Instance.selectedEvent.adHealPercent;
		healthPercent = Mathf.Clamp (healthPercent, 0, 100);
		// As with the paid heals, the new time stamp restarts regeneration from this moment.
		LiveEventsController.Instance.SetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName, healthPercent, ServerTimer.Instance.GetCurretTimeInSeconds);
        UpdatePlayerRobotCard();
		m_objLiveEventsController.UpdateUserDataOnScreen();
        if (Globals.gRGAEnable)
        {
            Globals.SendRGA("Robot_Healing"
			                , LiveEventsController.Instance.selectedEvent.eventName
			                , LiveEventsController.Instance.selectedEvent.GetCurrentMileStoneNumber().ToString()
			                , LiveEventsController.Instance.selectedEvent.selectedDifficulty.ToString()
			                , LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName + "." + LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.MyAPS.Rank
			                , "Heal"
			                , "Ad"
			                , string.Empty, string.Empty, string.Empty
			                , LiveEventsController.Instance.selectedEvent.GetScorePoints().ToString()
			                , string.Empty, string.Empty, string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// Does the same as the close button, but without the tap sound.
	/// </summary>
	public void HandleBackKey()
	{
		m_objLiveEventsController.HideCustomPopUp(ePopupType.ROBOT_HEAL_POPUP);
		m_objLiveEventsController.ShowScreen("EventPrefightScreen"); 
	}
	

	/// <summary>
	/// Runs two timers: a periodic refresh of stored health every healthUpdateFreq seconds, and a
	/// countdown updated each frame while the pricing section is visible.
	/// </summary>
	void LateUpdate()
	{
		updateTime -= Time.deltaTime;

		// Uses scaled Time.deltaTime, so this refresh slows down or stops when the game's time
		// scale changes.
		if(updateTime <= 0)
		{
			updateTime = LiveEventsController.Instance.healthUpdateFreq;

			if(LiveEventsController.Instance.selectedRobot != null)
			{
                // Reads stored health without applying regeneration; the refresh shows the stored
                // value, which changes only when something writes it.
                float healthPercent = LiveEventsController.Instance.GetHealthInPercent(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.RobotName);
                m_transPlayerRoboHealth.localScale = new Vector3(healthPercent / 100, 1, 1);
                m_txtPlayerRoboHealth.Text = ((int)healthPercent).ToString();

                regen_effect.SetActive(healthPercent < 100);
                // This text shows hours and minutes only; the per-frame countdown below overwrites
                // it with seconds while the pricing section is visible.
                TimeSpan diffTime = LiveEventsController.Instance.GetTimeRemaining(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo.MyAPS.Rank, healthPercent);
                m_txtHealTime.Text = GetValueText("healthregen_text") + " " + string.Format("{0:D2}H : {1:D2}M", (diffTime.Days * 24 + diffTime.Hours),
                                                                                     diffTime.Minutes);
                // Reaching full health switches the popup to its maxed-out state, which also stops
                // the per-frame countdown.
                if (healthPercent >= 100)
                {
                    UpdatePlayerRobotCard();
                    m_txtHealthMax.Text = GetValueText("robot_maxed_out_text");
                    m_transPricingSection.gameObject.SetActive(false);
                    m_txtHealTime.gameObject.SetActive(false);
                }
            }
		}


		//second
		if(m_transPricingSection.gameObject.activeSelf)
		{
			// The countdown runs until the remaining time drops below zero.
			if(remainingTimeSpan >= TimeSpan.FromSeconds(0))
			{
				// Real time is used so the countdown keeps pace with the server-time regeneration
				// even when the game's time scale changes.
				runningTime = Time.realtimeSinceStartup - lastRealTime;
				lastRealTime = Time.realtimeSinceStartup;
				remainingTimeSpan = remainingTimeSpan.Subtract(TimeSpan.FromSeconds(runningTime));
				lastRealTime = Time.realtimeSinceStartup;
				m_txtHealTime.Text = GetValueText("healthregen_text") + " " + string.Format("{0:D2}H:{1:D2}M:{2:D2}S",(remainingTimeSpan.Days * 24 + remainingTimeSpan.Hours) , 
				                                                                            remainingTimeSpan.Minutes,
				                                                                            remainingTimeSpan.Seconds);
			}
			else
			{
				// Once the countdown has run out, the stored health gets its regeneration and the
				// periodic refresh is forced to run on the next frame, where full health hides the
				// pricing section.
				updateTime = 0;
				LiveEventsController.Instance.UpdateRobotHealth(LiveEventsController.Instance.selectedRobot.r_playerRobotInfo);
			}
		}
	}
}
