/*
 * Shows a popup for one timed challenge. The caller sets the challenge with SetChallengeID, then
 * ShowScreen fills the texts and SetPopUp builds the grand-reward preview from the challenge's
 * dash-separated reward string. While visible, Update counts down to the challenge's end time and
 * turns the popup into an expiry notice once that time passes. Both buttons hide the popup and
 * send an analytics event when Globals.gRGAEnable is set. The action button may instead open the
 * challenge screen with the challenge's category stored.
 */
using System;
using UnityEngine;

public class TimeBasedChallengePopup : BaseScreen,IScreen {
	
	/// <summary>
	/// Static, so the index and sub-index last kept by ShowScreen are shared by every instance and
	/// survive hiding; GetIndex and GetSubIndex return them.
	/// </summary>
	static int m_iIndex;
	static int m_iSubIndex;
	
	UIButton m_CloseButton;
	UIButton m_ChallengeButton;
	SpriteText m_Smalltext;
	SpriteText m_HeaderText;
	SpriteText m_OkBtnText;
	Transform m_GrandRewardPos;
	SpriteText m_RewardName;
	SpriteText m_TimerText;
	/// <summary>
	/// When true the action button only closes the popup; set from SetChallengeID's argument or by
	/// Update once the challenge has expired.
	/// </summary>
	bool m_ShowOkBtn =false;

	string m_PayloadStr = string.Empty;
	string activeChallengeID = string.Empty;
	int activeChallengeIndex = -1;
	/// <summary>
	/// End of the active challenge in DateTime ticks; 0 until SetChallengeID finds the challenge,
	/// which keeps Update from counting.
	/// </summary>
	long ChallengeEndTime=0;
	long elapsedTime;

	Transform tGR ;

	MainController m_objMainControllerHandle;
	void Start () 
	{
		base.Start();
		// Widgets must be fetched before Update uses them; Update returns early while m_TimerText
		// is still null.
		GetAllHandler();
		InitScreen();
	}

	void Update () 
	{
		if(m_TimerText == null)
			return;
		if(activeChallengeIndex != -1 && ChallengeEndTime > 0)
		{
			// Holds ticks remaining, not elapsed: end ticks minus current ticks, negative once the
			// end has passed.
			elapsedTime =ChallengeEndTime - Globals.GetDateTime_NoPlugin().Ticks ;
			if(elapsedTime < 0)
			{
				// Once expired the timer stays at zero, the expiry texts are applied again every
				// frame, and m_ShowOkBtn makes the button only close the popup.
				elapsedTime=0;
				m_Smalltext.Text =BaseScreen.GetValueText("challenge_expired_1_text");
				m_ChallengeButton.Text =BaseScreen.GetValueText("ok_text");
				m_ShowOkBtn = true;
				m_HeaderText.Text =BaseScreen.GetValueText("challenge_expired_text");
			}
			TimeSpan elapsed = TimeSpan.FromTicks(elapsedTime);
			// Example: 90061 seconds remaining is 1 day, 1 hour, 1 minute and 1 second, shown as
			// "01D:01H:01M:01S".
			m_TimerText.Text =  string.Format("{0:D2}D:{1:D2}H:{2:D2}M:{3:D2}S", elapsed.Days,elapsed.Hours,elapsed.Minutes, elapsed.Seconds);
			
		}
	
	}
	public void GetAllHandler()
	{
		// Objects are found by name and child path, so renaming any of them in the scene makes
		// these lookups fail.
		m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		m_CloseButton =m_CM.Find("popup_bg_header/popup_close_btn").GetComponent<UIButton>();
		m_ChallengeButton =m_CM.Find("challenge_button").GetComponent<UIButton>();
		m_Smalltext =m_CM.Find("popup_bg/small_msg").GetComponent<SpriteText>();
		m_GrandRewardPos =m_CM.Find("popup_bg/rewardBg/grand_reward_pos");
		m_RewardName = m_CM.Find("popup_bg/rewardName1").GetComponent<SpriteText>();
		m_TimerText =m_CM.Find("popup_bg/timer_section/ch_timer_text").GetComponent<SpriteText>();
		m_HeaderText =m_CM.Find("popup_bg_header/popup_header_text").GetComponent<SpriteText>();
		m_OkBtnText = m_CM.Find("challenge_button/challenge_button_text").GetComponent<SpriteText>();
		m_CloseButton.SetValueChangedDelegate(CloseBtnPressed);
		m_ChallengeButton.SetValueChangedDelegate(OkBtnPressed);
		tGR= m_CM.Find("popup_bg/rewardBg/grand_reward_pos/GrandReward");
		Globals.bIsTimeBasedChallengedPopUpActive = false;

	}
	public void InitScreen()
	{
	}

	void CloseBtnPressed(IUIObject obj)
	{
		// Example label: challenge "ch1" closed on screen "main" gives "Close;ch1;main".
		string label = "Close;"+activeChallengeID+";"+(m_objMainControllerHandle.CurrentScreenName).ToString();
		if(Globals.gRGAEnable)
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Timed_Challenge",label,"","","");
		HideScreen();
	}
	void OkBtnPressed(IUIObject obj)
	{
		// The popup hides first, so the active flag is already cleared when the challenge screen
		// opens.
		HideScreen();
		BaseScreen.SoundMangerHandle.PlaySound( SoundEffect.Button_Tap );
		string label;
		if(m_ShowOkBtn)
		{
			label = "Ok_Btn;"+activeChallengeID;
			if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Timed_Challenge",label,"","","");
		}
		else
		{
			// The category index is stored before ShowScreen is called, so it is in place when the
			// challenge screen is shown.
			ChChallenge objBountyInfo = m_objMainControllerHandle.GetTimeBasedChallenge(activeChallengeID);
			ChStaticData.m_CHCatSelected = objBountyInfo.GetChCatagoryIndex();
			m_objMainControllerHandle.ShowScreen("challenge_screen_new", true);
			// CurrentScreenName is read after the ShowScreen call, so the label takes whatever
			// name the controller reports at that point.
			label = "Challenge_Btn;"+activeChallengeID+";"+(m_objMainControllerHandle.CurrentScreenName).ToString();
			if(Globals.gRGAEnable)
				RalletecMobileAnalyticsManager.getInstance().SendEvent("Timed_Challenge",label,"","","");
		}
	}
	public void SetChallengeID(string id, bool showOkBtn = false)
	{
		activeChallengeID = id;
		activeChallengeIndex = TimeBasedChallenges.Instance.GetChallengeIndex(id);
		// For an unknown id the id is still stored, but m_ShowOkBtn and ChallengeEndTime keep
		// their earlier values and Update does not count down.
		if(activeChallengeIndex == -1)
		{
			return;
		}
		m_ShowOkBtn = showOkBtn;
		ChallengeEndTime =TimeBasedChallenges.Instance.GetChallengeEndTimeTicks(activeChallengeIndex);
	}
	public void ShowScreen(int index,int subIndex)
	{
		gameObject.transform.gameObject.SetActive(true);
		// With no challenge set, the popup is activated and at once hidden again, leaving the
		// active flag false.
		if(string.IsNullOrEmpty(activeChallengeID))
		{
			HideScreen();
			return;
		}
		elapsedTime = 0;
		// An index or sub-index of 0 keeps the value from an earlier call.
		if(index !=0)
			m_iIndex = index;
		if(subIndex!=0)
			m_iSubIndex = subIndex;
		Globals.bIsTimeBasedChallengedPopUpActive = true;
		m_ChallengeButton.Text =BaseScreen.GetValueText("challenge_popup_button");
		if(m_ShowOkBtn)
			m_ChallengeButton.Text =BaseScreen.GetValueText("ok_text");
		m_Smalltext.Text =BaseScreen.GetValueText("challenge_popup_text");
		m_HeaderText.Text =BaseScreen.GetValueText("popup_header_challenge_text");
		SetPopUp();
		string label="Pop_Up;"+activeChallengeID+";"+(m_objMainControllerHandle.CurrentScreenName).ToString();
		if(Globals.gRGAEnable)
			RalletecMobileAnalyticsManager.getInstance().SendEvent("Timed_Challenge",label,"","","");
	}
	//19-"C-10"
	//20-"C-10-G|P-arms-epic-3-3-8"
	//21-"P-legs-pro-1-2-9"
	public void SetPopUp()
	{
		ChChallenge objBountyInfo = m_objMainControllerHandle.GetTimeBasedChallenge(activeChallengeID);

		GameObject byorBg = Utility.FindTransform(tGR, "byor_img_bg").gameObject;
		GameObject byorImg = Utility.FindTransform(tGR, "byor_img").gameObject;
		Transform trScRewrad = Utility.FindTransform(tGR, "silver_reward_img") ;
		Transform trGdRewrad = Utility.FindTransform(tGR, "gold_reward_img") ;
		GameObject trRnak = Utility.FindTransform(tGR,  "part_rank").gameObject;

		// Every reward visual is switched off first, since the popup is reused and only the branch
		// for the current reward turns its own visuals back on.
		byorBg.SetActive(false);
		byorImg.SetActive(false);
		trScRewrad.gameObject.SetActive(false);
		trGdRewrad.gameObject.SetActive(false);
		trRnak.SetActive(false);

		// The first '-' field picks the branch; e.g. "C-10" splits into ["C","10"], showing the
		// silver image and "x 10".
		string[] arrgrd = Globals.Split(objBountyInfo.GetGrandReward(),'-',false);
		if(Globals.Equals(arrgrd[0],"C"))
		{
			trScRewrad.gameObject.SetActive(true);
			m_RewardName.Text = "x "+arrgrd[1];
				
		}
		else if(Globals.Equals(arrgrd[0],"G"))
		{
			m_RewardName.Text = "x "+arrgrd[1];
			trGdRewrad.gameObject.SetActive(true);
		}

		else if(Globals.Equals(arrgrd[0],"FIRE") || Globals.Equals(arrgrd[0],"DARKMATTER") || Globals.Equals(arrgrd[0],"ELECTRIC") || Globals.Equals(arrgrd[0],"ICE"))
		{
			// These four prefixes share the silver image and count display of the "C" branch.
			trScRewrad.gameObject.SetActive(true);
			m_RewardName.Text = "x "+arrgrd[1];
		}
		else if(Globals.Equals(arrgrd[0],"P"))
		{
			// A part reward may list several parts separated by '|'; more than one entry builds a
			// multi-line name from every part, while a single entry shows that part's own
			// thumbnail.
			string[] arrPart = Globals.Split(objBountyInfo.GetGrandReward(),'|',false);
			string texturePath = "byor/grand_reward_thumbnail/box_"+objBountyInfo.m_BoxType;
			
			m_RewardName.Text = string.Empty;
			if(arrPart.Length >1)
			{
				for(int i=0;i<arrPart.Length;i++)
				{
					string[] arr = Globals.Split(arrPart[i],'-',false);
					// In each part, field 1 is the body-part name, upper-cased before parsing.
					// Field 2 is appended in upper case. Field 3 picks a league symbol, and league
					// "4" uses field 4 to pick an element symbol instead.
					eBodyPartType partType = (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), arr[1].ToUpper());
					// Every part but the last ends with a newline so each part sits on its own
					// line.
					if(i<arrPart.Length-1)
					{
						m_RewardName.Text = m_RewardName.Text + BaseScreen.GetValueText(partType.ToString()) +" " +arr[2].ToUpper()+" ";
						switch((arr[3]).ToString())
						{
						case "0":m_RewardName.Text = m_RewardName.Text+Globals.BR_SYMBOL+"\n";
							break;
						case "1":m_RewardName.Text = m_RewardName.Text+Globals.SL_SYMBOL+"\n";
							break;
						case "2":m_RewardName.Text = m_RewardName.Text+Globals.GL_SYMBOL+"\n";
							break;
						case "3":m_RewardName.Text = m_RewardName.Text+Globals.PL_SYMBOL+"\n";
							break;
						case "4":
							{
								switch((arr[4]).ToString())
								{
								case "0":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_FIRE_SYMBOL+"\n";
									break;
								case "1":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_DARKMATTER_SYMBOL+"\n";
									break;
								case "2":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_ELECTRIC_SYMBOL+"\n";
									break;
								case "3":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_ICE_SYMBOL+"\n";
									break;
								}
								break;
							}
						}
					}
					else
					{
						m_RewardName.Text = m_RewardName.Text + BaseScreen.GetValueText(partType.ToString()) +" " +arr[2].ToUpper();
						switch((arr[3]).ToString())
						{
						case "0":m_RewardName.Text = m_RewardName.Text+Globals.BR_SYMBOL;
							break;
						case "1":m_RewardName.Text = m_RewardName.Text+Globals.SL_SYMBOL;
							break;
						case "2":m_RewardName.Text = m_RewardName.Text+Globals.GL_SYMBOL;
							break;
						case "3":m_RewardName.Text = m_RewardName.Text+Globals.PL_SYMBOL;
							break;
						case "4":
							{
								switch((arr[4]).ToString())
								{
								case "0":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_FIRE_SYMBOL;
									break;
								case "1":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_DARKMATTER_SYMBOL;
									break;
								case "2":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_ELECTRIC_SYMBOL;
									break;
								case "3":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_ICE_SYMBOL;
									break;
								}
								break;
							}
						}
					}
				}
				texturePath = "byor/grand_reward_thumbnail/box_"+objBountyInfo.m_BoxType;
			}
			else
			{
				// Single part, e.g. "P-legs-pro-1-2-9": fields ["P","legs","pro","1",...] give
				// "byor/thumbnails/1_pro_legs"; a league field of "4" is written as "3" in the
				// path.
				texturePath ="byor/thumbnails/" + (arrgrd[3] == "4"?"3":arrgrd[3].ToLower())+"_"+arrgrd[2].ToLower()+"_"+arrgrd[1].ToLower();
		
				eBodyPartType partType = (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), arrgrd[1].ToUpper());
				m_RewardName.Text = BaseScreen.GetValueText(partType.ToString()) +" " +arrgrd[2].ToUpper();
				string texturePath1 = string.Empty;
				
				// The league field also picks the background thumbnail; for "1" in the example
				// above it is the silver one, with SL_SYMBOL appended.
				switch((arrgrd[3]).ToString())
				{
				case "0":m_RewardName.Text = m_RewardName.Text+Globals.BR_SYMBOL;texturePath1 = "byor/all_part_bg_thumbnail/bronze_thumbnail";
					break;
				case "1":m_RewardName.Text = m_RewardName.Text+Globals.SL_SYMBOL;texturePath1 = "byor/all_part_bg_thumbnail/silver_thumbnail";
					break;
				case "2":m_RewardName.Text = m_RewardName.Text+Globals.GL_SYMBOL;texturePath1 = "byor/all_part_bg_thumbnail/gold_thumbnail";
					break;
				case "3":m_RewardName.Text = m_RewardName.Text+Globals.PL_SYMBOL;texturePath1 = "byor/all_part_bg_thumbnail/platinum_thumbnail";
					break;
				case "4":
					{
						switch((arrgrd[4]).ToString())
						{
						case "0":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_FIRE_SYMBOL;	texturePath1 = "byor/all_part_bg_thumbnail/fire_thumbnail";
							break;
						case "1":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_DARKMATTER_SYMBOL;	texturePath1 = "byor/all_part_bg_thumbnail/darkmatter_thumbnail";
							break;
						case "2":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_ELECTRIC_SYMBOL;	texturePath1 = "byor/all_part_bg_thumbnail/electric_thumbnail";
							break;
						case "3":m_RewardName.Text = m_RewardName.Text+" "+Globals.EL_ICE_SYMBOL;	texturePath1 = "byor/all_part_bg_thumbnail/ice_thumbnail";
							break;
						}
						break;
					}
				}
				Texture tex = (Texture) AssetBundles.LoadResource (texturePath1, null, typeof (Texture));
				if( tex != null )
				{
					byorBg.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				}
				byorBg.SetActive(true);
			}
			trRnak.SetActive(true);
			SpriteText rank = Utility.FindTransform(tGR.transform, "rank").GetComponent<SpriteText>();
			// The league number is field 3 up to any '|', so a multi-part string uses its first
			// part; "P-legs-pro-1-2-9" gives 1, and the rank comes from that part's base stage.
			int iPartLeagueNum = int.Parse(arrgrd[3].Split('|')[0]);
			int iRank = CRobotsInfo.Instance.GetPartInfo(arrgrd[2],(eBodyPartType)(System.Enum.Parse(typeof(eBodyPartType), arrgrd[1].ToUpper())),(eLeague)iPartLeagueNum).GetPartStageAPS( eUpgradeStage.Base ).Rank;
			rank.Text = "*" + iRank.ToString();
				
			Texture Tex1 = (Texture) AssetBundles.LoadResource (texturePath, null, typeof (Texture));
			if( Tex1 != null )
			{
				byorImg.GetComponent<Renderer>().material.SetTexture("_MainTex", Tex1);
			}
			byorImg.SetActive(true);
		}
		else if(Globals.Equals(arrgrd[0],"R"))
		{
			// For "R", field 1 names the thumbnail in lower case and is shown upper-cased as the
			// reward name.
			string texturePath ="byor/legend_thumbnails/"+arrgrd[1].ToLower();
			Texture Tex1 = (Texture) AssetBundles.LoadResource (texturePath, null, typeof (Texture));
			if( Tex1 != null )
			{
				byorImg.GetComponent<Renderer>().material.SetTexture("_MainTex", Tex1);
			}
			byorImg.SetActive(true);
			m_RewardName.Text = arrgrd[1].ToUpper();
		}
	}
	public void HideScreen()
	{
		Globals.bIsTimeBasedChallengedPopUpActive = false;
		gameObject.transform.gameObject.SetActive(false);
	}
	public void UpdateScreen()
	{

	}
	public  void ShowPanel(string strPanelName)
	{

	}
	public  void HidePanel()
	{

	}
	//Methods to ge the screen backstate, index, and subindex
	public string GetBackScreenName()
	{
		return null;
	}
	public int GetIndex()
	{
		return m_iIndex;
	}
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
}
