using System;
using UnityEngine;
//A popup shown in Challenge special events or Tournaments, that asks the player if they want to convert their current
//robot on the fly into a specific required robot type - either any one specific element type or specifically a completely non-converted robot
//The player can not peform this process manually and this popup offers the instant convert and any associated IAP transaction
public class InstantConversionPopup : PopupMessageScreen
{
	MainController m_objMainControllerHandle;

	//The 3 main elements of the robot comparison
	Transform m_transPlayerParts;
	Transform m_transProjParts;
	Transform m_transPricingSection;
	
	Transform m_transRPSSection;
	Transform m_transRPSBG;

	UIButton m_btnClose;
	UIButton m_btnConvert;

	SpriteText m_txtHeaderText;
	SpriteText m_txtConvertTo;
	SpriteText m_txtConversionDesc;

	//Display information related to the current player robot parts and rank
	SpriteText m_txtPlayerName;
	SpriteText m_txtPlayerRank;
	SpriteText m_txtPlayerElement;
	
	//Display information related to the projected result robot parts and rank
	SpriteText m_txtProjName;
	SpriteText m_txtProjRank;
	SpriteText m_txtProjElement;

	//The cost of converting the robot, either in modules or in premium
	int m_iConvertCost = 0;

	/// <summary>
	/// Both statics are set by the caller before ShowScreen. The specific-element condition depends
	/// on m_eSelElement already holding the required element.
	/// </summary>
	public static Ch_Cond_Const m_eReqCondition;

	UIButton m_btnFire;
	UIButton m_btnDarkmatter;
	UIButton m_btnElectric;
	UIButton m_btnIce;

	eConvertType m_eCurrConvertType = eConvertType.MODULES;

	public static eElement m_eSelElement = eElement.NONE;
	
	/// <summary>
	/// The constructor does nothing. Lookups and callback hooks wait until Start, when the scene
	/// objects exist.
	/// </summary>
	public InstantConversionPopup()
	{
		
	}
	
	void Start()
	{
		// The base popup runs its own Start first, so m_CM is ready before any Find below uses it.
		base.Start();
		GetAllHandler();
		InitScreen();
	}

	void Update()
	{

	}
	
	//Log all components and component requests for handling the elements this screen requires
	public void GetAllHandler()
	{
		//Got a hold of the main controller or name is wrong
		if (m_objMainControllerHandle == null)
		{
			// The controller is found by object name once and then cached. GetComponent would
			// throw if no object carries that name.
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
		}

		m_txtHeaderText = m_CM.Find("PopUpwindow/popup_header_part/instant_popup_header").GetComponent<SpriteText>();
		m_btnClose = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();

		m_transPlayerParts = m_CM.Find("PopUpwindow/popup_bg/player_parts");
		m_transProjParts = m_CM.Find("PopUpwindow/popup_bg/proj_parts");

		m_txtPlayerName = m_transPlayerParts.Find("rps_section/name_overlay/robo_name").GetComponent<SpriteText>();
		m_txtPlayerRank = m_transPlayerParts.Find("rps_section/total_rank").GetComponent<SpriteText>();
		m_txtPlayerElement = m_transPlayerParts.Find("rps_section/element").GetComponent<SpriteText>();
		
		m_txtProjName = m_transProjParts.Find("rps_section/name_overlay/robo_name").GetComponent<SpriteText>();
		m_txtProjRank = m_transProjParts.Find("rps_section/total_rank").GetComponent<SpriteText>();
		m_txtProjElement = m_transProjParts.Find("rps_section/element").GetComponent<SpriteText>();
	

		m_transPricingSection = m_CM.Find("PopUpwindow/popup_bg/pricing_section");
	
		m_btnConvert = m_transPricingSection.Find("convert_btn").GetComponent<UIButton>();
		
		m_txtConvertTo = m_transPricingSection.Find("convert_btn/convert_to").GetComponent<SpriteText>();
		m_txtConversionDesc = m_transPricingSection.Find("conversion/conversion_desc").GetComponent<SpriteText>();;


		m_transRPSSection = m_CM.Find("PopUpwindow/popup_bg/rps_circle");
		m_btnFire = m_transRPSSection.Find("fire").GetComponent<UIButton>();
		m_btnDarkmatter = m_transRPSSection.Find("darkmatter").GetComponent<UIButton>();
		m_btnElectric = m_transRPSSection.Find("electric").GetComponent<UIButton>();
		m_btnIce = m_transRPSSection.Find("ice").GetComponent<UIButton>();

		m_transRPSBG = m_CM.Find("PopUpwindow/popup_bg/rps_bg");
	}
	
	//Initialize the screen by hooking up the button callbacks
	private void InitScreen()
	{
		// Every element button shares one callback, which tells them apart by object name.
		m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
		m_btnConvert.SetValueChangedDelegate(CallbackConvertBtnClicked);
		
		m_btnFire.SetValueChangedDelegate(CallbackElementSelected);
		m_btnDarkmatter.SetValueChangedDelegate(CallbackElementSelected);
		m_btnElectric.SetValueChangedDelegate(CallbackElementSelected);
		m_btnIce.SetValueChangedDelegate(CallbackElementSelected);

	}

	//Show the screen , reinitialize all information that could have changes including sprite handles
	public void ShowScreen()
	{
		this.gameObject.SetActive(true);
		// The sprite text handles are refreshed before any text is written in UpdateScreen.
		ChangSpriteTextObject(this.gameObject);
		UpdateScreen();
	}

	//Based on the required element in the current circumstance and what the robots parts already have, 
	//update player robot parts data
	//update rps so that the right controls are enabled and a default selection is made
	public void UpdateScreen()
	{
		//Display the RPS circle off by default
		m_transRPSBG.gameObject.SetActive(false);
		

		// Under the any-element condition, an existing element on the robot fixes the choice.
		// Otherwise all four elements stay open and FIRE is the default selection.
		if (m_eReqCondition == Ch_Cond_Const.CC_REQ_ANY_ELEMENTROBO)
		{
			//if a single element already exists on the robot, show only that one option
			if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE)
			{
				m_eSelElement = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement();

				// The index is cast to eElement. SetElementStatus only acts on FIRE, DARKMATTER,
				// ELECTRIC and ICE and ignores any other value.
				for (int i = 0; i < 4; i++)
				{
					if ((int)m_eSelElement == i)
					{
						SetElementStatus((eElement)i, true);
					}
					else
					{
						SetElementStatus((eElement)i, false);
					}
				}
			}
			else
			{//if no single element on the robot, then allow all options but show the RPS
				m_eSelElement = eElement.FIRE;

				for (int i = 0; i < 4; i++)
				{
					//show all elements
					SetElementStatus((eElement)i, true);
				}
				//show RPS
				m_transRPSBG.gameObject.SetActive(true);
				
			}
		}
		else if(m_eReqCondition == Ch_Cond_Const.CC_REQ_SPECIFIC_ELEMENTROBO)
		{
			// Only the element given by the caller is enabled. The player cannot pick a different
			// one.
			for (int i = 0; i < 4; i++)
			{
				if ((int)m_eSelElement == i)
				{
					SetElementStatus((eElement)i, true);
				}
				else
				{
					SetElementStatus((eElement)i, false);
				}
			}
		}

		//Update the elemental selection on the RPSCircle
		UpdateSelectedStates(m_eSelElement);
		
		//Update part icons, categories, league icons, part ranks in both player and projected robot
		UpdatePartsInfo();

		//Update the Instant convert button, descriptions and conversion requirements
		UpdateRPSInfo();
	}
	
	//Perform necessary cleanup and hide the screen
	public void HideScreen()
	{
		this.gameObject.SetActive(false);
	}
	
	//Go back to whatever custom screen this popup was opened from
	private void CallbackCloseBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// Closing goes through the main controller rather than HideScreen, so the controller can
		// record that this popup is hidden.
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.INSTANT_CONVERSION_POPUP);
	}
	
	//Convert the robot and move back to the previous screen to try again based on what the game prescribes must be done in the situation
	//if going to convert using premium, DO NOT close the screen, this is NOT a big IAP deal so no confirmation of purchase - Make it quick.
	private void CallbackConvertBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		//Based on what money we need to convert this thing, pay and convert
		if (m_eCurrConvertType == eConvertType.MODULES)
		{
			SecureData.UserData.Instance.Balance.SubtractElementalCurrency(m_eSelElement,
				                                                            m_iConvertCost);

			if (Globals.gRGAEnable)
			{
				// The category and challenge lookups only serve to build the analytics reference,
				// which is the challenge key plus the selected feature joined by "_".
				ChCategory objChCategory = ChallengesInfo.Instance.GetChCategories()[ChStaticData.m_CHCatSelected];
			ChChallenge objChChallenge = objChCategory.GetChallenge(ChStaticData.m_CHSelectedChKey);
			
				string strSinkRef2 = objChChallenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
				
				Globals.SendRGA("Get_Now_PopUp", ////Event Type.
				                eGameModes.CHALLENGE.ToString(),
				                strSinkRef2,
				                "Convert", //Action Type.
				                SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement().ToString(),// Part Element text
				                m_eSelElement.ToString(), //What robot is projected
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                "Sink",//Optional
				                Globals.GetElementRGAId(m_eSelElement),//Sink Currency
				                m_iConvertCost.ToString(), //Sink Amount.
				                SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eSelElement).ToString());//Current Balance
			}
			
			// ConvertRobot already hides this popup. UpdateScreen then refreshes it against the
			// converted robot and the new balances, ready for the next time it is shown.
			ConvertRobot();
			UpdateScreen();
		}

		else if (m_eCurrConvertType == eConvertType.PREMIUM && (int)SecureData.UserData.Instance.Balance.Cash >= m_iConvertCost)
		{
			//get the total modules on the projected robot
			//modules only form part of the quoted price when every part already shares one element
			int iCurrElemCash = (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE &&
			                     SecureData.UserData.Instance.SelectedRobot.CustomRobotData.AllPartsElement(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement()) == true) ?
			                     SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eSelElement) : 0;
			
			//subtract the amount of module cash from this guy
			SecureData.UserData.Instance.Balance.SubtractElementalCurrency(m_eSelElement, iCurrElemCash);
			//subtract the cost from the player
			SecureData.UserData.Instance.Balance.SubtractCash(m_iConvertCost);
			
			if (Globals.gRGAEnable)
			{
			ChCategory objChCategory = ChallengesInfo.Instance.GetChCategories()[ChStaticData.m_CHCatSelected];
			ChChallenge objChChallenge = objChCategory.GetChallenge(ChStaticData.m_CHSelectedChKey);
			
				string strSinkRef = objChChallenge.m_Key + "_" + ChStaticData.m_CHFtSelected;
				
				//Convert the robot using module out
				Globals.SendRGA("Get_Now_PopUp", ////Event Type.
				                eGameModes.CHALLENGE.ToString(),
				                strSinkRef,
				                "Convert", //Action Type.
				                SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement().ToString(),// Part Element text
				                m_eSelElement.ToString(), //What robot is projected
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                "Sink",//Optional
				                Globals.GetElementRGAId(m_eSelElement),//Sink Currency
				                iCurrElemCash.ToString(), //Sink Amount.
				                SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eSelElement).ToString());//Current Balance
				
				Globals.SendRGA("Get_Now_PopUp", ////Event Type.
				                eGameModes.CHALLENGE.ToString(),
				                strSinkRef,
				                "Convert", //Action Type.
				                SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement().ToString(),// Part Element text
				                m_eSelElement.ToString(), //What robot is projected
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                String.Empty,
				                "Sink",//Optional
				                "3",
				                m_iConvertCost.ToString(), //Sink Amount.
				                SecureData.UserData.Instance.Balance.Cash.ToString());//Current Balance
			}
		
			ConvertRobot();
			UpdateScreen();
		}
		else
		{
			//Enough amount of premium not available - popup the mini store please
			int iAmtRequired = m_iConvertCost - (int)SecureData.UserData.Instance.Balance.Cash;
			//check if we have enough elemental cash available			
			if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, iAmtRequired))
			{
				// The ministore is given the exact shortfall, so the offer it shows matches what
				// this conversion needs.
				m_objMainControllerHandle.SetMinistoreData(eStoreType.CASH, iAmtRequired, "InstantConversionPopup", "");
				m_objMainControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
			}
			else
			{
				ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO,
				                 "",
				                 GetValueText("insufficientcash_text"),
				                 null,
				                 delegate(IUIObject callBack)
				{
					switch (callBack.name)
					{
					case "yes_button":
						SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
						ClosePopUpMessage();
						// The store screen is chosen before OpenStore, so the store opens on the
						// cash selector.
						Globals.gInAppScreen = eInAppScreen.cash_selector;
						if (m_objMainControllerHandle != null)
						{
							m_objMainControllerHandle.OpenStore();
						}
						break;
					case "no_button":
						SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
						ClosePopUpMessage();
						break;
					}
				});
			}
		}
	}

	//Update the Player's robot parts and compute the aggregate rank, also update the current element the robot has
	//Update the parts of the projected robot based on the part rank information It has. 
	//A Worst case is to give it a full elemental robot
	private void UpdatePartsInfo()
	{
		Transform objRootPart = null;
		UIStateToggleBtn objLeagueIcon;
		Transform objPartIcon;
		SpriteText objPartRank;
		SpriteText objRobotCateg;
		SpriteText objLeagueSym;
		UIButton objLocked;//Indicate the element locked

		for (int i = 0; i < 6; i++)
		{
			objRootPart = m_transPlayerParts.Find(((eBodyPartType)i).ToString().ToLower());

			objLeagueIcon = objRootPart.transform.Find("part_league").GetComponent<UIStateToggleBtn>();
			objPartIcon = objRootPart.transform.Find("part_img");

			objPartRank = objRootPart.transform.Find("part_rank/rank").GetComponent<SpriteText>();
			objRobotCateg = objRootPart.transform.Find("cat_bg/cat_text").GetComponent<SpriteText>();
			objLeagueSym = objRootPart.transform.Find("league_icon").GetComponent<SpriteText>();
			objLocked = objRootPart.transform.Find("locked").GetComponent<UIButton>();

			//Now show the players current robot parts on the left

			//Show only the conflicting parts in this manner
			if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] != -1 && SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] == (int)m_eSelElement)
			{
				objLocked.gameObject.SetActive(true);
			}
			else
			{
				objLocked.gameObject.SetActive(false);
			}

			// Leagues 0 to 3 map straight onto toggle states. An elemental part instead uses state
			// 4 plus its element index, so element 2 gives state 6.
			if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] < 4)
			{
				objLeagueIcon.SetToggleState(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i],true);
			}
			else
			{
				int iElemLeagueVal = 4 + SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i];
				objLeagueIcon.SetToggleState(iElemLeagueVal,true);
			}
			
			int iLeague = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i];
			// The league in the thumbnail path is capped at 3. A league 4 part therefore loads a
			// path such as "byor/thumbnails/3_<part>_<bodypart>".
			if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] > 3) // temp bug fix for elemental legendary not available
				iLeague = 3;

			string strResPath = "byor/thumbnails/" +
				(iLeague).ToString() +
					"_" +
						SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i].ToLower() +
							"_" + 
								((eBodyPartType)i).ToString().ToLower();

			Texture objPartIconImage = AssetBundles.LoadResource(strResPath, null, typeof(Texture)) as Texture;
			
			// When no texture is found, the icon keeps whatever texture it already had.
			if (objPartIconImage != null)
			{
				objPartIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", objPartIconImage);
			}
			objPartRank.Text = "* " + COwnedPartsInfo.Instance.GetPartAPS(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],
																			(eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]).Rank.ToString();
			objRobotCateg.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i]));
			
			// The symbol follows the same split as the toggle state: a league symbol below 4, and
			// an element symbol for elemental parts.
			objLeagueSym.Text = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i] < 4 ? 
				Globals.GetLeagueSymbol((eLeague)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartLeague[i]) :
				Globals.GetElementSymbol((eElement)SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i]);
		}

		m_txtPlayerName.Text = SecureData.UserData.Instance.SelectedRobot.RobotDisplayName.ToUpper();
		m_txtPlayerRank.Text = "* " + SecureData.UserData.Instance.SelectedRobot.MyAPS.Rank;

		m_txtPlayerElement.Text = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE ? 
									Globals.GetElementSymbol(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement()) : String.Empty;

		//Now show the projected robot behavior for this guy
		int iProjRank = 0;
		for (int i = 0; i < 6; i++)
		{
			objRootPart = m_transProjParts.Find(((eBodyPartType)i).ToString().ToLower());

			objLeagueIcon = objRootPart.transform.Find("part_league").GetComponent<UIStateToggleBtn>();
			objPartIcon = objRootPart.transform.Find("part_img");

			objPartRank = objRootPart.transform.Find("part_rank/rank").GetComponent<SpriteText>();
			objRobotCateg = objRootPart.transform.Find("cat_bg/cat_text").GetComponent<SpriteText>();
			objLeagueSym = objRootPart.transform.Find("league_icon").GetComponent<SpriteText>();
			objLocked = objRootPart.transform.Find("locked").GetComponent<UIButton>();

			//Now show the projected robot parts on the right as well as their ranks on the left
			if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] != -1 && SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] == (int)m_eSelElement)
			{
				objLocked.gameObject.SetActive(true);
			}
			else
			{
				objLocked.gameObject.SetActive(false);
			}

			//Convert the current elements into a more appropriate element since they are of no use to us anymore;
			objLeagueIcon.SetToggleState(m_eSelElement.ToString());

			// The projected thumbnails always use league 3 in their path.
			string strResPath = "byor/thumbnails/" + 
								"3" + 
									"_" + 
										SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i].ToLower() +
											"_" + 
												((eBodyPartType)i).ToString().ToLower();
			
			Texture objPartIconImage = AssetBundles.LoadResource(strResPath, null, typeof(Texture)) as Texture;
			
			if (objPartIconImage != null)
			{
				objPartIcon.GetComponent<Renderer>().material.SetTexture("_MainTex", objPartIconImage);
			}
			objRobotCateg.Text = Globals.GetCategoryText(CRobotsInfo.Instance.GetRobotCategory(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i]));
			
			objLeagueSym.Text = Globals.GetElementSymbol(m_eSelElement);

			int iPartRank = 0;
			
			//If the part is already elemental, fill in the same APS
			if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] != -1)
			{
				iPartRank = COwnedPartsInfo.Instance.GetPartAPS(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i].ToLower(), 
														 (eBodyPartType)i, 
														 SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]).Rank;
			}
			else
			{//If its not available yet, fill in an elemental robot and give it this rank
				iPartRank = CRobotsInfo.Instance.GetPartAPS(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i].ToLower(),															
																(eBodyPartType)i,
																eLeague.ELEMENTAL,
																eUpgradeStage.Base
																).Rank;
			}

			// The projected total is the sum of the six part ranks. For example, 10+12+8+9+11+10
			// gives 60.
			iProjRank += iPartRank;

			objPartRank.Text = "* " + iPartRank;
		}

		//Update our rank next to the names
		m_txtProjName.Text = SecureData.UserData.Instance.SelectedRobot.RobotDisplayName.ToUpper();
		m_txtProjRank.Text =  "* " + iProjRank;
		// The element symbol is shown even when the robot has no element yet, because the
		// projection is always single-element.
		m_txtProjElement.Text = Globals.GetElementSymbol(m_eSelElement);// always show element
	}

	//Tries to convert the robot
	private void ConvertRobot()
	{
		//IAP Robot checking is already done with instant convert button, currently verified
		//Convert to a full elemental robot of the projected element
		for (int i = 0; i < 6; i++)
		{
			//Convert and upgrade every part to the selected element
			COwnedPartsInfo.Instance.ConvertAndUpgrade(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],
			                                          (eBodyPartType)i,
			                                          SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i],
			                                          eLeague.ELEMENTAL,
			                                          m_eSelElement);
			
			// The element array is written only after ConvertAndUpgrade for the part. The locked
			// markers, rank lookups and cost checks all read this array to tell elemental parts
			// apart, where -1 means a part with no element.
			SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] = (int)m_eSelElement;
			if (MainController.m_objCustomRobot != null)
			{
			   MainController.m_objCustomRobot.ChangeRobotPart((eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i], eLeague.ELEMENTAL, m_eSelElement, false);
			}
		}

		// The shared robot data is pointed at the converted data before it is saved, so the main
		// controller and the saved robot agree.
		MainController.m_objCustomRobotData = SecureData.UserData.Instance.SelectedRobot.CustomRobotData;
		//Save these new robot parts to the player for future use and make the robot the active one.
		COwnedPartsInfo.Instance.SaveDataToPrefs();
		CustomRobotHandler.Instance.SaveCustomRobot(SecureData.UserData.Instance.SelectedRobot.CustomRobotData);
		
		//Recalculate player's rank after this conversion is done 		
		m_objMainControllerHandle.SaveBYOR();
		SecureData.UserData.Instance.SelectedRobot.UpdateAps();

		//Update the challenge screen and the custom robot on the left with the right stuff
		m_objMainControllerHandle.obj_ChallengesScreen.UpdateChallengeAfterInstantConversion();

		//Go back to the previous challenge screen
		m_objMainControllerHandle.HideCustomPopUp(ePopupType.INSTANT_CONVERSION_POPUP);
	}
	
	//Display and update the selected element 
	//If in non-mixed elements of robot mode, then don't show all the elements, the player can select this on screen
	private void CallbackElementSelected(IUIObject obj)
	{
		//Element button selected, update the RPS view by updating the selection states
		if (obj.name == m_btnFire.name)
		{
			UpdateSelectedStates(eElement.FIRE);
		}
		else if (obj.name == m_btnDarkmatter.name)
		{
			UpdateSelectedStates(eElement.DARKMATTER);
		}
		else if (obj.name == m_btnElectric.name)
		{
			UpdateSelectedStates(eElement.ELECTRIC);
		}
		else if (obj.name == m_btnIce.name)
		{
			UpdateSelectedStates(eElement.ICE);
		}
	}
	
	//Set the status of the control of the specific element, off AND on
	private void SetElementStatus(eElement eSelElement, bool bEnable)
	{
		switch (eSelElement)
		{
		case eElement.FIRE:
			m_btnFire.controlIsEnabled = bEnable;
			break;
		case eElement.DARKMATTER:
			m_btnDarkmatter.controlIsEnabled = bEnable;
			break;
		case eElement.ELECTRIC:
			m_btnElectric.controlIsEnabled = bEnable;
			break;
		case eElement.ICE:
			m_btnIce.controlIsEnabled = bEnable;
			break;
		default:
			break;
		}

	}

	//Update the selected states of the element selector controls
	private void UpdateSelectedStates(eElement eSelElement)
	{
		//Update the selected element
		m_eSelElement = eSelElement;

		m_btnFire.transform.Find("selection").gameObject.SetActive(eSelElement == eElement.FIRE);
		m_btnDarkmatter.transform.Find("selection").gameObject.SetActive(eSelElement == eElement.DARKMATTER);
		m_btnElectric.transform.Find("selection").gameObject.SetActive(eSelElement == eElement.ELECTRIC);
		m_btnIce.transform.Find("selection").gameObject.SetActive(eSelElement == eElement.ICE);

		// The projected robot is redrawn whenever the selection changes, so the right-hand side
		// follows the chosen element.
		UpdatePartsInfo();
	}
	
	//Update the RPS badge on the bottom, this includes the requirements of both elements that can make this guy convert
	private void UpdateRPSInfo()
	{
		// The cost is reset on every refresh so that none of the three branches below can add onto
		// a total left over from an earlier element choice. The second and third branches build
		// the total with +=.
		m_iConvertCost = 0;
		// This branch covers a robot whose parts all share one element. The cost is in that
		// element's modules, with premium used only to cover a shortfall.
		if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE && 
		    SecureData.UserData.Instance.SelectedRobot.CustomRobotData.AllPartsElement(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement()) == true)
		{//The robot has no conflicts with itself, all parts are of one element
			m_txtConversionDesc.transform.parent.gameObject.SetActive(true);

			//Differentiate between whether the user has enough currency or not
			int iReqModules = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.GetConversionCost() - 
								SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eSelElement);
			
			// The shortfall in element modules is paid in premium. For example, a conversion cost
			// of 500 with 300 modules held gives iReqModules = 200. CMinistoreInfo turns those 200
			// modules into a gold price, and that gold price becomes m_iConvertCost.
			if (iReqModules > 0)//dont have enough elemental money, pay the rest in premium
			{
				//Find the modules required if the current modules are less than requirement
				m_txtConversionDesc.Text = GetValueText("you_have_text") + ": " +
											Globals.GetElementCurrencySymbol(m_eSelElement) +  
											SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eSelElement) 
											+ "\n" + GetValueText("required_text") + ": " +
											Globals.GetElementCurrencySymbol(m_eSelElement) +  
											iReqModules;

				m_btnConvert.Text = Globals.GOLD_SYMBOL + CMinistoreInfo.Instance.GetRequiredGold(iReqModules);

				m_eCurrConvertType = eConvertType.PREMIUM;
				// In the PREMIUM path, m_iConvertCost holds gold, not modules. The convert
				// callback compares it against Cash.
				m_iConvertCost = CMinistoreInfo.Instance.GetRequiredGold(iReqModules);
			}
			else//Have enough modules to convert this robot
			{
				m_txtConversionDesc.Text = GetValueText("you_have_text") + ": " +
											Globals.GetElementCurrencySymbol(m_eSelElement) +  
											SecureData.UserData.Instance.Balance.GetElementalCurrency(m_eSelElement);
				
				m_btnConvert.Text = Globals.GetElementCurrencySymbol(m_eSelElement) + 
									(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.GetConversionCost()).ToString();

				m_eCurrConvertType = eConvertType.MODULES;
				// In the MODULES path, m_iConvertCost holds element modules. The convert callback
				// subtracts it from the selected element's balance without checking it again.
				m_iConvertCost = SecureData.UserData.Instance.SelectedRobot.CustomRobotData.GetConversionCost();
			}

			m_txtHeaderText.Text = GetValueText("instant_convert_header") +" " + m_eSelElement;
			m_txtConvertTo.Text = GetValueText("convert_text");
		}
		else if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement() != eElement.NONE && 
		    SecureData.UserData.Instance.SelectedRobot.CustomRobotData.AllPartsElement(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.IsAnyPartElement()) == false)
		{//The robot has conflicts, there is some combination of elements and other parts. 
			//Convert the conflicting parts with Premium
			m_txtConversionDesc.transform.parent.gameObject.SetActive(false);

			//Find out all robot parts that are not already of this element and add up the premium to convert those
			for (int i = 0; i < 6; i++)
			{
				// A part with no element pays the cash cost of upgrading it from its current stage
				// and league to the ELEMENTAL league at Base stage.
				if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] == -1)
				{
					//Convert to elemental
					COwnedPart objOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],(eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]);
					eUpgradeStage	eCurrStage = (eUpgradeStage) objOwnedPart.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_iUpgradeStage;
					eLeague			eCurrLeague = objOwnedPart.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_eCurrLeague;
					
					m_iConvertCost += CRobotsInfo.Instance.GetPartLeagueUpgradeCost(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],(eBodyPartType)i,eCurrStage, eCurrLeague, eUpgradeStage.Base, eLeague.ELEMENTAL).Cash;
				}
				else if(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] != (int)m_eSelElement)
				{
					//Its a completely wrong robot part now, convert to science projected
					int iConversionCost = CRobotsInfo.Instance.GetConversionCost((eBodyPartType) i, 
																				 CRobotsInfo.Instance.GetRobotCategory(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i]));
					m_iConvertCost += CMinistoreInfo.Instance.GetRequiredGold(iConversionCost);
				}
			}
			
			m_txtHeaderText.Text = GetValueText("instant_convert_trans_header") +" " + m_eSelElement;
			m_txtConvertTo.Text = GetValueText("transform_convert_text");

			m_eCurrConvertType = eConvertType.PREMIUM;
			m_btnConvert.Text = Globals.GOLD_SYMBOL + m_iConvertCost;
		}
		else 
		{
			//There is no single element in the selected robot, so ask premium to convert every non-elemental robot part
			m_txtConversionDesc.transform.parent.gameObject.SetActive(false);

			for (int i = 0; i < 6; i++)
			{
				if (SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartElement[i] == -1)
				{
					//Convert to elemental
					COwnedPart objOwnedPart = COwnedPartsInfo.Instance.GetPartInfo(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],(eBodyPartType)i, SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]);
					eUpgradeStage	eCurrStage = (eUpgradeStage) objOwnedPart.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_iUpgradeStage;
					eLeague			eCurrLeague = objOwnedPart.m_lOwnedPartUpgradesInfo[SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartIndex[i]].m_eCurrLeague;
					
					m_iConvertCost += CRobotsInfo.Instance.GetPartLeagueUpgradeCost(SecureData.UserData.Instance.SelectedRobot.CustomRobotData.CustomRobotPartInfo[i],(eBodyPartType)i,eCurrStage, eCurrLeague, eUpgradeStage.Base, eLeague.ELEMENTAL).Cash;
					
				}
			}
			
			// The header names the target element only when the caller fixed it. Otherwise a
			// generic select-element header is shown.
			m_txtHeaderText.Text = m_eReqCondition == Ch_Cond_Const.CC_REQ_SPECIFIC_ELEMENTROBO ? 
									 GetValueText("instant_convert_trans_header") +" " + m_eSelElement : GetValueText("instant_sel_element_header");
			
			m_txtConvertTo.Text = GetValueText("transform_text");
			
			m_eCurrConvertType = eConvertType.PREMIUM;
			m_btnConvert.Text = Globals.GOLD_SYMBOL + m_iConvertCost;
		}
	}
}
