/*
 * Per-robot holder for the components that buffs act on: health, battle gauge, animation, config,
 * the opponent's system and the in-game controller, all assigned by other code. It also creates
 * boost indicators from asset-bundle prefabs. EquipTappableBuff makes one indicator kept as
 * EquippedTappableBuff. The two EquipTappableBoost overloads fill parallel lists, one with
 * TappableBuff scripts and one with their child transforms, and lay the indicators out in a row
 * 2.5 units apart. RearrangeIndicators later closes gaps in that row with tweens.
 */
using UnityEngine;
using System.Collections.Generic;

public class TappableBuffSystem : MonoBehaviour
{
    protected RobotHealthSystem m_objHealthSystem;
    protected BattleGauge m_objBattleGuage;
    protected AnimationController m_objAnimControllerMine;
    /// <summary>
    /// While this is non-null, TappableBuffButton ignores clicks; nothing in this file assigns it.
    /// </summary>
    public TappableBuff m_ActiveTappableBuff;
    protected RobotConfig m_objRobotConfig;

    /// <summary>
    /// Set only by EquipTappableBuff, together with the transform below.
    /// </summary>
    private TappableBuff m_objEquippedTappableBuff;
    private Transform m_transEquippedTappableBuff;

    private TappableBuffSystem m_objOppTappableBuffSystem;

    private InGameController m_objInGameController;

    /// <summary>
    /// Same index as m_TransTappableBoostList. Both are cleared and refilled by each
    /// EquipTappableBoost call.
    /// </summary>
    public List<TappableBuff> m_TappableBoostList = new List<TappableBuff>();
    /// <summary>
    /// Holds the child transforms that carry the buff scripts; rearrange moves their parents, the
    /// indicator roots.
    /// </summary>
    public List<Transform> m_TransTappableBoostList = new List<Transform>();



	void Start ()
    {
	}

	// Update is called once per frame
	void Update ()
    {
	}
    
    //Health system of the robot (provides access to methods that can start a buff and end it)
    public RobotHealthSystem MyHealthSystem
    {
        get { return m_objHealthSystem; }
        set { m_objHealthSystem = value; }
    }

    public BattleGauge MyBattleGuage
    {
        get { return m_objBattleGuage; }
        set { m_objBattleGuage = value; }
    }

    public AnimationController MyAnimController
    {
        get { return m_objAnimControllerMine; }
        set { m_objAnimControllerMine = value; }
    }

    public RobotConfig MyRobotConfig
    {
        get { return m_objRobotConfig; }
        set { m_objRobotConfig = value; }
    }

    //In game tappable buff
    public TappableBuff EquippedTappableBuff
    {
        get { return m_objEquippedTappableBuff; }
    }

    public TappableBuffSystem OppTappableBuffSystem
    {
        get { return m_objOppTappableBuffSystem; }
        set { m_objOppTappableBuffSystem = value; }
    }

    public InGameController hInGameController
    {
        get { return m_objInGameController; }
        set { m_objInGameController = value; }
    }

    //Start from data definition
    public void EquipTappableBuff(eTappableBuff TappableBuffID,ePlayerType ePlayer)
    {
        // Each ID has its own prefab and script type. FULL_HEALTH and FULL_BATTLEGUAGE use
        // InstantaneousTappableBuff; DOUBLE_DAMAGE and FULL_DEFENSE use TimerBasedTappableBuff.
        // IDs with no case, such as INVALID, create nothing.
        switch (TappableBuffID)
        {
            case eTappableBuff.FULL_HEALTH:
                m_transEquippedTappableBuff = Instantiate(
                                                        (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_HEALTH", 
                                                                                             null, 
                                                                                             typeof(Transform))
                                                          );
                // The exact name matters because TappableBuff.LoadMyBuffTapButton switches on its
                // parent's name.
                m_transEquippedTappableBuff.name = "buff_indicator_FULL_HEALTH";

                m_objEquippedTappableBuff = m_transEquippedTappableBuff.GetComponentInChildren<InstantaneousTappableBuff>();
                // Awake has already run inside Instantiate, but Start has not, so these values are
                // in place when TappableBuff.Start reads them.
                m_objEquippedTappableBuff.MyBuffID = eTappableBuff.FULL_HEALTH;
                m_objEquippedTappableBuff.MyPlayerType = ePlayer;

                break;
            case eTappableBuff.FULL_BATTLEGUAGE:            
                m_transEquippedTappableBuff = Instantiate(
                                                        (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_BATTLEGUAGE", 
                                                                                             null , 
                                                                                             typeof(Transform))

                                                         );
                m_transEquippedTappableBuff.name = "buff_indicator_FULL_BATTLEGUAGE";

                m_objEquippedTappableBuff = m_transEquippedTappableBuff.GetComponentInChildren<InstantaneousTappableBuff>();
                m_objEquippedTappableBuff.MyBuffID = eTappableBuff.FULL_BATTLEGUAGE;
                m_objEquippedTappableBuff.MyPlayerType = ePlayer;

                break;         

            case eTappableBuff.DOUBLE_DAMAGE:
                m_transEquippedTappableBuff = Instantiate(
                                                        (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_DOUBLE_DAMAGE", 
                                                                                             null, 
                                                                                             typeof(Transform))
                                                        );
                m_transEquippedTappableBuff.name = "buff_indicator_DOUBLE_DAMAGE";

                m_objEquippedTappableBuff = m_transEquippedTappableBuff.GetComponentInChildren<TimerBasedTappableBuff>();
                m_objEquippedTappableBuff.MyBuffID = eTappableBuff.DOUBLE_DAMAGE;
                m_objEquippedTappableBuff.MyPlayerType = ePlayer;

                break;
            case eTappableBuff.FULL_DEFENSE:
                m_transEquippedTappableBuff = Instantiate(
                                                        (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_DEFENSE", 
                                                                                             null, 
                                                                                             typeof(Transform))
                                                          );

                m_transEquippedTappableBuff.name = "buff_indicator_FULL_DEFENSE";

                m_objEquippedTappableBuff = m_transEquippedTappableBuff.GetComponentInChildren<TimerBasedTappableBuff>();
                m_objEquippedTappableBuff.MyBuffID = eTappableBuff.FULL_DEFENSE;
                m_objEquippedTappableBuff.MyPlayerType = ePlayer;

                break;
            

        }
        // Only when an indicator transform is held is it parented here at local (1.2, -2.2, 0) and
        // linked back to this system.
        if (m_transEquippedTappableBuff != null)
        {
            if (Debug.isDebugBuild) Debug.Log(m_transEquippedTappableBuff);

            m_transEquippedTappableBuff.parent = transform;
            m_transEquippedTappableBuff.localPosition = new Vector3(1.2f,-2.2f,0.0f);

            m_objEquippedTappableBuff.MyTappableBuffSystem = this;
        }
    }


    /// <summary>
    /// Creates one indicator per non-INVALID entry. count is the array index, stored as
    /// BoostArrayIndexNo; index counts only created indicators, stored as CountNo and used for
    /// layout. For {FULL_HEALTH, INVALID, DOUBLE_DAMAGE}, the health boost gets slot 0 at x=1.2 and
    /// the double damage boost gets slot 2, count 1, at x=3.7.
    /// </summary>
    public void EquipTappableBoost(eTappableBuff[] boostArr, ePlayerType ePlayer)
    {
        // Only the lists are reset; indicators created by earlier calls are not touched here.
        m_TappableBoostList.Clear();
        m_TransTappableBoostList.Clear();

        int index = 0;

        for (int count = 0; count < boostArr.Length; count++)
        {
            if (boostArr[count] != eTappableBuff.INVALID)
            {
                switch (boostArr[count])
                {
                    case eTappableBuff.FULL_HEALTH:
                        // This local shares the field's name. A local declared in one switch
                        // section is in scope for the whole switch, so every case writes the local
                        // and this method never changes EquippedTappableBuff.
                        Transform m_transEquippedTappableBuff = Instantiate(
                                                                           (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_HEALTH",
                                                                                                               null,
                                                                                                               typeof(Transform))
                                                                           );
                        m_transEquippedTappableBuff.name = "buff_indicator_FULL_HEALTH";

                        // The buff script is on a child named "child_buff_indicator_<ID>". If the
                        // child is missing, Find returns null and the next line throws.
                        Transform m_transChild = m_transEquippedTappableBuff.Find("child_buff_indicator_FULL_HEALTH");

                        TappableBuff objTapBuff = m_transChild.GetComponent<InstantaneousTappableBuff>();
                        objTapBuff.MyBuffID = eTappableBuff.FULL_HEALTH;
                        objTapBuff.MyPlayerType = ePlayer;
                        // The array position lets TappableBuffButton clear the right saved slot
                        // later.
                        objTapBuff.BoostArrayIndexNo = count;
                        objTapBuff.CountNo = index;

                        m_transEquippedTappableBuff.parent = transform;
                        // Each created indicator is 2.5 units right of the previous one; rearrange
                        // uses the same formula.
                        m_transEquippedTappableBuff.localPosition = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                        objTapBuff.MyTappableBuffSystem = this;
                        objTapBuff.MyPlayerType = ePlayer;

                        m_TappableBoostList.Add(objTapBuff);
                        // Added at the same index as the buff in m_TappableBoostList, keeping the
                        // two lists parallel.
                        m_TransTappableBoostList.Add(m_transChild);

                        index++;

                        break;
                    case eTappableBuff.FULL_BATTLEGUAGE:
                        m_transEquippedTappableBuff = Instantiate(
                                                                (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_BATTLEGUAGE",
                                                                                                     null ,
                                                                                                     typeof(Transform))

                                                                 );
                        m_transEquippedTappableBuff.name = "buff_indicator_FULL_BATTLEGUAGE";

                        m_transChild = m_transEquippedTappableBuff.Find("child_buff_indicator_FULL_BATTLEGUAGE");

                        // The same steps as the FULL_HEALTH case. Here the player type is set
                        // once, further down, which is still before Start.
                        objTapBuff = m_transChild.GetComponent<InstantaneousTappableBuff>();
                        objTapBuff.MyBuffID = eTappableBuff.FULL_BATTLEGUAGE;
                        objTapBuff.BoostArrayIndexNo = count;
                        objTapBuff.CountNo = index;

                        m_transEquippedTappableBuff.parent = transform;
                        m_transEquippedTappableBuff.localPosition = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                        objTapBuff.MyTappableBuffSystem = this;
                        objTapBuff.MyPlayerType = ePlayer;

                        m_TappableBoostList.Add(objTapBuff);
                        m_TransTappableBoostList.Add(m_transChild);

                        index++;

                        break;

                    case eTappableBuff.DOUBLE_DAMAGE:
                        m_transEquippedTappableBuff = Instantiate(
                                                                (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_DOUBLE_DAMAGE",
                                                                                                     null,
                                                                                                     typeof(Transform))
                                                                );
                        m_transEquippedTappableBuff.name = "buff_indicator_DOUBLE_DAMAGE";

                        m_transChild = m_transEquippedTappableBuff.Find("child_buff_indicator_DOUBLE_DAMAGE");

                        // The timer-based script is used for this ID, as in EquipTappableBuff.
                        objTapBuff = m_transChild.GetComponent<TimerBasedTappableBuff>();
                        objTapBuff.MyBuffID = eTappableBuff.DOUBLE_DAMAGE;
                        objTapBuff.BoostArrayIndexNo = count;
                        objTapBuff.CountNo = index;

                        m_transEquippedTappableBuff.parent = transform;
                        m_transEquippedTappableBuff.localPosition = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                        objTapBuff.MyTappableBuffSystem = this;
                        objTapBuff.MyPlayerType = ePlayer;

                        m_TappableBoostList.Add(objTapBuff);
                        m_TransTappableBoostList.Add(m_transChild);

                        index++;

                        break;
                    case eTappableBuff.FULL_DEFENSE:
                        m_transEquippedTappableBuff = Instantiate(
                                                                (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_DEFENSE",
                                                                                                     null,
                                                                                                     typeof(Transform))
                                                                  );

                        m_transEquippedTappableBuff.name = "buff_indicator_FULL_DEFENSE";

                        m_transChild = m_transEquippedTappableBuff.Find("child_buff_indicator_FULL_DEFENSE");

                        objTapBuff = m_transChild.GetComponent<TimerBasedTappableBuff>();
                        objTapBuff.MyBuffID = eTappableBuff.FULL_DEFENSE;
                        objTapBuff.BoostArrayIndexNo = count;
                        objTapBuff.CountNo = index;

                        m_transEquippedTappableBuff.parent = transform;
                        m_transEquippedTappableBuff.localPosition = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                        objTapBuff.MyTappableBuffSystem = this;
                        objTapBuff.MyPlayerType = ePlayer;

                        m_TappableBoostList.Add(objTapBuff);
                        m_TransTappableBoostList.Add(m_transChild);

                        index++;

                        break;                    

                }

            }
        }

    }
    
    /// <summary>
    /// One-item form of the array overload. Any created indicator always gets BoostArrayIndexNo 0
    /// and CountNo 0, at x=1.2.
    /// </summary>
    public void EquipTappableBoost(eTappableBuff boostitem, ePlayerType ePlayer)
    {
		// Lists are cleared first, so an INVALID or unknown item leaves both lists empty.
		m_TappableBoostList.Clear();
        m_TransTappableBoostList.Clear();

        int index = 0;
        switch (boostitem)
        {
            case eTappableBuff.FULL_HEALTH:
                // As in the array overload, this local is in scope across the whole switch, so the
                // field keeps its value.
                Transform m_transEquippedTappableBuff = Instantiate(
                                                                    (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_HEALTH",
                                                                                                          null,
                                                                                                          typeof(Transform))
                                                                   );
                m_transEquippedTappableBuff.name = "buff_indicator_FULL_HEALTH";

                Transform m_transChild = m_transEquippedTappableBuff.Find("child_buff_indicator_FULL_HEALTH");

                TappableBuff objTapBuff = m_transChild.GetComponent<InstantaneousTappableBuff>();
                objTapBuff.MyBuffID = eTappableBuff.FULL_HEALTH;
                objTapBuff.MyPlayerType = ePlayer;
                // The saved slot is fixed at 0 because there is only one item.
                objTapBuff.BoostArrayIndexNo = 0;
                objTapBuff.CountNo = index;

                m_transEquippedTappableBuff.parent = transform;
                m_transEquippedTappableBuff.localPosition = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                objTapBuff.MyTappableBuffSystem = this;
                objTapBuff.MyPlayerType = ePlayer;

                m_TappableBoostList.Add(objTapBuff);
                m_TransTappableBoostList.Add(m_transChild);

                index++;

                break;
            case eTappableBuff.FULL_BATTLEGUAGE:
                m_transEquippedTappableBuff = Instantiate(
                                                        (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_BATTLEGUAGE",
                                                                                             null,
                                                                                             typeof(Transform))

                                                         );
                m_transEquippedTappableBuff.name = "buff_indicator_FULL_BATTLEGUAGE";

                m_transChild = m_transEquippedTappableBuff.Find("child_buff_indicator_FULL_BATTLEGUAGE");

                objTapBuff = m_transChild.GetComponent<InstantaneousTappableBuff>();
                objTapBuff.MyBuffID = eTappableBuff.FULL_BATTLEGUAGE;
                objTapBuff.BoostArrayIndexNo = 0;
                objTapBuff.CountNo = index;

                m_transEquippedTappableBuff.parent = transform;
                m_transEquippedTappableBuff.localPosition = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                objTapBuff.MyTappableBuffSystem = this;
                objTapBuff.MyPlayerType = ePlayer;

                m_TappableBoostList.Add(objTapBuff);
                m_TransTappableBoostList.Add(m_transChild);

                index++;

                break; 

            case eTappableBuff.DOUBLE_DAMAGE:
                m_transEquippedTappableBuff = Instantiate(
                                                        (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_DOUBLE_DAMAGE",
                                                                                             null,
                                                                                             typeof(Transform))
                                                        );
                m_transEquippedTappableBuff.name = "buff_indicator_DOUBLE_DAMAGE";

                m_transChild = m_transEquippedTappableBuff.Find("child_buff_indicator_DOUBLE_DAMAGE");

                objTapBuff = m_transChild.GetComponent<TimerBasedTappableBuff>();
                objTapBuff.MyBuffID = eTappableBuff.DOUBLE_DAMAGE;
                objTapBuff.BoostArrayIndexNo = 0;
                objTapBuff.CountNo = index;

                m_transEquippedTappableBuff.parent = transform;
                m_transEquippedTappableBuff.localPosition = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                objTapBuff.MyTappableBuffSystem = this;
                objTapBuff.MyPlayerType = ePlayer;

                m_TappableBoostList.Add(objTapBuff);
                m_TransTappableBoostList.Add(m_transChild);

                index++;

                break;
            case eTappableBuff.FULL_DEFENSE:
                m_transEquippedTappableBuff = Instantiate(
                                                        (Transform)AssetBundles.LoadResource("ingame_menuprefabs/tappablebuffs_prefabs/buff_indicator_FULL_DEFENSE",
                                                                                             null,
                                                                                             typeof(Transform))
                                                          );

                m_transEquippedTappableBuff.name = "buff_indicator_FULL_DEFENSE";

                m_transChild = m_transEquippedTappableBuff.Find("child_buff_indicator_FULL_DEFENSE");

                objTapBuff = m_transChild.GetComponent<TimerBasedTappableBuff>();
                objTapBuff.MyBuffID = eTappableBuff.FULL_DEFENSE;
                objTapBuff.BoostArrayIndexNo = 0;
                objTapBuff.CountNo = index;

                m_transEquippedTappableBuff.parent = transform;
                m_transEquippedTappableBuff.localPosition = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                objTapBuff.MyTappableBuffSystem = this;
                objTapBuff.MyPlayerType = ePlayer;

                m_TappableBoostList.Add(objTapBuff);
                m_TransTappableBoostList.Add(m_transChild);

                index++;

                break;
            // Returns without creating anything; the lists stay empty from the clear above.
            default:
                return;
        }
    }
    
    /// <summary>
    /// Waits 0.5 seconds before moving indicators. Invoke finds the method by its string name, so
    /// renaming rearrange breaks this without a compile error.
    /// </summary>
    public void RearrangeIndicators()
    {
        Invoke("rearrange", 0.5f);
    }

    /// <summary>
    /// Indicators whose objects were destroyed compare equal to null in Unity and are skipped.
    /// Survivors therefore get consecutive slots. With three indicators and the middle one gone,
    /// the third tweens from x=6.2 to x=3.7.
    /// </summary>
    void rearrange()
    {
        int index = 0;
        for (int count = 0; count < m_TransTappableBoostList.Count; count++)
        {
            if (m_TransTappableBoostList[count] != null)
            {
                // Each indicator root must carry a TweenPosition, or the next lines throw.
                TweenPosition tweenPos = m_TransTappableBoostList[count].parent.GetComponent<TweenPosition>();
                Vector3 fromVec = m_TransTappableBoostList[count].parent.localPosition;
                Vector3 toVec = new Vector3(1.2f + (2.5f * index), -2.2f, 0.0f);

                tweenPos.from = fromVec;
                tweenPos.to = toVec;
                // Resetting before playing restarts the tween from the current position even if it
                // already ran.
                tweenPos.ResetToBeginning();
                tweenPos.PlayForward();

                index++;
            }
        }
        
    }
}
