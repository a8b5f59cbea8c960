using UnityEngine;

//Responsible for storing constants for its corresponding buff - i.e full health, double damage etc
public class TappableBuffConstants
{
    //Buff ID
    private eTappableBuff m_eTappableBuffID;

    //How long does the buff last while active
    private float m_fBuffActiveDuration;

    //Cost of the buff
    private GameCurrency m_objBuffCost;

    public eTappableBuff TappableBuffID
    { 
        get { return m_eTappableBuffID; }
        set { m_eTappableBuffID = value; }
    }

    public float BuffActiveDuration
    {
        get { return m_fBuffActiveDuration; }
        set { m_fBuffActiveDuration = value; }
    }

    public GameCurrency BuffPrice
    {
        get { return m_objBuffCost; }
        set { m_objBuffCost = value; }
    }
}
