/*
 * Runs a pre-fight healing popup for the player's team. ShowScreen lists up to nine roster robots
 * with their health ratios. Tapping a robot below full health starts a rewarded video through
 * RGAdSupportManager, or shows a notice when no video is ready. EnableRewardPopup raises the
 * selected robot's health by a percentage of its armor, capped at the armor value, and switches to
 * a single-robot result panel. The selected roster index is kept in the static iSelRobotIndex: the
 * tap handler writes it and the heal reads it. Widget references are cached once, from Start.
 */
using UnityEngine;
using System;

public class TagAdMonetization :PopupMessageScreen
{	
	SpriteText m_adHeaderTexxt;
	SpriteText m_adSubHeaderText;
	SpriteText m_adOptionalText;
	UIButton m_closeButton;
	SpriteText m_adHealthRegerated;
	UIProgressBar m_HealthBar;
	SpriteText m_txtHealth;
	SpriteText m_txtRank;
	SpriteText m_txtRobotName;
	Transform m_transRegenRobot;
	Transform m_transRosterRobots;
	/// <summary>
	/// Static, so the selection is shared by every instance and survives hiding. HideScreen and the
	/// full-health branch of CheckHealth reset it to 0.
	/// </summary>
	public static int iSelRobotIndex = 0;
	/// <summary>
	/// Set by ShowScreen and cleared by HideScreen, so other code can tell whether the popup is
	/// open.
	/// </summary>
	public bool bisPopupEnabled;
	// Use this for initialization
	void Start ()
	{
		GetAllHandler();
	}
	
	/// <summary>
	/// Caches widgets by node name. The header, sub-header, warning, close button and regen texts
	/// are searched under the whole popup. The progress bar, health, rank and name texts are
	/// searched only under regen_robot, the single-robot panel.
	/// </summary>
	private void GetAllHandler(){
		m_transRegenRobot = Utility.FindTransform(transform,"regen_robot");
		
		m_transRosterRobots = Utility.FindTransform(transform,"user_roster_robots");		
		
		m_adHeaderTexxt = Utility.FindTransform(transform, "ad_header_text").GetComponent<SpriteText>();
		
		m_adSubHeaderText = Utility.FindTransform(transform, "ad_sub_header").GetComponent<SpriteText>();
		
		m_adOptionalText = Utility.FindTransform(transform, "ad_optional_text").GetComponent<SpriteText>();
		
		m_closeButton = Utility.FindTransform(transform, "popup_close_btn").GetComponent<UIButton>();
		
		m_adHealthRegerated = Utility.FindTransform(transform, "ad_health_regenrated").GetComponent<SpriteText>();
		
		m_HealthBar = Utility.FindTransform(m_transRegenRobot, "progress_bar").GetComponent<UIProgressBar>();
		
		m_txtHealth = Utility.FindTransform(m_transRegenRobot, "health_text").GetComponent<SpriteText>();
		
		m_txtRank = Utility.FindTransform(m_transRegenRobot, "rank").GetComponent<SpriteText>();
		
		m_txtRobotName = Utility.FindTransform(m_transRegenRobot, "robot_name").GetComponent<SpriteText>();
		
		m_closeButton.SetValueChangedDelegate(OnClickCloseButton);
	}
	
	public void ShowScreen(){
		
		gameObject.SetActive(true);
		
		// Opens in the roster state: the result panel is hidden and the team list is shown.
		// EnableRewardPopup reverses both.
		m_transRegenRobot.gameObject.SetActive(false);
			
		m_transRosterRobots.gameObject.SetActive(true);
		PopulateTeam();
			
		m_adHeaderTexxt.Text = BaseScreen.GetValueText("ad_regen_before_header_text");
			
		m_adSubHeaderText.gameObject.SetActive(true);
		m_adSubHeaderText.Text = BaseScreen.GetValueText("ad_regen_before_text");
			
		m_adOptionalText.Text = BaseScreen.GetValueText("ad_regen_warning_text");
			
		// Clears any result line left over from an earlier heal.
		m_adHealthRegerated.Text = string.Empty;
		
		bisPopupEnabled = true;
	}
	
	public void HideScreen(){
		iSelRobotIndex = 0;
		gameObject.SetActive(false);
		bisPopupEnabled = false;
	}
	
	/// <summary>
	/// Fills the nine slots team_robo_container0 to team_robo_container8, found by global name,
	/// from TagProgressionController's roster. Slots past the roster count keep their container
	/// active but hide the image and health section.
	/// </summary>
	private void PopulateTeam(){
		
		for(int i=0;i<9;++i){
			GameObject go=GameObject.Find("team_robo_container"+i);
			Transform trHealthInfo = Utility.FindTransform(go.transform,"health_section");
			
			Transform trRobotImg = Utility.FindTransform(go.transform,"robot_img");
			
			Texture tex = null;
			if(i < TagProgressionController.Instance.m_lstRosterRobots.Count)
			{
				go.SetActive(true);
				
				trRobotImg.gameObject.SetActive(true);
				
				trHealthInfo.gameObject.SetActive(true);
				// Renames the slot's first child to its index, "0" to "8". OnClickAdRobot parses
				// the clicked button's parent name with int.Parse, so that parent must carry these
				// digits.
				go.transform.GetChild(0).name= string.Empty+i;
							
				trRobotImg.gameObject.SetActive(true);
				
				// Custom robots use a generated icon snapshot; other robots load a thumbnail from
				// the asset bundles by robot name. A null texture leaves the previous image in
				// place.
				if(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.IsCustomRobot)
				{
					tex = Utility.GetRobotSnapshot(TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.ICON);
				}
				else
				{
					string str = string.Concat("byor/legend_thumbnails/",TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.RobotName);
					
					tex = AssetBundles.LoadResource(str, null, typeof(Texture)) as Texture;
				}
				
				if( tex != null)
				{
					trRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				}
				
				Transform trRobotRank = Utility.FindTransform(go.transform,"robot_rank");
				
				trRobotRank.gameObject.SetActive(true);
				
				SpriteText txtRank = Utility.FindTransform(go.transform,"rank").GetComponent<SpriteText>();
				
				txtRank.Text = string.Concat("*", TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Rank);
				
				// Health as a fraction of armor. Health 150 with armor 200 gives 0.75, shown as
				// "75". The int cast truncates, so 0.756 also shows 75.
				float val = TagProgressionController.Instance.m_lstRosterRobots[i].health/TagProgressionController.Instance.m_lstRosterRobots[i].r_playerRobotInfo.MyAPS.Armor;
				
				UIProgressBar healthBar = Utility.FindTransform(go.transform,"progress_bar").GetComponent<UIProgressBar>();
				
				healthBar.gameObject.SetActive(true);
				
				healthBar.Value = val;
				
				SpriteText txtHealth = Utility.FindTransform(go.transform,"progress_text").GetComponent<SpriteText>();
				
				txtHealth.gameObject.SetActive(true);
				
				txtHealth.Text = ((int)((val)*100))+string.Empty;
				
				UIButton btnAdHeal = Utility.FindTransform(go.transform,"bg").GetComponent<UIButton>();
				
				btnAdHeal.gameObject.SetActive(true);
				
				// Each filled slot's background is the tap target that selects that robot for
				// healing.
				btnAdHeal.SetValueChangedDelegate(OnClickAdRobot);
			}
			else
			{
				trRobotImg.gameObject.SetActive(false);
				
				trHealthInfo.gameObject.SetActive(false);
			}
		}
	}
	public void EnableRewardPopup(int percentageIncrease){
		
		m_adSubHeaderText.gameObject.SetActive(false);
		
		m_transRegenRobot.gameObject.SetActive(true);
		
		m_transRosterRobots.gameObject.SetActive(false);
			
		HideHealth();
				
		m_adHealthRegerated.Text = string.Format(BaseScreen.GetValueText("ad_regen_after_text"), percentageIncrease);

	    // Adds percentageIncrease percent of armor, then clamps to armor. With armor 200, health
	    // 120 and 25 percent: 120 + 50 = 170, which is kept. From health 180 the sum is 230, which
	    // is cut to 200.
	    float health = TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].health+(TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.MyAPS.Armor * percentageIncrease / 100.0f);
		
		TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].health= health>TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.MyAPS.Armor?TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.MyAPS.Armor:health;
		   
		Transform trRobotImg = Utility.FindTransform(m_transRegenRobot,"robot_img");

		Texture tex = null;
		
		trRobotImg.gameObject.SetActive(true);
					
		// Custom robots get a portrait snapshot and their display name. Other robots get a medium
		// bio card and their robot name. Both names are upper-cased.
		if(TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.IsCustomRobot)
		{
			tex = Utility.GetRobotSnapshot(TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.CustomRobotData.CustomRobotSlot, eSnapshotType.PORTRAIT);
			m_txtRobotName.Text = TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.RobotDisplayName.ToUpper();
		}
		else
		{
			string str = string.Concat("robotscards_ab/robot_bios_cards_medium/",TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.RobotName,"_card_0");
			
			tex = (Texture)AssetBundles.LoadResource(str, null, typeof(Texture));
			m_txtRobotName.Text = TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.RobotName.ToUpper();
		}
		
		if(tex != null)
		{
			trRobotImg.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
		}
				
		// Recomputed after the clamp, so the bar never goes past 1. Health 170 of armor 200 shows
		// 0.85 and "85".
		float valNew = TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].health/TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.MyAPS.Armor;

		m_txtRank.Text =  "* "+TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.MyAPS.Rank;
		
		m_HealthBar.Value = valNew;
		
		m_txtHealth.Text = ((int)((valNew)*100)).ToString();
		
	}
	private void CheckHealth(){
		
		// Exact comparison: only a robot whose health equals its armor counts as full. A ratio
		// above 1 matches neither branch, and nothing happens.
		float val = TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].health/TagProgressionController.Instance.m_lstRosterRobots[iSelRobotIndex].r_playerRobotInfo.MyAPS.Armor;
		
		if(val == 1.0f){
			iSelRobotIndex = 0;
			//display a message that full health
			m_adOptionalText.gameObject.SetActive(true);
			
			// Invoke finds the method by name, so renaming HideHealth silently stops the warning
			// from hiding after two seconds.
			Invoke("HideHealth",2.0f);
			
		}else if(val<1.0f){
			if(Debug.isDebugBuild)
				Debug.Log("LETS DO SOME HEALING BABY");
			
			// Both calls must use the same placement id. When no video is ready, an OK popup
			// explains this and closes with a tap sound.
			if(RGAdSupportManager.IsVideoAvailable("TAG_PREFIGHT")){
				RGAdSupportManager.ShowVideoRewardAd("TAG_PREFIGHT", null);
			}else{
				base.ShowPopUpMessage (NotifyPopUp.NOTIFY_OK,null,BaseScreen.GetValueText("adcolony_no_video"),null,(obj1)=>{
					BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
					ClosePopUpMessage();
				});
			}			
		}
	}
	
	private void OnClickAdRobot(IUIObject _obj){
		// The parent's name is the digit string written in PopulateTeam. It becomes the shared
		// selection before CheckHealth reads it.
		iSelRobotIndex = int.Parse(_obj.transform.parent.name);
		
		CheckHealth();
		
		
		
		if(Debug.isDebugBuild)
			Debug.Log("Index is "+_obj.transform.parent.name);
	}
	
	private void HideHealth(){
		m_adOptionalText.gameObject.SetActive(false);
	}
	
	private void OnClickCloseButton(IUIObject _obj){
		HideScreen();
	}
}
