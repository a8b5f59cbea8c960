/*
 * Flips a card endlessly between its "front" and "back" children. One side's Y scale shrinks from
 * 1 to 0, then the two sides swap positions and a pause runs. The other side's Y scale then grows
 * from 0 to 1, followed by a second pause before the next flip. Update runs this as a sequence
 * over decreaseCnt, WaitTimeAfterDecrement, increaseCnt and WaitTimeAfterIncrement, consumed in
 * that order. ShowFront and ShowBack reset all four and choose which side shrinks.
 */
using UnityEngine;

public class Flippingscript : MonoBehaviour {
	private float increaseCnt;
	private float decreaseCnt = 1f;
	public float WaitTime = 2f;
	private float WaitTimeAfterIncrement;
	private float WaitTimeAfterDecrement = 2f;
	private bool m_bShowAnimation;
	private Transform m_decreaseScale;
	private Transform m_IncreaseScale;
	private Transform front_card;
	private Transform back_card;
	private Vector3 m_offScreen = new Vector3(0, 0, 100);
	private Vector3 m_onScreen = new Vector3(0, 0, 0);
	/// <summary>
	/// Scale change per second of game time; at 4, a full shrink or grow from 1 to 0 takes about
	/// 0.25 s.
	/// </summary>
	private float m_animSpeed = 4;
	private float m_fStartTime;
	/// <summary>
	/// Parity picks the next flip: even shows the front, odd shows the back. Both waits start at
	/// zero, so the first Update calls ShowFront.
	/// </summary>
	private int cnt;
	void Start () {
		front_card = transform.Find("front");
		back_card = transform.Find("back");
	}

	void Update () {
		if(m_bShowAnimation && m_IncreaseScale != null && m_decreaseScale != null){
			if(decreaseCnt > 0.0f){
				float timediff = Time.deltaTime * m_animSpeed;
				if((decreaseCnt - timediff) > 0.0f){
					decreaseCnt -= Time.deltaTime * m_animSpeed;
				}
				else{
					decreaseCnt = 0.0f;
					// Reaching zero also stamps the start of the post-shrink pause, which is
					// measured in real time and so ignores Time.timeScale.
					m_fStartTime = Time.realtimeSinceStartup;
				}
			}
			else if(WaitTimeAfterDecrement > 0.0f){
				decreaseCnt = 0.0f;
				m_decreaseScale.localPosition = m_offScreen;
				// The shrunken side is pushed to z = 100 and the growing side is brought to z = 0
				// before it starts to grow.
				m_IncreaseScale.localPosition = m_onScreen;
				float fElapsedTime = Time.realtimeSinceStartup - m_fStartTime;
				if(WaitTimeAfterDecrement - fElapsedTime <= 0.0f){
					WaitTimeAfterDecrement = 0.0f;
				}
			}
			else if(increaseCnt < 1){
				float timediff = Time.deltaTime * m_animSpeed;
				if((increaseCnt + timediff) < 1){
					increaseCnt += timediff;
				}
				else {
					increaseCnt = 1.0f;
				}
			}
			else {
				increaseCnt = 1;
				m_bShowAnimation = false;
				// Stamps the start of the post-grow pause; with the flag now off, later Updates
				// take the WaitTimeAfterIncrement branch.
				m_fStartTime = Time.realtimeSinceStartup;
			}
			m_decreaseScale.localScale = new Vector3 (1, decreaseCnt, 1);
			m_IncreaseScale.localScale = new Vector3( 1,increaseCnt,1);
		}
		else if(WaitTimeAfterIncrement > 0.0f){
			float fElapsedTime = Time.realtimeSinceStartup - m_fStartTime;
			if(WaitTimeAfterIncrement - fElapsedTime <= 0.0f){
				WaitTimeAfterIncrement = 0.0f;
			}
		}
		else{
			if(cnt%2 == 0){
				ShowFront();
				cnt = 1;
			}else{				
				ShowBack();
				cnt = 0;
			}
		}
	}
	
	void ShowFront(){
		decreaseCnt = 1.0f;
		increaseCnt = 0.0f;
		WaitTimeAfterDecrement = WaitTime;
		WaitTimeAfterIncrement = WaitTime;
		m_decreaseScale = back_card;
		m_IncreaseScale = front_card;
		m_bShowAnimation = true;
	}
	void ShowBack(){
		decreaseCnt = 1.0f;
		increaseCnt = 0.0f;
		WaitTimeAfterDecrement = WaitTime;
		WaitTimeAfterIncrement = WaitTime;
		m_decreaseScale = front_card;
		m_IncreaseScale = back_card;
		m_bShowAnimation = true;
	}
}
