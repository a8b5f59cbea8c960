/*
 * Reward popup that shows what a local push notification granted. The payload string is passed in
 * through SetPayloadRewardStr. ShowScreen then activates the popup, fills the fixed localized
 * texts and calls SetPopUp, which parses the payload into a thumbnail, a reward name and a
 * quantity. Globals.bIsLocalNotiPopUpActive is set while the popup is shown and cleared on hide;
 * both buttons just hide it.
 */
using UnityEngine;

public class LocalPushRewardPopUp : BaseScreen, IScreen 
{
	#region Variables
	/// <summary>
	/// These are static, so the index pair is shared by every instance and kept from one popup to
	/// the next.
	/// </summary>
	private static int m_iIndex 				= 0;
	private static int m_iSubIndex 				= 0;
	private UIButton m_CloseButton				= null;
	private UIButton m_OkButton					= null;
	private UIButton m_part_img					= null;
	private UIButton m_nonpart_img				= null;
	private SpriteText m_Big1					= null;
	private SpriteText m_Big2					= null;
	private SpriteText m_Smalltext				= null;
	private SpriteText m_Qtytext				= null;
	private SpriteText m_HeaderText				= null;
	private SpriteText m_OkBtnText				= null;
	private string m_PayloadStr = string.Empty;
	#endregion
	
	#region Mono Callbacks
	void Start()
	{
		base.Start();
		GetAllHandler();
		InitScreen();
	}
	#endregion
	
	#region Handlers
	/// <summary>
	/// Resolves children by path under m_CM; a renamed or missing child makes GetComponent run on
	/// null and throw a NullReferenceException.
	/// </summary>
	public void GetAllHandler()
	{
		m_CloseButton 					= m_CM.Find("popup_bg_header/popup_close_btn").GetComponent<UIButton>();
		m_OkButton 						= m_CM.Find("ok_button").GetComponent<UIButton>();
		m_Big1 							= m_CM.Find("popup_bg/big_msg1").GetComponent<SpriteText>();
		m_Big2 							= m_CM.Find("popup_bg/big_msg2").GetComponent<SpriteText>();
		m_Smalltext 					= m_CM.Find("popup_bg/small_msg").GetComponent<SpriteText>();
		m_Qtytext 						= m_CM.Find("popup_bg/qty_txt").GetComponent<SpriteText>();
		m_HeaderText 					= m_CM.Find("popup_bg_header/popup_header_text").GetComponent<SpriteText>();
		m_OkBtnText 					= m_CM.Find("ok_button/ok_button_text").GetComponent<SpriteText>();
		
		m_CloseButton.SetValueChangedDelegate(CloseBtnPressed);
		m_OkButton.SetValueChangedDelegate(OkBtnPressed);
		
		m_part_img 						= m_CM.Find("popup_bg/part_img").GetComponent<UIButton>();
		m_nonpart_img 					= m_CM.Find("popup_bg/nonpart_img").GetComponent<UIButton>();
		Globals.bIsLocalNotiPopUpActive = false;
	}

	public void InitScreen()
	{
		
	}
	
	private void CloseBtnPressed(IUIObject obj)
	{
		HideScreen();
	}
	
	private void OkBtnPressed(IUIObject obj)
	{
		HideScreen();
	}
	#endregion
	
	#region IScreen
	/// <summary>
	/// A zero index or subIndex keeps the previously stored value, so ShowScreen(2, 0) sets the
	/// index to 2 and leaves the sub-index alone. SetPopUp runs last because it overwrites m_Big2
	/// and the quantity text.
	/// </summary>
	public void ShowScreen(int index, int subIndex)
	{
		if(index != 0)
		{
			m_iIndex = index;
		}
		
		if(subIndex != 0)
		{
			m_iSubIndex = subIndex;
		}
		
		transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
		Globals.bIsLocalNotiPopUpActive = true;
		gameObject.transform.gameObject.SetActive(true);
		m_OkButton.Text = GetValueText("ok_text");		
		m_Big1.Text = GetValueText("inbox_1_Text");	
		m_Smalltext.Text = GetValueText("just_earned_text");
		m_HeaderText.Text = GetValueText("rewards_earned_text");
		
		SetPopUp();
	}
	
	public void SetPayloadRewardStr(string str)
	{
		m_PayloadStr = str;
	}
	
	/// <summary>
	/// Parses '|'-separated fields: field 1 is the category, field 2 the subtype and field 5 the
	/// quantity; for Part, field 3 is the manufacturer and field 4 the league. Any non-empty
	/// payload needs at least six fields, since field 5 is always read, and fewer throw
	/// IndexOutOfRangeException. Both images are hidden first and only the category's image is
	/// shown again. With an empty payload the quantity text keeps the "ok_text" value.
	/// </summary>
	public void SetPopUp()
	{
		m_part_img.gameObject.SetActive(false);
		m_nonpart_img.gameObject.SetActive(false);
		
		m_Qtytext.Text = GetValueText("ok_text");
		if(!string.IsNullOrEmpty(m_PayloadStr))
		{
			string[] splStr = m_PayloadStr.Split(new char[] { '|' });
			Transform objImage = null;
			string strImageName=string.Empty;
			switch(splStr[1])
			{
			case "Currency":
				m_nonpart_img.gameObject.SetActive(true);
				objImage = m_nonpart_img.transform;
				if(splStr[2] == "cash")
				{
					strImageName = "byor/reward_thumbnails/premium";
					m_Big2.Text = GetValueText("cash_text");
				}
				else
				{
					strImageName = "byor/reward_thumbnails/grind";
					m_Big2.Text= GetValueText("coins_text");
				}
				break;
				
			case "Energy":
				m_nonpart_img.gameObject.SetActive(true);
				objImage = m_nonpart_img.transform;
				strImageName = "byor/reward_thumbnails/energycore";	
				m_Big2.Text = GetValueText("energy_core_txt");
				break;
				
			case "Booster":
				m_nonpart_img.gameObject.SetActive(true);
				objImage = m_nonpart_img.transform;
				if(splStr[2] == "fulldefense")
				{
					strImageName = "byor/reward_thumbnails/fulldefense";
					m_Big2.Text = GetValueText("boost_fd")+" "+GetValueText("boost_txt");
				}
				else if(splStr[2] == "fullbattlegauge")
				{
					strImageName = "byor/reward_thumbnails/fullbattlegauge";
					m_Big2.Text = GetValueText("boost_fb")+" "+GetValueText("boost_txt");
				}
				else if(splStr[2] == "doubledamage")
				{
					strImageName = "byor/reward_thumbnails/doubledamage";
					m_Big2.Text = GetValueText("boost_dd")+" "+GetValueText("boost_txt");
				}
				else if(splStr[2] == "fullhealth")
				{
					strImageName = "byor/reward_thumbnails/fullhealth";
					m_Big2.Text = GetValueText("boost_fh")+" "+GetValueText("boost_txt");
				}
				break;
				
			case "Part":
				m_part_img.gameObject.SetActive(true);
				objImage = m_part_img.transform;
				string manufacture = splStr[3].ToLower();
				// Enum.Parse throws ArgumentException when the name does not match an
				// eBodyPartType or eLeague member.
				eBodyPartType type = (eBodyPartType)System.Enum.Parse(typeof(eBodyPartType), splStr[2]);
				eLeague league = (eLeague)System.Enum.Parse(typeof(eLeague), splStr[4]);
				// ELEMENTAL thumbnails use the prefix 3 instead of the league's numeric value; the
				// others are "<league number>_<manufacturer>_<type>" with manufacturer and type
				// lowercased.
				if(league == eLeague.ELEMENTAL)
				{
					strImageName = "byor/thumbnails/3_" + manufacture + "_" + type.ToString().ToLower();
				}
				else
				{
					strImageName = "byor/thumbnails/" + (int)league + "_" + manufacture + "_" + type.ToString().ToLower();
				}
				m_Big2.Text = string.Format("{0}", splStr[3].ToString().ToUpper() + " " + GetValueText(splStr[4].ToString().ToLower() + "_text") + " " + GetValueText(splStr[2].ToString()));
				break;
				
			}
			
			Texture myTexture = (Texture)AssetBundles.LoadResource(strImageName,null,typeof(Texture));
			// The texture goes onto the shown image's material only when an image was chosen and
			// the resource loaded; an unrecognized category leaves objImage null.
			if(objImage != null && myTexture != null)
			{
				objImage.GetComponent<Renderer>().material.SetTexture("_MainTex", myTexture);
			}
			m_Qtytext.Text = "X  " + splStr[5].ToString();;
		}
	}

	public void HideScreen()
	{		
		Globals.bIsLocalNotiPopUpActive = false;
		gameObject.transform.gameObject.SetActive(false);
	}

	public void UpdateScreen()
	{
	}
	
	public void ShowPanel(string strPanelName)
	{
	}
	
	public void HidePanel()
	{
	}

	public string GetBackScreenName()
	{
		return null;
	}
	
	public int GetIndex()
	{
		return m_iIndex;
	}
	public int GetSubIndex()
	{
		return m_iSubIndex;
	}
	#endregion
}
