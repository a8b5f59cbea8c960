/*
 * Adds the real elapsed time of every frame, including paused frames, to a static total that
 * survives scene loads. At Start it loads the stored total. Every 60 seconds of accumulated time
 * it saves the total and reports it in whole seconds to the leaderboard.
 */
using UnityEngine;
using System;

public class CustomRealTimer : CustomMonoBehaviour
{
    static float m_realTimer = 0;

    //variable to save time after every 60 secs 
    private float tempTime = 0; 

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    protected override void Start()
    {
        base.Start();
        LoadTimeFromPref();
    }

    protected override void Update()
    {
        base.Update();
        // The total loaded in Start replaces any value held before, so time is counted from the
        // stored total.
        m_realTimer += deltaTime;
        tempTime += deltaTime;
        
        // Resetting to 0 instead of subtracting 60 drops the overshoot from the save interval
        // only. The total still includes it.
        if (tempTime >= 60)
        {
            SaveTimeInPref();
            tempTime = 0;
        }
    }

    public static float getCustomRealTime()
    {
        return m_realTimer;
    }

    public static void LoadTimeFromPref()
    {
        m_realTimer = CustomPlayerPref.GetFloat("Stats_TotalTimePlayedinSecsReal");
    }

    public static void SaveTimeInPref()
    {
        CustomPlayerPref.SetFloat("Stats_TotalTimePlayedinSecsReal", m_realTimer, true);
        // Convert.ToInt32 rounds to the nearest integer, and halves go to the even neighbour:
        // 125.5 becomes 126 and 124.5 becomes 124.
        Leaderboard.Instance.UpdateLeaderboard_TimePlayed(Convert.ToInt32(m_realTimer));
    }
		
}
