/*
 * Lets the player spend elemental currency to switch all element-bearing parts of the custom robot
 * being edited to another element. Setup wires three element radio buttons plus the convert and
 * close buttons. ShowScreen sets the static active flag and calls UpdateScreen. UpdateScreen fills
 * the options with the elements that follow the robot's current one and selects the first option.
 * Picking an option updates eSelElement and refreshes the cost and deficit text. Convert charges
 * the cost, rewrites the parts, saves, and opens the part selection screen. While enabled, the
 * popup also refreshes after a module purchase.
 */
using UnityEngine;

public class ElementConversionPopup : PopupMessageScreen
 {
		MainController m_objMainControllerHandle;

		SpriteText m_txtConversionHeader;
		SpriteText m_txtConversionDes;
		SpriteText m_txtDeficit;

		UIButton m_btnConvert;
		UIButton m_btnClose;

		/// <summary>
		/// Decoded from the selected radio button's icon toggle state, whose number is the
		/// element's enum value.
		/// </summary>
		eElement   eSelElement;
		/// <summary>
		/// Cached by UpdateCost. The convert callback checks and charges this cached value.
		/// </summary>
		int 	   m_iConvertCost;

		/// <summary>
		/// True between ShowScreen and HideScreen, so other code can tell the popup is open without
		/// a reference to it.
		/// </summary>
		public static bool bIsConversionPopupActive = false;

		void Start()
		 {
				base.Start();
				GetAllHandler();
				InitScreen();
		 }
		void Update()
		 {
		 }
		//initialize the ui elements
		public void GetAllHandler()
		 {
				if (m_objMainControllerHandle == null)
						m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();

				m_txtConversionHeader = m_CM.Find("PopUpwindow/popup_header_part/conversion_header_txt").GetComponent<SpriteText>();
				m_txtConversionDes = m_CM.Find("PopUpwindow/popup_bg/conversion_desc").GetComponent<SpriteText>();
				m_txtDeficit = m_CM.Find("PopUpwindow/popup_bg/deficit_txt").GetComponent<SpriteText>();

				m_btnConvert = m_CM.Find("PopUpwindow/popup_bg/convert_btn").GetComponent<UIButton>();
				m_btnClose = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();

		 }
		//Add Callback and anything else that needed to be initialized
		void InitScreen()
		 {
				m_btnConvert.SetValueChangedDelegate(CallbackConvertBtnClicked);
				m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);

				Transform elementList = null;
				// The buttons element_0 to element_2 share one callback. It tells them apart by
				// each button's icon state, not by the button itself.
				for(int iCnt=0;iCnt<3;iCnt++)
				{
				elementList = m_CM.Find("PopUpwindow/popup_bg/bg/element_"+iCnt);
				elementList.GetComponent<UIRadioBtn>().SetValueChangedDelegate(CallbackElementSelected);
				}

		 }
		//Show the Selected UIElement with Data
		public void ShowScreen()
		 {
				transform.gameObject.SetActive(true);
				bIsConversionPopupActive = true;
				BaseScreen.ChangSpriteTextObject(transform.gameObject);
				UpdateScreen();
		 }

		void OnEnable()
		 {
				// Subscribed only while enabled, so a hidden popup does not react to purchases.
				InsufficientModulesPopup.OnModulesPurchaseSuccess  += OnModulesPurchaseSuccessful;
		 }

		void OnDisable()
		 {
				InsufficientModulesPopup.OnModulesPurchaseSuccess  -= OnModulesPurchaseSuccessful;
		 }

		public void UpdateScreen()
		 {
				if(MainController.m_objCustomRobotData != null)
				 {
						Transform elementList = null;

						eElement currElement = MainController.m_objCustomRobotData.IsAnyPartElement();    // Returns any and only one part element, as Custom Robot has same typed parts.
						eElement checkElement = currElement;
						// Each pass advances from the previous option's element. So options 0, 1
						// and 2 hold the first, second and third element after the robot's current
						// one. All options are first cleared so no earlier selection remains.
						for(int iCnt=0; iCnt<3; iCnt++)
						{
								checkElement = RPSsystem.Instance.GetNextElement(checkElement);
								elementList = m_CM.Find("PopUpwindow/popup_bg/bg/element_"+iCnt);
								elementList.GetComponent<UIRadioBtn>().Value = false;
								UpdateElementInfo(elementList, checkElement);
						}

						// Option 0 is selected by default. eSelElement is read straight from its
						// icon, which UpdateElementInfo just set with
						// SetToggleState((int)element), so the cast recovers the element.
						UIRadioBtn selRadioBtn= m_CM.Find("PopUpwindow/popup_bg/bg/element_"+0).GetComponent<UIRadioBtn>();  //First item by default active
						selRadioBtn.Value = true;

						UIStateToggleBtn elementalIcon = selRadioBtn.transform.Find("element_icon").GetComponent<UIStateToggleBtn>();
						eSelElement = (eElement)elementalIcon.StateNum;
						UpdateCost();
				 }
		 }

		public void HideScreen()
		 {
				bIsConversionPopupActive = false;
				transform.gameObject.SetActive(false);
		 }

		void UpdateElementInfo(Transform trans, eElement eElemnt)
		 {
				//Set Element Icon
				trans.Find("element_icon").GetComponent<UIStateToggleBtn>().SetToggleState((int)eElemnt, true);

				SpriteText elementalColor = trans.Find("element_info/element_name").GetComponent<SpriteText>();
				// The localisation key is the lowercased enum name plus "_text", e.g. FIRE gives
				// "fire_text".
				elementalColor.Text = GetValueText(eElemnt.ToString().ToLower() +"_text");
				elementalColor.SetColor(GetElementColor(eElemnt));

				// set player element qty
				SpriteText elementalQty = trans.Find("element_info/element_qty").GetComponent<SpriteText>();
				elementalQty.Text = SecureData.UserData.Instance.Balance.GetElementalCurrency(eElemnt).ToString();
				elementalQty.SetColor(GetElementColor(eElemnt));
		 }

		void UpdateCost()
		 {
				m_iConvertCost = MainController.m_objCustomRobotData.GetConversionCost();
				m_btnConvert.Text = Globals.GetElementCurrencySymbol(eSelElement) + m_iConvertCost.ToString();

				// The deficit text stays empty when the balance covers the cost. For example, a
				// cost of 50 with a balance of 30 shows the deficit label, the currency symbol and
				// 20.
				if(SecureData.UserData.Instance.Balance.GetElementalCurrency(eSelElement)  >= MainController.m_objCustomRobotData.GetConversionCost())
				 {
						m_txtDeficit.Text = string.Empty;
				 }
				else
				 {
						int iDifference = MainController.m_objCustomRobotData.GetConversionCost() - SecureData.UserData.Instance.Balance.GetElementalCurrency(eSelElement);
						m_txtDeficit.Text = GetValueText("deficit_txt") + " " + Globals.GetElementCurrencySymbol(eSelElement) + iDifference;
				 }
		 }

		Color GetElementColor(eElement eElemnt)
		 {
				switch(eElemnt)
				 {
						case eElement.FIRE:
								// Color takes components from 0 to 1, so byte values are divided
								// by 255. Elements not listed are drawn white.
								return new Color(1f, 1f, 43.0f/255.0f);
						case eElement.DARKMATTER:
								return new Color(183.0f/255.0f, 27.0f/255.0f, 125.0f/255.0f);
						case eElement.ELECTRIC:
								return new Color(0f, 120.0f/255.0f, 1f);
						case eElement.ICE:
								return new Color(14.0f/255.0f, 211.0f/255.0f, 209.0f/255.0f);
						default:
								return Color.white;
				 }
		 }

		//Close the Notification
		void CallbackCloseBtnClicked( IUIObject obj )
		 {
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
				m_objMainControllerHandle.HideCustomPopUp(ePopupType.ELEMENT_CONVERSION_POPUP);
		 }

		// Element Radio Button Callback
		void CallbackElementSelected(IUIObject obj)
		 {
				// Only a button whose value is true changes the selection, so a button being
				// switched off leaves eSelElement as it is.
				if(((UIRadioBtn)obj).Value)
				 {
						SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
						UIStateToggleBtn elementalIcon = obj.transform.Find("element_icon").GetComponent<UIStateToggleBtn>();
						eSelElement = (eElement)elementalIcon.StateNum;
						UpdateCost();
				 }
		 }

		// Conversion Button Callback
		void CallbackConvertBtnClicked( IUIObject obj )
		 {
				SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

				// If the balance is short, an OK notice appears instead and closes itself when
				// tapped. Nothing is charged or converted.
				if(SecureData.UserData.Instance.Balance.GetElementalCurrency(eSelElement) >= m_iConvertCost )
				{
						SecureData.UserData.Instance.Balance.SubtractElementalCurrency(eSelElement, m_iConvertCost);
						// Analytics are sent only when gRGAEnable is set. The event is sent after
						// the subtraction, so its last field is the remaining balance.
						if(Globals.gRGAEnable)
						Globals.SendRGA("RPS_Conversion", FightAnalysisData.Instance.FightModePlayed.ToString(), Globals.GetFightDetailsForRGA(), 
						                "Edit_Section", MainController.m_objCustomRobotData.IsAnyPartElement().ToString(),
						                eSelElement.ToString(), string.Empty, string.Empty, 
						                string.Empty, string.Empty, string.Empty, 
						                "Sink", Globals.GetElementRGAId(eSelElement), m_iConvertCost.ToString() , SecureData.UserData.Instance.Balance.GetElementalCurrency(eSelElement).ToString());
						ConvertRobot();
				}
				else
				{
						ShowPopUpMessage( NotifyPopUp.NOTIFY_OK, string.Empty , GetValueText("insufficient_modules_text"), delegate(IUIObject callback){ 
								SoundMangerHandle.PlaySound(SoundEffect.Button_Tap); 
								ClosePopUpMessage(); 
						}   );
				 }
		 }

		//Check the Requirement(Element) and Convert the Selected Robot
		void ConvertRobot()
		 {
				// There are six slots, indexed by eBodyPartType. A slot whose element is -1 is
				// skipped. For every other slot, the owned-parts record, the robot data and the
				// displayed robot are all switched to eSelElement.
				for(int iCnt = 0; iCnt < 6; iCnt++)
				{
						if(MainController.m_objCustomRobotData.CustomRobotPartElement[iCnt] != -1)
						 {
								COwnedPartsInfo.Instance.ChangeElement(MainController.m_objCustomRobotData.CustomRobotPartInfo[iCnt], (eBodyPartType)iCnt, MainController.m_objCustomRobotData.CustomRobotPartIndex[iCnt], eSelElement);
								MainController.m_objCustomRobotData.CustomRobotPartElement[iCnt] = (int)eSelElement;     //Update Element in CustomRobotData
								MainController.m_objCustomRobot.ChangeRobotPart((eBodyPartType)iCnt, MainController.m_objCustomRobotData.CustomRobotPartInfo[iCnt], (eLeague)MainController.m_objCustomRobotData.CustomRobotPartLeague[iCnt], eSelElement, false);
						 }

				}
				// Saving runs once, after every slot has been converted.
				SaveUserData();

				m_objMainControllerHandle.UpdateUserDataOnScreen();   //Update UserData once Robot is Converted
				MainController.m_objTempCustomRobotData = null; // NULL this Object as we are starting over with the new Robot Now
				m_objMainControllerHandle.ShowScreen("NewPartsSelectionScreen", true);
				m_objMainControllerHandle.HideCustomPopUp(ePopupType.ELEMENT_CONVERSION_POPUP);
		 }

		//Save all CustomRobotData
		void SaveUserData()
		 {
				if(MainController.m_objCustomRobotData != null)
				{
						COwnedPartsInfo.Instance.SaveDataToPrefs();
						CustomRobotHandler.Instance.SaveCustomRobot(MainController.m_objCustomRobotData);
				}
		 }

		// if player purchases conversion modules pack
		void OnModulesPurchaseSuccessful()
		 {
				// Unlike UpdateScreen, this refresh leaves the radio selection and eSelElement
				// unchanged. Only the quantities and the cost or deficit text are recalculated for
				// the current choice.
				if(MainController.m_objCustomRobotData != null)
				 {
						// update player elemental qty
						Transform elementList = null;
						eElement currElement = MainController.m_objCustomRobotData.IsAnyPartElement();    // Returns any and only one part element, as Custom Robot has same typed parts.
						eElement checkElement = currElement;
						for(int iCnt=0; iCnt<3; iCnt++)
						{
								checkElement = RPSsystem.Instance.GetNextElement(checkElement);
								elementList = m_CM.Find("PopUpwindow/popup_bg/bg/element_"+iCnt);
								UpdateElementInfo(elementList, checkElement);
						}

						// update convert btn cost text
						UpdateCost();
				 }
		 }

}
