/*
 * Drives the on-screen boost button created by TappableBuff. When UIButton reports a click, the
 * handler checks that no buff is active and that the saved slot still holds a boost. It then
 * clears that slot, records stats, reactivates the hidden buff object, triggers it and hides the
 * button.
 */
using UnityEngine;

public class TappableBuffButton : MonoBehaviour
{
    private UIButton m_objButton;
    private TappableBuff m_objTappableBuff;

    public TappableBuff MyTappableBuff
    {
        set { m_objTappableBuff = value; }
    }

    // Use this for initialization
    void Start()
    {
        m_objButton = gameObject.GetComponent<UIButton>();
        m_objButton.SetValueChangedDelegate(CallBack_BuffButtonClicked);
    }

    void CallBack_BuffButtonClicked(IUIObject obj)
    {
        // Clicks are ignored while the owning system has an active buff. MyTappableBuff must
        // already have been set by TappableBuff.LoadMyBuffTapButton.
        if (m_objTappableBuff.MyTappableBuffSystem.m_ActiveTappableBuff != null)
            return;

        Globals.listUsedBuffs.Add(m_objTappableBuff.MyBuffID);

        // An already emptied slot stops here. The used-buff list has received the ID before this
        // check.
        if(SecureData.UserData.Instance.m_BoostSystem.GetPlayerBoost(m_objTappableBuff.BoostArrayIndexNo) == eTappableBuff.INVALID)
            return;

        if (Debug.isDebugBuild)
            Debug.Log(this + " Buff Button Callback called from Game Controller button click -------------------------");

        // The slot is cleared before the effect runs, so a second click would find INVALID.
        SecureData.UserData.Instance.m_BoostSystem.SavePlayerBoost(m_objTappableBuff.BoostArrayIndexNo, eTappableBuff.INVALID);

        if (CustomPlayerPref.GetInt("ACHI_TINKER") < 1)
        {
            CustomPlayerPref.SetInt("ACHI_TINKER", 1, true);
        }

        StatsData.Instance.IsBuffEquiped = true;

        Globals.bIsBoostUsed = true;

        // The buff object was deactivated by SetBoostBtnPos; it must be active again for its
        // override to run.
        m_objTappableBuff.gameObject.SetActive(true);
        m_objTappableBuff.MyBuffButtonTapped();
        gameObject.SetActive(false);

        FightAnalysisData.Instance.TagPlayerBoostUsed++;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
