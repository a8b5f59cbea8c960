/*
 * Fades the alpha of the UIButton on this object while keeping its RGB, as an overlay: FadeIn
 * drops the alpha from 1 to 0 and FadeOut raises it from 0 to 1 over the given seconds. A public
 * call sets the start alpha and a direction flag. Update then steps the alpha each frame until it
 * passes the end, clamps it, fires the optional callback once and clears the flag. SetTransparent
 * and SetBlack jump straight to 0 or 1 without stopping a running fade.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {

	public delegate void ActionAfterFadeIn();
	public delegate void ActionAfterFadeOut();
	
	Color m_Color = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Alpha change per second, set as 1 / duration, so a 0.5 s fade gives 2 per second.
	/// </summary>
	float m_fFadeSpeed = 1f;
	float m_falphaVal = 1f;
	UIButton m_objFadeButton;
	bool bIsFadeIn = false;
	bool bIsFadeOut = false;
	/// <summary>
	/// When true, fades advance by unscaled time, so they keep running while Time.timeScale is 0.
	/// </summary>
	public bool bIsRealTime;
	
	ActionAfterFadeIn m_delegateActionAfterFadeIn;
	ActionAfterFadeOut m_delegateActionAfterFadeOut;
	
	// Use this for initialization
	void Awake () 
	{
		bIsFadeIn = false;
		bIsFadeOut = false;
	}
	
	void Start () 
	{	
		m_objFadeButton = transform.GetComponent<UIButton>();
		// A fade started before Start is left alone here instead of being reset to opaque; the
		// public calls fetch the button themselves.
		if(bIsFadeIn || bIsFadeOut) return;
		m_falphaVal = 1f;
		m_Color = m_objFadeButton.Color;
		m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
		m_objFadeButton.SetColor(m_Color);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(bIsFadeIn)
		{
			if(m_falphaVal > 0f)
			{
				if(bIsRealTime == true)
				{
					m_falphaVal -= (m_fFadeSpeed*Time.unscaledDeltaTime);
				}
				else
				{
					m_falphaVal -= (m_fFadeSpeed*Time.deltaTime);
				}
				
				m_Color = m_objFadeButton.Color;
				m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
				m_objFadeButton.SetColor(m_Color);	
			}
			else
			{
				// Clamp, since the last step can leave the alpha below 0.
				m_falphaVal = 0f;
				m_Color = m_objFadeButton.Color;
				m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
				m_objFadeButton.SetColor(m_Color);	
				
				if(m_delegateActionAfterFadeIn != null)
				{
					m_delegateActionAfterFadeIn();
					m_delegateActionAfterFadeIn = null;	
				}
				
				// Cleared after the callback returns, so a FadeIn started from inside the callback
				// stops here, while a FadeOut started there goes on.
				bIsFadeIn = false;
			}
			
		}
		else if(bIsFadeOut)
		{
			if(m_falphaVal < 1f)
			{
				if(bIsRealTime == true)
				{
					m_falphaVal += (m_fFadeSpeed*Time.unscaledDeltaTime);
				}
				else
				{
					m_falphaVal += (m_fFadeSpeed*Time.deltaTime);
				}
				
				m_Color = m_objFadeButton.Color;
				m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
				m_objFadeButton.SetColor(m_Color);	
			}
			else
			{
				m_falphaVal = 1f;
				m_Color = m_objFadeButton.Color;
				m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
				m_objFadeButton.SetColor(m_Color);	
				
				if(m_delegateActionAfterFadeOut != null)
				{
					m_delegateActionAfterFadeOut();
					m_delegateActionAfterFadeOut = null;	
				}
				bIsFadeOut = false;	
			}	
		}
	}
	
	public void SetTransparent()
	{
		m_falphaVal = 0f;
		m_Color = m_objFadeButton.Color;
		m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
		m_objFadeButton.SetColor(m_Color);	
	}
	
	public void SetBlack()
	{
		m_falphaVal = 1f;
		m_Color = m_objFadeButton.Color;
		m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
		m_objFadeButton.SetColor(m_Color);	
	}
	
	public void FadeIn(float fduration_sec)
	{
		// Fetched here too because this may be called before Start has run.
		if(m_objFadeButton == null)
		{
			m_objFadeButton = transform.GetComponent<UIButton>();	
		}
		
		m_fFadeSpeed = 1f/fduration_sec;
		m_falphaVal = 1f;
		m_Color = m_objFadeButton.Color;
		m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
		m_objFadeButton.SetColor(m_Color);	
		
		bIsFadeIn = true;
		bIsFadeOut = false;
	}
	
	public void FadeIn(float fduration_sec, ActionAfterFadeIn delegateActionAfterFadeIn)
	{
		if(m_objFadeButton == null)
		{
			m_objFadeButton = transform.GetComponent<UIButton>();	
		}
		
		m_fFadeSpeed = 1f/fduration_sec;
		m_falphaVal = 1f;
		m_Color = m_objFadeButton.Color;
		m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
		m_objFadeButton.SetColor(m_Color);	
		
		bIsFadeIn = true;
		bIsFadeOut = false;
		
		// Overwrites any callback left by an earlier fade; the one-argument overload keeps the old
		// one, which then fires at the end of this fade.
		m_delegateActionAfterFadeIn = delegateActionAfterFadeIn;
	}
	
	public void FadeOut(float fduration_sec)
	{
		if(m_objFadeButton == null)
		{
			m_objFadeButton = transform.GetComponent<UIButton>();	
		}
		
		m_fFadeSpeed = 1f/fduration_sec;
		m_falphaVal = 0f;
		m_Color = m_objFadeButton.Color;
		m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
		m_objFadeButton.SetColor(m_Color);	
		
		bIsFadeOut = true;
		bIsFadeIn = false;
	}
	
	public void FadeOut(float fduration_sec, ActionAfterFadeOut delegateActionAfterFadeOut)
	{
		if(m_objFadeButton == null)
		{
			m_objFadeButton = transform.GetComponent<UIButton>();	
		}
		
		m_fFadeSpeed = 1f/fduration_sec;
		m_falphaVal = 0f;
		m_Color = m_objFadeButton.Color;
		m_Color = new Color(m_Color.r, m_Color.g, m_Color.b, m_falphaVal);
		m_objFadeButton.SetColor(m_Color);	
		
		m_delegateActionAfterFadeOut = delegateActionAfterFadeOut;
		bIsFadeOut = true;
		bIsFadeIn = false;
	}
}
