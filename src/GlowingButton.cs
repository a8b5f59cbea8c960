using UnityEngine;

/// <summary>
/// Pulses the colour and/or alpha of whichever UIButton, GUITexture, SpriteText or UIProgressBar
/// sits on this object by moving a factor between min_val and max_val.
/// </summary>
public class GlowingButton : MonoBehaviour 
{
	
	public bool enable = true;
	
	UIButton buttonComp = null;
	GUITexture compGUITex = null;
	SpriteText compSpriteTxt = null;
	UIProgressBar compProgressBar = null;
	
	/// <summary>
	/// True while the factor is rising toward max_val, false while it is falling toward min_val.
	/// </summary>
	bool glow = true;
	float factor = 1f;
	float max_val = 1.0f;
	float min_val = 0.1f;
	
	public bool bGlowAlpha = false;
	public float BlinkingSpeed = 2.0f;
	public bool bGlowColor = true;
	public bool EnableDeltaTime = true;
	
	float durationTime;
	bool CertianTime;
	
	Color c;
	// Use this for initialization
	void Start () 
	{
		// Get UI Button component attached with same object
		buttonComp = GetComponent<UIButton>();
		
		// if button component found then make necessary changes
		if(buttonComp != null)
		{
			// The checks run in this order, so a later component overrides an earlier one's range;
			// with a UIProgressBar present the range is always 0.7 to 1.0.
			max_val = 1.0f;
			min_val = 0.2f;
		}
		
		// Perform same changes if GUItexture component found
		compGUITex = GetComponent<GUITexture>();
		
		if(compGUITex != null)
		{
			max_val = 0.8f;
			min_val = 0.2f;
		}
		
		// Perform same changes if SpriteText component found
		compSpriteTxt = GetComponent<SpriteText>();
		
		if(compSpriteTxt != null)
		{
			max_val = 1.0f;
			min_val = 0.2f;
		}
		
		// Perform same changes if UIProgress Bar component is found
		compProgressBar = gameObject.GetComponent<UIProgressBar>();
		
		if(compProgressBar != null)
		{
			max_val = 1.0f;
			min_val = 0.7f;
		}
	}
	
	void Update () 
	{
		// Check whether form is enable or not ??????
		if(!enable)
		{
			return;
		}
		
		// Check whether properties is only be active for certian time or not ?????
		if(CertianTime)
		{
			// Decrements duration time which user wants it to be 
			durationTime -= Time.deltaTime;
			
			// If duration time is reach to itz target then disable it
			if(durationTime < 0)
			{
				// Perform only if button component found
				if(buttonComp != null)
				{
					buttonComp.SetColor(new Color(max_val,max_val,max_val,max_val));
				}
				
				// Perform only if texture component found
				if(compGUITex != null)
				{
					compGUITex.color = new Color(max_val,max_val,max_val,max_val);
				}
				
				// Perform only if SpriteText component found
				if(compSpriteTxt != null)
				{
					compSpriteTxt.SetColor(new Color(max_val,max_val,max_val,max_val));
				}
				
				// Perform only if UIProgress Bar component found
				if(compProgressBar != null)
				{
					compProgressBar.SetColor(new Color(max_val,max_val,max_val,max_val));
				}
				
				// Disable now !!!!!!!
				enable = false;
				return;
			}	
		}
		
		
		// Check which is current factor of changes 
		if(glow)
		{
			// Increments its object component based upon speed
			if(EnableDeltaTime)
			{
				// Decide speed and blink its correspondece componet 
				factor += BlinkingSpeed * Time.deltaTime;
			}
			else
			{
				// Decide speed and blink its correspondece componet 
				factor += BlinkingSpeed * 0.033f;
			}
			
			// Once once glow is reached to its certain values then reverse its glow property.
			if(factor >= max_val)
			{
				glow = false;
			}
		}
		else
		{
			// Again decrement in same way
			if(EnableDeltaTime)
			{
				// Decide speed and blink its correspondece componet 
				factor -= 2.0f * Time.deltaTime;
			}
			else
			{
				// Decide speed and blink its correspondece componet 
				factor -= 0.066f;
			}
			
			// After once again reached to its certain points then again reverse it to its original status
			if(factor <= min_val)
			{
				glow = true;
			}
		}
		
		
		// Perform only if button component found
		if(buttonComp != null)
		{
			// change color based upon settings
			c = buttonComp.color;
			if(bGlowColor)
			{
				c.r = factor;
	            c.g = factor;
	            c.b = factor;
			}
			
			// change alpha if user wants it
			if(bGlowAlpha)
			{
				c.a = factor;	
			}
			
			// Add results
			buttonComp.SetColor(new Color(factor,factor,factor,1));
		}
		
		// Perform only if texture component found
		if(compGUITex != null)
		{
			// Get color of texture component
			c = compGUITex.color;
			
			// change color based upon settings
			if(bGlowColor)
			{
				c.r = factor;
	            c.g = factor;
	            c.b = factor;
			}
			
			// change alpha if user wants it
			if(bGlowAlpha)
			{
				c.a = factor;
			}
			
			// Add results
			compGUITex.color = c;
		}
		
		
		// Perform only if SpriteText component found
		if(compSpriteTxt != null)
		{
			// Get color of texture component
			c = compSpriteTxt.color;
			
			// change color based upon settings
			if(bGlowColor)
			{
				c.r = factor;
	            c.g = factor;
	            c.b = factor;
			}
			
			// change alpha if user wants it
			if(bGlowAlpha)
			{
				c.a = factor;
			}
			
			// Add results
			compSpriteTxt.SetColor(c);
		}
		
		// Perform only if UIProgressBar component found
		if(compProgressBar != null)
		{
			// Get color of texture component
			c = compProgressBar.color;
			
			// change color based upon settings
			if(bGlowColor)
			{
				c.r = factor;
	            c.g = factor;
	            c.b = factor;
			}
			
			// change alpha if user wants it
			if(bGlowAlpha)
			{
				c.a = factor;
			}
			
			// Add results
			compProgressBar.SetColor(new Color(factor,factor,factor,1));
		}
	}
	
	///=============================================================================================
	///  SetEnable() : For certian property '
	/// =============================================================================================
	
	// Basic function
	public void SetEnable(bool val)
	{
		// Resets the factor and applies a static look at once; the pulse picks up from here on the
		// next Update while enable is true.
		enable = val;
		CertianTime = false;
		
		// Factor is based upon Max_val
		factor = max_val;
		
		// Perform only if button component found
		if(buttonComp != null)
		{
			// Only this branch picks min_val when disabling; without a UIButton the factor stays
			// at max_val even when val is false.
			factor = enable ? max_val : min_val;
			
			// Add results
			buttonComp.SetColor(new Color(factor,factor,factor,factor));
		}
		
		// Perform only if texture component found
		if(compGUITex != null)
		{
			// Apply results
			compGUITex.color = new Color(factor,factor,factor,factor);
		}
		
		// Perform only if texture component found
		if(compSpriteTxt != null)
		{
			// Apply results
			compSpriteTxt.SetColor(new Color(factor,factor,factor,factor));
		}
		
		// Perform only if texture component found
		if(compProgressBar != null)
		{
			// Apply results
			compProgressBar.SetColor(new Color(factor,factor,factor, factor));
		}
	}
	// Extended function
	public void SetEnable(bool val, float duration)
	{
		// Same as SetEnable(bool), but pulsing stops by itself after duration seconds.
		durationTime = duration;
		enable = val;
		
		// Factor is based upon Max_val
		factor = max_val;
		
		CertianTime = true;
		// Perform only if button component found
		if(buttonComp != null)
		{
			factor = enable ? max_val : min_val;
			
			// Add results
			buttonComp.SetColor(new Color(factor,factor,factor,factor));
		}
		
		// Perform only if texture component found
		if(compGUITex != null)
		{
			// Apply results
			compGUITex.color = new Color(factor,factor,factor,factor);
		}
		
		
		// Perform only if texture component found
		if(compSpriteTxt != null)
		{
			// Apply results
			compSpriteTxt.SetColor(new Color(factor,factor,factor,factor));
		}
		
		// Perform only if texture component found
		if(compProgressBar != null)
		{
			// Apply results
			compProgressBar.SetColor(new Color(factor,factor,factor, factor));
		}
	}
}
