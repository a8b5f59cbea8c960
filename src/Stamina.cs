/*
 * Tracks a 0-to-100 stamina value that regenerates each frame and drives a progress bar. Callers
 * spend stamina with ReduceStamina, slow regeneration with SetIsRobotInAction, and gate actions on
 * IsStaminaSufficient, which applies hysteresis. Assigning StaminaBar links the bar and refills
 * stamina, which starts at 0 until then.
 */
using UnityEngine;

public class Stamina : MonoBehaviour
{
    const float maxStamina = 100;
    float actualStamina;
    const float max_regenerateFactor = 1;
    float regenerateFactor;
    /// <summary>
    /// weekStamina and activeStamina form a hysteresis band: actions are blocked once stamina drops
    /// below 10 and allowed again only above 25.
    /// </summary>
    float weekStamina = 10;
    float activeStamina = 25;
    bool isRobotInAction = false;
    UIProgressBar progressBarComp;
    /// <summary>
    /// Scales every ReduceStamina cost.
    /// </summary>
    public float multiplicationFactor = 1f;
    bool isAbleToDoAction = true;
    private bool glow = false;
    private float factor = 1f;
    private float max_val = 1f;
    private float min_val = 0.5f;
   
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {
        if (actualStamina < maxStamina)
        {
            if (isRobotInAction)
            {
                // Regeneration is 1 per second when idle and 0.25 in action, and 1.5 times faster
                // while blocked: a blocked robot in action regains 0.375 per second.
                regenerateFactor = max_regenerateFactor / 4f;
            }
            else
            {
                regenerateFactor = max_regenerateFactor;
            }
            if (!IsStaminaSufficient())
            {
                actualStamina += regenerateFactor * 1.5f * Time.deltaTime;
            }
            else
            {
                actualStamina += regenerateFactor * Time.deltaTime;
            }
        }
        else
        {
            // Regeneration can pass 100 within one frame; the next frame's else branch pins it
            // back to 100.
            actualStamina = maxStamina;
        }
        UpdateProgressBar();
    }

    public void SetIsRobotInAction(bool val)
    {
        isRobotInAction = val;
    }

    void UpdateProgressBar()
    {
        if (progressBarComp != null)
        {
            progressBarComp.Value = actualStamina / maxStamina;
        }
        if (IsStaminaLow())
        {
           
            // While stamina is below 25, the bar's colour pulses between 0.5 and 1 at 6 units per
            // second, about 0.08 seconds each way.
            if (glow)
            {
                factor += 6f * Time.deltaTime;
                if (factor >= max_val)
                {
                    glow = false;
                }
            }
            else
            {
                factor -= 6f * Time.deltaTime;
                if (factor <= min_val)
                {
                    glow = true;
                }
            }
            progressBarComp.SetColor(new Color(factor,factor,factor,factor));
        }
        else
        {
            // Restores white only when the red channel differs, so SetColor isn't called every
            // frame.
            if (progressBarComp.color.r!=1f)
            {
                progressBarComp.SetColor(new Color(1f,1f,1f,1f));
            }
           
        }
    }

    public float GetStamina()
    {
        return actualStamina;
    }

    public bool IsStaminaSufficient()
    {
        // Calling this changes state: at 8 it turns false and stays false at 20, until stamina
        // exceeds 25.
        if (isAbleToDoAction)
        {
            if (actualStamina < weekStamina)
            {
                isAbleToDoAction = false;
            }
        }
        else
        {
            if (actualStamina > activeStamina)
            {
                isAbleToDoAction = true;
            }
        }
        return isAbleToDoAction;
    }

    public bool IsStaminaLow()
    {
        return (actualStamina < activeStamina);
    }

    public void ResetStamina()
    {
        actualStamina = maxStamina;
        UpdateProgressBar();
    }

    public void ReduceStamina(float val)
    {
        // A cost of 30 with factor 1.5 takes 45; from 40 that leaves 0, since stamina never goes
        // negative.
        val = val * multiplicationFactor;
        if (actualStamina > val)
        {
            actualStamina = actualStamina - val;
        }
        else
        {
            actualStamina = 0;
        }
    }

    public UIProgressBar StaminaBar
    {
        set
        {
            progressBarComp = value;
            ResetStamina();
        }
    }
}
