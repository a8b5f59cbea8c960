/*
 * Drives three kinds of fight overlay, each found by name among this object's children. Timed
 * callouts go through ShowEvent and HideEvent. The special-move tapping panel is handed to
 * SpecialMoveQTEHandler, and the rip-off bubble sequence runs in a coroutine. Awake must run
 * before any of these, because it caches the child lookups and wires the bubble button's tap to
 * set m_bBubblePopped, which the coroutine polls each frame. The rip-off outcome is reported to
 * the InGameController on the parent.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The fight's event callouts, the special-move tapping and the rip-off bubble QTE. A callout shows
/// the child of its name (with its text, if any) for EVENT_DURATION seconds. The rip-off QTE shows
/// RIPOFF_BUBBLES bubbles one at a time, each for bubbleDisplayDurationBase seconds after a wait of
/// m_fInterBubbleWaitTime; popping every one makes the player rip off, missing one ends the fight.
/// </summary>
public class GameEventsScreen : MonoBehaviour
{
	/// <summary>
	/// These are static, so a change applies to every instance, and also to bubbles not yet shown
	/// in a sequence already running.
	/// </summary>
	public static float bubbleDisplayDurationBase = 1.0f;
	public static float m_fInterBubbleWaitTime = 0.3f;

	private const float EVENT_DURATION = 1.5f;
	private const int RIPOFF_BUBBLES = 3;

	public SpecialMoveQTEHandler m_objSpecialMoveQTEhandle;
	public Transform m_objSpecialMoveTappingText_bg;
	public bool RipOffBubblePopQTEventsON;
	public bool RipOffBubbleQTEInfoON;

	private InGameController m_objInGameController;
	private UIButton m_btnRipOffBubble;
	private bool m_bBubblePopped;

	void Awake()
	{
		// The parent must carry an InGameController, because the rip-off result is reported
		// through its m_acPlayer.
		m_objInGameController = transform.parent.GetComponent<InGameController>();
		m_objSpecialMoveQTEhandle = transform.Find("special_move_qte").GetComponent<SpecialMoveQTEHandler>();
		m_objSpecialMoveTappingText_bg = transform.Find("special_move_tapping_text_bg");
		m_objSpecialMoveTappingText_bg.gameObject.SetActive(false);
		m_btnRipOffBubble = transform.Find("ripoff_bubble").GetComponent<UIButton>();
		m_btnRipOffBubble.SetValueChangedDelegate(RipOffBubbleTapped);
		m_btnRipOffBubble.gameObject.SetActive(false);
	}

	/// <summary>
	/// A null strText leaves the child's existing text as it is. An unknown strName makes Find
	/// return null, and the next member access then throws.
	/// </summary>
	private void ShowEvent(string strName, string strText = null)
	{
		Transform transEvent = transform.Find(strName);
		if (strText != null)
			transEvent.GetComponent<SpriteText>().Text = strText;
		transEvent.gameObject.SetActive(true);
		// Each call starts its own hide coroutine. Showing the same callout twice within
		// EVENT_DURATION hides it at the first call's deadline.
		StartCoroutine(HideEvent(transEvent));
	}

	private IEnumerator HideEvent(Transform transEvent)
	{
		yield return new WaitForSeconds(EVENT_DURATION);
		transEvent.gameObject.SetActive(false);
	}

	public void ShowPlayerKO() { ShowEvent("player_ko"); }
	public void ShowOpponentKO() { ShowEvent("opponent_ko"); }
	public void ShowPlayerCounterHit() { ShowEvent("player_counter_hit"); }
	public void ShowOpponentCounterHit() { ShowEvent("opponent_counter_hit"); }
	public void ShowPlayerCriticalHit() { ShowEvent("player_critical_hit"); }
	public void ShowOpponentCriticalHit() { ShowEvent("opponent_critical_hit"); }
	public void ShowPlayerFirstAttack() { ShowEvent("player_first_attack"); }
	public void ShowOpponentFirstAttack() { ShowEvent("opponent_first_attack"); }
	/// <summary>
	/// The combo count becomes the text, so a combo of 5 shows "5 HITS".
	/// </summary>
	public void ShowPlayerComboInfo(short iCombo) { ShowEvent("player_combo", iCombo + " HITS"); }
	public void ShowOpponentComboInfo(short iCombo) { ShowEvent("opponent_combo", iCombo + " HITS"); }
	public void ShowPlayerSpecialName(CharacterState eMove) { ShowEvent("player_special_name", eMove.ToString()); }
	public void ShowOpponentSpecialName(CharacterState eMove) { ShowEvent("opponent_special_name", eMove.ToString()); }
	public void ShowPlayerSpecialBlocked() { ShowEvent("player_special_blocked"); }
	public void ShowOpponentSpecialBlocked() { ShowEvent("opponent_special_blocked"); }
	public void ShowPlayerSpecialCounterHit() { ShowEvent("player_special_counter_hit"); }
	public void ShowOpponentSpecialCounterHit() { ShowEvent("opponent_special_counter_hit"); }
	public void ShowPlayerSpecialMissed() { ShowEvent("player_special_missed"); }
	public void ShowOpponentSpecialMissed() { ShowEvent("opponent_special_missed"); }
	public void ShowPlayerSpecialFinish() { ShowEvent("player_special_finish"); }
	public void ShowOpponentSpecialFinish() { ShowEvent("opponent_special_finish"); }
	/// <summary>
	/// The factor is shown as a rounded percentage, so 0.25 becomes "+25%".
	/// </summary>
	public void ShowPlayerSpecialDamage(float fFactor) { ShowEvent("player_special_damage", "+" + Mathf.RoundToInt(fFactor * 100f) + "%"); }
	public void ShowPlayerSpecialDefence(float fFactor) { ShowEvent("player_special_defence", "+" + Mathf.RoundToInt(fFactor * 100f) + "%"); }
	public void ShowQTEMsg(ePlayerType eType) { ShowEvent(eType == ePlayerType.USER_ROBOT ? "qte_max_damage" : "qte_max_defence"); }
	public void ShowTimeUp() { ShowEvent("time_up"); }
	public void ShowYouWin() { ShowEvent("you_win"); }
	public void ShowYouLose() { ShowEvent("you_lose"); }

	/// <summary>
	/// eType is the robot doing the special move: the user taps for damage, against the opponent's
	/// for defence.
	/// </summary>
	public void StartSpecialMoveTapping(ePlayerType eType)
	{
		m_objSpecialMoveQTEhandle.gameObject.SetActive(true);
		m_objSpecialMoveQTEhandle.IntialiseTapping(eType);
		m_objSpecialMoveTappingText_bg.gameObject.SetActive(true);
	}

	public void StopSpecialMoveTapping()
	{
		// Clears the handler's running flag before deactivating the handler.
		m_objSpecialMoveQTEhandle.SpecialMoveTappingStart = false;
		m_objSpecialMoveQTEhandle.gameObject.SetActive(false);
		m_objSpecialMoveTappingText_bg.gameObject.SetActive(false);
	}

	/// <summary>
	/// Holds the fight (GamePaused) until the bubbles are done; the rip-off or the win sets the state
	/// again.
	/// </summary>
	public void StartRipOffBubblePopQTEvents()
	{
		// Stops a second start while a sequence is running, which would pause again and launch a
		// second coroutine polling the same button.
		if (RipOffBubblePopQTEventsON)
			return;
		RipOffBubblePopQTEventsON = true;
		GameStateMachine.SetState(GameState.GamePaused);
		StartCoroutine(RipOffBubblePopQTEvents());
	}

	private IEnumerator RipOffBubblePopQTEvents()
	{
		RipOffBubbleQTEInfoON = true;
		ShowEvent("ripoff_info");
		yield return new WaitForSeconds(EVENT_DURATION);
		RipOffBubbleQTEInfoON = false;

		int iPopped = 0;
		// The loop ends at the first missed bubble, because iPopped == i holds only while every
		// earlier bubble was popped. For example, if the first is popped and the second missed,
		// iPopped stays 1 while i becomes 2, so the loop exits and the fail path runs.
		for (int i = 0; i < RIPOFF_BUBBLES && iPopped == i; i++)
		{
			yield return new WaitForSeconds(m_fInterBubbleWaitTime);
			// Reset before showing, so a tap on an earlier bubble can't count for this one.
			m_bBubblePopped = false;
			m_btnRipOffBubble.gameObject.SetActive(true);
			// Waits one frame per step, adding that frame's scaled deltaTime, until the tap flag
			// is set or bubbleDisplayDurationBase has passed.
			for (float fTime = 0f; !m_bBubblePopped && fTime < bubbleDisplayDurationBase; fTime += Time.deltaTime)
				yield return null;
			m_btnRipOffBubble.gameObject.SetActive(false);
			if (m_bBubblePopped)
				iPopped++;
		}

		RipOffBubblePopQTEventsON = false;
		// Only a full count of RIPOFF_BUBBLES leads to the rip-off. One miss takes the win path.
		if (iPopped == RIPOFF_BUBBLES)
			m_objInGameController.m_acPlayer.PerformRipOffOnQTESuccess();
		else
			m_objInGameController.m_acPlayer.PerformWinOnRipOffQTEFail();
	}

	/// <summary>
	/// Called through the button's value-changed delegate. The flag only matters while the
	/// coroutine is polling it.
	/// </summary>
	private void RipOffBubbleTapped(IUIObject obj)
	{
		m_bBubblePopped = true;
	}
}
