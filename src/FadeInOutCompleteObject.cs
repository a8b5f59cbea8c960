/*
 * Runs any number of alpha fades at once, each over a whole transform hierarchy. BeTransparent,
 * BeOpaque, Loop and LoopBetween build a job holding a start alpha, target, speed, delay and
 * optional callback. Each job records the fadable components found under the root at that moment
 * and is appended to a shared list. Update counts each job's delay down, then steps its alpha
 * toward the target and writes it to the recorded components. At the target the callback fires
 * once and the job either ends or, when looping, reverses, and a second pass drops finished jobs
 * after all jobs have been stepped.
 */
using UnityEngine;
using System.Collections.Generic;


public class FadeInOutCompleteObject : MonoBehaviour {
	public delegate void ActionAfterFadeInOut();
	
	/// <summary>
	/// One fade job. Its component lists are filled once at creation, so objects added under t
	/// later are not faded by it.
	/// </summary>
	private class  ObjectToFadeInOut
	{
		public Transform 	t;						//transform
		public float		m_current_alpha;		//current alpha value of Transform t
		public float		m_fFadeSpeed = 1f;		//percentage of alpha value asked per second
		public float		m_delay;				//delay before FadeIn or FadeOut action
		public bool			bBeTransparent;			//the transparency is triggered
		public bool			bBeOpaque;				//the opacity is triggered
		public bool			bOpOver;				//fadeIn OR fadeOut is complete
		public float		m_LevelToReach;			//the alpha value of transform t aimed to reach
		public bool			m_Loop;					//does FadeInOut is loop
		public float		m_Min;					//min value of FadeInOut
		public float		m_Max;					//max value of FadeInOut
		
		public List<SpriteText> 		lstSpriteText 		= new List<SpriteText>();
		public List<UIButton> 			lstUIButn 			= new List<UIButton>();
		public List<UIRadioBtn> 		lstUIradioBtn 		= new List<UIRadioBtn>();
		public List<UIProgressBar> 		lstUIprogressBar 	= new List<UIProgressBar>();
		public List<PackedSprite> 		lstPackedSprite 	= new List<PackedSprite>();
		
		public ActionAfterFadeInOut 	m_delegateActionAfterFadeInOut; 	//a function to call after fade
		/// <summary>
		/// d is the duration in seconds; the speed is a fraction of the full 0..1 range per second,
		/// whatever the job's actual range.
		/// </summary>
		public ObjectToFadeInOut (Transform t, float d)
		{
			this.t = t;
			m_fFadeSpeed = 1f/d;
			bOpOver = false;
		}
		public ObjectToFadeInOut (Transform t, float d, ActionAfterFadeInOut f)
		{
			this.t = t;
			m_fFadeSpeed = 1f/d;
			bOpOver = false;
			m_delegateActionAfterFadeInOut = f;
		}
	}
    private List<ObjectToFadeInOut> m_ObjectToFadeInOut;

	void Awake () 
	{
		m_ObjectToFadeInOut = new List<ObjectToFadeInOut>();
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	//Set alpha to all children (recursively)
	void SetAlphaValuesForCompleteObject(Transform t, float alphaVal)
	{
		ReadAndAssignColor(t, alphaVal);
		
		for(int i=0; i<t.childCount; i++)
		{
			SetAlphaValuesForCompleteObject(t.GetChild(i), alphaVal);	
		} 
	}
	
	//Reading the alpha of transform t and assign it 
	//think to use it when t become visible	
	void ReadAndAssignColor(Transform t, float alphaVal)
	{	
		SpriteText 		childSpriteText; 
		UIButton 		childUIButton; 
		UIRadioBtn 		childUIradioBtn; 
		UIProgressBar 	childUIprogressBar; 
		PackedSprite 	childPackedSprite; 
		Color m_Color = Color.white;
		
		childSpriteText 		= t.GetComponent<SpriteText>();
		childUIButton 			= t.GetComponent<UIButton>();
		childUIradioBtn 		= t.GetComponent<UIRadioBtn>();
		childUIprogressBar 		= t.GetComponent<UIProgressBar>();	
		childPackedSprite 		= t.GetComponent<PackedSprite>();
		
		// Only the first matching component type is changed, in the order SpriteText, UIButton,
		// UIRadioBtn, UIProgressBar, PackedSprite, and objects whose own active flag is off are
		// skipped.
		if(childSpriteText != null && childSpriteText.gameObject.activeSelf)
		{
			m_Color = childSpriteText.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childSpriteText.SetColor(m_Color);
		}
		else if(childUIButton != null && childUIButton.gameObject.activeSelf)
		{
			m_Color = childUIButton.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childUIButton.SetColor(m_Color);
		}
		else if(childUIradioBtn != null && childUIradioBtn.gameObject.activeSelf)
		{
			m_Color = childUIradioBtn.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childUIradioBtn.SetColor(m_Color);
		}
		else if(childUIprogressBar != null && childUIprogressBar.gameObject.activeSelf)
		{
			m_Color = childUIprogressBar.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childUIprogressBar.SetColor(m_Color);
		}
		else if(childPackedSprite != null && childPackedSprite.gameObject.activeSelf)
		{
			m_Color = childPackedSprite.Color;
			m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
			childPackedSprite.SetColor(m_Color);
		}
	}

	//Make list of child gameobject with differents UI components type
	void AddToList(ObjectToFadeInOut o, Transform t)
	{
		SpriteText 		childSpriteText 	= t.GetComponent<SpriteText>();
		UIButton 		childUIButton 		= t.GetComponent<UIButton>();
		UIRadioBtn 		childUIradioBtn 	= t.GetComponent<UIRadioBtn>();
		UIProgressBar 	childUIprogressBar 	= t.GetComponent<UIProgressBar>();	
		PackedSprite 	childPackedSprite 	= t.GetComponent<PackedSprite>();
		
		// Same priority order as ReadAndAssignColor, so each transform lands in at most one list.
		if( childSpriteText != null)
		{
			o.lstSpriteText.Add(childSpriteText);
		}
		else if (childUIButton != null)
		{
			o.lstUIButn.Add(childUIButton);
		}
		else if(childUIradioBtn != null)
		{
			o.lstUIradioBtn.Add(childUIradioBtn);
		}
		else if(childUIprogressBar != null)
		{
			o.lstUIprogressBar.Add(childUIprogressBar);
		}
		else if (childPackedSprite != null)
		{
			o.lstPackedSprite.Add(childPackedSprite);
		}
	}
	
	//occure only one time per FadeInOut action to initialize children's list
	void PopulateAllchildren(ObjectToFadeInOut o, Transform t)
	{
		AddToList(o, t);
		
		for(int i=0; i<t.childCount; i++)
		{
			PopulateAllchildren(o, t.GetChild(i));	
		} 
	}
	
	//Same as ReadAndAssignColor but for list
	void ReadAndAssignColor(ObjectToFadeInOut o, float alphaVal)
	{
		Color m_Color = Color.white;
		for(int i=0; i<o.lstSpriteText.Count; i++)
		{
			// Destroyed and inactive entries are skipped this frame but stay in the list, so they
			// are faded again once active.
			if( o.lstSpriteText[i]!=null && o.lstSpriteText[i].gameObject.activeSelf)
			{
				m_Color = o.lstSpriteText[i].Color;
				m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
				o.lstSpriteText[i].SetColor(m_Color);
			}
		}
		for(int i=0; i< o.lstUIButn.Count; i++)
		{
			if( o.lstUIButn[i]!=null && o.lstUIButn[i].gameObject.activeSelf)
			{			
				m_Color = o.lstUIButn[i].Color;
				m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
				o.lstUIButn[i].SetColor(m_Color);
			}
		}
		for(int i=0; i< o.lstUIradioBtn.Count; i++)
		{
			if( o.lstUIradioBtn[i]!=null && o.lstUIradioBtn[i].gameObject.activeSelf)
			{
				m_Color = o.lstUIradioBtn[i].Color;
				m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
				o.lstUIradioBtn[i].SetColor(m_Color);
			}
		}
		for(int i=0; i< o.lstUIprogressBar.Count; i++)
		{
			if( o.lstUIprogressBar[i]!=null && o.lstUIprogressBar[i].gameObject.activeSelf)
			{
				m_Color = o.lstUIprogressBar[i].Color;
				m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
				o.lstUIprogressBar[i].SetColor(m_Color);
			}
		}		
		for(int i=0; i< o.lstPackedSprite.Count; i++)
		{
			if( o.lstPackedSprite[i]!=null && o.lstPackedSprite[i].gameObject.activeSelf)
			{
				m_Color = o.lstPackedSprite[i].Color;
				m_Color = new Color(m_Color.r , m_Color.g , m_Color.b , alphaVal);
				o.lstPackedSprite[i].SetColor(m_Color);
			}
		}	
	}
	
	void Update () 
	{
		for(int i=0; i<m_ObjectToFadeInOut.Count; i++)
		{
			ObjectToFadeInOut o = m_ObjectToFadeInOut[i];
			
			// Unity's overloaded == makes a destroyed transform compare equal to null; the job is
			// flagged and dropped in the removal pass.
			if(o.t == null)	//if t has been destroy in the same time
			{
				o.bOpOver = true;
				continue;
			}

			// The delay counts down by scaled time, and the frame that uses it up does not also
			// step the alpha.
			if(o.m_delay > 0)
			{
				o.m_delay -= Time.deltaTime;
				continue;
			}	
						
			if(m_ObjectToFadeInOut[i].bBeTransparent)
			{	//Transparency
				// The last step can take the alpha past the target; that value is written once and
				// clamped on the next frame.
				if(o.m_current_alpha > o.m_LevelToReach)	//not over
				{
					o.m_current_alpha -= (o.m_fFadeSpeed*Time.deltaTime);
					ReadAndAssignColor(o, o.m_current_alpha);
				}
				else										
				{//here is the end
					o.m_current_alpha = o.m_LevelToReach;
					ReadAndAssignColor(o, o.m_current_alpha);
					
					if(o.m_delegateActionAfterFadeInOut != null)								
					{
						// Callbacks run inside this loop; a job they add is appended and, since
						// Count is read on every pass, stepped in this same frame.
						o.m_delegateActionAfterFadeInOut();
						// Cleared after one call, so on a looping job the callback fires only at
						// the end of its first leg.
						o.m_delegateActionAfterFadeInOut = null;	
					}
					o.bBeTransparent = false;
					//if isn't loop stop , if is loop , restart from min value
					if(!o.m_Loop)
					{
						o.bOpOver = true;	
					}
					else
					{
						o.m_current_alpha = o.m_Min;
						o.bBeOpaque = true;
						o.m_LevelToReach = o.m_Max;
						o.bBeTransparent = false;
					}
				}
			}
			else if(o.bBeOpaque)
			{	//Opacity
				if(o.m_current_alpha < o.m_LevelToReach)	//not over
				{
					o.m_current_alpha += (o.m_fFadeSpeed*Time.deltaTime);
					ReadAndAssignColor(o, o.m_current_alpha);
				}
				else										
				{//here is the end
					o.m_current_alpha = o.m_LevelToReach;
					ReadAndAssignColor(o, o.m_current_alpha);
					
					if(o.m_delegateActionAfterFadeInOut != null)
					{
						o.m_delegateActionAfterFadeInOut();
						o.m_delegateActionAfterFadeInOut = null;	
					}
					o.bBeOpaque = false;
					//if isn't loop stop , if is loop , restart from max value
					if(!o.m_Loop)
					{
						o.bOpOver = true;	
					}
					else
					{
						o.m_current_alpha = o.m_Max;
						o.bBeOpaque = false;
						o.m_LevelToReach = o.m_Min;
						o.bBeTransparent = true;
					}
				}		
			}
		}
		
		//remove fadeInOut which are completed
		for(int i=0; 	i<m_ObjectToFadeInOut.Count;)
		{
			if(m_ObjectToFadeInOut[i].bOpOver)
			{
				m_ObjectToFadeInOut.RemoveAt(i);
			}
			else
				i++;
		}
	}
	
	public void BeTransparent(Transform t, float fduration_sec, float delay=0, ActionAfterFadeInOut delegateF=null)
	{
		// A duration of 0 sets the whole hierarchy at once by walking it, calls the callback right
		// away and creates no job; the delay is not applied on this path.
		if(fduration_sec==0)
		{	//0 for immediate fadeInOut
			SetAlphaValuesForCompleteObject(t, 0);
			if(delegateF!=null)
			{
				delegateF();
			}
			return;	
		}

		// A 2 s fade gives speed 0.5, so once the delay has run out the alpha goes from 1 to 0
		// over 2 s.
		ObjectToFadeInOut o = new ObjectToFadeInOut(t, fduration_sec);
		
		o.m_current_alpha = 1f;
		o.bBeTransparent = true;
		o.m_delay = delay;
		o.bBeOpaque = false;
		o.m_LevelToReach = 0f ;
		o.m_delegateActionAfterFadeInOut = delegateF;
		PopulateAllchildren(o, o.t);
		m_ObjectToFadeInOut.Add(o);
	}
	
	public void BeOpaque(Transform t, float fduration_sec, float delay=0, ActionAfterFadeInOut delegateF=null )
	{
		if(fduration_sec==0)
		{	//0 for immediate fadeInOut
			SetAlphaValuesForCompleteObject(t, 1);
			if(delegateF!=null)
			{
				delegateF();
			}
			return;	 
		}

		ObjectToFadeInOut o = new ObjectToFadeInOut(t, fduration_sec);
		o.m_current_alpha = 0f;
		o.bBeOpaque = true;
		o.m_delay = delay;
		o.m_LevelToReach = 1f ;
		o.bBeTransparent = false;
		o.m_delegateActionAfterFadeInOut = delegateF;
		PopulateAllchildren(o, o.t);
		m_ObjectToFadeInOut.Add(o);
	}
	
	public void Loop(Transform t, float fduration_sec, float delay=0, ActionAfterFadeInOut delegateF=null )
	{
		// Hides the whole hierarchy immediately, so the first rise starts from 0.
		BeTransparent(t,0);
		ObjectToFadeInOut o = new ObjectToFadeInOut(t, fduration_sec);
		o.m_current_alpha = 0f;
		o.bBeOpaque = true; 
		// Only half the given delay is waited before the first rise.
		o.m_delay = delay/2; 
		o.m_LevelToReach = 1f ;
		o.bBeTransparent = false;
		o.m_Loop = true;
		o.m_Min = 0;
		o.m_Max = 1;
		o.m_delegateActionAfterFadeInOut = delegateF;
		PopulateAllchildren(o, o.t);
		m_ObjectToFadeInOut.Add(o);	
	}

	public void LoopBetween(Transform t, float min, float max, float fduration_sec, float delay=0, ActionAfterFadeInOut delegateF=null )
	{
		BeTransparent(t,0);
		// The first leg rises from 0, not from min; later legs run between min and max. With min
		// 0.2, max 0.8 and 2 s, the speed is 0.5 and each later leg takes 0.6 / 0.5 = 1.2 s.
		ObjectToFadeInOut o = new ObjectToFadeInOut(t, fduration_sec);
		o.m_current_alpha = 0f;
		o.bBeOpaque = true; 
		o.m_delay = delay/2; 
		o.m_LevelToReach = max ;
		o.bBeTransparent = false;
		o.m_Loop = true;
		o.m_Min = min;
		o.m_Max = max;
		o.m_delegateActionAfterFadeInOut = delegateF;
		PopulateAllchildren(o, o.t);
		m_ObjectToFadeInOut.Add(o);	
	}	

	/// <summary>
	/// Each looping job then ends when it reaches the target of its current leg, rather than
	/// reversing.
	/// </summary>
	public void RemoveLoops()
	{
		for(int i=0; i<m_ObjectToFadeInOut.Count; i++)
		{
			if(m_ObjectToFadeInOut[i].m_Loop)
			{
				m_ObjectToFadeInOut[i].m_Loop = false;
			}
		}
	}

	/// <summary>
	/// Only the first job on t is flagged; other jobs on the same transform keep running. The fade
	/// stops at its current alpha and its callback is not called.
	/// </summary>
	public void Remove(Transform t)
	{
		for(int i=0; i<m_ObjectToFadeInOut.Count; i++)
		{
			if(t == m_ObjectToFadeInOut[i].t)
			{
				m_ObjectToFadeInOut[i].bOpOver = true;
				return;
			}
		}
	}	
}
