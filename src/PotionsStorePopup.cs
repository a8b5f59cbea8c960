/*
 * A PvP potion shop popup that lists four potions with localized name, description, duration,
 * price and icon, sells one for gold, and shows a live countdown for the potion already active.
 * Start finds the PvP controller and close button and wires the close handler; ShowScreen fills
 * every row through UpdateScreen, which also remembers the active potion's timer label. A buy
 * click reads the potion index from the row's object name and asks for confirmation if another
 * potion is active. HandlePotionPurchase then charges gold and saves the potion with an expiry
 * time, or, when gold is short, opens the mini store or a warning. LateUpdate refreshes the
 * remembered timer label each frame until the potion runs out.
 */
using System;
using System.Collections.Generic;

public class PotionsStorePopup : PopupMessageScreen
{
    private PVPUIController m_objPVPUIControllerHandle;
    UIButton m_btnClose = null;
    /// <summary>
    /// Label of the active potion's row; set by UpdateScreen, refreshed by LateUpdate, and reset to
    /// null once the remaining time comes back empty.
    /// </summary>
    private SpriteText m_txtCurrPotionTimer = null;
    /// <summary>
    /// Potion picked by the last buy click, kept in a field because the confirmation popup's
    /// callback needs it later.
    /// </summary>
    private ePotion eSelPotion = ePotion.NONE;

	// Use this for initialization
	void Start ()
    {
		base.Start ();
		GetAllHandler ();
        InitScreen();
	}

	// Update is called once per frame
	void Update ()
    {
	}

    public void GetAllHandler()
    {
        if (m_objPVPUIControllerHandle == null)
        {
            m_objPVPUIControllerHandle = UnityEngine.GameObject.Find("PVPUIController").GetComponent<PVPUIController>();
        }

        m_btnClose = m_CM.Find("PopUpwindow/popup_header_part/popup_close_btn").GetComponent<UIButton>();
    }

    private void InitScreen()
    {
        m_btnClose.SetValueChangedDelegate(CallbackCloseBtnClicked);
    }

    public void ShowScreen()
    {
        this.gameObject.SetActive(true);
        ChangSpriteTextObject(this.gameObject);
        UpdateScreen();
    }

    public void UpdateScreen()
    {
        PotionInfo objInfo = null;
        // Rows are named potion_0 to potion_3 and the same index is cast to ePotion, so enum
        // values 0 to 3 must match both the row names and the keys of m_dictPotiosData. Text keys
        // come from the lowercased enum name, e.g. a value named X gives "x_text" and "x_desc".
        for (int i = 0; i < 4; ++i)
        {
            UnityEngine.Transform tranParent = m_CM.Find("PopUpwindow/popup_bg/potion_" + (int)i);
            objInfo = PotionsSystem.Instance.m_dictPotiosData[(ePotion)i];

            tranParent.Find("potion_type").GetComponent<SpriteText>().Text = BaseScreen.GetValueText(((ePotion)i).ToString().ToLower() + "_text");
            tranParent.Find("potion_desc").GetComponent<SpriteText>().Text = string.Format(BaseScreen.GetValueText(((ePotion)i).ToString().ToLower() + "_desc"), objInfo.m_iPotionParam.ToString());
            tranParent.Find("potion_duration").GetComponent<SpriteText>().Text = string.Format(BaseScreen.GetValueText("duration_text"), objInfo.m_iPotionMinutes.ToString());

            tranParent.Find("buy_btn/potion_cost").GetComponent<SpriteText>().Text = "$ " + objInfo.m_iPurchaseCost.ToString();
            tranParent.Find("buy_btn").GetComponent<UIButton>().SetValueChangedDelegate(CallbackPotionBuyBtnClicked);

            // Potions Icon
            UnityEngine.Transform tranTmp = tranParent.Find("potion_bg/potion_icon");
            UnityEngine.Texture icon = Utility.GetPotionIcon((ePotion)i);
            if (icon != null)
            {
                tranTmp.GetComponent<UnityEngine.Renderer>().material.SetTexture("_MainTex", icon);
            }

            // Currently Active Potion Timer
            if (i == (int)PotionsSystem.Instance.m_ePlayerPotion)
            {
                m_txtCurrPotionTimer = tranParent.Find("curr_potion_timer").GetComponent<SpriteText>();
            }
            else
            {
                tranParent.Find("curr_potion_timer").GetComponent<SpriteText>().Text = string.Empty;
            }
        }
    }

    public void HideScreen()
    {
        this.gameObject.SetActive(false);
    }

    private void CallbackCloseBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
        m_objPVPUIControllerHandle.HideCustomPopUp(ePopupType.POTIONS_STORE_POPUP);
    }

    private void CallbackPotionBuyBtnClicked(IUIObject obj)
    {
        BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);

        // Get Potion ePotion of clicked buy button
        string[] split = Globals.Split(obj.transform.parent.name, '_', false);
        eSelPotion = (ePotion)Globals.ConvertToInt(split[1]);

        // With no active potion the purchase goes straight through; otherwise a yes/no warning
        // appears, and CallbackReplacePotion calls HandlePotionPurchase only on yes.
        if (PotionsSystem.Instance.m_ePlayerPotion == ePotion.NONE)
        {
            HandlePotionPurchase();
        }
        else
        {
            ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, BaseScreen.GetValueText("warning_title"),
            BaseScreen.GetValueText("replace_potion_text"), CallbackReplacePotion);
        }
    }

    private void HandlePotionPurchase()
    {
        // Cash is cast to int before comparing it with the integer cost.
        if ((int)SecureData.UserData.Instance.Balance.Cash >= PotionsSystem.Instance.m_dictPotiosData[eSelPotion].m_iPurchaseCost)
        {
            SecureData.UserData.Instance.Balance.SubtractCash(PotionsSystem.Instance.m_dictPotiosData[eSelPotion].m_iPurchaseCost);
            if (RGGameOfWhalesManager.IsGameOfWhalesEnable)
            {
                System.Collections.Generic.Dictionary<string, long> eventProperties = new System.Collections.Generic.Dictionary<string, long>();
                // The analytics event records the purchase as -1 and the gold spent as the
                // negative cost.
                eventProperties.Add("POTIONS_PURCHASE", -1);
                eventProperties.Add("GOLD_COINS_SINK", -PotionsSystem.Instance.m_dictPotiosData[eSelPotion].m_iPurchaseCost);
                RGGameOfWhalesManager.Converting("POTIONS_PURCHASE", eventProperties);
            }
            // Expiry is now plus the potion's minutes, stored as ticks; e.g. a 30-minute potion
            // bought at 10:00 saves the ticks of 10:30. LoadPlayerPotion then reloads this so
            // m_ePlayerPotion reflects the new potion.
            PotionsSystem.Instance.SavePlayerPotion(eSelPotion, Globals.GetDateTime().AddMinutes(PotionsSystem.Instance.m_dictPotiosData[eSelPotion].m_iPotionMinutes).Ticks);
            PotionsSystem.Instance.LoadPlayerPotion();
            m_objPVPUIControllerHandle.UpdateUserDataOnScreen();
            m_objPVPUIControllerHandle.HideCustomPopUp(ePopupType.POTIONS_STORE_POPUP);
            m_objPVPUIControllerHandle.m_objPVPRobotSelectionScreen.UpdatePotionSection();
            m_objPVPUIControllerHandle.UpdateUserDataOnScreen();

            if (Globals.gRGAEnable)
            {
                Globals.SendRGA("PVP_Potion", RG_Async.RG_AsyncMultiplayer.Instance.CurrentLeague.id, eSelPotion.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, "Sink", "3", PotionsSystem.Instance.m_dictPotiosData[eSelPotion].m_iPurchaseCost.ToString(), SecureData.UserData.Instance.Balance.Cash.ToString());
            }
        }
        else
        {
            // Shortfall handed to the mini store, e.g. cost 50 with 20 gold gives 30.
            int iShortGold = PotionsSystem.Instance.m_dictPotiosData[eSelPotion].m_iPurchaseCost - (int)SecureData.UserData.Instance.Balance.Cash;
            // If the mini store cannot be offered for that amount, a plain OK warning is shown
            // instead.
            if (CMinistoreInfo.Instance.CanShowMinistore(eStoreType.CASH, iShortGold))
            {
                m_objPVPUIControllerHandle.SetMinistoreData(eStoreType.CASH, iShortGold, "PotionsStorePopup", string.Empty);
                m_objPVPUIControllerHandle.ShowCustomPopUp(ePopupType.CMINI_STORE_POPUP);
            }
            else
            {
                ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, BaseScreen.GetValueText("warning_title"), BaseScreen.GetValueText("insufficient_gold"), (IUIObject callBack) =>
                {
                    BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
                    ClosePopUpMessage();
                });
            }
        }
    }

    private void CallbackReplacePotion(IUIObject obj)
    {
        // Dispatches on the pressed button's object name; any other name does nothing.
        switch (obj.name)
        {
            case "no_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                break;
            case "yes_button":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
                ClosePopUpMessage();
                HandlePotionPurchase();
                break;
            case "popup_close_btn":
                BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
                ClosePopUpMessage();
                break;
        }
    }

    void LateUpdate()
    {
        // An empty remaining-time string means the potion has expired, so the label is blanked and
        // released; it stays unrefreshed until UpdateScreen finds an active potion again.
        if (m_txtCurrPotionTimer != null && PotionsSystem.Instance.m_ePlayerPotion != ePotion.NONE)
        {
            string strRemainingTime = PotionsSystem.Instance.GetRemainingPotionTimer();
            if (!string.IsNullOrEmpty(strRemainingTime))
            {
                m_txtCurrPotionTimer.Text = BaseScreen.GetValueText("currently_active_text") + " " + strRemainingTime;
            }
            else
            {
                m_txtCurrPotionTimer.Text = string.Empty;
                m_txtCurrPotionTimer = null;
            }
        }
    }
}
