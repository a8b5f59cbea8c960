/*
 * Shows a popup that compares the player's robot with the opponent's, part by part, and shows the
 * elemental rock-paper-scissors damage modifiers between them. When the player is not ahead, it
 * offers to convert the player's elemental parts to a recommended element, paid for in elemental
 * currency. Start caches the UI references and wires the two buttons. ShowScreen then activates
 * the popup and fills it: UpdatePartsInfo runs once for each robot, then UpdateRPSInfo runs.
 * UpdateRPSInfo stores the recommended element in m_eRecElement, and the convert callback later
 * reads it, so the convert button only gives sensible results after a screen update has run.
 */
using UnityEngine;
using System;

/// <summary> 
/// This class handles the RPS comparison popup box. 
/// </summary> 

public class RPSComparisonPopup : PopupMessageScreen
{
    #region Member Variables
    
	/// <summary>
	/// Set lazily by GetAllHandler; used to hide this popup, to re-show the underlying screen, to
	/// check which screen is current, and to refresh and save user data after a conversion.
	/// </summary>
	private MainController 	m_objMainControllerHandle			= null;	

    private Transform 		m_transPlayerParts     			    = null;
    
    private Transform 		m_transOppParts     			    = null;
    
    private Transform       m_transPricingSection               = null;

	private Transform       m_transRPSCircle                    = null;

    private UIButton 		m_btnClose 	    				    = null;
    
    private UIButton 		m_btnConvert    				    = null;
    
    private SpriteText		m_txtHeaderText						= null;
    
    private SpriteText      m_txtFooterText                     = null;

    private SpriteText      m_txtPlayerDamage                   = null;

    private UIButton        m_btnPlayerArrow                    = null;

    private SpriteText      m_txtOppDamage                      = null;

    private UIButton        m_btnOppArrow                       = null;

    private SpriteText      m_txtConvertTo                      = null;

	private SpriteText		m_txtConversionDesc					= null;

    /// <summary>
    /// Element suggested by UpdateRPSInfo, set only when the player's damage percent is zero or
    /// negative. It stays NONE until then, and both the cost check and ConvertRobot read it.
    /// </summary>
    private eElement        m_eRecElement                       = eElement.NONE;
    #endregion
    #region Main Events

    /// <summary>
    /// Called for initialization.
    /// </summary>
    private void Start() 
    {		
		// GetAllHandler must run before InitScreen, because InitScreen attaches delegates to the
		// buttons that GetAllHandler looks up.
		base.Start();		
		GetAllHandler();
        InitScreen();	
    }
	
    /// <summary>
    /// Called once per frame.
    /// </summary>
    private void Update()
    {
	}
    #endregion

    #region Initialization

    /// <summary>
    /// Gets all necessary handler to required buttons, labels, textures etc.,
    /// </summary>
    public void GetAllHandler()
    {		
        // The scene-wide lookup only happens when no handle is cached, so repeated calls keep the
        // existing controller.
        if(m_objMainControllerHandle == null) m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		m_txtHeaderText							= m_CM.Find("PopUpwindow/popup_header_part/rps_comparison_header").GetComponent<SpriteText>();
	    m_txtFooterText				            = m_CM.Find("PopUpwindow/popup_bg/rps_comparison_desc").GetComponent<SpriteText>();
        m_btnClose 								= m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();
		
		m_transPlayerParts						= m_CM.Find("PopUpwindow/popup_bg/player_parts");
        
        m_transOppParts 						= m_CM.Find("PopUpwindow/popup_bg/opp_parts");

        m_transRPSCircle                        = m_CM.Find("PopUpwindow/popup_bg/rps_circle");

        m_transPricingSection                   = m_CM.Find("PopUpwindow/popup_bg/pricing_section");

        // The pricing, player and opponent transforms are found first because the lookups below
        // search inside them rather than from m_CM.
        m_btnConvert                            = m_transPricingSection.Find("convert_btn").GetComponent<UIButton>();

        m_txtPlayerDamage                       = m_transPlayerParts.Find("player_damage").GetComponent<SpriteText>();

        m_btnPlayerArrow                        = m_transPlayerParts.Find("rps_section/arrow").GetComponent<UIButton>();

        m_txtOppDamage                          = m_transOppParts.Find("opp_damage").GetComponent<SpriteText>();

        m_btnOppArrow                           = m_transOppParts.Find("rps_section/arrow").GetComponent<UIButton>();

        m_txtConvertTo                          = m_transPricingSection.Find("convert_btn/convert_to").GetComponent<SpriteText>();

		m_txtConversionDesc						= m_transPricingSection.Find("conversion/conversion_desc").GetComponent<SpriteText>();

    }
    
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void InitScreen()
    {
        // Both callbacks receive the pressed IUIObject but ignore it.
        m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
        m_btnConvert.SetValueChangedDelegate(CallbackConvertBtnClicked);
    }
    #endregion

    #region Update Screen

    /// <summary>
    /// Shows the screen. 
    /// </summary>
    public void ShowScreen()
    {
        // The object is activated before the text pass and the refresh, so the whole hierarchy is
        // live when ChangSpriteTextObject walks it.
        transform.gameObject.SetActive(true);
        
		ChangSpriteTextObject(transform.gameObject);
		
        UpdateScreen();
    }
    
    /// <summary>
    /// Updates the screen.
    /// </summary>
    public void UpdateScreen()
    {
        // The flag picks how part ranks are shown: false reads the player's owned-part APS data,
        // true estimates each part's rank from the opponent's total rank.
        UpdatePartsInfo(m_transPlayerParts, Globals.playerRobot, false);

        UpdatePartsInfo(m_transOppParts, Globals.opponentRobot, true);

        UpdateRPSInfo();
    }
    
    /// <summary>
    /// Hides the screen. 
    /// </summary>
    public void HideScreen()
    {
        transform.gameObject.SetActive(false);
    }
    

    #endregion 

    #region Callbacks / Events
    /// <summary>
    /// Handles the back key.
    /// </summary>
    public void HandleBackKey()
    {
        // After hiding, only the prefight and challenge-fight screens are shown again explicitly;
        // from any other current screen the popup just closes.
        m_objMainControllerHandle.HideCustomPopUp(ePopupType.RPS_COMPARISON_POPUP);

        if(m_objMainControllerHandle.CurrentScreenName == "ByorPrefightScreen")
        {
            m_objMainControllerHandle.ShowScreen("ByorPrefightScreen", true);
        }
        else if(m_objMainControllerHandle.CurrentScreenName == "challenge_fights_screen")
        {
            m_objMainControllerHandle.ShowScreen("challenge_fights_screen", true);
        }
    }

    /// <summary>
    /// Callbacks the close btn clicked. 
    /// </summary>
    private void CallbackCloseBtnClicked(IUIObject obj)
    {
       // Both the close button and HandleBackKey lead to the same exit path; only the button plays
       // the tap sound.
       BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        HandleBackKey();
    }
    
    #endregion

    #region Private Methods
    /// <summary>
    /// Updates the parts info.
    /// </summary>
    /// <param name="transParent">Trans parent.</param>
    /// <param name="info">Info.</param>

    private void UpdatePartsInfo(Transform transParent, RobotInfo info, bool bIsOpponent)
    {
        Transform playerBodyTrans = null;

        // Indexes 0 to 5 are cast to eBodyPartType, and each lowercased enum name must match a
        // child transform; a missing child makes the Find below throw.
        for (int i = 0; i < 6; i++)
        {
            playerBodyTrans = transParent.Find(((eBodyPartType)i).ToString().ToLower());
            
            //update League.
            UIStateToggleBtn btnLeague = playerBodyTrans.Find("part_league").GetComponent<UIStateToggleBtn>();

            // League values 0 to 3 select the toggle state directly. A value of 4 or more marks an
            // elemental part, whose state is 4 plus the element index, so element 2 selects state
            // 6.
            if(info.CustomRobotData.CustomRobotPartLeague[i] < 4)
            {
                btnLeague.SetToggleState(info.CustomRobotData.CustomRobotPartLeague[i], true);
            }
            else
            {
                int elementIndex = (4 + info.CustomRobotData.CustomRobotPartElement[i]);
                btnLeague.SetToggleState(elementIndex, true);
            }
            
            //Update Thumbnail image.
            Transform partImgTrans = Utility.FindTransform(playerBodyTrans,"part_img");
            // Elemental parts have league values above 3, so they borrow league-3 thumbnails; for
            // example, league 2 and the head part give "byor/thumbnails/2_<part>_head".
            int league = info.CustomRobotData.CustomRobotPartLeague[i];
            if(info.CustomRobotData.CustomRobotPartLeague[i] > 3)
                league = 3;	

            string strPath = "byor/thumbnails/" + league +"_"+info.CustomRobotData.CustomRobotPartInfo[i].ToLower() + "_"+((eBodyPartType)i).ToString().ToLower();					
			
			Texture texture = AssetBundles.LoadResource(strPath,null, typeof(Texture)) as Texture;
	
			// If the texture fails to load, the renderer keeps whatever texture it already had.
			if(texture != null)partImgTrans.GetComponent<Renderer>().material.SetTexture("_MainTex", texture); 


            //Update Rank.
            SpriteText txtRank = playerBodyTrans.Find("part_rank/rank").GetComponent<SpriteText>();
            // The opponent's per-part rank is an estimate: total APS rank times the part's weight,
            // rounded. A total of 500 for the head gives 500 × 0.24 = 120.
            if (!bIsOpponent) txtRank.Text = "* " + COwnedPartsInfo.Instance.
                    GetPartAPS(info.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, info.CustomRobotData.CustomRobotPartIndex[i]).Rank.ToString();
            else txtRank.Text = "* " + Mathf.Round(info.MyAPS.Rank * GetAPSPercentageOfPart((eBodyPartType)i));

            //updating category.
            SpriteText txtCategory = playerBodyTrans.Find("cat_bg/cat_text").GetComponent<SpriteText>();
            // The category comes from the part's identifier, which is shared with the robot
            // catalogue, not from the robot's own category.
            txtCategory.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(info.CustomRobotData.CustomRobotPartInfo[i]));

            SpriteText txtLeagueIcon = playerBodyTrans.Find("league_icon").GetComponent<SpriteText>();
            // Uses the same threshold as the toggle above: regular parts show a league symbol and
            // elemental parts show their element symbol.
            txtLeagueIcon.Text = (info.CustomRobotData.CustomRobotPartLeague[i] < 4)?Globals.GetLeagueSymbol((eLeague)(info.CustomRobotData.CustomRobotPartLeague[i])):Globals.GetElementSymbol((eElement)(info.CustomRobotData.CustomRobotPartElement[i]));
        }
        
        SpriteText txtAPSRank = transParent.Find("rps_section/total_rank").GetComponent<SpriteText>();
        txtAPSRank.Text = "* " + info.MyAPS.Rank;

        SpriteText txtElement = transParent.Find("rps_section/element").GetComponent<SpriteText>();
        // IsAnyPartElement supplies the single element that represents the whole robot on this
        // badge.
        txtElement.Text = Globals.GetElementSymbol(info.CustomRobotData.IsAnyPartElement());
        
        //updating robot name..
        SpriteText txtRobotName = transParent.Find("rps_section/name_overlay/robo_name").GetComponent<SpriteText>();
        txtRobotName.Text = info.CustomRobotData.CustomRobotDisplayName.ToUpper();
    }

    /// <summary>
    /// Gets the percentage of given part to total aps rank.
    /// </summary>
    /// <returns>The APS percentage of part.</returns>
    /// <param name="ePartType">E part type.</param>
    private float GetAPSPercentageOfPart(eBodyPartType ePartType)
    {
        // The weights for the six parts add up to 1.0 (0.24 + 0.26 + 2 × 0.15 + 2 × 0.1), so the
        // estimated part ranks add up to roughly the total rank before rounding. Any other value
        // returns 0.
        switch (ePartType)
        {
            case eBodyPartType.HEAD:
                return 0.24f;
                
            case eBodyPartType.TORSO:
                return 0.26f;
                
            case eBodyPartType.R_HANDS:
            case eBodyPartType.L_HANDS:
                return 0.15f;
                
            case eBodyPartType.R_LEGS:
            case eBodyPartType.L_LEGS:
                return 0.1f;               
                
            default:
                return 0;
        }
    }

    /// <summary>
    /// Updates the RPS info.
    /// </summary>
    private void UpdateRPSInfo()
    {
        // Index 0 holds the player's damage modifier and index 1 the opponent's. A value of zero
        // or below for the player means a neutral or disadvantaged match-up, which is when
        // conversion is offered.
        float[] arrPerc = RPSsystem.Instance.GetRPSDamagePercent(Globals.playerRobot, Globals.opponentRobot);
        
        if(arrPerc[0] <= 0)
        {
            // The suggested element is the one GetPrevElement returns for the opponent's
            // representative element.
            m_eRecElement = RPSsystem.Instance.GetPrevElement(Globals.opponentRobot.CustomRobotData.IsAnyPartElement());

            // This is the shortfall: the conversion cost minus the balance held in the suggested
            // element. For example, a cost of 50 with 30 held gives 20; zero or less means the
            // player can pay.
            int nRequiredCoins = Globals.playerRobot.CustomRobotData.GetConversionCost() - SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eRecElement);
            
            // Challenge fights never offer conversion. The button and its description are hidden,
            // and the RPS circle moves down from y 3.5 to y 1.5 to fill the freed space.
            if(m_objMainControllerHandle.CurrentScreenName != "challenge_fights_screen")
            {
                m_btnConvert.gameObject.SetActive(true);

                m_txtConversionDesc.transform.parent.gameObject.SetActive(true);

                m_transRPSCircle.localPosition = new Vector3(0.0f, 3.5f, -0.5f);

                // The required amount appears only when there is a shortfall; otherwise only the
                // current balance is shown.
                if(nRequiredCoins > 0)
                {
                    m_txtConversionDesc.Text = GetValueText("you_have_text") + ": "+ Globals.GetElementCurrencySymbol(m_eRecElement) + SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eRecElement) + "\n" +
                    GetValueText("required_text") + ": "+ Globals.GetElementCurrencySymbol(m_eRecElement) + nRequiredCoins;
                }
                else
                {
                    m_txtConversionDesc.Text = GetValueText("you_have_text") + ": "+ Globals.GetElementCurrencySymbol(m_eRecElement) + SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eRecElement);
                }

                m_btnConvert.Text = Globals.GetElementCurrencySymbol(m_eRecElement) + Globals.playerRobot.CustomRobotData.GetConversionCost().ToString();
            }
            else
            {
                m_txtConversionDesc.Text = string.Empty;
                
                m_txtConvertTo.Text = string.Empty;

                m_btnConvert.gameObject.SetActive(false);

                m_txtConversionDesc.transform.parent.gameObject.SetActive(false);

                m_transRPSCircle.localPosition = new Vector3(0.0f, 1.5f, -0.5f);
            }

            // An exact zero is the neutral case, with both sides at 0% and no colours set. A
            // negative value is a disadvantage, shown in red for the player and green with a plus
            // sign for the opponent.
            if(arrPerc[0] == 0.0f)
            {
                m_txtPlayerDamage.Text = GetValueText("rps_damage")+" 0%";

                m_txtOppDamage.Text = GetValueText("rps_damage")+" 0%";                

                m_txtHeaderText.Text = GetValueText("rps_comparison_neutral");
            }
            else
            {
                m_txtPlayerDamage.Text = GetValueText("rps_damage")+" "+arrPerc[0].ToString("0.00")+"%";

                m_txtPlayerDamage.SetColor(Color.red);

                m_txtOppDamage.Text = GetValueText("rps_damage")+" +"+arrPerc[1].ToString("0.00")+"%";

                m_txtOppDamage.SetColor(Color.green);

                m_txtHeaderText.Text = GetValueText("rps_comparison_disadvantage");
            }

            // Runs after either branch, so whenever the player is not ahead this label ends up
            // naming the robot's current element and the suggested one.
            m_txtConvertTo.Text = GetValueText("convert_text") + " " + Globals.GetElementSymbol(Globals.playerRobot.CustomRobotData.IsAnyPartElement()) + " " + GetValueText("to_text") + " " + Globals.GetElementSymbol(m_eRecElement);
        }
        else
        {
            if(arrPerc[0] > 0.0f)
            {
                // Advantage case: the conversion panel is hidden and the colours are swapped
                // compared with the disadvantage case.
                m_txtHeaderText.Text = GetValueText("rps_comparison_advantage");
                
                m_txtConversionDesc.Text = string.Empty;
                
                m_txtConvertTo.Text = string.Empty;

                m_txtPlayerDamage.Text = GetValueText("rps_damage")+" +"+arrPerc[0].ToString("0.00")+"%";
                
                m_txtPlayerDamage.SetColor(Color.green);
                
                m_txtOppDamage.Text = GetValueText("rps_damage")+" "+arrPerc[1].ToString("0.00")+"%";
                
                m_txtOppDamage.SetColor(Color.red);

                m_btnConvert.gameObject.SetActive(false);

                m_txtConversionDesc.transform.parent.gameObject.SetActive(false);

                m_transRPSCircle.localPosition = new Vector3(0.0f, 1.5f, -0.5f);
            }
        }

		// Each arrow is handled on its own: green and rotated to +90° for a positive value, red
		// and rotated to −90° otherwise, and hidden at exactly zero.
		m_btnPlayerArrow.Color = (arrPerc[0] > 0.0f) ? Color.green : Color.red;

        m_btnPlayerArrow.transform.localEulerAngles = (arrPerc[0] > 0.0f) ? new Vector3(0.0f, 0.0f, 90.0f) : new Vector3(0.0f, 0.0f, -90.0f);
        
        m_btnPlayerArrow.gameObject.SetActive((arrPerc[0] == 0.0f)?false:true);

		m_btnOppArrow.Color = (arrPerc[1] > 0.0f) ? Color.green : Color.red;

        m_btnOppArrow.transform.localEulerAngles = (arrPerc[1] > 0.0f) ? new Vector3(0.0f, 0.0f, 90.0f) : new Vector3(0.0f, 0.0f, -90.0f);
        
        m_btnOppArrow.gameObject.SetActive((arrPerc[1] == 0.0f)?false:true);
    }

    private void CallbackConvertBtnClicked(IUIObject obj)
    {
        // The cost and shortfall are recomputed at click time, not taken from the text shown, so a
        // balance change since the last refresh is respected.
        int nRequiredModules = Globals.playerRobot.CustomRobotData.GetConversionCost();

        int nRequiredCoins = nRequiredModules - SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eRecElement);
        
        // When the balance is short, only a notice appears and nothing is spent or changed.
        if(nRequiredCoins > 0)
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, GetValueText("insufficient_modules_text"),
                (callback)=>{
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                ClosePopUpMessage();
            });
        }
        else
        {
            // The currency is deducted before the analytics event, so the balance it reports is
            // the balance after the sink.
            SecureData.UserData.Instance.Balance.SubtractElementalCurrency(m_eRecElement, nRequiredModules);

            if(Globals.gRGAEnable)
            {
                Globals.SendRGA("RPS_Conversion", FightAnalysisData.Instance.FightModePlayed.ToString(), Globals.GetFightDetailsForRGA(),
                "RPS_Comparison_Popup", Globals.playerRobot.CustomRobotData.IsAnyPartElement().ToString(), m_eRecElement.ToString(), 
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", Globals.GetElementRGAId(m_eRecElement), 
                nRequiredModules.ToString(), SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eRecElement).ToString());
            }

            // The conversion runs before UpdateScreen, so the refresh recomputes the damage
            // percents using the parts' new elements.
            ConvertRobot();

            UpdateScreen();
        }        
    }

    /// <summary>
    /// Converts the robot to rec element.
    /// </summary>
    private void ConvertRobot()
    {
        // Parts whose element is -1 are left alone; every other part is moved to the suggested
        // element in the owned-parts data, the robot data and, if one exists, the custom robot
        // instance.
        for(int i = 0; i < 6; ++i)
        {
            if(Globals.playerRobot.CustomRobotData.CustomRobotPartElement[i] != -1)
            {
                COwnedPartsInfo.Instance.ChangeElement(Globals.playerRobot.CustomRobotData.CustomRobotPartInfo[i], (eBodyPartType)i, 
                    Globals.playerRobot.CustomRobotData.CustomRobotPartIndex[i], m_eRecElement);
                    
                Globals.playerRobot.CustomRobotData.CustomRobotPartElement[i] = (int)m_eRecElement;
                
                if(MainController.m_objCustomRobot != null) 
                {
                    // The league is passed through unchanged; only the element changes.
                    MainController.m_objCustomRobot.ChangeRobotPart((eBodyPartType)i, Globals.playerRobot.CustomRobotData.CustomRobotPartInfo[i], 
                        (eLeague)(Globals.playerRobot.CustomRobotData.CustomRobotPartLeague[i]), m_eRecElement, false);
                }
            }
        }
        
        // The shared robot data on MainController is pointed at the player's updated data before
        // the saves below persist it.
        MainController.m_objCustomRobotData = Globals.playerRobot.CustomRobotData;
        
        // Saves happen in this order: owned-part elements to prefs, then the custom robot, then
        // the on-screen user data refresh, then the BYOR save.
        COwnedPartsInfo.Instance.SaveDataToPrefs();
        
        CustomRobotHandler.Instance.SaveCustomRobot(Globals.playerRobot.CustomRobotData);
        
        m_objMainControllerHandle.UpdateUserDataOnScreen();

        m_objMainControllerHandle.SaveBYOR();
    }
    #endregion
}
