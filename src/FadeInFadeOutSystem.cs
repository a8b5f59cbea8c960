/*
 * Pulses the alpha of the UIButton on this object between m_MinFadeLimit and m_MaxFadeLimit for as
 * long as the object updates, at m_FadeSpeed alpha units per second, with the colour kept white.
 * Start must run before Update, because it fetches the button and sets the first alpha.
 */
using UnityEngine;

public class FadeInFadeOutSystem : MonoBehaviour {

	bool bStartAnim = false;
	[SerializeField]
	public float m_MaxFadeLimit = 1f;			//1f
	[SerializeField]
	public float m_MinFadeLimit = 0.25f;
	public float m_FadeSpeed = 1.25f;
	float m_FadeValue = 0.0f;
	UIButton m_FadingObj;
	Color m_Color = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Direction flag: 1 raises the alpha, any other value lowers it.
	/// </summary>
	int step = 1;

	// Use this for initialization
	void Start () {
		bStartAnim = true;
		m_FadingObj = transform.GetComponent<UIButton>();
		m_FadeValue = m_MaxFadeLimit;
		step = 1;
		m_Color.a = m_FadeValue;
		m_FadingObj.Color = m_Color;
	}
	
	// Update is called once per frame
	void Update () {
		if(bStartAnim)
		{
            // With speed 1.25 and limits 0.25 to 1, each leg takes 0.75 / 1.25 = 0.6 s. The value
            // can pass a limit by one frame's step before the next frame clamps it and turns
            // around.
            if (step == 1)
            {
                if (m_FadeValue <= m_MaxFadeLimit)
                {
                    m_FadeValue += (Time.deltaTime * m_FadeSpeed);
                }
                else
                {
                    step = 0;
                    m_FadeValue = m_MaxFadeLimit;
                }

            }
            else
            {
                if (m_FadeValue >= m_MinFadeLimit)
                {
                    m_FadeValue -= (Time.deltaTime * m_FadeSpeed);
                }
                else
                {
                    step = 1;
                    m_FadeValue = m_MinFadeLimit;
                }
            }
		     
			m_Color.a = m_FadeValue;
			m_FadingObj.Color = m_Color;
		} 
	}
}
