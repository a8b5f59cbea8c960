/*
 * Keeps an enabled flag and a press action for each of six gamepad buttons, indexed by casting
 * eGameControllerBtn to int. The pressed and down queries are true only when
 * IsGameControllerConnected, the button's enabled flag and its own state flag are all true. Each
 * frame, Update runs the action of every button that passes the pressed query.
 */
using UnityEngine;

/// <summary>
/// Gamepad input for the fight screens. No gamepad is attached on this platform, so nothing is
/// ever pressed; the enabled states and press actions are still kept per button.
/// </summary>
public class GameControllerHandler : MonoBehaviour
{
	public class GameControllerDpad
	{
		public bool ControlIsEnabled = true;
		public bool Down;
		public bool DoubleTap;
		public bool DpadDirnChange;
		public GameControllerDpadDirn DpadDirn = GameControllerDpadDirn.NULL;
	}

	public bool IsGameControllerConnected;
	public bool IsGameControllerPauseBtnEnabled = true;
	public GameControllerDpad Dpad = new GameControllerDpad();

	/// <summary>
	/// There are six slots, one for each enum value cast to int, so an eGameControllerBtn value of
	/// 6 or more would index past the end.
	/// </summary>
	GameControllerBtn[] m_arrButtons = new GameControllerBtn[] { new GameControllerBtn(), new GameControllerBtn(), new GameControllerBtn(), new GameControllerBtn(), new GameControllerBtn(), new GameControllerBtn() };

	public void EnableGCBtn(eGameControllerBtn eBtn)	{ m_arrButtons[(int)eBtn].m_bIsEnabled = true; }
	public void DisableGCBtn(eGameControllerBtn eBtn)	{ m_arrButtons[(int)eBtn].m_bIsEnabled = false; }

	public void EnableGCBtn_ABXY()		{ SetEnabled(eGameControllerBtn.A, eGameControllerBtn.Y, true); }
	public void DisableGCBtn_ABXY()		{ SetEnabled(eGameControllerBtn.A, eGameControllerBtn.Y, false); }
	public void EnableShoulderButtons()	{ SetEnabled(eGameControllerBtn.LS1, eGameControllerBtn.RS1, true); }
	public void DisableShoulderButtons()	{ SetEnabled(eGameControllerBtn.LS1, eGameControllerBtn.RS1, false); }

	/// <summary>
	/// Walks the integer range from eFrom to eTo inclusive. Each helper therefore covers whatever
	/// buttons lie numerically between its two end buttons in the enum.
	/// </summary>
	void SetEnabled(eGameControllerBtn eFrom, eGameControllerBtn eTo, bool bEnabled)
	{
		for (int i = (int)eFrom; i <= (int)eTo; i++)
		{
			m_arrButtons[i].m_bIsEnabled = bEnabled;
		}
	}

	/// <summary>
	/// All three conditions must hold. While IsGameControllerConnected is false, every query
	/// returns false whatever the stored flags are.
	/// </summary>
	public bool GetGCBtnPressed(eGameControllerBtn eBtn)
	{
		return IsGameControllerConnected && m_arrButtons[(int)eBtn].m_bIsEnabled && m_arrButtons[(int)eBtn].m_bPressed;
	}

	public bool GetGCBtnDown(eGameControllerBtn eBtn)
	{
		return IsGameControllerConnected && m_arrButtons[(int)eBtn].m_bIsEnabled && m_arrButtons[(int)eBtn].m_bDown;
	}

	public bool GetABXYBtnPressed()
	{
		for (int i = (int)eGameControllerBtn.A; i <= (int)eGameControllerBtn.Y; i++)
		{
			if (GetGCBtnPressed((eGameControllerBtn)i))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Replaces any earlier action for that button, since only one callback per button is kept.
	/// </summary>
	public void AssignButtonPressCallBack(eGameControllerBtn eBtn, GameControllerBtn.DelButtonPressAction delAction)
	{
		m_arrButtons[(int)eBtn].m_delPressAction = delAction;
	}

	public void RemoveButtonPressCallBack(eGameControllerBtn eBtn)
	{
		m_arrButtons[(int)eBtn].m_delPressAction = null;
	}

	/// <summary>
	/// An action runs only when GetGCBtnPressed passes. A disabled button, or no connection,
	/// suppresses an assigned action.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < m_arrButtons.Length; i++)
		{
			if (GetGCBtnPressed((eGameControllerBtn)i) && m_arrButtons[i].m_delPressAction != null)
			{
				m_arrButtons[i].m_delPressAction();
			}
		}
	}
}
