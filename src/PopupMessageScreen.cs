/*
 * Shows one modal popup or one tooltip on a single screen object, keeping every layout piece in
 * static fields so the static back-key handler can reach them. Start finds the child transforms
 * once under m_CM and hides the screen. Each public ShowPopUpMessage or ShowRetryPopUpMessage
 * overload checks the popup type and forwards to a private worker. The worker activates the
 * screen, lays out the buttons for a plain or image-bearing popup, fills the header and message
 * text and wires the caller's callback to the visible buttons. CurrentDelegate and
 * currentPopUpType record the last popup, so ClosePopUpMessage can unhook the callback and
 * ClosePopUpOnBackKeyPress can replay a button press. ShowTooltip reuses the same screen with the
 * popup section hidden, and LateUpdate hides it on any held input.
 */
using UnityEngine;

public class PopupMessageScreen : BaseScreen
{
	/// <summary>
	/// The m_trans close button.
	/// </summary>
	static Transform m_transCloseBtn = null;
	/// <summary>
	/// The m_trans OK button.
	/// </summary>
	static Transform m_transOKBtn = null;
	/// <summary>
	/// The m_trans yes button.
	/// </summary>
	static Transform m_transYesBtn = null;
	/// <summary>
	/// The m_trans no button.
	/// </summary>
	static Transform m_transNoBtn = null;
	/// <summary>
	/// The m_trans FB connect button.
	/// </summary>
	static Transform m_transFBConnectBtn = null;
	/// <summary>
	/// The m_trans FB share button.
	/// </summary>
	static Transform m_transFBShareBtn = null;
	/// <summary>
	/// The m_trans buy button.
	/// </summary>
	static Transform m_transBuyBtn = null;
	/// <summary>
	/// The m_trans fight button.
	/// </summary>
	static Transform m_transFightBtn = null;
	/// <summary>
	/// The m_trans popup section.
	/// </summary>
	static Transform m_transPopupSection = null;
	/// <summary>
	/// The m_trans tooltip section.
	/// </summary>
	static Transform m_transTooltipSection = null;
	/// <summary>
	/// The m_trans tooltip.
	/// </summary>
	static Transform m_transTooltip = null;
	/// <summary>
	/// The m_trans tooltip ptr.
	/// </summary>
	static Transform m_transTooltipPtr = null;
	/// <summary>
	/// The m_mytrans.
	/// </summary>
	static Transform m_mytrans = null;
	
	/// <summary>
	/// The m_transpopup_bg.
	/// </summary>
	static Transform m_transpopup_bg = null;
	/// <summary>
	/// The m_transpopup_bg_header.
	/// </summary>
	static Transform m_transpopup_bg_header = null;
	/// <summary>
	/// The m_thumnail_bg.
	/// </summary>
	static Transform m_thumnail_bg = null;

	/// <summary>
	/// The m_thumnail_bg1.
	/// </summary>
	static Transform m_thumnail_bg1 = null;

	/// <summary>
	/// Callback of the popup now shown. Each show path stores here the delegate it wired, and one
	/// delegate usually serves every visible button. ClosePopUpMessage removes it from all eight
	/// buttons, and ClosePopUpOnBackKeyPress calls it directly with the button a back press should
	/// stand for.
	/// </summary>
	static EZValueChangedDelegate CurrentDelegate;

	/// <summary>
	/// The is pop up active.
	/// </summary>
	public static bool m_bIsPopUpActive = false;

	/// <summary>
	/// The is retry pop up active.
	/// </summary>
	public static bool m_bIsRetryPopUpActive = false;

	/// <summary>
	/// The current type of the pop up.
	/// </summary>
	static NotifyPopUp currentPopUpType = NotifyPopUp.NOTIFY_OK;

	/// <summary>
	/// The is tool tip active.
	/// </summary>
	public static bool bIsToolTipActive = false;

	public PopupMessageScreen () {}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// base.Start runs before the lookups below, which read m_CM.
		base.Start ();
		
		//Find refrecences
		initPopUpMessage ();
	}
	
	/// <summary>
	/// Inits the pop up message.
	/// </summary>
	private void initPopUpMessage()
	{	
		// Every show and tooltip method dereferences the transforms found here without null
		// checks, so m_CM must be non-null when Start runs, and each named child must exist.
		// Otherwise the first popup shown throws a NullReferenceException.
		if (m_CM != null) {
			m_transPopupSection = m_CM.Find("popup_section");
			// Paths are relative to the popup section; Transform.Find returns null when a path
			// does not match the hierarchy.
			m_transCloseBtn = m_transPopupSection.Find("popup_bg_header/popup_close_btn");
			m_transOKBtn = m_transPopupSection.Find("ok_button");
			m_transBuyBtn = m_transPopupSection.Find("buy_button");
			m_transFightBtn = m_transPopupSection.Find("fight_button");
			m_transYesBtn = m_transPopupSection.Find("yes_button");
			m_transNoBtn = m_transPopupSection.Find("no_button");
			m_transFBConnectBtn = m_transPopupSection.Find("facebook_connect_button");
			m_transFBShareBtn = m_transPopupSection.Find("facebook_share_button");
			m_transpopup_bg = m_transPopupSection.Find("popup_bg");
			m_transpopup_bg_header = m_transPopupSection.Find("popup_bg_header");
			m_thumnail_bg = m_transPopupSection.Find("thumnail");
			m_thumnail_bg1 = m_transPopupSection.Find("thumnail1");
			
			m_transTooltipSection = m_CM.Find ("tooltip_section");
			m_transTooltip = m_transTooltipSection.Find ("tooltip");
			// The pointer sits under tooltip_box inside the tooltip; ShowTooltip moves and rotates
			// it so it points at the target.
			m_transTooltipPtr = m_transTooltip.Find ("tooltip_box/tooltip_ptr");
		}
		
		// Cached so the static and instance methods share one reference to the screen root;
		// HideToolTip checks it for null before use.
		m_mytrans = transform;
		
		// The screen starts hidden; each show method reactivates it before filling it in.
		m_mytrans.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Res the postion buttons.
	/// </summary>
	/// <param name="isSmallPoup">If set to <c>true</c> is small poup.</param>
	void RePostionButtons(bool isSmallPoup, NotifyPopUp currentPopUpType)
	{
		// Places the Yes, No and OK buttons and the message text for one of two layouts. The small
		// layout is used when no left image is shown; the wide layout leaves room on the left for
		// an image. The parameter currentPopUpType hides the static field of the same name, and
		// both callers pass the type being shown. Only x and y are written; z is kept by reading
		// each localPosition first.
		Transform trans = null;
		Vector3 _vRePoistion = Vector3.zero;
		Vector3 _vReScale = Vector3.zero;
		// Small layout: buttons sit on a row at y -3.5, with No at x -4, OK at 0 and Yes at 4, so
		// a two-button popup is symmetric about the centre.
		if (isSmallPoup) {
			
			// The three-button popup shows Yes, No and OK together, so Yes and No spread to x ±7
			// to leave the centre slot at 0 for OK.
			if (currentPopUpType != NotifyPopUp.NOTIFT_CUSTOM_THREE_BTN) {
				_vRePoistion = m_transNoBtn.localPosition;
				_vRePoistion.x = -4.0f;
				_vRePoistion.y = -3.5f;
				m_transNoBtn.localPosition = _vRePoistion;
				
				_vRePoistion = m_transYesBtn.localPosition;
				_vRePoistion.x = 4.0f;
				_vRePoistion.y = -3.5f;
				m_transYesBtn.localPosition = _vRePoistion;
				
				_vRePoistion = m_transOKBtn.localPosition;
				_vRePoistion.x = 0.0f;
				_vRePoistion.y = -3.5f;
				m_transOKBtn.localPosition = _vRePoistion;
			} else {
				_vRePoistion = m_transNoBtn.localPosition;
				_vRePoistion.x = -7.0f;
				_vRePoistion.y = -3.5f;
				m_transNoBtn.localPosition = _vRePoistion;
				
				_vRePoistion = m_transYesBtn.localPosition;
				_vRePoistion.x = 7.0f;
				_vRePoistion.y = -3.5f;
				m_transYesBtn.localPosition = _vRePoistion;
				
				_vRePoistion = m_transOKBtn.localPosition;
				_vRePoistion.x = 0.0f;
				_vRePoistion.y = -3.5f;
				m_transOKBtn.localPosition = _vRePoistion;
			}
			
			
			// With no image, the message is centred at x 0 and may wrap at a width of 16.
			trans = Utility.FindTransform (m_transpopup_bg, "popup_msg_text");
			_vRePoistion = trans.localPosition;
			_vRePoistion.x = 0f;
			trans.localPosition = _vRePoistion;
			trans.GetComponent<SpriteText> ().maxWidth = 16.0f;
		}
		else
		{
			
			// Wide layout: buttons drop to y -4.5 and move right, with No at 0.5 and Yes and OK at
			// 6.5. The header is lifted to y 7.75.
			_vRePoistion = m_transNoBtn.localPosition;
			_vRePoistion.x = 0.5f;
			_vRePoistion.y = -4.5f;
			m_transNoBtn.localPosition = _vRePoistion;
			
			_vRePoistion = m_transYesBtn.localPosition;
			_vRePoistion.x = 6.5f;
			_vRePoistion.y = -4.5f;
			m_transYesBtn.localPosition = _vRePoistion;
			
			_vRePoistion = m_transOKBtn.localPosition;
			_vRePoistion.x = 6.5f;
			_vRePoistion.y = -4.5f;
			m_transOKBtn.localPosition = _vRePoistion;

			m_transpopup_bg_header.localPosition = new Vector3(0f,7.75f,-0.5f);
			
			// The message shifts right to x 3.7 and narrows to width 12, so it does not overlap
			// the image slot on the left.
			trans = Utility.FindTransform (m_transpopup_bg, "popup_msg_text");
			_vRePoistion = trans.localPosition;
			_vRePoistion.x = 3.7f;
			trans.localPosition = _vRePoistion;
			trans.GetComponent<SpriteText> ().maxWidth = 12.0f;
		}
	}

	/// <summary>
	/// Shows the pop up message.
	/// </summary>
	/// <param name='objNotifyPopUp'>
	/// object NotifyPopUp.
	/// </param>
	/// <param name='strTitleName'>
	/// String title name.
	/// </param>
	/// <param name='aDisplayMsg'>
	/// String message to display.
	/// </param>
	/// <param name='CallBackMethodName'>
	/// Call back method name.
	/// </param>
	/// <param name='fDelay'>
	/// object Delay.
	/// </param>
	/// <param name='iSNotificationOkEnabled'>
	/// object is notificaiton ok enabled.
	/// </param>
	private void ShowPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_OK, string strTitleName = null, string aDisplayMsg = null, GameObject goImgobj = null ,EZValueChangedDelegate CallBackMethodName = null, float fDelay = 0.0f, bool iSNotificationOkEnabled = false, GameObject goImgRightside = null, string buttonName = "")
	{

		// Shared worker for all regular popups. It plays the popup sound, activates the screen,
		// chooses the layout from whether a left image was given, fills the texts, and then
		// switches on the type to show the matching buttons and wire CallBackMethodName to them.
		// The delay and iSNotificationOkEnabled only matter for NOTIFY_INPROGRESS. buttonName is
		// used by NOTIFY_BUY and by the two custom types.
		SoundMangerHandle.PlaySound(SoundEffect.Pop_up);

		// The root must be active before child lookups and GetComponentInChildren calls below.
		// Those calls skip inactive objects by default.
		m_mytrans.gameObject.SetActive (true);
		m_bIsPopUpActive = true;
		currentPopUpType = objNotifyPopUp;
		// Cancels a timer left by an earlier in-progress popup, so it cannot close this popup or
		// reveal its OK button later.
		CancelInvoke("EnablePopUpMessageOk");
		CancelInvoke("ClosePopUpMessage");
		// Clearing the tooltip flag stops LateUpdate from hiding the screen, and with it this
		// popup, on the next key press.
		bIsToolTipActive = false;
		
		m_transPopupSection.gameObject.SetActive (true);
		// Retry popups hide the close button, so every regular popup turns it back on here.
		m_transCloseBtn.gameObject.SetActive(true);
		m_transTooltipSection.gameObject.SetActive (false);
		
		//Display Texture
		if (goImgobj != null) {
			// Only the first child of the slot is destroyed, so the slot stays at one image as
			// long as every show replaces it this way. DestroyImmediate removes it at once, before
			// the new image is attached.
			if (m_thumnail_bg.GetChildCount() > 0)
				DestroyImmediate(m_thumnail_bg.GetChild(0).gameObject);
			// The world position is copied first; reparenting keeps world position, so the image
			// ends up on the slot's origin.
			goImgobj.transform.position = m_thumnail_bg.position;
			goImgobj.transform.parent = m_thumnail_bg.transform;
			//Rescale or re position the buttons
			RePostionButtons (false, currentPopUpType);
			m_thumnail_bg.gameObject.SetActive(true);
		}
		else
		{
			//Rescale or re position the buttons
			RePostionButtons (true, currentPopUpType);
			m_thumnail_bg.gameObject.SetActive(false);
		}
		
		//Use for buy pop up
		if (goImgRightside != null) {
			// The right-hand image slot works the same way as the left one, and also moves the
			// message to y 0 with a width of 12.
			if (m_thumnail_bg1.GetChildCount() > 0)
				DestroyImmediate(m_thumnail_bg1.GetChild(0).gameObject);
			goImgRightside.transform.position = m_thumnail_bg1.position;
			goImgRightside.transform.parent = m_thumnail_bg1.transform;
			
			Transform trans = Utility.FindTransform (m_transpopup_bg, "popup_msg_text");
			Vector3 _vRePoistion = trans.localPosition;
			_vRePoistion.y = 0f;
			trans.localPosition = _vRePoistion;
			trans.GetComponent<SpriteText> ().maxWidth = 12.0f;
			
			m_thumnail_bg1.gameObject.SetActive(true);
		}
		else
		{
			m_thumnail_bg1.gameObject.SetActive(false);
		}
		
		
		//Pop up header
		m_transpopup_bg_header.gameObject.SetActive(true);
		// The header was activated just above, so GetComponentInChildren can find its text. The
		// title is written only if the first SpriteText found is named popup_header_text.
		SpriteText spiteObj = m_transpopup_bg_header.gameObject.GetComponentInChildren<SpriteText>();
		if (spiteObj.name.Equals ("popup_header_text")) {
			if (!string.IsNullOrEmpty (strTitleName)) {
				spiteObj.Text = strTitleName;
			} else {
				spiteObj.Text = string.Empty;
				// An empty or null title hides the whole header bar rather than showing an empty
				// strip.
				m_transpopup_bg_header.gameObject.SetActive(false);
			}
		}
		
		//Pop up msg
		spiteObj = m_transpopup_bg.gameObject.GetComponentInChildren<SpriteText>();
		// The same name guard applies to the message text; its character size is reset to 1.1 on
		// every show.
		if (spiteObj.name.Equals ("popup_msg_text")) {
			spiteObj.SetCharacterSize(1.1f);
			if (!string.IsNullOrEmpty (aDisplayMsg)) {
				spiteObj.Text = aDisplayMsg;
			} else {
				spiteObj.Text = string.Empty;
			}
			// The glow is enabled only for in-progress popups and switched off for every other
			// type, so it does not carry over from an earlier popup.
			if(objNotifyPopUp == NotifyPopUp.NOTIFY_INPROGRESS)
				spiteObj.transform.GetComponent<GlowingButton>().SetEnable(true);
			else
				spiteObj.transform.GetComponent<GlowingButton>().SetEnable(false);
		}
		
		//Button info
		switch(objNotifyPopUp) {
			// In-progress popups show no action buttons at first; only the close button activated
			// above stays visible.
			case NotifyPopUp.NOTIFY_INPROGRESS:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(false);
				m_transNoBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				// The callback goes on the hidden OK button, so it already works when
				// EnablePopUpMessageOk reveals that button after the delay.
				m_transOKBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				CurrentDelegate = CallBackMethodName;
				// With a delay of 0 no timer starts, and the popup stays until something closes
				// it. Example: the callback overload passes 5.0 and true, so the OK button appears
				// after 5 seconds. The delay overload passes false, so the popup closes itself
				// after iDelay seconds.
				if(fDelay != 0.0f) {
					if( iSNotificationOkEnabled)
						Invoke("EnablePopUpMessageOk", fDelay);
					else
						Invoke("ClosePopUpMessage", fDelay);
				}
			break;
			// For NOTIFY_OK the close button gets the same callback as OK. The callback tells the
			// two apart by the button it receives.
			case NotifyPopUp.NOTIFY_OK:
				m_transOKBtn.gameObject.SetActive(true);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(false);
				m_transNoBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transOKBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				// Button labels are fetched through GetValueText with a key, so they follow
				// whatever text lookup that method does.
				m_transOKBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("ok_text");
				CurrentDelegate= CallBackMethodName;
			break;
			// The Buy button label is buttonName as given, not a key passed to GetValueText like
			// the other labels.
			case NotifyPopUp.NOTIFY_BUY:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(true);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(false);
				m_transNoBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transBuyBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
			m_transBuyBtn.transform.GetComponentInChildren<SpriteText>().Text = buttonName;
				CurrentDelegate = CallBackMethodName;
			break;
			case NotifyPopUp.NOTIFY_FIGHT:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(true);
				m_transYesBtn.gameObject.SetActive(false);
				m_transNoBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transFightBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transFightBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("fight_text");
				CurrentDelegate = CallBackMethodName;
				break;
			// Yes and No both get the same callback; the back-key handler passes the No button for
			// this type.
			case NotifyPopUp.NOTIFY_YES_NO:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(true);
				m_transNoBtn.gameObject.SetActive(true);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transYesBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transNoBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transYesBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("yes_text");
				m_transNoBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("no_text");
				CurrentDelegate = CallBackMethodName;
			break;
			case NotifyPopUp.NOTIFY_FB_CONNECT:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(false);
				m_transNoBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.gameObject.SetActive(true);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
			CurrentDelegate = CallBackMethodName;
			break;
			case NotifyPopUp.NOTIFY_FB_SHARE:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(false);
				m_transNoBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(true);
				m_transFBShareBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
			CurrentDelegate = CallBackMethodName;
			break;
			// Laid out and wired like NOTIFY_YES_NO; the separate type lets
			// ClosePopUpOnBackKeyPress and callers tell them apart.
			case NotifyPopUp.NOTIFY_PURCHASE_YES_NO:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(true);
				m_transNoBtn.gameObject.SetActive(true);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transYesBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transNoBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transYesBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("yes_text");
				m_transNoBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("no_text");
				CurrentDelegate = CallBackMethodName;
			break;
			// OK and Cancel reuse the Yes and No buttons with other labels, so OK sits in the Yes
			// slot and Cancel in the No slot.
			case NotifyPopUp.NOTIFY_OK_CANCEL:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(true);
				m_transNoBtn.gameObject.SetActive(true);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transYesBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transNoBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transYesBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("ok_text");
				m_transNoBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("cancel_text");
				CurrentDelegate = CallBackMethodName;
			break;
			case NotifyPopUp.NOTIFY_CUSTOM_TWO_BTN:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(true);
				m_transNoBtn.gameObject.SetActive(true);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transYesBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transNoBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				// buttonName holds two GetValueText keys separated by '|'. The first labels Yes
				// and the second labels No; for example "a_text|b_text" puts a_text on Yes. A name
				// without a '|' yields one part, and reading index 1 then throws
				// IndexOutOfRangeException.
				string[] splitStringCusBtn = buttonName.Split('|');
				m_transYesBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText(splitStringCusBtn[0]);
				m_transNoBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText(splitStringCusBtn[1]);
				CurrentDelegate = CallBackMethodName;
				break;
			// Here buttonName needs three '|'-separated keys, taken in the order Yes, OK, No. That
			// matches the left, centre and right placement only in the small layout, where Yes is
			// at x 7, OK at 0 and No at -7.
			case NotifyPopUp.NOTIFT_CUSTOM_THREE_BTN:
				m_transBuyBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(true);
				m_transNoBtn.gameObject.SetActive(true);
				m_transOKBtn.gameObject.SetActive(true);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transYesBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transNoBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transOKBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				m_transCloseBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackMethodName);
				string[] splitString = buttonName.Split('|');
				m_transYesBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText(splitString[0]);
				m_transOKBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText(splitString[1]);
				m_transNoBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText(splitString[2]);
				CurrentDelegate = CallBackMethodName;
			break;
		}
	}

	/// <summary>
	/// Res the postion buttons.
	/// </summary>
	/// <param name="isSmallPoup">If set to <c>true</c> is small poup.</param>
	void RePostionButtons(bool isSmallPoup)
	{
		// Single-argument layout variant. It sets the same button positions as the two-argument
		// one, without the three-button case. It also scales the buttons, the popup background and
		// the header, and puts the header at its own heights.
		Transform trans = null;
		Vector3 _vRePoistion = Vector3.zero;
		Vector3 _vReScale = Vector3.zero;
		if (isSmallPoup) {
			
			_vRePoistion = m_transNoBtn.localPosition;
			_vRePoistion.x = -4.0f;
			_vRePoistion.y = -3.5f;
			m_transNoBtn.localPosition = _vRePoistion;

			// Buttons shrink to 0.8 on x and y; z keeps whatever scale the button had.
			_vReScale = m_transNoBtn.localScale;
			_vReScale.x = 0.8f;
			_vReScale.y = 0.8f;
			m_transNoBtn.localScale = _vReScale;

			_vRePoistion = m_transYesBtn.localPosition;
			_vRePoistion.x = 4.0f;
			_vRePoistion.y = -3.5f;
			m_transYesBtn.localPosition = _vRePoistion;

			_vReScale = m_transYesBtn.localScale;
			_vReScale.x = 0.8f;
			_vReScale.y = 0.8f;
			m_transYesBtn.localScale = _vReScale;

			_vRePoistion = m_transOKBtn.localPosition;
			_vRePoistion.x = 0.0f;
			_vRePoistion.y = -3.5f;
			m_transOKBtn.localPosition = _vRePoistion;

			_vReScale = m_transOKBtn.localScale;
			_vReScale.x = 0.8f;
			_vReScale.y = 0.8f;
			m_transOKBtn.localScale = _vReScale;


			// The background takes the OK button's scale vector as it stands, so it becomes 0.8 on
			// x and y with the OK button's z scale.
			m_transpopup_bg.localScale = _vReScale;

			// The header narrows to 0.775 on x to match the smaller background and sits at y 5.8.
			m_transpopup_bg_header.localScale = new Vector3(0.775f,1f,1f);

			m_transpopup_bg_header.localPosition = new Vector3(0f,5.8f,-0.5f);

			trans = Utility.FindTransform (m_transpopup_bg, "popup_msg_text");
			_vRePoistion = trans.localPosition;
			_vRePoistion.x = 0f;
			trans.localPosition = _vRePoistion;
			trans.GetComponent<SpriteText> ().maxWidth = 16.0f;
		}
		else
		{

			_vRePoistion = m_transNoBtn.localPosition;
			// Scale is read together with position, so each button's z scale survives when x and y
			// are set to 0.8 below.
			_vReScale = m_transNoBtn.localScale;
			_vRePoistion.x = 0.5f;
			_vRePoistion.y = -4.5f;
			m_transNoBtn.localPosition = _vRePoistion;
			
			_vReScale.x = 0.8f;
			_vReScale.y = 0.8f;
			m_transNoBtn.localScale = _vReScale;

			_vRePoistion = m_transYesBtn.localPosition;
			_vReScale = m_transYesBtn.localScale;
			_vRePoistion.x = 6.5f;
			_vRePoistion.y = -4.5f;
			m_transYesBtn.localPosition = _vRePoistion;
			
			_vReScale.x = 0.8f;
			_vReScale.y = 0.8f;
			m_transYesBtn.localScale = _vReScale;

			_vRePoistion = m_transOKBtn.localPosition;
			_vReScale = m_transOKBtn.localScale;
			_vRePoistion.x = 6.5f;
			_vRePoistion.y = -4.5f;
			m_transOKBtn.localPosition = _vRePoistion;
			
			_vReScale.x = 0.8f;
			_vReScale.y = 0.8f;
			m_transOKBtn.localScale = _vReScale;

			// _vReScale still holds the OK button's z scale here, so the background returns to 1
			// on x and y with that z.
			_vReScale.x = 1.0f;
			_vReScale.y = 1.0f;
			m_transpopup_bg.localScale = _vReScale;

			// In the wide layout the header is 0.965 wide and sits at y 7.
			m_transpopup_bg_header.localScale = new Vector3(0.965f,1f,1f);

			m_transpopup_bg_header.localPosition = new Vector3(0f,7f,-0.5f);

			trans = Utility.FindTransform (m_transpopup_bg, "popup_msg_text");
			_vRePoistion = trans.localPosition;
			_vRePoistion.x = 3.7f;
			trans.localPosition = _vRePoistion;
			trans.GetComponent<SpriteText> ().maxWidth = 12.0f;
		}
	}

	/// <summary>
	/// Shows the retry pop up message.
	/// </summary>
	/// <param name='objNotifyPopUp'>
	/// Object notify pop up.
	/// </param>
	/// <param name='strTitleName'>
	/// String title name.
	/// </param>
	/// <param name='aDisplayMsg'>
	/// A display message.
	/// </param>
	/// <param name='strRetryBtn'>
	/// String retry button.
	/// </param>
	/// <param name='strCancelBtn'>
	/// String cancel button.
	/// </param>
	/// <param name='goImgobj'>
	/// Go imgobj.
	/// </param>
	/// <param name='CallBackRetryBtn'>
	/// Call back retry button.
	/// </param>
	/// <param name='CallBackCancelBtn'>
	/// Call back cancel button.
	/// </param>
	/// <param name='fDelay'>
	/// F delay.
	/// </param>
	/// <param name='iSNotificationOkEnabled'>
	/// I SN otification ok enabled.
	/// </param>
	/// <param name='goImgRightside'>
	/// Go image right side.
	/// </param>
	private void ShowRetryPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_RETRY_CANCEL, string strTitleName = null, string aDisplayMsg = null, string strRetryBtn = null, string strCancelBtn = null, GameObject goImgobj = null, EZValueChangedDelegate CallBackRetryBtn = null, EZValueChangedDelegate CallBackCancelBtn = null, float fDelay = 0.0f, bool iSNotificationOkEnabled = false, GameObject goImgRightside = null, string buttonName = "")
	{
		// Worker for retry popups. It follows the same steps as the regular worker, but always
		// uses the small layout without a left image. It hides the close button and labels the
		// buttons with strRetryBtn and strCancelBtn as given, not through GetValueText.
		if(Debug.isDebugBuild)
			Debug.LogError(">>>>>>ShowRetryPopUpMessage");

		SoundMangerHandle.PlaySound(SoundEffect.Pop_up);

		m_mytrans.gameObject.SetActive (true);
		m_bIsPopUpActive = true;
		// Marks a retry popup as showing. ClosePopUpMessage does not change this flag.
		m_bIsRetryPopUpActive = true;
		currentPopUpType = objNotifyPopUp;
		CancelInvoke("EnablePopUpMessageOk");
		CancelInvoke("ClosePopUpMessage");
		bIsToolTipActive = false;
		
		
		m_transPopupSection.gameObject.SetActive (true);
		m_transTooltipSection.gameObject.SetActive (false);
		
		//Rescale or re position the buttons
		RePostionButtons (true, objNotifyPopUp);
		// Retry popups always use the small centred layout, and the left image slot is hidden
		// whatever goImgobj holds.
		m_thumnail_bg.gameObject.SetActive(false);
		
		
		//Use for buy pop up
		if (goImgRightside != null) {
			if (m_thumnail_bg1.GetChildCount() > 0)
				DestroyImmediate(m_thumnail_bg1.GetChild(0).gameObject);
			goImgRightside.transform.position = m_thumnail_bg1.position;
			goImgRightside.transform.parent = m_thumnail_bg1.transform;
			
			Transform trans = Utility.FindTransform (m_transpopup_bg, "popup_msg_text");
			Vector3 _vRePoistion = trans.localPosition;
			_vRePoistion.y = 0f;
			trans.localPosition = _vRePoistion;
			trans.GetComponent<SpriteText> ().maxWidth = 12.0f;
			
			m_thumnail_bg1.gameObject.SetActive(true);
		}
		else
		{
			m_thumnail_bg1.gameObject.SetActive(false);
		}
		
		
		//Pop up header
		m_transpopup_bg_header.gameObject.SetActive(true);
		SpriteText spiteObj = m_transpopup_bg_header.gameObject.GetComponentInChildren<SpriteText>();
		if (spiteObj.name.Equals ("popup_header_text")) {
			if (!string.IsNullOrEmpty (strTitleName)) {
				spiteObj.Text = strTitleName;
			} else {
				spiteObj.Text = string.Empty;
				m_transpopup_bg_header.gameObject.SetActive(false);
			}
		}
		
		//Pop up msg
		spiteObj = m_transpopup_bg.gameObject.GetComponentInChildren<SpriteText>();
		if (spiteObj.name.Equals ("popup_msg_text")) {
			spiteObj.SetCharacterSize(1.1f);
			if (!string.IsNullOrEmpty (aDisplayMsg)) {
				spiteObj.Text = aDisplayMsg;
			} else {
				spiteObj.Text = string.Empty;
			}
			if(objNotifyPopUp == NotifyPopUp.NOTIFY_INPROGRESS)
				spiteObj.transform.GetComponent<GlowingButton>().SetEnable(true);
			else
				spiteObj.transform.GetComponent<GlowingButton>().SetEnable(false);
		}
		
		// Only NOTIFY_RETRY and NOTIFY_RETRY_CANCEL are handled. The public overloads let only
		// those types through, and any other type would leave the buttons as the previous popup
		// set them.
		switch(objNotifyPopUp) {
			case NotifyPopUp.NOTIFY_RETRY:
				m_transOKBtn.gameObject.SetActive(true);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(false);
				m_transNoBtn.gameObject.SetActive(false);
				// Retry popups hide the close button, so the only way out is a listed button or
				// the back key. The regular popup re-activates the close button when it is shown.
				m_transCloseBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				// A single-button retry reuses the OK button with the retry label and callback.
				m_transOKBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackRetryBtn);
				m_transOKBtn.transform.GetComponentInChildren<SpriteText>().Text = strRetryBtn;
				CurrentDelegate= CallBackRetryBtn;
				break;
			case NotifyPopUp.NOTIFY_RETRY_CANCEL:
				m_transOKBtn.gameObject.SetActive(false);
				m_transBuyBtn.gameObject.SetActive(false);
				m_transYesBtn.gameObject.SetActive(true);
				m_transNoBtn.gameObject.SetActive(true);
				m_transCloseBtn.gameObject.SetActive(false);
				m_transFBConnectBtn.gameObject.SetActive(false);
				m_transFBShareBtn.gameObject.SetActive(false);
				m_transFightBtn.gameObject.SetActive(false);
				m_transYesBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackRetryBtn);
				m_transNoBtn.GetComponent<UIButton>().SetValueChangedDelegate(CallBackCancelBtn);
				m_transYesBtn.transform.GetComponentInChildren<SpriteText>().Text = strRetryBtn;
				m_transNoBtn.transform.GetComponentInChildren<SpriteText>().Text = strCancelBtn;
				// The cancel callback is stored, so ClosePopUpMessage unhooks it and the back key
				// sends the No button to it. The retry callback on the Yes button is not recorded
				// here.
				CurrentDelegate = CallBackCancelBtn;
				break;
		}

		ChangSpriteTextObject ();
	}
	
	/// <summary>
	/// In-progress popup with a callback: it always passes a 5-second delay and true, so an OK
	/// button wired to CallBackMethodName appears after 5 seconds. Any other type only logs a
	/// warning and shows nothing.
	/// </summary>
	public void ShowPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_INPROGRESS, string strTitleName = null, string aDisplayMsg = null, bool iSNotificationOkEnabled = true, EZValueChangedDelegate CallBackMethodName= null)
	{
		if (objNotifyPopUp == NotifyPopUp.NOTIFY_INPROGRESS)
			ShowPopUpMessage (objNotifyPopUp, strTitleName, aDisplayMsg, null, CallBackMethodName, 5.0f, true, null);
		else
			Debug.LogWarning ("NEED TO ADD CALLBACK");
	}
	
	/// <summary>
	/// In-progress popup without a callback: it closes itself after iDelay seconds, or stays open
	/// if iDelay is 0. Other types only log a warning.
	/// </summary>
	public void ShowPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_INPROGRESS, string strTitleName = null, string aDisplayMsg = null, float iDelay = 0.0f)
	{
		if (objNotifyPopUp == NotifyPopUp.NOTIFY_INPROGRESS)
			ShowPopUpMessage (objNotifyPopUp, strTitleName, aDisplayMsg, null, null, iDelay, false, null);
		else
			Debug.LogWarning ("NEED TO ADD CALLBACK");
	}
	
	/// <summary>
	/// Any type except NOTIFY_INPROGRESS, with an optional left image. The in-progress type is
	/// refused here because it needs a delay.
	/// </summary>
	public void ShowPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_OK, string strTitleName = null, string aDisplayMsg = null, GameObject goImgobj = null, EZValueChangedDelegate CallBackMethodName = null)
	{
		if (objNotifyPopUp != NotifyPopUp.NOTIFY_INPROGRESS)
			ShowPopUpMessage (objNotifyPopUp, strTitleName, aDisplayMsg, goImgobj, CallBackMethodName, 0.0f, false, null);
		else
			Debug.LogWarning ("NEED TO ADD Delay paramenter");
	}

	/// <summary>
	/// Adds a right-hand image and buttonName, which the buy and custom-button types need.
	/// In-progress is refused as above.
	/// </summary>
	public void ShowPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_PURCHASE_YES_NO, string strTitleName = null, string aDisplayMsg = null, GameObject goImgobj = null, GameObject goRightImg = null ,EZValueChangedDelegate CallBackMethodName = null, string buttonName = "")
	{
		if (objNotifyPopUp != NotifyPopUp.NOTIFY_INPROGRESS)
			ShowPopUpMessage (objNotifyPopUp, strTitleName, aDisplayMsg, goImgobj, CallBackMethodName, 0.0f, false, goRightImg, buttonName);
		else
			Debug.LogWarning ("NEED TO ADD Delay paramenter");
	}

	/// <summary>
	/// Any type except in-progress, without images. A null callback still gets stored and wired.
	/// </summary>
	public void ShowPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_OK, string strTitleName = null, string aDisplayMsg = null, EZValueChangedDelegate CallBackMethodName = null)
	{
		if (objNotifyPopUp != NotifyPopUp.NOTIFY_INPROGRESS)
			ShowPopUpMessage (objNotifyPopUp, strTitleName, aDisplayMsg, null, CallBackMethodName, 0.0f, false, null);
		else
			Debug.LogWarning ("NEED TO ADD Delay paramenter");
	}

	/// <summary>
	/// Only NOTIFY_RETRY_CANCEL is accepted here. It forwards both labels and callbacks, with no
	/// image and the worker's default delay.
	/// </summary>
	public void ShowRetryPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_RETRY_CANCEL, string strTitleName = null, string aDisplayMsg = null, string strRetryBtn = null, string strCancelBtn = null, EZValueChangedDelegate CallBackRetryBtn = null, EZValueChangedDelegate CallBackCancelBtn = null)
	{
		if (objNotifyPopUp == NotifyPopUp.NOTIFY_RETRY_CANCEL)
			ShowRetryPopUpMessage (objNotifyPopUp, strTitleName, aDisplayMsg, strRetryBtn, strCancelBtn, null, CallBackRetryBtn, CallBackCancelBtn);
		else
			Debug.LogWarning ("NEED TO ADD CALLBACK");
	}

	/// <summary>
	/// Only NOTIFY_RETRY is accepted, with one label and one callback; the cancel label and
	/// callback are passed as null.
	/// </summary>
	public void ShowRetryPopUpMessage(NotifyPopUp objNotifyPopUp = NotifyPopUp.NOTIFY_RETRY, string strTitleName = null, string aDisplayMsg = null, string strRetryBtn = null, EZValueChangedDelegate CallBackRetryBtn = null)
	{
		if (objNotifyPopUp == NotifyPopUp.NOTIFY_RETRY)
			ShowRetryPopUpMessage (objNotifyPopUp, strTitleName, aDisplayMsg, strRetryBtn, null, null, CallBackRetryBtn, null);
		else
			Debug.LogWarning ("NEED TO ADD CALLBACK");
	}
	
	/// <summary>
	/// Closes the pop up message.
	/// </summary>
	public void ClosePopUpMessage()
	{
		// Hides the whole screen, popup and tooltip alike, and clears the popup flag.
		m_mytrans.gameObject.SetActive (false);
		m_bIsPopUpActive = false;
		// Removing from all eight buttons covers whichever of them this popup wired, since only
		// the stored delegate is known at this point.
		if(CurrentDelegate != null) {
			m_transOKBtn.GetComponent<UIButton>().RemoveValueChangedDelegate(CurrentDelegate);
			m_transBuyBtn.GetComponent<UIButton>().RemoveValueChangedDelegate(CurrentDelegate);
			m_transFightBtn.GetComponent<UIButton>().RemoveValueChangedDelegate(CurrentDelegate);
			m_transYesBtn.GetComponent<UIButton>().RemoveValueChangedDelegate(CurrentDelegate);
			m_transNoBtn.GetComponent<UIButton>().RemoveValueChangedDelegate(CurrentDelegate);
			m_transCloseBtn.GetComponent<UIButton>().RemoveValueChangedDelegate(CurrentDelegate);
			m_transFBConnectBtn.GetComponent<UIButton>().RemoveValueChangedDelegate(CurrentDelegate);
			m_transFBShareBtn.GetComponent<UIButton>().RemoveValueChangedDelegate(CurrentDelegate);
		}
	}
	
	/// <summary>
	/// Enables the pop up message ok.
	/// </summary>
	public void EnablePopUpMessageOk()
	{
		// Called by Invoke after the in-progress delay. The OK button uses the callback set when
		// the in-progress popup was shown.
		m_transOKBtn.gameObject.SetActive(true);
		// The label is set to the ok_text value on the button that was hidden during the
		// in-progress phase.
		m_transOKBtn.transform.GetComponentInChildren<SpriteText>().Text = GetValueText("ok_text");
	}
	
	/// <summary>
	/// Closes the pop up on back key press.
	/// </summary>
	public static void ClosePopUpOnBackKeyPress()
	{
		// Without a stored callback there is nothing to notify, so back does nothing. In-progress
		// popups are left to the type check below.
		if(CurrentDelegate == null)
			return;

		// Replays the press of the button a back key stands for, passing that button so the
		// callback handles it as a real click. OK and retry press OK; yes/no, purchase, ok/cancel
		// and retry/cancel press No. Buy and both custom types press the close button, and fight
		// presses the Fight button. Facebook and in-progress popups have no branch, so back does
		// nothing for them.
		if(currentPopUpType == NotifyPopUp.NOTIFY_OK) {
			CurrentDelegate(m_transOKBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFY_YES_NO) {
			CurrentDelegate(m_transNoBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFY_PURCHASE_YES_NO) {
			CurrentDelegate(m_transNoBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFY_BUY) {
			CurrentDelegate(m_transCloseBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFY_OK_CANCEL) {
			CurrentDelegate(m_transNoBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFY_FIGHT) {
			CurrentDelegate(m_transFightBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFY_CUSTOM_TWO_BTN) {
			CurrentDelegate(m_transCloseBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFT_CUSTOM_THREE_BTN) {
			CurrentDelegate(m_transCloseBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFY_RETRY_CANCEL) {
			CurrentDelegate(m_transNoBtn.gameObject.GetComponent<UIButton>());
		}
		else if(currentPopUpType == NotifyPopUp.NOTIFY_RETRY) {
			CurrentDelegate(m_transOKBtn.gameObject.GetComponent<UIButton>());
		}
	}
	
	/// <summary>
	/// Shows the tooltip.
	/// </summary>
	/// <param name='transform'>
	/// Tooltip show transform.
	/// </param>
	/// <param name='txtHeader'>
	/// Txt header.
	/// </param>
	/// <param name='txtDesc'>
	/// Txt desc.
	/// </param>
	public void ShowTooltip(Transform transform, string txtHeader, string txtDesc)
	{
		// The parameter named transform hides this component's own transform, so inside this
		// method it always means the target the tooltip points at.
		Debug.Log ("Transform Position : " + transform.position);
		
		// Setting this flag lets LateUpdate hide the tooltip on the next held input.
		bIsToolTipActive = true;
		
		m_mytrans.gameObject.SetActive (true);
		
		// The tooltip reuses the popup screen, so the popup section is switched off while the
		// tooltip section shows.
		m_transPopupSection.gameObject.SetActive (false);
		m_transTooltipSection.gameObject.SetActive (true);
		
		// The camera is looked up by name on each call; without an object named GUICamera the next
		// line throws.
		GameObject guiCamera = GameObject.Find ("GUICamera");
		Camera cameraObj = guiCamera.GetComponent<Camera> ();
		
		// The corner positions are only logged; nothing below uses them.
		Vector3[] cornersPositions = NGUITools.GetWorldCorners (cameraObj);
		for (int i = 0; i < cornersPositions.Length; i++)
			Debug.Log ("i -> " + cornersPositions [i]);
		
		
		// Screen point (0,0) is the bottom-left corner, so cameraPosition gives the world x and y
		// of the left and bottom screen edges.
		Vector3 cameraPosition = cameraObj.ScreenToWorldPoint(Vector3.zero);
		Debug.Log ("Cam Position : " + cameraPosition);
		
		float xpos = 0.0f, ypos = 0.0f;
		//Tooltip size 
		float tooltipWidth = 7.453125f, tooltipHeight = 2.71875f;
		
		Vector3 tooltipPosition = new Vector3(transform.position.x , transform.position.y, m_transTooltip.position.z);
		
		// Positive when a box one tooltip wide, starting at the target's distance from the centre,
		// would reach past the side edge. Example: with the edge at x -10, a target at x -3 gives
		// 3 + 7.45 - 10 = 0.45, so the tooltip goes beside the target. A target at x -1 gives
		// -1.55, so it goes above.
		float leftSidePositionValue = Mathf.Abs (transform.position.x) + tooltipWidth - Mathf.Abs (cameraPosition.x);
		float up_downSidePositionValue = Mathf.Abs (transform.position.y) + tooltipHeight - Mathf.Abs (cameraPosition.y);
		
		
		// Targets on the left half get a side tooltip to their right; targets on the right half
		// get one to their left. When the box fits, either half places it 2.415 above the target
		// instead.
		if (transform.position.x < 0f) {
			if (leftSidePositionValue > 0) {
				xpos = 7.35f;
				ypos = 0.0f;
				Debug.Log ("Show Leftside Tooltip");
				
				//Tooltip pointer position
				m_transTooltipPtr.localPosition = new Vector3 (-6.9f, 0.0f, -0.25f);
				m_transTooltipPtr.localRotation = Quaternion.Euler (0f, 0f, 90f);
			}
			else {
				xpos = 0.0f;
				ypos = 2.415f;
				m_transTooltipPtr.localPosition = new Vector3 (0f, -1.89f, -0.25f);
				m_transTooltipPtr.localRotation = Quaternion.Euler (0f, 0f, -180f);
			}
		
			// Only x and y follow the target; z keeps the tooltip's current depth so it draws at
			// the same layer.
			tooltipPosition = new Vector3(transform.position.x + xpos, transform.position.y + ypos, m_transTooltip.position.z);		
		}
		else {
			if (leftSidePositionValue > 0) {
				xpos = 7.35f;
				ypos = 0.0f;
				Debug.Log ("Show Rightside Tooltip");
				
				//Tooltip pointer position
				m_transTooltipPtr.localPosition = new Vector3 (6.9f, 0.0f, -0.25f);
				m_transTooltipPtr.localRotation = Quaternion.Euler (0f, 0f, -90f);
			}
			else {
				xpos = 0.0f;
				ypos = 2.415f;
				m_transTooltipPtr.localPosition = new Vector3 (0f, -1.89f, -0.25f);
				m_transTooltipPtr.localRotation = Quaternion.Euler (0f, 0f, -180f);		
			}
		
			// Subtracting xpos puts the box on the target's left, which is the side facing the
			// screen centre.
			tooltipPosition = new Vector3(transform.position.x - xpos, transform.position.y + ypos, m_transTooltip.position.z);		
		}
			
		// The position is set in world space, since it was computed from world coordinates.
		m_transTooltip.position = tooltipPosition;
		
		//Tooltip
		m_transTooltip.gameObject.SetActive (true);
		
		//Tooltip header and desc text
		SpriteText txtObj = m_transTooltip.Find ("tooltip_header").GetComponent<SpriteText> ();
		// Both text children must exist under the tooltip; a missing name makes Find return null
		// and the GetComponent call throw.
		SpriteText descObj = m_transTooltip.Find ("tooltip_desc").GetComponent<SpriteText> ();
		txtObj.Text = txtHeader;
		descObj.Text = txtDesc;
	}
	
	/// <summary>
	/// Hides the tool tip.
	/// </summary>
	public void HideToolTip()
	{
		// Hides the whole screen root, not only the tooltip section; m_bIsPopUpActive and
		// CurrentDelegate are left as they are.
		bIsToolTipActive = false;
		if (m_mytrans != null) {
			m_mytrans.gameObject.SetActive(false);
		}
	}
	
	void LateUpdate()
	{
		// Any key or touch hides the tooltip. bIsToolTipActive is cleared when the tooltip is
		// hidden or a popup is shown.
		if(Input.anyKey &&  bIsToolTipActive) {
			// Input.anyKey is true while any key or mouse button is held, so the tooltip hides on
			// the first frame of such input.
			HideToolTip();
		}
	}

}
