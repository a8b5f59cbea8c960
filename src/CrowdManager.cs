/*
 * CrowdGroup collects those direct children that carry a 2D or 3D crowd-person component. It
 * forwards state changes to them and can show or hide each kind separately. CrowdManager collects
 * its direct child CrowdGroups and sends a state to every group whose team matches. At Start it
 * sets both teams idle and applies the Console flags to the 2D people, the 3D people and a scene
 * object named "Crowd_Bunch". All collection happens in Awake, so children added later are not
 * included.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CrowdGroup: MonoBehaviour
{
	public CrowdSupportedTeams team;
	private List<CrowdPerson> crowdPeople = new List<CrowdPerson>();
	
	void Awake()
	{		
		var childCount = transform.GetChildCount();
		for(var i = 0; i < childCount; i ++)
		{
			var child = transform.GetChild(i);
			// The 2D component is checked first, so a child with both components is listed only as
			// 2D. Children with neither component are skipped.
			CrowdPerson person = child.GetComponent<CrowdPerson2D>();
			if(person == null)
			{
				person = child.GetComponent<CrowdPerson3D>();
				if(person == null)
				{
					continue;
				}
			}

			crowdPeople.Add(person);
		}
	}
	
	public void SetState(CrowdState state)
	{
        foreach (CrowdPerson person in crowdPeople)
        {
            if (person.gameObject != null)
            {
                person.SetState(state);
            }
        }
	}

    public void EnableDisableCrowd2D(bool bEnable)
    {
        foreach (CrowdPerson person in crowdPeople)
        {
            if (person is CrowdPerson2D)
            {
                person.gameObject.SetActive(bEnable);
            }
        }
    }

    public void EnableDisableCrowd3D(bool bEnable)
    {
        foreach (CrowdPerson person in crowdPeople)
        {
            if (person is CrowdPerson3D)
            {
                person.gameObject.SetActive(bEnable);
            }
        }
    }
}

public class CrowdManager : MonoBehaviour
{
	/// <summary>
	/// Only direct children with a CrowdGroup component are added, in hierarchy order.
	/// </summary>
	private List<CrowdGroup> crowdGroups = new List<CrowdGroup>();
	
	private SoundManager sm;
    GameObject CrowdBunchGO = null;

	void Awake()
	{		
		var childCount = transform.GetChildCount();
		for(var i = 0; i < childCount; i ++)
		{
			var child = transform.GetChild(i);
			var crowdGroup = child.GetComponent<CrowdGroup>();
			if(crowdGroup == null)
			{
				continue;
			}
			
			crowdGroups.Add(crowdGroup);
		}
		
		// The SoundManager is looked up by object name. If it is missing, only an error is logged
		// and Awake continues.
		var smGo = GameObject.Find("SoundManager");
		if(smGo)
		{
			sm = smGo.GetComponent<SoundManager>();
		}
		else
		{
			Debug.LogError("Sound Manager GameObject not found");			
		}
	}

    /// <summary>
    /// Start runs after the Awake of objects present at scene load, so the groups' lists are
    /// already filled when the states are set.
    /// </summary>
    void Start()
    {
        CrowdBunchGO = GameObject.Find("Crowd_Bunch");
        SetState(CrowdSupportedTeams.cst_Team1, CrowdState.cs_Idle);
        SetState(CrowdSupportedTeams.cst_Team2, CrowdState.cs_Idle);
        EnableDisable2DCrowd(Console.bCrowd2DEnabled);
        EnableDisable3DCrowd(Console.bCrowd3DEnabled);
        EnableDisableStaticCrowd(Console.bCrowdStatic);
    }
	
	/// <summary>
	/// Several groups can share a team, and each matching group receives the state.
	/// </summary>
	public void SetState(CrowdSupportedTeams team, CrowdState state)
	{
		foreach(var group in crowdGroups)
		{
			if(group.team == team)
			{
				group.SetState(state);   
			}
		}
	}

    public void EnableDisable2DCrowd(bool bEnable)
    {
        foreach (var group in crowdGroups)
        {
            group.EnableDisableCrowd2D(bEnable);
        }
    }

    public void EnableDisable3DCrowd(bool bEnable)
    {
        foreach (var group in crowdGroups)
        {
            group.EnableDisableCrowd3D(bEnable);
        }
    }

    public void EnableDisableStaticCrowd(bool bEnable)
    {
        if (CrowdBunchGO != null)
        {
            CrowdBunchGO.SetActive(bEnable);
        }
    }
}
