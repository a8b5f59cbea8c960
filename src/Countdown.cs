/*
 * Shows a pre-fight countdown by instantiating a prefab for each entry of numbersText and stepping
 * its scale through scaleFactorPerFrame, one step each time CountdownTime seconds have run out.
 * play() resets the counters and shows the first entry. Update advances the scale steps, and after
 * the last step it starts a 0.2-second coroutine that replaces the object with the next entry.
 * After the final entry, Update destroys the object, calls delegateActionAfterFadeOut once and
 * clears it, and in ladder mode starts the timer object's animation. Update does nothing before
 * play, while the game state is paused, or during the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Countdown : BaseScreen
{
    //------------FADED OUT DELEGATE---------------
    public delegate void ActionAfterFadeOut();
    /// <summary>
    /// Called once after the final entry and then set to null, so it must be assigned again before
    /// each later run.
    /// </summary>
    public ActionAfterFadeOut delegateActionAfterFadeOut;
    //---------------------------------------------  

    public float CountdownTime = 0.02f;
    /// <summary>
    /// Indexed by currentFrame. The first factor is applied when an entry appears, and the other
    /// six are applied one per step before the next entry replaces it.
    /// </summary>
    public float[] scaleFactorPerFrame = new float[] { 1, 1.2f, 1.6f, 2, 2.4f, 2.1f, 2.2f };
    /// <summary>
    /// The value "FIGHT" selects the fight prefab, the localized "fight_text" string, the fight
    /// sound and the timer scaling. Other entries are shown as written.
    /// </summary>
    public string[] numbersText = new string[] { "3", "2", "1", "FIGHT" };

    private int m_baseFontSizeInPixel = 220;
    private float m_baseFontSizeInUnits = 6.87f;

    #region variables

    GameObject number;
    GameObject timer;
    float currentTime;
    int numberCount;
    int currentFrame;
    SpriteText m_spTxtNumber;
    UIButton m_CountdownBg = null;
    /// <summary>
    /// True while the coroutine waits between entries, so Update neither advances nor replaces the
    /// number during that time.
    /// </summary>
    private bool pauseUpdate = false;
    SoundManager SoundMangerHandle;

    Transform pauseButton;
    #endregion

    void Start() {
       base.Start();
    }

    void Awake()
    {
        if (SoundMangerHandle == null)
        {
            GameObject soundManager = GameObject.Find("SoundManager");
            if (soundManager != null)
            {
                SoundMangerHandle = soundManager.GetComponent<SoundManager>();
            }
        }
    }

    public  void play()
    {
        InitCountdown();
    }

    void InitCountdown()
    {
        currentTime = CountdownTime;
        numberCount = 0;
        currentFrame = 0;

        GenrateCountdownText();
    }

    void GenrateCountdownText()
    {
        bool isFightText = false; 
        // The timer is created only in ladder mode and only once, because later calls find timer
        // already set. It shows the time limit truncated to whole seconds, so 90.7 is shown as
        // "90.00".
        if (FightAnalysisData.Instance.FightModePlayed == eGameModes.LADDER && timer == null)
        {
            timer = (GameObject)Instantiate(AssetBundles.LoadResource("countdown/countdown_timer"));

            ChangSpriteTextObject();
            SpriteText m_timer = timer.GetComponentInChildren<SpriteText>();
            m_timer.Text = (int)FightAnalysisData.Instance.TimeLimit + ".00";
            timer.SetActive(true);
        }

        if(numbersText[numberCount] == "FIGHT")
        {
            number = (GameObject)Instantiate(AssetBundles.LoadResource("countdown/countdown_fight"));
            isFightText = true;
        }
        else
        {
            number = (GameObject)Instantiate(AssetBundles.LoadResource("countdown/countdown_no"));
        }
        // Parented to this screen, so the number moves with it.
        number.transform.parent = transform;

        ChangSpriteTextObject();
        m_spTxtNumber = number.GetComponentInChildren<SpriteText>();

        if (numbersText[numberCount].Equals("FIGHT"))
        {
           m_spTxtNumber.Text = GetValueText("fight_text");
        }
        else
        {
            m_spTxtNumber.Text = numbersText[numberCount];
        }

        // The timer grows together with the fight text only. During earlier entries it keeps its
        // prefab scale.
        if(isFightText && timer != null)
        {
            timer.transform.localScale = new Vector3(scaleFactorPerFrame[currentFrame], scaleFactorPerFrame[currentFrame], 1f);
        }
        number.transform.localScale = new Vector3(scaleFactorPerFrame[currentFrame], scaleFactorPerFrame[currentFrame], 1f);
        
        number.SetActive(true);
        if (SoundMangerHandle != null)
        {
            // Only the four listed entries play a sound. Any other text added to numbersText is
            // shown without one.
            switch (numbersText[numberCount])
            {
                case "1":
                    SoundMangerHandle.PlaySound(SoundEffect.Countdown_1);
                    break;
                case "2":
                    SoundMangerHandle.PlaySound(SoundEffect.Countdown_2);
                    break;
                case "3":
                    SoundMangerHandle.PlaySound(SoundEffect.Countdown_3);
                    break;
                case "FIGHT":
                    SoundMangerHandle.PlaySound(SoundEffect.Countdown_Fight);
                    break;
            }
        }
    }


    void Update()
    {
        
        // number stays null until play() runs, so Update is idle before that.
        if(number != null && !pauseUpdate)
        {
            if(GameStateMachine.GetState() == GameState.GamePaused)
            {
                return;
            }
            if (currentTime > 0.0f)
            {
                var dt = Time.deltaTime;
                currentTime -= dt;
            }
            else
            {
                // Any time left below zero is discarded, so a long frame delays the next step
                // instead of being made up later.
                currentTime = CountdownTime;

                currentFrame++;

                // With seven factors, currentFrame values 1 to 6 rescale the current number. When
                // currentFrame reaches 7, the countdown moves to the next entry.
                if (currentFrame < scaleFactorPerFrame.Length)
                {
                    number.transform.localScale = new Vector3(scaleFactorPerFrame[currentFrame], scaleFactorPerFrame[currentFrame], 1f);
                    // The timer is scaled only while the last entry is shown, which is the "FIGHT"
                    // entry in the default list.
                    if (timer != null && numberCount == numbersText.Length - 1)
                    {
                        timer.transform.localScale = new Vector3(scaleFactorPerFrame[currentFrame], scaleFactorPerFrame[currentFrame], 1f);
                    }
                }
                else
                {
                    currentFrame = 0;

                    numberCount++;
                    // After "FIGHT" (index 3, so numberCount becomes 4), the countdown ends.
                    if (numberCount >= numbersText.Length)
                    {
                        numberCount = 0;
                        number.SetActive(false);
                        Destroy(number);
						delegateActionAfterFadeOut();
						delegateActionAfterFadeOut = null;
                        if (timer != null)
                        {
                            TimerAnimation m_countdownTimer = timer.GetComponent<TimerAnimation>();
                            m_countdownTimer.StartAnimation();
                        }
                        
                        return;
                    }
                    else
                    {
                        // The old number stays visible at its last scale until the coroutine
                        // replaces it.
                        StartCoroutine(pause(0.2f));
                    }
                    
                }
            }
        }
    }

    /// <summary>
    /// WaitForSeconds counts scaled time. The number is destroyed only after the wait, and
    /// pauseUpdate is cleared only after the next number exists, so Update never sees a destroyed
    /// object.
    /// </summary>
    IEnumerator pause(float seconds)
    {
        
        pauseUpdate = true;
        yield return new WaitForSeconds(seconds);
        number.SetActive(false);
        Destroy(number);
        GenrateCountdownText();

        pauseUpdate = false;
    }

    private void StartAnimationTimer()
    {
    }

}
