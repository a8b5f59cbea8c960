/*
 * Builds a scroll list of colour pack containers for the selected robot, each named after its
 * COLOR_PACK_ID so the button callbacks can recover the pack by parsing their parent's name.
 * Buying checks the coin or cash balance, subtracts the price, marks the pack owned and applies
 * it. Applying writes the pack id and colour indices into the robot's RobotColorPackInfo, saves
 * them, and repaints the robot being edited. UpdateScreen then sets each container's buttons from
 * the pack's owned state and the robot's main-colour pack.
 */
using UnityEngine;

/// <summary>
/// The paint shop: the selected robot's colour packs with their coin and cash prices. A pack bought
/// (or, once owned, applied) paints the robot's three colours with the pack's three and is saved with
/// the robot. A watched video gives the pack on show, and back returns to the previous screen.
/// </summary>
public class PaintShopScreen : PopupMessageScreen, IScreen
{
	/// <summary>
	/// Starts as the default pack, which AddFreePaintReward never grants.
	/// </summary>
	COLOR_PACK_ID m_eShownPack = COLOR_PACK_ID.DEFAULT_COLOR;

	static int m_iIndex;
	static int m_iSubIndex;

	/// <summary>
	/// Remembered from the last buy click, so the insufficient-balance prompt can open the matching
	/// store page.
	/// </summary>
	bool m_bPayInCoins;

	MainController m_objMainControllerHandle;
	UIScrollList m_objPacksScroll;

	void Start ()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}

	public void GetAllHandler()
	{
		if (m_objMainControllerHandle == null)
		{
			m_objMainControllerHandle = GameObject.Find("MainUIController").GetComponent<MainController>();
			m_objPacksScroll = transform.Find("CB/color_packs_scroll").GetComponent<UIScrollList>();
		}
	}

	public void InitScreen()
	{
	}

	public void ShowScreen(int index = 0, int subIndex = 0)
	{
		if (index != 0)
		{
			m_iIndex = index;
		}
		if (subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		transform.gameObject.SetActive(true);
		GetAllHandler();
		// Starts from the robot's current main pack, so a video watched before any click refers to
		// that pack.
		m_eShownPack = SecureData.UserData.Instance.SelectedRobot.GetRobotColorPackInfo().GetMainColorProperties().ColorPackId;
		CreatePacksScrollList();
	}

	/// <summary>
	/// One container a pack, named by its id: its coin and cash buy buttons while not owned, its
	/// apply button once owned and not applied.
	/// </summary>
	void CreatePacksScrollList()
	{
		// Cleared on every ShowScreen, so containers aren't added twice.
		m_objPacksScroll.ClearList(true);
		foreach (ColorPack objPack in ColorPackInfo.Instance.GetColorPacksForRobot(SecureData.UserData.Instance.SelectedRobot.RobotName))
		{
			GameObject packObj = (GameObject)Instantiate(AssetBundles.LoadResource("menuprefabs/paint_shop/color_pack_container", null, typeof(GameObject)));
			// The container's name is the only link from its buttons back to the pack. The click
			// handlers and UpdateScreen parse it with Enum.Parse, so it must stay the enum name.
			packObj.name = objPack.ColorPackId.ToString();
			UIButton btnCoins = Utility.FindTransform(packObj.transform, "silver_button").GetComponent<UIButton>();
			btnCoins.Text = Globals.SILVER_SYMBOL + objPack.PriceInCoins;
			btnCoins.SetValueChangedDelegate(CallbackBuyBtnClicked);
			UIButton btnCash = Utility.FindTransform(packObj.transform, "gold_button").GetComponent<UIButton>();
			btnCash.Text = Globals.GOLD_SYMBOL + objPack.PriceInCash;
			btnCash.SetValueChangedDelegate(CallbackBuyBtnClicked);
			Utility.FindTransform(packObj.transform, "apply_button").GetComponent<UIButton>().SetValueChangedDelegate(CallbackApplyBtnClicked);
			m_objPacksScroll.AddItem(packObj);
		}
		UpdateScreen();
	}

	void CallbackBuyBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// Enum.Parse throws if the parent's name is not a COLOR_PACK_ID member.
		m_eShownPack = (COLOR_PACK_ID)System.Enum.Parse(typeof(COLOR_PACK_ID), obj.transform.parent.name);
		ColorPack objPack = ColorPackInfo.Instance.GetColorPack(m_eShownPack);
		// The clicked button's object name picks the currency, and any name other than
		// silver_button pays in cash.
		m_bPayInCoins = obj.name == "silver_button";
		// The balance is cast to int before the comparison. For example, 450 coins against a
		// 500-coin price shows the prompt and charges nothing.
		if (m_bPayInCoins ? (int)SecureData.UserData.Instance.Balance.Coins < objPack.PriceInCoins : (int)SecureData.UserData.Instance.Balance.Cash < objPack.PriceInCash)
		{
			ShowPopUpMessage(NotifyPopUp.NOTIFY_YES_NO, string.Empty, GetValueText(m_bPayInCoins ? "insufficientcoins_text" : "insufficientcash_text"), null, new EZValueChangedDelegate(GetMoreBalance));
			return;
		}
		if (m_bPayInCoins)
		{
			SecureData.UserData.Instance.Balance.SubtractCoins(objPack.PriceInCoins);
		}
		else
		{
			SecureData.UserData.Instance.Balance.SubtractCash(objPack.PriceInCash);
		}
		m_objMainControllerHandle.UpdateUserDataOnScreen();
		// Ownership is recorded only after payment, and the pack is then applied straight away.
		SecureData.UserData.Instance.SelectedRobot.GetRobotColorPackInfo().AddColorPackToOwnedList(m_eShownPack);
		ApplyShownPack();
	}

	void CallbackApplyBtnClicked(IUIObject obj)
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		m_eShownPack = (COLOR_PACK_ID)System.Enum.Parse(typeof(COLOR_PACK_ID), obj.transform.parent.name);
		ApplyShownPack();
	}

	/// <summary>
	/// The pack's first, second and third colours become the robot's main, second and third.
	/// </summary>
	void ApplyShownPack()
	{
		RobotColorPackInfo objPackInfo = SecureData.UserData.Instance.SelectedRobot.GetRobotColorPackInfo();
		// The cast treats eRobotBodyColorOptions values 0 to 2 as the three colour slots.
		for (int i = 0; i < 3; i++)
		{
			objPackInfo.GetSelectedColorProperties((eRobotBodyColorOptions)i).ColorPackId = m_eShownPack;
			objPackInfo.GetSelectedColorProperties((eRobotBodyColorOptions)i).ColorIndex = i + 1;
		}
		objPackInfo.SaveAppliedColorProperties();
		// Only the robot currently being edited is repainted here.
		if (MainController.bIsEditRobot)
		{
			MainController.m_objCustomRobot.ChangeRobotColor();
		}
		// Refreshes the buttons, so the newly applied pack loses its apply button.
		UpdateScreen();
	}

	void GetMoreBalance(IUIObject obj)
	{
		ClosePopUpMessage();
		// Only the yes button opens the store. The popup is closed first in either case.
		if (obj.name == "yes_button")
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Positive);
			Globals.gInAppScreen = m_bPayInCoins ? eInAppScreen.coin_selector : eInAppScreen.cash_selector;
			m_objMainControllerHandle.OpenStore();
		}
		else
		{
			SoundMangerHandle.PlaySound(SoundEffect.Button_Tap_Negative);
		}
	}

	public void HideScreen()
	{
		transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// The rewarded video's prize: the pack on show becomes owned and is saved as applied.
	/// </summary>
	public void AddFreePaintReward()
	{
		RobotColorPackInfo objPackInfo = SecureData.UserData.Instance.SelectedRobot.GetRobotColorPackInfo();
		// Skips the default pack and packs already owned, so a repeated reward adds nothing.
		if (m_eShownPack != COLOR_PACK_ID.DEFAULT_COLOR && !objPackInfo.IsColorPackPurchased(m_eShownPack))
		{
			objPackInfo.AddColorPackToOwnedList(m_eShownPack);
			objPackInfo.SaveAppliedColorProperties();
		}
	}

	public void HandleBackKey()
	{
		SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// Returns to the screen MainController recorded as previous, not to GetBackScreenName's
		// value.
		m_objMainControllerHandle.ShowScreen(m_objMainControllerHandle.PreviousScreenName);
	}

	public void UpdateScreen()
	{
		RobotColorPackInfo objPackInfo = SecureData.UserData.Instance.SelectedRobot.GetRobotColorPackInfo();
		// Reads each item's pack from its name, so only containers built by CreatePacksScrollList
		// belong in this list.
		for (int i = 0; i < m_objPacksScroll.Count; i++)
		{
			Transform packTrans = m_objPacksScroll.GetItem(i).transform;
			COLOR_PACK_ID ePack = (COLOR_PACK_ID)System.Enum.Parse(typeof(COLOR_PACK_ID), packTrans.name);
			bool bOwned = objPackInfo.IsColorPackPurchased(ePack);
			packTrans.Find("silver_button").gameObject.SetActive(!bOwned);
			packTrans.Find("gold_button").gameObject.SetActive(!bOwned);
			// The apply button shows only for an owned pack that isn't the robot's main-colour
			// pack. The buy buttons show only while the pack is not owned.
			packTrans.Find("apply_button").gameObject.SetActive(bOwned && objPackInfo.GetMainColorProperties().ColorPackId != ePack);
		}
	}

	public void ShowPanel(string strPanelName)
	{
	}

	public void HidePanel()
	{
	}

	public string GetBackScreenName()
	{
		return "NONE";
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
