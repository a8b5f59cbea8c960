/*
 * Blinks a battery button and progress bar on this object by switching their alpha between 0 and
 * m_fMaxFadeFactor. After m_fDuration seconds it hides them. For the progress bar it first copies
 * the real battery level into the shown level and asks the parent's BatteryAnimation to refresh.
 */
using UnityEngine;

public class BatteryBlinkingEffect : BaseScreen{	

  public float BlinkingSpeed = 2;
	float factor = 1;

	UIButton buttonComp;
	GUITexture compGUITex;
	SpriteText compSpriteTxt;
	UIProgressBar compProgressBar;

	public float m_fMaxFadeFactor = 1;
	float m_fHideTime = 0.2f;
	float m_fShowTime = 0.1f;
	float m_fTimer = 0;
	
  public float m_fDuration = 2f;
	float m_fDurationTimer = 0;
  
  // Use this for initialization
	void Start () {
    buttonComp = GetComponent<UIButton>();
		compGUITex = GetComponent<GUITexture>();
    compSpriteTxt = GetComponent<SpriteText>();
    compProgressBar = GetComponent<UIProgressBar>();
	}

	Color c;
		
	// Update is called once per frame
	void Update () {
    BlinkingLogic();
	}

  void BlinkingLogic()
	{
		// When deltaTime is 0 (for example with Time.timeScale at 0), a fixed 0.03 s step keeps
		// both the blink and the duration running.
		if(Time.deltaTime > 0)
		{	
      m_fTimer += Time.deltaTime;
      m_fDurationTimer += Time.deltaTime;
		}
		else
		{
      m_fTimer += 0.03f;
      m_fDurationTimer += 0.03f;
		}

    if(m_fDurationTimer > m_fDuration)
    {
      if(buttonComp != null)
        buttonComp.gameObject.transform.gameObject.SetActive(false);

      if(compProgressBar != null)
      {
        SecureData.UserData.Instance.RobotBattery.m_iShowLevel = 
        SecureData.UserData.Instance.RobotBattery.BatteryLevel;
        
        compProgressBar.transform.parent.GetComponent<BatteryAnimation>().UpdateBattery();
        compProgressBar.gameObject.transform.gameObject.SetActive(false);
      }

      m_fDurationTimer = 0;
    }

    // One cycle is hidden for the first 0.2 s, shown for the next 0.1 s, then the timer resets; on
    // the reset frame factor keeps its last value.
    if(m_fHideTime > m_fTimer)
		{
      factor = 0;
		}
    else if((m_fHideTime + m_fShowTime) > m_fTimer)
    {
      factor = m_fMaxFadeFactor;
    }
    else
    {
        m_fTimer = 0;
    }

    if(buttonComp != null)
    {
      c = buttonComp.color;
      c.a = factor;
      buttonComp.SetColor(new Color(c.r,c.g,c.b, factor));
    }
    
    if(compProgressBar != null)
    {
      c = compProgressBar.color;
      c.a = factor;
      compProgressBar.SetColor(new Color(c.r,c.g,c.b, factor));
    }
	}
}
