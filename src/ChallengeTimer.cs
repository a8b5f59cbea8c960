/*
 * Counts down to one time-based challenge's end in a child SpriteText, recomputing the remaining
 * ticks every frame once SetParameters has stored the challenge index and its end time.
 */
using UnityEngine;

public class ChallengeTimer : MonoBehaviour
{
	SpriteText m_TimerText;

	private long elapsedTime;
	private long ChallengeEndTime;

	private int activeChallengeIndex = -1;
	// Use this for initialization
	void Start()
	{
		m_TimerText = this.transform.gameObject.GetComponentInChildren<SpriteText>();

	}

	public void SetParameters(int id)
	{
		activeChallengeIndex = id;
		ChallengeEndTime = TimeBasedChallenges.Instance.GetChallengeEndTimeTicks(activeChallengeIndex);
	}
	// Update is called once per frame
	void Update()
	{
		if (m_TimerText == null)
			return;
		if (activeChallengeIndex != -1 && ChallengeEndTime > 0)
		{
			elapsedTime = ChallengeEndTime - Globals.GetDateTime_NoPlugin().Ticks;
			// Past the end time the difference goes negative, so clamping keeps the text at
			// 00D:00H:00M:00S.
			if (elapsedTime < 0)
				elapsedTime = 0;
			System.TimeSpan ts = System.TimeSpan.FromTicks(elapsedTime);
			m_TimerText.Text = System.String.Format("{0:D2}D:{1:D2}H:{2:D2}M:{3:D2}S", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
		}
	}
}
