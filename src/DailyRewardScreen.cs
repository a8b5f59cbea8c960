/*
 * Shows a daily login reward screen: it loads a reward table from a text file, asks a time server
 * for today's date, and compares that date with the last collection date stored in player prefs.
 * From that comparison it shows a reward, resets the streak, or goes straight to the title screen.
 * ShowScreen starts CheckDateFromServer, which calls UpdateScreenData to build the upcoming-days
 * list, today's card and the next milestone card, and then runs the animate coroutine. The collect
 * button calls CollectReward, which records the server date and starts animate_collection; that
 * coroutine grants the reward, raises the stored streak count and returns to the title screen. The
 * streak count, next milestone and last date are held in static fields mirrored to
 * CustomPlayerPref through static properties.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using PolishShift.DC;

public class DailyRewardScreen : PopupMessageScreen, IScreen
{	
	/// <summary>
	/// ShowScreen overwrites this only when it is passed a nonzero value, so a call with 0 keeps
	/// the previous index. It is static, so every instance shares the value.
	/// </summary>
	static int m_iIndex								= 0;
	static int m_iSubIndex							= 0;
	/// <summary>
	/// Static reward table in file order. GetRewardIndex indexes it by position, not by m_iDay, so
	/// a day maps to the right entry only when the lines run in day order from 1 and there are at
	/// least m_iTotalRewards of them.
	/// </summary>
	public static List<Reward> m_lRewards			= null;
	/// <summary>
	/// UpdateScreenData sets this to the stored streak count plus one; with 3 rewards collected,
	/// today is day 4.
	/// </summary>
	public int m_iTodaysRewardIndex					= 0;
	/// <summary>
	/// First milestone day. InitScreen replaces it with the quantity of the FIRST_MILESTONE_REWARD
	/// virtual item when that item exists.
	/// </summary>
	public int m_iFirstMilestone					= 20;
	public bool m_bIsRewardAvailable				= false;	
	/// <summary>
	/// Used only as a margin in GetNextRewardMilestone: the milestone advances once the streak gets
	/// within this many days plus one of it.
	/// </summary>
	public int m_iDisplayElementsInScrollList		= 5;
	/// <summary>
	/// Cycle length of the reward table; GetRewardIndex wraps streak days modulo this value.
	/// </summary>
	public int m_iTotalRewards						= 40;
	
	/// <summary>
	/// Key and IV used by UpdateMilestonesData to decrypt the milestone overrides stored in
	/// PlayerPrefs.
	/// </summary>
	private static byte[] rKey 						= System.Text.Encoding.ASCII.GetBytes("PLACEHOLDER_AES_KEY_32_BYTES_XXX");
    private static byte[] rIV 						= System.Text.Encoding.ASCII.GetBytes("PLACEHOLDER_IV16");	
	/// <summary>
	/// Set only after a successful server reply in CheckDateFromServer; CollectReward writes it as
	/// the last collection date.
	/// </summary>
	private DateTime serverDate;
	/// <summary>
	/// Seconds the server poll in CheckDateFromServer waits before giving up. It is counted from
	/// Time.deltaTime, so it is scaled game time.
	/// </summary>
	public float maxTimeOut = 10.0f;
    private Transform m_transCollect				= null;
	private Transform m_transDailyRewardsScrollList	= null;
    private Transform m_transDailyRewardsHeading	= null;
	private Transform m_transWaitinPopup			= null;
	
	private UIButton m_objCollect					= null;
	/// <summary>
	/// Guards CollectReward against repeated taps. It is set on the first tap and cleared only when
	/// UpdateScreenData rebuilds the screen.
	/// </summary>
	private bool m_bIsCollecting					= false;
	
	private UIScrollList m_objDailyRewardsScrollList = null;
	
	private Transform m_transCollectCTA				= null;
	private SpriteText m_objrewardHeader			= null;
	private SpriteText m_objrewardDesc				= null;
	private GameObject m_objBlast					= null;
	/// <summary>
	/// Set by DisplayTodaysReward and read by animate_collection to decide what to grant.
	/// </summary>
	public Reward m_objTodaysReward					= null;
	
	/// <summary>
	/// Local positions applied when the cards are parented under todays_reward and
	/// milestone_reward.
	/// </summary>
	private Vector3 Card_Todays_Reward_Pos 			= new Vector3(0.0f,3.24f,-0.5f);
	private Vector3 Card_Next_Milestone_Reward_Pos 	= new Vector3(11.75f,-6.65f,-0.5f);
	/// <summary>
	/// Applied to the image of every future-day card in the scroll list, so those cards show at 60%
	/// alpha.
	/// </summary>
	private Color disableColor 						= new Color(1.0f,1.0f,1.0f,0.6f);
   	private MainController m_objMainControllerHandle= null;

	// DailyRewardPlayerPrefs
	public const string Key_TOTAL_REWARDS_COLLECTED 				= "TotalRewardsCollected";
	public const string Key_NEXT_MILESTONE 							= "NextMilestone";
	public const string Key_LAST_REWARD_COLLECTE_DATE 				= "LastRewardCollectedDate";		
	/// <summary>
	/// Caches for the static properties below. Every property get re-reads CustomPlayerPref, so
	/// these fields hold only the last value read or written.
	/// </summary>
	public static int m_iTotalRewardsCollected 						= 0;
	public static int m_iNextMilestone 								= 0;
	public static string m_sLastRewardCollectedDate					= null;
	/// <summary>
	/// Consecutive days collected. animate_collection adds one per collection, and
	/// CheckDateFromServer resets it to 0 after a missed day.
	/// </summary>
	public static int iTotalRewardsCollected
	{
	    get
		{
			m_iTotalRewardsCollected = CustomPlayerPref.GetInt(Key_TOTAL_REWARDS_COLLECTED);
			return m_iTotalRewardsCollected;
		}
		set
		{
			m_iTotalRewardsCollected = value;
			CustomPlayerPref.SetInt(Key_TOTAL_REWARDS_COLLECTED, m_iTotalRewardsCollected, true);
		}
	}
	/// <summary>
	/// Stored next milestone day; in the code shown, only GetNextRewardMilestone sets it.
	/// </summary>
	public static int iNextMilestone
	{
	    get
		{
			m_iNextMilestone = CustomPlayerPref.GetInt(Key_NEXT_MILESTONE);
			return m_iNextMilestone;
		}
		set
		{
			m_iNextMilestone = value;
			CustomPlayerPref.SetInt(Key_NEXT_MILESTONE, m_iNextMilestone, true);
		}
	}
	/// <summary>
	/// Last collection day as an unpadded year-month-day string. CollectReward writes it from the
	/// server date, and CheckDateFromServer parses it back with the same field order.
	/// </summary>
	public static string sLastRewardCollectedDate
	{
	    get
		{
			m_sLastRewardCollectedDate = CustomPlayerPref.GetString(Key_LAST_REWARD_COLLECTE_DATE);
			return m_sLastRewardCollectedDate;
		}
		set
		{
			m_sLastRewardCollectedDate = value;
			CustomPlayerPref.SetString(Key_LAST_REWARD_COLLECTE_DATE, m_sLastRewardCollectedDate, true);
		}
	}
	

	/// <summary>
	/// Handles are looked up before InitScreen and before any ShowScreen call, because later
	/// methods use them without null checks.
	/// </summary>
	void Start () 
	{
		base.Start();		
		GetAllHandler();
		InitScreen();
	}
	
	/// <summary>
	/// Finds child objects under m_CM by name; a missing object throws when its component is
	/// fetched.
	/// </summary>
	public void GetAllHandler()
	{
		// The MainController handle stays null when MainUIController is missing, yet HideScreen,
		// animate and the date check all dereference it.
		GameObject moainControllerObj = GameObject.Find ("MainUIController");
		if(moainControllerObj!=null)
		{	
			m_objMainControllerHandle = moainControllerObj.GetComponent<MainController>();
		}
		m_transCollect = Utility.FindTransform(m_CM, "collect_button");
		m_objCollect = m_transCollect.GetComponent<UIButton>();
		m_objCollect.SetValueChangedDelegate(CollectReward);
		m_transDailyRewardsScrollList = Utility.FindTransform(m_CM, "dailyRewardsScrollList");
		m_objDailyRewardsScrollList = m_transDailyRewardsScrollList.GetComponent<UIScrollList>();
		m_transWaitinPopup = Utility.FindTransform(m_CM, "waiting_popup_bg");
		m_objrewardHeader = Utility.FindTransform(m_CM, "header_txt").GetComponent<SpriteText>();
		m_objrewardDesc = Utility.FindTransform(m_CM, "desc_txt").GetComponent<SpriteText>();		
		m_objBlast = Utility.FindTransform(m_CM, "blast").gameObject;
		m_transCollectCTA = Utility.FindTransform(m_CM, "collectcta_btn");
				
	}
	
	public void InitScreen()
	{
		// Parses the reward table first. Then, when the item catalogue is loaded, the
		// FIRST_MILESTONE_REWARD virtual item overrides the first milestone.
		ReadDataFromTextFile();
		ZalreLia.PricingTool.Item virtualItem =  null;
		if(Globals.virtualItems != null)
			virtualItem	= Globals.virtualItems.GetItem("FIRST_MILESTONE_REWARD");		
		
		if(virtualItem!=null)
		{
			m_iFirstMilestone = virtualItem.Quantity;
		}		
	}
	
	/// <summary>
	/// Activates the screen with the waiting popup showing and starts the server date check.
	/// UpdateScreenData hides the popup once the date allows a reward.
	/// </summary>
	public void ShowScreen(int index, int subIndex)
	{
		// Zero means keep the previously stored index.
		if (index != 0)
		{
			m_iIndex = index;
		}
		
		if (subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		
		gameObject.SetActive(true);
		m_transWaitinPopup.gameObject.SetActive(true);
		StartCoroutine(CheckDateFromServer());
	}
	
	
	/// <summary>
	/// Writes the device's local date, not the server date, as the last collection date and
	/// rebuilds the screen directly, skipping the server check.
	/// </summary>
	public void CheatCodeForDailyRewardsScreen()
	{
		DateTime today = DateTime.Now;
		today.AddDays(1);
		sLastRewardCollectedDate = String.Format ("{0}-{1}-{2}", today.Year, today.Month, today.Day);
		UpdateScreenData();
	}
   
	/// <summary>
	/// Removes the looping fade on the collect prompt and the spinning reward background started by
	/// animate. Deactivating the object then also stops any coroutine still running on it.
	/// </summary>
	public void HideScreen()
	{
		m_objMainControllerHandle.obj_FadeSystem.RemoveLoops();
		m_objMainControllerHandle.obj_RotateSystem.RemoveLoops();
		gameObject.SetActive(false);
		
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

    /// <summary>
    /// The back target and every early exit of the date check both lead to the title screen.
    /// </summary>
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
	/// Uses fixed en-US rules regardless of device culture. This turns a lowercase type such as
	/// currency into Currency, so Enum.Parse matches the NewRewardType name.
	/// </summary>
	public static string ToTitleCase(string str)
	{
		TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
		return myTI.ToTitleCase (str);
	}
	
	public void ReadDataFromTextFile()
	{
		// Each non-comment line holds day,type,subtype,quantity. A malformed line throws from
		// Convert or Enum.Parse and ends the parse.
		string filedata			= Utility.GetFileData("DailyRewards.txt");		
		string[] localChunks	= filedata.Split(new Char [] {'\n'});
		if(UnityEngine.Debug.isDebugBuild)
			UnityEngine.Debug.Log("--------------------------- DailyRewards data : "+filedata);		
		
		
		// The list is static and created only when null, so each call appends to any entries it
		// already holds.
		if(m_lRewards == null)
			m_lRewards = new List<Reward>();
		
		for(int i = 0; i < localChunks.Length; i++)
		{
			string localTemp= localChunks[i];
			// Lines starting with # and blank lines are skipped.
			if(false == localTemp.StartsWith("#") && localTemp.Trim() != string.Empty)
			{				
				string[] localData = localTemp.Split(new Char [] {','});
				Reward objReward = new Reward();
				objReward.m_iDay = Convert.ToInt32(localData[0]);
				objReward.m_eType = (NewRewardType)Enum.Parse(typeof(NewRewardType),ToTitleCase( localData[1]));			
				// The subtype is lowercased so later Contains checks such as cash, coin and the
				// booster names match.
				objReward.m_sSubType = localData[2].ToLower();		
				objReward.m_iQuantity =  Convert.ToInt32(localData[3]);	
				m_lRewards.Add(objReward);
			}
		}
	}
	
	/// <summary>
	/// Overrides entries of the loaded table with lines decrypted from the
	/// DailyRewardsMilestonesData pref. The pref is optional, and nothing changes when it is
	/// absent.
	/// </summary>
	public void UpdateMilestonesData()
	{
		if(PlayerPrefs.HasKey("DailyRewardsMilestonesData"))
		{			
			string filedata			= Utility.Decrypt_Aes(PlayerPrefs.GetString("DailyRewardsMilestonesData"), rKey, rIV);			
			string[] localChunks	= filedata.Split(new Char [] {'\n'});
			for(int i = 0; i < localChunks.Length; i++)
			{
				string[] localData = localChunks[i].Split(new Char [] {','});
				// Lines with fewer than four fields are ignored. A day matching no entry changes
				// nothing, and only the first entry with that day is replaced.
				if(localData.Length > 3)
				{			
					foreach(Reward objReward in m_lRewards)
					{
						int day = Convert.ToInt32(localData[0]);
						if(objReward.m_iDay == day)
						{
							objReward.m_eType = (NewRewardType)Enum.Parse(typeof(NewRewardType),ToTitleCase( localData[1]));			
							objReward.m_sSubType = localData[2].ToLower();		
							objReward.m_iQuantity =  Convert.ToInt32(localData[3]);
							break;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a 1-based streak day to a 0-based table position, wrapping every m_iTotalRewards days.
	/// With 40 rewards, day 1 gives 0, day 40 gives 39 (a zero remainder maps to the last entry),
	/// and day 41 gives 0. Zero or negative days give -2, which is outside the list.
	/// </summary>
	private int GetRewardIndex(int totalContinuousDays)
	{
		int index = -1;
		if(totalContinuousDays <= 0)
		{
			index = -1;
		}		
		else if (totalContinuousDays % m_iTotalRewards == 0) 
		{
			index = m_iTotalRewards;
		} 
		else 
		{
			index = totalContinuousDays % m_iTotalRewards;
		}						
		
		return index - 1;
	}
	
	/// <summary>
	/// Fills the static labels with localized text each time the screen is rebuilt.
	/// </summary>
	public void DisplayLocalizedText()
	{
		Utility.FindTransform(m_CM,"play_daily_text").GetComponent<SpriteText>().Text=BaseScreen.GetValueText("play_daily_text");
		Utility.FindTransform(m_CM,"connecting_to_server_text").GetComponent<SpriteText>().Text=BaseScreen.GetValueText("connecting_to_server_text");
		Utility.FindTransform(m_CM,"todays_reward_text").GetComponent<SpriteText>().Text=BaseScreen.GetValueText("todays_reward_text");
		Utility.FindTransform(m_transCollect,"collect_button_text").GetComponent<SpriteText>().Text=BaseScreen.GetValueText("collect_txt");
		
	}	
	
	/// <summary>
	/// Builds the screen once the date check allows a reward, and again from the cheat method. It
	/// reads the streak from prefs, then fills the scroll list with the days between today and the
	/// next milestone. Example with 3 collected and first milestone 20: today is day 4, the list
	/// holds days 5 to 19, and the milestone card shows day 20.
	/// </summary>
	public void UpdateScreenData()
	{		
		m_transWaitinPopup.gameObject.SetActive(false);
		
		if(m_lRewards == null)		
			ReadDataFromTextFile();
				
		m_iTodaysRewardIndex = iTotalRewardsCollected + 1;	
		m_bIsCollecting = false;
			
		DisplayLocalizedText();
		m_objDailyRewardsScrollList.ClearList(true);
		// The bound is re-evaluated on every iteration, and GetNextRewardMilestone may write to
		// prefs. The start skips today's day, which has its own card.
		for(int i= iTotalRewardsCollected + 2 ; i < GetNextRewardMilestone();i++)
		{				
			Reward reward = m_lRewards[GetRewardIndex(i)];
			GameObject objCell = (GameObject)Instantiate(AssetBundles.LoadResource ("menuprefabs/dealer/emptycontainer", null,typeof(GameObject)));
			objCell.name = "day_"+i;
			
			GameObject rewardCard = (GameObject)Instantiate(AssetBundles.LoadResource ("menuprefabs/dailyReward_card", null,typeof(GameObject)));
			rewardCard.name = "reward_"+reward.m_iDay;
			rewardCard.transform.parent = objCell.transform;
			LoadAndDisplayDataForTheDay(rewardCard, reward, i, false);
			// Every listed day is in the future, so its image is dimmed.
			Utility.FindTransform(rewardCard.transform,"img_bg").GetComponent<UIButton>().SetColor(disableColor);			
			m_objDailyRewardsScrollList.AddItem(objCell);			
		}
		
		DisplayTodaysReward(m_iTodaysRewardIndex);
		DisplayMilestoneReward(GetNextRewardMilestone());
		
		if(UnityEngine.Debug.isDebugBuild)
			UnityEngine.Debug.Log("Total Rewards Collected by User : "+iTotalRewardsCollected);
		if(UnityEngine.Debug.isDebugBuild)
			UnityEngine.Debug.Log("Next milestone for the User : "+GetNextRewardMilestone());		
			
		// Started by name so CollectReward can stop it with StopCoroutine("animate"); Unity stops
		// a coroutine by string only when it was started by string.
		StartCoroutine("animate");
	}
	
	/// <summary>
	/// Intro animation. It blocks input, snaps elements to hidden start states with zero-duration
	/// calls, and reveals them in steps over about 2.2 seconds. Then it restores input and blinks
	/// three dots in an endless loop until stopped.
	/// </summary>
	private IEnumerator animate ()
	{
		UIManager.instance.blockInput = true;
		Transform list = Utility.FindTransform(m_CM, "list");
		
	    Transform rewardBG	= Utility.FindTransform(m_CM,"todays_reward_bg");	
		Transform dailyReward = Utility.FindTransform(m_CM,"daily_reward");	
		Transform dailyRewardBG = Utility.FindTransform(m_CM,"daily_reward_bg");	
		Transform transRewardCard = Utility.FindTransform(this.transform,"todaysRewardCard");
		
		// Revert Pos
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(Utility.FindTransform(m_CM,"todays_reward_text"), -25,0,0);
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(dailyRewardBG, -8.0f,0,0);
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(list, 30.0f,0,0);
		
		// Revert Transparency
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(transRewardCard, 0.0f,0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(rewardBG, 0.0f,0);
		
		// Revert Scale
		m_objMainControllerHandle.obj_ScaleSystem.GetScaled(transRewardCard,-1.45f,0,0);
		m_objMainControllerHandle.obj_ScaleSystem.GetScaled(rewardBG,0.05f,0,0);
		m_objMainControllerHandle.obj_ScaleSystem.GetScaled(m_transCollect,2.0f,0,0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_transCollect, 0.0f,0);		
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_transCollectCTA, 0.0f,0);
		m_objMainControllerHandle.obj_ScaleSystem.GetScaled(dailyReward,1.4f,0,0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(dailyReward, 0.0f,0);
		
		// Blast Effect
		Utility.PlayPEffect(m_objBlast);	
		// Sound For Daily Reward Card
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Daily_Reward_Appear);
		
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_objrewardHeader.transform, 0.0f,0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_objrewardDesc.transform, 0.0f,0);
		
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(Utility.FindTransform(m_CM,"todays_reward_text"), 25.0f,0.2f,0);
		
		yield return new WaitForSeconds (0.2f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(transRewardCard, 1.0f,0);
		m_objMainControllerHandle.obj_ScaleSystem.GetScalednBackToVal(transRewardCard,1.7f,1.5f,0.5f,0);

		yield return new WaitForSeconds (0.5f);
		
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(transRewardCard, -3.51f,0.2f,0);
		yield return new WaitForSeconds (0.2f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(rewardBG, 1.0f,0);
		m_objMainControllerHandle.obj_ScaleSystem.GetScalednBackToVal(rewardBG,1.7f,1.0f,0.5f,0);
		// This rotation loop is removed again in HideScreen.
		m_objMainControllerHandle.obj_RotateSystem.GetLoop(rewardBG,new Vector3(0.0f,0.0f,360.0f),4);
		yield return new WaitForSeconds (0.2f);
		
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(dailyRewardBG, 8.0f,0.2f,0);
		yield return new WaitForSeconds (0.2f);
		
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(list, -30.0f,0.2f,0);
		// Sound For Daily Calendar Transition
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Daily_Reward_Transition);
		yield return new WaitForSeconds (0.2f);
		
		m_objMainControllerHandle.obj_ScaleSystem.GetScalednBackToVal(dailyReward,0.7f,1.0f,0.2f,0);
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(dailyReward, 0.5f,0);
		
		yield return new WaitForSeconds (0.2f);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_transCollect, 0.5f,0);	
		m_objMainControllerHandle.obj_ScaleSystem.GetScalednBackToVal(m_transCollect,0.7f,1.0f,0.2f,0);
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_transCollectCTA, 0.0f,0);
		
		// Any earlier fade on the prompt is removed before the looping pulse starts; HideScreen
		// removes that loop.
		m_objMainControllerHandle.obj_FadeSystem.Remove( m_transCollectCTA);
		m_objMainControllerHandle.obj_FadeSystem.LoopBetween(m_transCollectCTA, 0,1.0f,0.4f,0);
		
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_objrewardHeader.transform, 0.5f,0);	
		m_objMainControllerHandle.obj_FadeSystem.BeOpaque(m_objrewardDesc.transform, 0.5f,0);	
		// Sound For Slam Effect
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Slam_Effect,0.25f);
		
		yield return new WaitForSeconds (0.5f);
		// Input returns after 0.2+0.5+0.2+0.2+0.2+0.2+0.2+0.5 = 2.2 seconds of waits.
		UIManager.instance.blockInput = false;
		
		Transform dot1 =  Utility.FindTransform(list,"dot1");
		Transform dot2 = Utility.FindTransform(list,"dot2");
		Transform dot3 = Utility.FindTransform(list,"dot3");
		// Runs until CollectReward stops the coroutine or the object is deactivated. Each
		// 0.7-second cycle hides all three dots, then shows them one by one.
		while(true)
		{
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(dot1,0.0f,0);
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(dot2,0.0f,0);
			m_objMainControllerHandle.obj_FadeSystem.BeTransparent(dot3,0.0f,0);
			yield return new WaitForSeconds(0.2f);
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(dot1,0.0f,0);
			yield return new WaitForSeconds(0.1f);
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(dot2,0.0f,0);
			yield return new WaitForSeconds(0.1f);
			m_objMainControllerHandle.obj_FadeSystem.BeOpaque(dot3,0.0f,0);
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	/// <summary>
	/// Fills one reward card with a localized day label, an image chosen by reward type, and the
	/// quantity text. It is used for list cells, today's card and the milestone card.
	/// </summary>
	public void LoadAndDisplayDataForTheDay(GameObject go, Reward reward, int day, bool bIsMilestone = false)
	{
		SpriteText dayText = Utility.FindTransform(go.transform, "day_text").GetComponent<SpriteText>();	
		
		BaseScreen.ChangSpriteTextObject(dayText.gameObject);
		
		dayText.Text = BaseScreen.GetValueText("day_text")+" "+day;
		dayText.transform.localScale = new Vector3(1.2f,1.2f,1.0f);
		dayText.SetColor(Color.grey);
		
		Transform imgBG = Utility.FindTransform(go.transform, "img_bg");
		
		string local_rewardType = string.Empty;
		// Texture paths are built from the subtype: keys and boosters append it, robots use card
		// variant 0, and modules parse it as an eElement name, which throws if it matches none.
		switch(reward.m_eType)
		{
		case NewRewardType.Currency:
			if(reward.m_sSubType.Contains("cash"))
				local_rewardType = "menuprefabs/gacha_system/images/gold";
			else
				local_rewardType = "menuprefabs/gacha_system/images/coin";
			break;
		case NewRewardType.Energy:
			local_rewardType = "menuprefabs/gacha_system/images/energycore";						
			break;
		case NewRewardType.Key:
			local_rewardType = "menuprefabs/gacha_system/images/key_"+reward.m_sSubType;						
			break;
		case NewRewardType.Robot:
			local_rewardType = "robotscards_ab/robot_bios_cards_medium/"+reward.m_sSubType.ToLower()+"_card_"+0;						
			break;
		case NewRewardType.Booster:
			local_rewardType = "menuprefabs/gacha_system/images/buff_"+reward.m_sSubType;						
			break;
		case NewRewardType.Modules:
			eElement etype = (eElement)Enum.Parse(typeof(eElement), reward.m_sSubType.ToUpper());
			local_rewardType = "byor/modules_thumbnails/"+etype.ToString().ToLower();
			// Module and move icons are drawn at half scale.
			imgBG.localScale = new Vector3(0.5f,0.5f,1.0f);			
			break;
		case NewRewardType.Moves:
			local_rewardType = "menuprefabs/gacha_system/images/move_icon";
			imgBG.localScale = new Vector3(0.5f,0.5f,1.0f);	
			break;
		default:
			local_rewardType = "menuprefabs/gacha_system/images/empty_card";						
			break;
		}
		
		if(reward.m_eType == NewRewardType.Robot)
			imgBG.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource (local_rewardType, null,typeof(Texture2D)) as Texture2D;
		else
			imgBG.GetComponent<MeshRenderer>().material.mainTexture = AssetBundles.LoadResource (local_rewardType, null,typeof(Texture2D)) as Texture2D;
		
		// Robot cards keep whatever info text the prefab holds; every other type blanks the left
		// text and shows the quantity on the right.
		if(reward.m_eType == NewRewardType.Robot)
		{
			if(UnityEngine.Debug.isDebugBuild)
				UnityEngine.Debug.Log("Robot Name : "+reward.m_sSubType);					
		}
		else
		{
			SpriteText lefttext = Utility.FindTransform(go.transform, "left_info_text").GetComponent<SpriteText>();
			lefttext.Text = string.Empty;
			SpriteText rightext = Utility.FindTransform(go.transform, "right_info_text").GetComponent<SpriteText>();
			rightext.Text = reward.m_iQuantity.ToString();
		}
		
	}
	
	/// <summary>
	/// Reuses the card named todaysRewardCard when found under this screen and otherwise
	/// instantiates one, so repeated rebuilds don't stack cards. It stores the reward for
	/// animate_collection and sets the header and description texts by type.
	/// </summary>
	public void DisplayTodaysReward(int currDay)
	{						
		Transform todaysReward	= Utility.FindTransform(this.transform,"todays_reward");			
		Reward objReward = m_lRewards[GetRewardIndex(currDay)];
		m_objTodaysReward = objReward;
		Transform rewardCard = Utility.FindTransform(this.transform,"todaysRewardCard");		
		GameObject card = null;
		if(rewardCard == null)
			card = (GameObject)Instantiate(AssetBundles.LoadResource ("menuprefabs/dailyReward_card", null,typeof(GameObject)));	
		else
			card = rewardCard.gameObject;
		card.name = "todaysRewardCard";
		card.transform.parent = todaysReward.transform;
		card.transform.localPosition = Card_Todays_Reward_Pos;
		card.transform.localScale = new Vector3(1.5f,1.5f,1.0f);
		LoadAndDisplayDataForTheDay(card, objReward, currDay, false);	
		
		string headerTxt	= string.Empty;
		string desctxt		= string.Empty;
		
		switch(objReward.m_eType)
		{
		// Cash subtypes show as gold with a $ prefix; any other currency subtype shows as silver
		// with a £ prefix.
		case NewRewardType.Currency:
			if(objReward.m_sSubType.Contains("cash"))
			{
				headerTxt 	= BaseScreen.GetValueText("drinfo_header_gold");
				desctxt		= "$"+objReward.m_iQuantity;
			}
			else
			{
				headerTxt 	= BaseScreen.GetValueText("drinfo_header_silver");
				desctxt		= "£"+objReward.m_iQuantity;
			}
			break;
		case NewRewardType.Energy:
			headerTxt 	= BaseScreen.GetValueText("drinfo_header_energy");
			desctxt		= BaseScreen.GetValueText("drinfo_desc_energy");	
			break;
		case NewRewardType.Key:
			headerTxt 	= string.Empty;
			desctxt		= string.Empty;
			break;
		case NewRewardType.Robot:
			headerTxt 	= string.Empty;
			desctxt		= string.Empty;			
			break;
		// A booster subtype matching none of the four names leaves both texts empty.
		case NewRewardType.Booster:
			
			if(objReward.m_sSubType.Contains("fullhealth"))
			{
				headerTxt 	= BaseScreen.GetValueText("drinfo_header_healthboost");
				desctxt		= BaseScreen.GetValueText("drinfo_desc_healthboost");
			}
			else if(objReward.m_sSubType.Contains("fullbattlegauge"))
			{
				headerTxt 	= BaseScreen.GetValueText("drinfo_header_specialboost");
				desctxt		= BaseScreen.GetValueText("drinfo_desc_specialboost");
			}
			else if(objReward.m_sSubType.Contains("doubledamage"))
			{
				headerTxt 	= BaseScreen.GetValueText("drinfo_header_doubledamageboost");
				desctxt		= BaseScreen.GetValueText("drinfo_desc_doubledamageboost");
			}
			else if(objReward.m_sSubType.Contains("fulldefense"))
			{
				headerTxt 	= BaseScreen.GetValueText("drinfo_header_shieldboost");
				desctxt		= BaseScreen.GetValueText("drinfo_desc_shieldboost");
			}
			
			
			break;
		case NewRewardType.Modules:
			headerTxt 	= BaseScreen.GetValueText("module_text");
			desctxt		= BaseScreen.GetValueText(objReward.m_sSubType.ToLower()+"_text")+" X "+objReward.m_iQuantity;			
			break;
		case NewRewardType.Moves:
			headerTxt 	= BaseScreen.GetValueText("moves_label");
			// Move subtypes have the form name-animtype: the part before the dash is the move
			// name, and the part after is parsed as eCustomRobotAnimTypes.
			string moveName = Globals.GetMoveName(objReward.m_sSubType.Split('-')[0].ToLower(),(eCustomRobotAnimTypes)Enum.Parse(typeof(eCustomRobotAnimTypes), objReward.m_sSubType.Split('-')[1].ToUpper()));
			desctxt		= moveName+" X "+objReward.m_iQuantity;			
			break;
		default:
			headerTxt 	= string.Empty;
			desctxt		= string.Empty;										
			break;
		}
		
		m_objrewardHeader.Text	= headerTxt;
		m_objrewardDesc.Text	= desctxt;
				
		Transform imgBG = Utility.FindTransform(card.transform, "card_bg");				
		// Unlike list cells, today's card has its background radio button set and its day label
		// hidden.
		imgBG.GetComponent<UIRadioBtn>().Value = true;
		
		card.transform.Find("day_text").gameObject.SetActive(false);		
	}
	
	/// <summary>
	/// Uses the same find-or-create pattern as DisplayTodaysReward, with the name
	/// MilestoneRewardCard. The milestone day wraps through the table via GetRewardIndex like any
	/// other day.
	/// </summary>
	public void DisplayMilestoneReward(int milestone)
	{
		Transform MilestoneReward	= Utility.FindTransform(this.transform,"milestone_reward");	
		Transform rewardCard = Utility.FindTransform(this.transform,"MilestoneRewardCard");
		GameObject card = null;
		if(rewardCard == null)
			card = (GameObject)Instantiate(AssetBundles.LoadResource ("menuprefabs/dailyReward_card", null,typeof(GameObject)));	
		else
			card = rewardCard.gameObject;
		
		Reward objMilestoneReward = m_lRewards[GetRewardIndex(milestone)];
		
		card.name = "MilestoneRewardCard";
		card.transform.parent = MilestoneReward.transform;
		card.transform.localPosition = Card_Next_Milestone_Reward_Pos;
		card.transform.localScale = new Vector3(1.25f,1.25f,1.0f);
		LoadAndDisplayDataForTheDay(card, objMilestoneReward, milestone, true);		
	}
	
	/// <summary>
	/// Returns the stored next milestone after updating it. Below the first milestone minus the
	/// display count minus one (14 with defaults), it is reset to the first milestone. While the
	/// streak stays below the stored value minus that margin, it is kept; otherwise it rises by 10.
	/// Example: 14 collected with 20 stored moves it to 30, and later calls return 30 because 14
	/// &lt; 24.
	/// </summary>
	public int GetNextRewardMilestone()
	{
		int milestone = m_iFirstMilestone;	
		if(iTotalRewardsCollected < (m_iFirstMilestone - m_iDisplayElementsInScrollList - 1))
		{
			milestone = m_iFirstMilestone;
			iNextMilestone = m_iFirstMilestone;
		}
		else if(iTotalRewardsCollected < (iNextMilestone - m_iDisplayElementsInScrollList - 1))	// Milestone changed.
		{
			milestone = iNextMilestone;
		}			
		else
		{
			iNextMilestone = iNextMilestone + 10;
			milestone = iNextMilestone;
		}
			
		return iNextMilestone;
	}	
	
	/// <summary>
	/// Ignores taps after the first until UpdateScreenData resets the flag. The last collected date
	/// is written right away, but the streak count rises only when animate_collection reaches its
	/// grant step about 1.3 seconds later.
	/// </summary>
	public void CollectReward(IUIObject obj)
	{				
		if(m_bIsCollecting)
			return;
		m_bIsCollecting = true;
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		StopCoroutine("animate");
		StartCoroutine("animate_collection");
		// Uses the same unpadded year-month-day order that CheckDateFromServer splits back on
		// dashes.
		sLastRewardCollectedDate = String.Format ("{0}-{1}-{2}", serverDate.Year, serverDate.Month, serverDate.Day);
	}
	
	
	/// <summary>
	/// Plays the collect animation, grants m_objTodaysReward, raises the streak count, sends
	/// analytics, then hides the screen and shows the title screen. Waits of 0.2, 0.3, 0.3 and 0.5
	/// seconds come before the grant, and 0.6 after it.
	/// </summary>
	private IEnumerator animate_collection ()
	{
		Transform transRewardCard = Utility.FindTransform(m_CM,"todaysRewardCard");
		m_objMainControllerHandle.obj_FadeSystem.Remove( m_transCollectCTA);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_transCollectCTA,0.5f,0);		
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(m_transCollect, 0.5f,0);
		m_objMainControllerHandle.obj_ScaleSystem.GetScaled(m_transCollect,0.2f,0.2f,0);
		
		
		yield return new WaitForSeconds (0.2f);
		m_objMainControllerHandle.obj_ScaleSystem.GetScaled(m_transCollect,1.0f,0.3f,0);		
		
		yield return new WaitForSeconds (0.3f);
		m_objMainControllerHandle.obj_ScaleSystem.GetScaled(transRewardCard,1.4f,0.5f,0);		
		// Moves the blast effect to the card's x before playing it.
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectX(m_objBlast.transform,transRewardCard.localPosition.x,0,0);
		Utility.PlayPEffect(m_objBlast);
		
		// Sound For Daily Reward Card Disappear
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.BYOR_Daily_Reward_Disappear);
		
		yield return new WaitForSeconds (0.3f);		
		m_objMainControllerHandle.obj_ScaleSystem.GetScaled(transRewardCard,0.2f,0.5f,0);
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(transRewardCard, 0.3f,0);
		
		yield return new WaitForSeconds (0.5f);		
		
		if(m_objTodaysReward!=null)
		{
			GachaCard card = new GachaCard();
			switch(m_objTodaysReward.m_eType)
			{
			case NewRewardType.Currency:
				if(m_objTodaysReward.m_sSubType.Contains("coin"))
				{
					if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
					{						
						Dictionary<string,long> virtualCurrencyData = new Dictionary<string, long>();
						// When the conversion tracker is enabled, it receives -1 for the daily
						// reward key and the granted amount for the coin source.
						virtualCurrencyData.Add("DAILY_REWARD",-1);
						virtualCurrencyData.Add("SILVER_COINS_SOURCE",m_objTodaysReward.m_iQuantity);
						RGGameOfWhalesManager.Converting("DAILY_REWARD", virtualCurrencyData);
					}
					SecureData.UserData.Instance.Balance.AddCoins(m_objTodaysReward.m_iQuantity);
				}
				else if(m_objTodaysReward.m_sSubType.Contains("cash"))
				{
					if(RGGameOfWhalesManager.IsGameOfWhalesEnable)
					{
						Dictionary<string,long> virtualCurrencyData = new Dictionary<string, long>();
						virtualCurrencyData.Add("DAILY_REWARD",-1);
						virtualCurrencyData.Add("GOLD_COINS_SOURCE",m_objTodaysReward.m_iQuantity);
						RGGameOfWhalesManager.Converting("DAILY_REWARD", virtualCurrencyData);
					}
					SecureData.UserData.Instance.Balance.AddCash(m_objTodaysReward.m_iQuantity);
				}
				
				m_objMainControllerHandle.UpdateUserDataOnScreen();
				break;
			case NewRewardType.Energy:
				card.CardType						= eCardType.EnergyCore;
				card.Item							= "energycore";
				card.SubItem						= "";
				card.Qty							= (ObscuredInt)m_objTodaysReward.m_iQuantity;			
				break;
			case NewRewardType.Robot:
				card.CardType						= eCardType.StandardRobot;
				card.Item							= m_objTodaysReward.m_sSubType.ToLower();
				card.SubItem						= "";
				card.Qty							= (ObscuredInt)m_objTodaysReward.m_iQuantity;	
				break;
			case NewRewardType.Booster:
				
				card.CardType						= eCardType.Booster;
				card.Item							=  m_objTodaysReward.m_sSubType.ToLower();
				card.SubItem						= "";
				card.Qty							= (ObscuredInt)m_objTodaysReward.m_iQuantity;	
				break;
			case NewRewardType.Modules:
				// Trim and ToUpper make the subtype match eElement names. A reward with zero or
				// negative quantity grants nothing.
				eElement etype = (eElement)Enum.Parse(typeof(eElement), m_objTodaysReward.m_sSubType.Trim().ToUpper());
				if(m_objTodaysReward.m_iQuantity > 0)
					SecureData.UserData.Instance.Balance.AddElementalCurrency(etype,m_objTodaysReward.m_iQuantity);
				break;
			case NewRewardType.Moves:
				string animName = m_objTodaysReward.m_sSubType.Split('-')[0].ToLower();
				eCustomRobotAnimTypes animType = (eCustomRobotAnimTypes)Enum.Parse(typeof(eCustomRobotAnimTypes), m_objTodaysReward.m_sSubType.Split('-')[1].ToUpper());
				if(m_objTodaysReward.m_iQuantity > 0)
					OwnedAnims.Instance.AddAnimInOwnedList(animType,animName,m_objTodaysReward.m_iQuantity);
				break;
			// A None reward becomes a single booster card that uses the subtype as its item.
			case NewRewardType.None:
				card.CardType						= eCardType.Booster;
				card.Item							=  m_objTodaysReward.m_sSubType.ToLower();
				card.SubItem						= "";
				card.Qty							= (ObscuredInt)1 ;												
				break;
			}
			
			
			// Currency, modules and moves were granted directly above; every other type goes to
			// the gacha inventory as the card filled in the switch.
			if((m_objTodaysReward.m_eType != NewRewardType.Currency) &&
				(m_objTodaysReward.m_eType != NewRewardType.Modules) &&
				(m_objTodaysReward.m_eType != NewRewardType.Moves))			
			{				
				GachaInventoryData.Instance.AddGachaCard(card);	
			}

			// Reads the count from prefs and writes it back one higher; the next visit's
			// UpdateScreenData uses it to pick the following reward.
			iTotalRewardsCollected ++;			
			if(UnityEngine.Debug.isDebugBuild)
				UnityEngine.Debug.Log("#### DailyRewardScreen - Collected Reward Successfuly");	
			// The event text joins subtype, quantity and the new streak count with semicolons.
			// Currency events also carry a type code (1 for coins, 3 for cash) and the balance
			// after the grant.
			if(Globals.gRGAEnable)
			{
				if((int)m_objTodaysReward.m_eType == (int)NewRewardType.Currency)
				{
					if(m_objTodaysReward.m_sSubType.Contains("coin"))
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent("Daily_Reward",m_objTodaysReward.m_sSubType+";"+m_objTodaysReward.m_iQuantity.ToString()+";"+iTotalRewardsCollected+";;;;;;;;Source" ,"1",m_objTodaysReward.m_iQuantity.ToString(),SecureData.UserData.Instance.Balance.Coins.ToString());
					}						
					else 	if(m_objTodaysReward.m_sSubType.Contains("cash"))
					{
						RalletecMobileAnalyticsManager.getInstance().SendEvent("Daily_Reward",m_objTodaysReward.m_sSubType+";"+m_objTodaysReward.m_iQuantity.ToString()+";"+iTotalRewardsCollected+";;;;;;;;Source" ,"3",m_objTodaysReward.m_iQuantity.ToString(),SecureData.UserData.Instance.Balance.Cash.ToString());
					}	
				}
				else
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Daily_Reward",m_objTodaysReward.m_sSubType+";"+m_objTodaysReward.m_iQuantity.ToString()+";"+iTotalRewardsCollected,"","","" );  
				}
			}					
		}		
		
		// Exit animation: the card area fades, and the background and list slide down before the
		// title screen is shown.
		m_objMainControllerHandle.obj_FadeSystem.BeTransparent(Utility.FindTransform(m_CM,"daily_reward"), 0.2f,0);	
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(Utility.FindTransform(m_CM,"daily_reward_bg"),-8.0f,0.3f,0);
		Transform list = Utility.FindTransform(m_CM, "list");
		m_objMainControllerHandle.obj_MoveSystem.MoveObjectY(list,-8.0f,0.3f,0);
		yield return new WaitForSeconds (0.6f);
		HideScreen();
		m_objMainControllerHandle.ShowScreen("title_screen", true);
	}
	
	
	/// <summary>
	/// Polls the time server every frame until it answers or maxTimeOut passes, then compares the
	/// server day with the stored last collection day. No connection, a timeout, an error or an
	/// empty reply each go straight to the title screen without a reward.
	/// </summary>
	public IEnumerator CheckDateFromServer()
	{
		float time 				= 0.0f;    	    
 	    bool serverFound		= true;
	    if(Utility.CheckInternetConnection())
		{
			
			string url 							= "http://utctime.example/ServerTime/time.php";        
            WWW versionRequestFormServer		= new WWW(url);
			while(true)
			{
                time += Time.deltaTime;
				if(time > maxTimeOut)
				{
					//server connectivity issue, unable to connect
					serverFound = false;
					break;
				}
				if(versionRequestFormServer.isDone)
				{
					//server connected
					serverFound = true;
					break;
				}
				yield return new WaitForEndOfFrame();
            }
            
			// check server is connected or server conectivity issue
            if(serverFound)
            {
				if(UnityEngine.Debug.isDebugBuild)
			    	UnityEngine.Debug.Log("############ CheckDateFromServer : versionRequestFormServer.error "+versionRequestFormServer.error + " ######### versionRequestFormServer.text "+versionRequestFormServer.text);    
                if(versionRequestFormServer.error == null && versionRequestFormServer.text != null && versionRequestFormServer.text != string.Empty)
                {		
                    int day, month, year, localDay, localMonth, localYear;                                                                    			
                    // Reply text is read as year-month-day separated by dashes; a reply in another
                    // shape throws.
                    string[] versionAndName = versionRequestFormServer.text.Split('-');                              
                    day = Convert.ToInt32(versionAndName[2]);
                    month = Convert.ToInt32(versionAndName[1]);
                    year = Convert.ToInt32(versionAndName[0]);
                    
					
					serverDate = new DateTime(year,month,day);
					
					// No stored date means a first visit, so the screen is built with the current
					// streak.
					if ((sLastRewardCollectedDate == null) || (sLastRewardCollectedDate == string.Empty))
					{
						UpdateScreenData();
					}
					else
					{
						string[] dayAndMonth = sLastRewardCollectedDate.Split('-');                              
						localDay = Convert.ToInt32(dayAndMonth[2]);
						localMonth = Convert.ToInt32(dayAndMonth[1]);
						localYear = Convert.ToInt32(dayAndMonth[0]);
						
						DateTime lastPlayedDate = new DateTime(localYear,localMonth,localDay);
						// Neither date has a time part, so TotalDays is a whole number: the day
						// after the last collection gives 1, a missed day gives 2 or more, and the
						// same day gives 0.
						TimeSpan tmSpan	= serverDate.Subtract(lastPlayedDate);
						float iElapsedDays = ((float)tmSpan.TotalDays);					
										
						// Setting the count to 0 makes UpdateScreenData show day 1 again.
						if(iElapsedDays > 1)
						{ // Not Available
							// Reset all values to 0  
							
							iTotalRewardsCollected = 0;
							UpdateScreenData();
						}
						else if (iElapsedDays == 1)
						{  // todays reward
							// Next day 
							// No need to reset , no need to set
							// if setting again it will reset the rewards
							UpdateScreenData();
						}
						else
						{// already collected
							// A gap of zero or a negative gap (a stored date after the server
							// date) skips the screen.
							m_objMainControllerHandle.ShowScreen("title_screen", true);   
						}
					}
                }
                else
                {
                      m_objMainControllerHandle.ShowScreen("title_screen", true);   
                }
            }
            else
            {
                  m_objMainControllerHandle.ShowScreen("title_screen", true);   
            }
        }
        else
        {
            m_objMainControllerHandle.ShowScreen("title_screen", true);   
        }
	}

	/// <summary>
	/// Does nothing while the app is in Android pinned mode; otherwise it shows a yes/no popup
	/// whose buttons arrive in CallbackExitConfirmation.
	/// </summary>
	public void ShowExitConfirmation()
	{		
		if(ZalreLia.Utilities.AndroidNativeManager.IsAppInPinnedMode())
		{
			return;
		}			
		ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("exit_confirmation_title"), BaseScreen.GetValueText("exit_confirmation_txt"), null, CallbackExitConfirmation);
	}
	
	public void CallbackExitConfirmation(IUIObject obj)
	{
		// Dispatches on the pressed object's name; any other name is ignored.
		switch(obj.name)
		{
		case "yes_button":
			
			Application.Quit();
			break;
		case "no_button":
		case "popup_close_btn":
			ClosePopUpMessage();
			break;
		}
	}	
	
}
