/*
 * Fades the object and its direct children together, changing only alpha: SpriteFadeIn raises the
 * alpha from 0 to 1 and SpriteFadeOut lowers it from 1 to 0 over the given seconds, with an
 * optional callback when done. Awake records the children, and the public calls set the start
 * alpha and a direction flag. Update steps the alpha each frame and writes it to the root and
 * every recorded child until it passes the end, where it is clamped and the callback fires once.
 * SetSpriteTransparant and SetSpriteOpaque jump to 0 or 1 without stopping a running fade.
 */
using UnityEngine;

public class FadeInOutObject : MonoBehaviour {
	public delegate void ActionAfterFadeIn();
	public delegate void ActionAfterFadeOut();
	
	float m_fFadeSpeed = 1f;
	float m_falphaVal = -1f;	// below 0 until a fade or SetSprite call sets it
	
	bool bIsFadeIn = false;
	bool bIsFadeOut = false;
	
	ActionAfterFadeIn m_delegateActionAfterFadeIn;
	ActionAfterFadeOut m_delegateActionAfterFadeOut;
	
	private Transform[] m_Child;
	
	void Awake () 
	{
		bIsFadeIn = false;
		bIsFadeOut = false;
		
		// Only direct children are captured, and only once, so grandchildren and children added
		// later are never faded.
		m_Child = new Transform[transform.childCount];
		for(int i = 0 ; i < transform.childCount ; i++)
		{
			m_Child[i] = transform.GetChild(i);
		}
	}
	
	// Use this for initialization
	void Start () 
	{	
		// An alpha set before Start (a fade, or SetSpriteTransparant) is kept.
		if(m_falphaVal >= 0f) return;
		m_falphaVal = 1f;
		ReadAndAssignColor(transform, m_falphaVal);
		foreach(Transform go in m_Child)
		{
			ReadAndAssignColor(go, m_falphaVal);
		}
	}
	
	/// <summary>
	/// Changes the first match only, in the order SpriteText, UIButton, UIProgressBar,
	/// PackedSprite; unlike FadeInOutCompleteObject it has no UIRadioBtn case and ignores whether
	/// the object is active.
	/// </summary>
	void ReadAndAssignColor(Transform t, float alphaVal)
	{	
		SpriteText childSpriteText;
		UIButton childUIButton;
		UIProgressBar childUIprogressBar;
		PackedSprite childPackedSprite;
		Color m_Color = Color.white;
		
		childSpriteText 		= t.GetComponent<SpriteText>();
		childUIButton 			= t.GetComponent<UIButton>();
		childUIprogressBar 		= t.GetComponent<UIProgressBar>();	
		childPackedSprite 		= t.GetComponent<PackedSprite>();
		
		if(childSpriteText != null)
		{
			m_Color = childSpriteText.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childSpriteText.SetColor(m_Color);
		}
		else if(childUIButton != null)
		{
			m_Color = childUIButton.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childUIButton.SetColor(m_Color);
		}
		else if(childUIprogressBar != null)
		{
			m_Color = childUIprogressBar.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childUIprogressBar.SetColor(m_Color);
		}
		else if(childPackedSprite != null)
		{
			m_Color = childPackedSprite.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childPackedSprite.SetColor(m_Color);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(bIsFadeIn)
		{
			// The speed is 1 / duration, so a 0.25 s fade adds 4 per second and reaches 1 after
			// about a quarter of a second of frames.
			if(m_falphaVal < 1f)
			{
				m_falphaVal += (m_fFadeSpeed*Time.deltaTime);
				ReadAndAssignColor(transform, m_falphaVal);
				for(int i=0; i<m_Child.Length; i++)
				{
					ReadAndAssignColor(m_Child[i], m_falphaVal);	
				}
			}
			else
			{
				m_falphaVal = 1f;
				ReadAndAssignColor(transform, m_falphaVal);
				for(int i=0; i<m_Child.Length; i++)
				{
					ReadAndAssignColor(m_Child[i], m_falphaVal);	
				}
				if(m_delegateActionAfterFadeIn != null)
				{
					m_delegateActionAfterFadeIn();
					m_delegateActionAfterFadeIn = null;	
				}
				
				// Cleared after the callback returns, so a SpriteFadeIn started inside that
				// callback is stopped here.
				bIsFadeIn = false;
			}
			
		}
		else if(bIsFadeOut)
		{
			if(m_falphaVal > 0f)
			{
				m_falphaVal -= (m_fFadeSpeed*Time.deltaTime);
				ReadAndAssignColor(transform, m_falphaVal);	
				for(int i=0; i<m_Child.Length; i++)
				{
					ReadAndAssignColor(m_Child[i], m_falphaVal);	
				}
			}
			else
			{
				m_falphaVal = 0f;
				ReadAndAssignColor(transform, m_falphaVal);
				for(int i=0; i<m_Child.Length; i++)
				{
					ReadAndAssignColor(m_Child[i], m_falphaVal);	
				}
				if(m_delegateActionAfterFadeOut != null)
				{
					m_delegateActionAfterFadeOut();
					m_delegateActionAfterFadeOut = null;	
				}
				bIsFadeOut = false;	
			}	
		}
	}
	
	public void SetSpriteTransparant()
	{
		m_falphaVal = 0f;
		ReadAndAssignColor(transform, m_falphaVal);
		for(int i=0; i<m_Child.Length; i++)
		{
			ReadAndAssignColor(m_Child[i], m_falphaVal);	
		}
	}
	
	public void SetSpriteOpaque()
	{
		m_falphaVal = 1f;
		ReadAndAssignColor(transform, m_falphaVal);
		for(int i=0; i<m_Child.Length; i++)
		{
			ReadAndAssignColor(m_Child[i], m_falphaVal);	
		}
	}
	
	public void SpriteFadeIn(float fduration_sec)
	{
		// Walks m_Child, so this must not be called before this object's Awake has run.
		m_fFadeSpeed = 1f/fduration_sec;
		m_falphaVal = 0f;
		ReadAndAssignColor(transform, m_falphaVal);
		for(int i=0; i<m_Child.Length; i++)
		{
			ReadAndAssignColor(m_Child[i], m_falphaVal);	
		}
		bIsFadeIn = true;
		bIsFadeOut = false;
	}
	
	public void SpriteFadeIn(float fduration_sec, ActionAfterFadeIn delegateActionAfterFadeIn)
	{
		m_fFadeSpeed = 1f/fduration_sec;
		m_falphaVal = 0f;
		ReadAndAssignColor(transform, m_falphaVal);
		for(int i=0; i<m_Child.Length; i++)
		{
			ReadAndAssignColor(m_Child[i], m_falphaVal);	
		}
		bIsFadeIn = true;
		bIsFadeOut = false;
		
		m_delegateActionAfterFadeIn = delegateActionAfterFadeIn;
	}
	
	public void SpriteFadeOut(float fduration_sec)
	{
		m_fFadeSpeed = 1f/fduration_sec;
		m_falphaVal = 1f;
		ReadAndAssignColor(transform, m_falphaVal);
		for(int i=0; i<m_Child.Length; i++)
		{
			ReadAndAssignColor(m_Child[i], m_falphaVal);	
		}
		bIsFadeOut = true;
		bIsFadeIn = false;
	}
	
	public void SpriteFadeOut(float fduration_sec, ActionAfterFadeOut delegateActionAfterFadeOut)
	{
		m_fFadeSpeed = 1f/fduration_sec;
		m_falphaVal = 1f;
		ReadAndAssignColor(transform, m_falphaVal);
		for(int i=0; i<m_Child.Length; i++)
		{
			ReadAndAssignColor(m_Child[i], m_falphaVal);	
		}
		// Replaces any pending fade-out callback; the one-argument overload leaves an earlier one
		// in place to fire at the end.
		m_delegateActionAfterFadeOut = delegateActionAfterFadeOut;
		bIsFadeOut = true;
		bIsFadeIn = false;
	}
}
