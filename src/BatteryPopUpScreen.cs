/*
 * Runs the battery pop-up. Start finds the child controls by path, hooks the full-charge and close
 * buttons, reads the recharge price, then calls init, which sets the title and shows the dark
 * background. Update rewrites the wait text each frame from the battery's WaitTime. FullCharge
 * refuses when the battery is full or cash is short; otherwise it takes the cash, fills the
 * battery and closes. Globals.bIsCustomPopUpActive is set while the pop-up is shown and cleared
 * when it closes.
 */
using UnityEngine;
using SecureData;

/// <summary>
/// Pop-up for the fight battery: the refill countdown and a full recharge paid in cash, priced by
/// the "RECHARGE_BATTERY" item's Price2 (5 without it). Same layout as PvPBatteryPopUpScreen.
/// </summary>
public class BatteryPopUpScreen : PopupMessageScreen
{
	SpriteText m_objbattery_popup_title;
	SpriteText m_objWaitForTimeText;
	UIButton m_objFullCharge;
	UIButton m_objClose;
	GameObject m_objBatteryPopupBlackBg;
	int m_iBatteryCost = 5;
	string time = string.Empty;

	void Start ()
	{
		base.Start();
		m_objBatteryPopupBlackBg = transform.Find("battery_popup_blackbg").gameObject;
		m_objFullCharge = transform.Find("battery_popup_blackbg/battery_popup_btn_fullcharge").GetComponent<UIButton>();
		m_objWaitForTimeText = transform.Find("battery_popup_blackbg/wait_time_text").GetComponent<SpriteText>();
		m_objClose = transform.Find("battery_popup_blackbg/battery_popup_bg_header/battery_popup_close_btn").GetComponent<UIButton>();
		m_objbattery_popup_title = transform.Find("battery_popup_blackbg/battery_popup_bg_header/battery_popup_title").GetComponent<SpriteText>();
		m_objFullCharge.AddValueChangedDelegate(FullCharge);
		m_objClose.AddValueChangedDelegate(CloseBatteryPopUp);
		if (Globals.virtualItems != null)
		{
			ZalreLia.PricingTool.Item item = Globals.virtualItems.GetItem("RECHARGE_BATTERY");
			if (item != null && item.Price2 > 0)
			{
				m_iBatteryCost = (int)item.Price2;
			}
		}
		init();
	}

	public void init ()
	{
		// The title is only found in Start, so init called before Start returns here and does
		// nothing.
		if (m_objbattery_popup_title == null)
		{
			return;
		}
		m_objbattery_popup_title.Text = BaseScreen.GetValueText(UserData.Instance.RobotBattery.BatteryLevel <= 0 ? "battery_exaust_title" : "battery_popup_title");
		m_objBatteryPopupBlackBg.SetActive(true);
		Globals.bIsCustomPopUpActive = true;
	}

	void Update ()
	{
		if (m_objWaitForTimeText == null)
		{
			return;
		}
		// WaitTime fills time by ref; an empty result clears the text rather than showing the
		// label alone.
		UserData.Instance.RobotBattery.WaitTime(ref time);
		m_objWaitForTimeText.Text = time == string.Empty ? string.Empty : BaseScreen.GetValueText("wait_time_text") + " " + time;
	}

	void FullCharge (IUIObject obj)
	{
		BaseScreen.SoundMangerHandle.PlaySound(SoundEffect.Button_Tap);
		// A full battery is reported before the price is checked, so no cash is ever taken for a
		// full battery.
		if (UserData.Instance.RobotBattery.BatteryLevel >= UserData.Instance.RobotBattery.MaxBatteryLevel)
		{
			base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("battery_full"), null, CallBackOK);
		}
		else if (m_iBatteryCost > UserData.Instance.Balance.Cash)
		{
			base.ShowPopUpMessage(NotifyPopUp.NOTIFY_OK, string.Empty, BaseScreen.GetValueText("insufficientcash_text"), null, CallBackOK);
		}
		else
		{
			UserData.Instance.Balance.SubtractCash(m_iBatteryCost);
			UserData.Instance.RobotBattery.FillFullBattery();
			CloseBatteryPopUp(null);
		}
	}

	/// <summary>
	/// Closes only the message pop-up; the battery pop-up stays open behind it.
	/// </summary>
	void CallBackOK (IUIObject obj)
	{
		ClosePopUpMessage();
	}

	public void CloseBatteryPopUp (IUIObject obj)
	{
		m_objBatteryPopupBlackBg.SetActive(false);
		Globals.bIsCustomPopUpActive = false;
	}
}
