/*
 * Animates a number shown in a SpriteText toward a target. Setting MaxNumber picks the direction
 * and a step size from the size of the gap. Each Update then moves the current number by that
 * step, clamps it at the target and writes it to the text. While the number is still short of the
 * target after a step, a coin sound plays through a SoundManager found by name, if one exists.
 * Setting CurrentNumber jumps straight to a value, so set it before MaxNumber to count from there.
 */
using UnityEngine;

public class NumberCounting : MonoBehaviour {

	int m_iCurrentNumber;
	int m_iMaxNumber;

	/// <summary>
	/// Per-frame step. MaxNumber's setter only raises it for gaps above 500, so a large step stays
	/// in place for later small gaps unless countInTime replaces it.
	/// </summary>
	int m_iChangingFactor = 10;
	int changeFactor;

	bool m_isCountUp;
	bool m_isCountDown;

	SpriteText m_compSpriteText;

	public bool countInTime;
	public float timeInSeconds = 2.0f;
    
    SoundManager m_compSoundManger;
	
	// Use this for initialization
	void Awake () {
		m_compSpriteText = GetComponent<SpriteText>();
        GameObject SoundManager = GameObject.Find("SoundManager");
        if (SoundManager!=null)
        {
        m_compSoundManger = SoundManager.GetComponent<SoundManager>();

        }
	}
	
	// Update is called once per frame
	void Update () {
        
        
        if (m_iCurrentNumber==m_iMaxNumber)
		{
			return;
		}

		changeFactor = m_iChangingFactor;
		if(countInTime)
		{
			// With countInTime the step is scaled by frame time and truncated; the step is
			// kept at least 1 so the count always advances.
			changeFactor = Mathf.Max(1, (int)(m_iChangingFactor * Time.deltaTime));
		}
		if(m_isCountUp)
		{
			m_iCurrentNumber += changeFactor;
			if(m_iCurrentNumber > m_iMaxNumber)
			{
				m_iCurrentNumber = m_iMaxNumber;
			}
		}
		if(m_isCountDown)
		{
			m_iCurrentNumber -= changeFactor;
			if(m_iCurrentNumber < m_iMaxNumber)
			{
				m_iCurrentNumber = m_iMaxNumber;
			}
		}

		if(m_compSpriteText != null)
		{
			m_compSpriteText.Text = m_iCurrentNumber.ToString();
		}

		// The direction flags are cleared only here, once the target is reached.
		if(m_iCurrentNumber == m_iMaxNumber)
		{
			m_isCountUp = false;
			m_isCountDown = false;
		}
		else if (m_compSoundManger != null)
		{
            m_compSoundManger.PlaySound(SoundEffect.Coins_Reduced);
		}

	}

	public int MaxNumber
	{
		get
		{
			return m_iMaxNumber;
		}
		set
		{
			m_iMaxNumber = value;
			
			//counting direction
			int iDifferentNumber = 0;
			// Equal values set neither flag and leave the gap at 0.
			if (m_iMaxNumber > m_iCurrentNumber)
			{
				m_isCountUp = true;
				iDifferentNumber = m_iMaxNumber - m_iCurrentNumber;
			}
			if(m_iMaxNumber < m_iCurrentNumber)
			{
				m_isCountDown = true;
				iDifferentNumber = m_iCurrentNumber - m_iMaxNumber;
			}

			//if different number is too big, spead up counting
			if(iDifferentNumber > 500)
			{
				m_iChangingFactor = 100;
			}

			if(iDifferentNumber > 5000)
			{
				m_iChangingFactor = 500;
			}

			if(iDifferentNumber > 25000)
			{
				m_iChangingFactor = 1000;
			}
			if(iDifferentNumber > 250000)
			{
				m_iChangingFactor = 5000;
			}
			if(iDifferentNumber > 500000)
			{
				m_iChangingFactor = 10000;
			}
			if(countInTime)
			{
				// Here the step becomes a per-second rate, which Update scales by frame time. A
				// gap of 1000 over 2 s gives 500, so at 0.02 s per frame each step is 10.
				m_iChangingFactor = (int)(iDifferentNumber/timeInSeconds);
			}
			if(m_compSpriteText != null)
			{
				m_compSpriteText.Text = m_iCurrentNumber.ToString();
			}
		}
	}

	public int CurrentNumber
	{
		get
		{
			return m_iCurrentNumber;
		}
		set
		{
			m_iCurrentNumber = value;
			if(m_compSpriteText != null)
			{
				m_compSpriteText.Text = m_iCurrentNumber.ToString();
			}
		}
	}
}
