/*
 * Shows a retry/cancel popup when the connection is lost; Retry, once online, closes it and sets
 * globals to load the live events scene, while Cancel only closes it.
 */
using UnityEngine;
using System.Collections;

public class PvpEntryPoint : PopupMessageScreen
{
	// Use this for initialization
	void Start()
	{
		base.Start();
	}

	public void ShowConnectionLostPopUp()
	{
		ShowRetryPopUpMessage(NotifyPopUp.NOTIFY_RETRY_CANCEL,
			BaseScreen.GetValueText ("connection_lost_heading_text"),
			BaseScreen.GetValueText ("no_internet_msg"),
			BaseScreen.GetValueText ("retry_btn_text"),
			BaseScreen.GetValueText ("cancel_text"),
			this.RetryPVP,
			this.CancelPVP);
	}

	public void RetryPVP(IUIObject obj)
	{
		// When still offline nothing happens, so the popup stays open for another retry.
		if (Utility.CheckInternetConnection() == true)
		{
			ClosePopUpMessage();

			Globals.LastScreenInfo.CurrentScreen = "EventSelectionScreen";
			Globals.LastScreenInfo.Contoller = 6;

			Globals.eCurrLoadingType = eLoadingType.LOADING6;
			Globals.NextLeveltoLoad = "LiveEventsScene";
		}
	}

	private System.Collections.IEnumerator checkInternetConnection(System.Action<bool> action)
	{
		// Reports false through the callback if the web request ended with an error.
		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null) {
			action (false);
		} else {
			action (true);
		}
	}

	public void CancelPVP(IUIObject obj)
	{
		ClosePopUpMessage();
	}
}
