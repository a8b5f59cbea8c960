/*
 * Shows the level-up reward popup: it plays a tween, fills the texts, lays out one copy of a
 * hidden template per reward and claims the rewards. It then reports each reward to analytics if
 * that is enabled. Start looks up whichever UI controller is in the scene, and AnimationOver later
 * asks that controller to hide the popup. Reward copies are kept in a list and destroyed on the
 * next ShowScreen, so repeated level-ups do not pile up entries.
 */
using UnityEngine;
using System.Collections;
public class LevelUpPopUpScreen : BaseScreen 
{    
    /// <summary>
    /// Which scene controller hides the popup. It stays MENU_CONTROLLER when none of the looked-up
    /// objects exists.
    /// </summary>
    eController m_objActiveController = eController.MENU_CONTROLLER;
    MainController         m_objMainControllerHandle;
    InAppController        m_objInAppController;
    TagUIController        m_objTagUIController;	
	LiveEventsUIController m_objLiveEventsController;
	PVPUIController 	   m_objPVPController;

    TweenPosition     twPos;
    SpriteText        level_x_achieved;
    SpriteText        reward_text;
    Transform         bg1;
    Transform         sample_container;
	
	/// <summary>
	/// Reward copies made by the last ShowScreen, destroyed before the next layout.
	/// </summary>
	ArrayList 		  rewardsGO = new ArrayList ();
    // Use this for initialization
    void Start()
    {
        base.Start();
        GetHandler();
    }
    void GetHandler()
    {
        // Each lookup that succeeds overwrites m_objActiveController, so with several controllers
        // present the last one found (PVP) wins.
        GameObject temp;
        temp = GameObject.Find("MainUIController");
        if(temp != null)
        {
            m_objMainControllerHandle = temp.GetComponent<MainController>();
            m_objActiveController = eController.MENU_CONTROLLER;
        }

        temp = GameObject.Find("InAppUIController");
        if(temp != null)
        {
            m_objInAppController = temp.GetComponent<InAppController>();
            m_objActiveController = eController.INAPP_CONTROLLER;
        }

        temp = GameObject.Find("TagUIController");
        if(temp != null)
        {
            m_objTagUIController = temp.GetComponent<TagUIController>();
            m_objActiveController = eController.TAG_CONTROLLER;
        }

        temp = GameObject.Find("LiveEventsUIController");
        if(temp != null)
        {
            m_objLiveEventsController = temp.GetComponent<LiveEventsUIController>();
            m_objActiveController = eController.LIVE_ENVENT_CONTROLLER;
        }
		temp = GameObject.Find("PVPUIController");
		if(temp != null){
			m_objPVPController = temp.GetComponent<PVPUIController>();			
			m_objActiveController = eController.PVP_CONTROLLER;
		}

        // These child paths must exist under m_CM, or GetComponent on a null result throws.
        twPos                  = m_CM.Find("levelup_z/bg0").GetComponent<TweenPosition>();
        level_x_achieved       = m_CM.Find("levelup_z/bg0/level_x_achieved").GetComponent<SpriteText>();
        reward_text            = m_CM.Find("levelup_z/bg0/reward_text").GetComponent<SpriteText>();

        bg1                    = m_CM.Find("levelup_z/bg0/bg1");

        UIButton bg_button     = Utility.FindTransform(m_CM, "bg1").GetComponent<UIButton>();
        bg_button.SetValueChangedDelegate(OnClickBg);

        sample_container       = m_CM.Find("levelup_z/bg0/bg1/sample_container");
        // The template is kept hidden and only its copies are shown; each copy is activated on
        // creation.
        sample_container.gameObject.SetActive(false);
    }
    void OnClickBg(IUIObject obj)
    {
    
    }

    /*************************************
     * PopUpScreen Entry 
    ***************************************/
    public void ShowScreen()
    {
        gameObject.SetActive(true);        
        SoundMangerHandle.PlaySound(SoundEffect.Achievement_unlocked);

		// Clears copies from a previous showing before building the new list.
		if(rewardsGO.Count > 0){
			for(int j = 0; j < rewardsGO.Count; j++){
				Destroy((GameObject)rewardsGO[j]);
			}	
			rewardsGO.Clear();
		}
        
        // Resetting first makes the slide-in replay from the start on every showing.
        twPos.ResetToBeginning();
        twPos.PlayForward();
        
        int level = UserLevel.Instance.CurrentLevel;
        level_x_achieved.Text      = string.Format( GetValueText("level_x_achieved_text"),level);
        reward_text.Text           = GetValueText("rewards_text");

        // Reads the box for the level already reached, so the user's level must be updated before
        // this is called.
        RewardBox r_box = UserLevel.Instance.GetRewardBoxForLevel (level);

        const float spacing = 5.6f;
        // Centres the row around x = 0. Example: 4 items give -(2.8 + 1 * 5.6) = -8.4, so x is
        // -8.4, -2.8, 2.8, 8.4; 3 items give -5.6, so x is -5.6, 0, 5.6.
        bool even = r_box.m_rewardItems.Count % 2 == 0;
        float startPos = 0f;
        if(even)
            startPos = -(spacing / 2f + ((r_box.m_rewardItems.Count / 2) - 1 ) * spacing);
        else	
            startPos = - ( ( r_box.m_rewardItems.Count - 1 ) / 2 * spacing);

        for(int i=0; i < r_box.m_rewardItems.Count; i++)
        {
            GameObject thisReward = Utility.CopyGameobject(sample_container.gameObject) as GameObject;
            thisReward.SetActive(true);
            Vector3 pos = thisReward.transform.localPosition;
            thisReward.transform.localPosition = new Vector3(startPos + i*spacing,pos.y,pos.z);
			rewardsGO.Add(thisReward);

            thisReward.name = i.ToString();

            UIButton  reward_bg_button  = thisReward.transform.Find ("reward_bg").GetComponent<UIButton>();
            UIButton  reward_img_button = thisReward.transform.Find ("reward_img").GetComponent<UIButton>();
            UIButton  rank_bg_button    = thisReward.transform.Find ("rank_bg").GetComponent<UIButton>();
            SpriteText reward_name      = thisReward.transform.Find ("reward_name").GetComponent<SpriteText>();
            SpriteText reward_qty       = thisReward.transform.Find ("reward_qty").GetComponent<SpriteText>();
         
            // When a texture fails to load, the copy keeps the template's texture.
            Texture t1 = (Texture)AssetBundles.LoadResource(Globals.GetRewardBgPath(r_box.m_rewardItems[i]),null,typeof(Texture));
            if(t1 != null)
                reward_bg_button.GetComponent<Renderer>().material.SetTexture("_MainTex", t1);  

            Texture t2 = (Texture)AssetBundles.LoadResource(Globals.GetRewardImagePath(r_box.m_rewardItems[i]),null,typeof(Texture));
            if(t2 != null)
                reward_img_button.GetComponent<Renderer>().material.SetTexture("_MainTex", t2);  

            reward_name.Text            = Globals.GetRewardItemName(r_box.m_rewardItems[i]);
            reward_qty.Text             = " x " + r_box.m_rewardItems[i].m_quantity;
            if(r_box.m_rewardItems[i].m_type == eRewardType.Parts)
            {
                // Part reward names read "name-bodypart-league", and the rank shown is the
                // base-stage rank of that part; an unknown enum text makes Enum.Parse throw.
                string[] temp       = r_box.m_rewardItems[i].m_name.Split('-');
                CPart pInfo      = CRobotsInfo.Instance.GetPartInfo( temp[0]  , 
                                                                  (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType),temp[1].ToUpper()) , 
                                                                  (eLeague)System.Enum.Parse(typeof(eLeague),temp[2].ToUpper()));
                int rank            = pInfo.GetPartStageAPS(eUpgradeStage.Base).Rank;	
                rank_bg_button.Text = "*" + rank.ToString();
            }
            else if(r_box.m_rewardItems[i].m_type == eRewardType.Legend)
            {
                // Legend names read "name-league"; unlike the part case, the league text is parsed
                // without upper-casing.
                string[] temp       = r_box.m_rewardItems[i].m_name.Split('-');
                rank_bg_button.Text = "*" + CRobotsInfo.Instance.GetRobotAPS(temp[0], (eLeague)System.Enum.Parse(typeof(eLeague),temp[1]), eUpgradeStage.Base).Rank;
            }
            else
                rank_bg_button.gameObject.SetActive(false);
        }
        // Claims after the layout, so the popup is built from the box as it was before the claim.
        RewardSystem.Instance.Claim(r_box);
        if(Globals.gRGAEnable)
        {
            for(int i = 0; i < r_box.m_rewardItems.Count; i++)
            {
                // The reward description is read after the claim, for the analytics event.
                RewardDiscription rd = r_box.m_rewardItems[i].GetRewadDiscription();
                Globals.SendRGA("Level_Up",
                                string.Empty + level,
                                (int)Globals.UserType == 0? "Non-Paid":"Paid",
                                Globals.UserSpentMoney.ToString(),
                                Globals.UserSessions.ToString(),
                                r_box.m_rewardItems[i].m_type.ToString(),
                                r_box.m_rewardItems[i].m_name,
                                r_box.m_rewardItems[i].m_quantity.ToString(),
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                "Source",
                                rd.rgaId,
                                rd.qty,
                                rd.balance);
            }
        }
    }
    
    public void HideScreen()
    {
        gameObject.SetActive(false);
    }
    
    public void AnimationOver()
    {
        // Called when the popup animation ends, and sends the hide to the controller that
        // GetHandler picked last.
        if(m_objActiveController == eController.MENU_CONTROLLER)
        {
            m_objMainControllerHandle.HideLevelUpPopup();
        }
        else if(m_objActiveController == eController.LIVE_ENVENT_CONTROLLER)
        {
            m_objLiveEventsController.HideLevelUpPopup();
        }
		else if(m_objActiveController == eController.PVP_CONTROLLER)
		{
			m_objPVPController.HideLevelUpPopup();
		}
        else if(m_objActiveController == eController.TAG_CONTROLLER)
        {  
            m_objTagUIController.HideLevelUpPopup();
        }
        else if(m_objActiveController == eController.INAPP_CONTROLLER)
        {
            m_objInAppController.HideLevelUpPopup();
        }
    }
}
