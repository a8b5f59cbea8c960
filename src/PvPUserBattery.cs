/*
 * Shows the player's PvP energy as a current/max label and plays a red, green or blue glow when
 * the shared energy core reports consumption, a refill to full, or another level change. Start
 * caches the child sprites and syncs the core's display level to its real level. Update polls the
 * core each frame, raises the decrease or increase delegate, plays the matching glow and clears
 * the core's one-shot flags. Each glow schedules UpdateBatteryLevel 0.8 seconds later to copy the
 * real level into the display level, so when a main controller is present the label lags the
 * change by that delay.
 */
using UnityEngine;
using SecureData;

public class PvPUserBattery : MonoBehaviour 
{
    #region DELEGATES AND EVENT ACTIONS
    /// <summary>
    /// Update calls subscribers with no arguments and skips the call when the delegate is null.
    /// </summary>
    public delegate void BatteryLevelDecreased();
	public BatteryLevelDecreased delegatePvPBatteryLevelDecreased;

    public delegate void BatteryLevelIncreased();
    public BatteryLevelIncreased delegatePvPBatteryLevelIncreased;
    #endregion

    #region PRIVATE VARIABLES
    private UIButton m_BatteryButton;
	private SpriteText m_BatteryValue;
	private UIButton m_batteryIcon;
	private PackedSprite m_RedGlow;
	private PackedSprite m_BlueGlow;
	private PackedSprite m_GreenGlow;

	private string batteryText=string.Empty;
	private MainController m_objMainControllerHandle;

    /// <summary>
    /// Last values written to the label; Update rewrites the text only when the watched level or
    /// the max differs from these.
    /// </summary>
    private int showLevel;
    private int batteryLevel;
    private int maxBatteryLevel;
    #endregion

    #region MONOBEHAVIOUR METHODS
    void Start () 
	{
        // Grab the mainControllerHandle object if available
        GameObject _objMainControllerHandle = GameObject.Find("MainUIController");

        // The main controller is optional; whether it was found decides in Update whether the
        // label shows the delayed display level or the live level.
        if (_objMainControllerHandle != null && m_objMainControllerHandle == null)
        {
            m_objMainControllerHandle = _objMainControllerHandle.GetComponent<MainController>();
        }

        // Child paths are fixed; if one is missing, Find returns null and reading .gameObject
        // throws before the remaining sprites are cached.
        m_BatteryValue = (SpriteText)((transform.Find("battery_tap_btn/battery_value").gameObject).GetComponent(typeof(SpriteText)));

		m_batteryIcon = (UIButton)((transform.Find("battery_tap_btn/battery_icon").gameObject).GetComponent(typeof(UIButton)));
		m_RedGlow = (PackedSprite)((transform.Find("redbatteryanim").gameObject).GetComponent(typeof(PackedSprite)));
        m_GreenGlow = (PackedSprite)((transform.Find("greenbatteryanim").gameObject).GetComponent(typeof(PackedSprite)));
		m_BlueGlow = (PackedSprite)((transform.Find("bluebatteryanim").gameObject).GetComponent(typeof(PackedSprite)));

        // Aligns the display level with the real level so the first label shows no pending change.
        UserData.Instance.PvPEnergyCore.m_iShowLevel = UserData.Instance.PvPEnergyCore.BatteryLevel;
        UpdateBatteryImage();
    }

	void Update()
	{
		// UpdateBatteryLevel on the core is always called first, and the two flags are checked
		// only when it returns false. Inside, consumption wins over made-full, and any other
		// trigger counts as an increase with a blue glow.
		if(UserData.Instance.PvPEnergyCore.UpdateBatteryLevel()|| UserData.Instance.PvPEnergyCore.BatteryConsumed || UserData.Instance.PvPEnergyCore.BatteryMadeFull)
		{
            if (UserData.Instance.PvPEnergyCore.BatteryConsumed)
            {
                PlaybatteryGlowAnim((int)eBatteryAnim.RED_ANIM);

				if(delegatePvPBatteryLevelDecreased != null)
				{
					delegatePvPBatteryLevelDecreased();
				}
            }
            else if (UserData.Instance.PvPEnergyCore.BatteryMadeFull)
            {
				if(delegatePvPBatteryLevelIncreased != null)
				{
					delegatePvPBatteryLevelIncreased();
				}
                PlaybatteryGlowAnim((int)eBatteryAnim.GREEN_ANIM);
            }
            else
            {
				if(delegatePvPBatteryLevelIncreased != null)
				{
					delegatePvPBatteryLevelIncreased();
				}
                PlaybatteryGlowAnim((int)eBatteryAnim.BLUE_ANIM);
            }
            // Both flags are cleared after handling so the same event does not replay on the next
            // frame.
            UserData.Instance.PvPEnergyCore.BatteryConsumed = false;
            UserData.Instance.PvPEnergyCore.BatteryMadeFull = false;
		}
        if (m_objMainControllerHandle != null)
        {
            // With a display level of 3 and a max of 5 the label reads 3/5; it becomes 4/5 only
            // after UpdateBatteryLevel copies the real level 4 into m_iShowLevel.
            if (showLevel != UserData.Instance.PvPEnergyCore.m_iShowLevel || maxBatteryLevel != UserData.Instance.PvPEnergyCore.MaxBatteryLevel)
            {
                showLevel = UserData.Instance.PvPEnergyCore.m_iShowLevel;
                maxBatteryLevel = UserData.Instance.PvPEnergyCore.MaxBatteryLevel;
                batteryText = UserData.Instance.PvPEnergyCore.m_iShowLevel + "/" + UserData.Instance.PvPEnergyCore.MaxBatteryLevel;
                m_BatteryValue.Text = batteryText;
            }
        }
        else
        {
            // Without a main controller the live level is shown at once, so the glow delay does
            // not affect the text.
            if (batteryLevel != UserData.Instance.PvPEnergyCore.BatteryLevel || maxBatteryLevel != UserData.Instance.PvPEnergyCore.MaxBatteryLevel)
            {
                batteryLevel = UserData.Instance.PvPEnergyCore.BatteryLevel;
                maxBatteryLevel = UserData.Instance.PvPEnergyCore.MaxBatteryLevel;
                batteryText = UserData.Instance.PvPEnergyCore.BatteryLevel + "/" + UserData.Instance.PvPEnergyCore.MaxBatteryLevel;
                m_BatteryValue.Text = batteryText;
            }
        }
    }
    #endregion

    #region BATTERY METHODS

    /// <summary>
    /// Leaves only the battery icon active, turning off all three glow sprites.
    /// </summary>
    public void UpdateBatteryImage()
    {
        HideAllBatteryImage();
        m_batteryIcon.gameObject.SetActive(true);
    }

    private void HideAllBatteryImage()
    {
		m_batteryIcon.gameObject.SetActive(false);
        m_RedGlow.gameObject.SetActive(false);
        m_GreenGlow.gameObject.SetActive(false);
        m_BlueGlow.gameObject.SetActive(false);
    }

    public void PlaybatteryGlowAnim(int color)
    {
        switch(color)
        {
            case (int)eBatteryAnim.RED_ANIM:
                {
                    m_RedGlow.gameObject.SetActive(true);
                    m_RedGlow.PlayAnim(0);
                }
                break;
            case (int)eBatteryAnim.GREEN_ANIM:
                {
                    m_GreenGlow.gameObject.SetActive(true);
                    m_GreenGlow.PlayAnim(0);
                }
                break;
            case (int)eBatteryAnim.BLUE_ANIM:
                {
                    m_BlueGlow.gameObject.SetActive(true);
                    m_BlueGlow.PlayAnim(0);
                }
                break;
        }
        // Runs for any color value, including one that matches no case; the glow sprites stay
        // active after their animation starts.
        Invoke("UpdateBatteryLevel", 0.8f);
    }

    private void UpdateBatteryLevel()
    {
        UserData.Instance.PvPEnergyCore.m_iShowLevel = UserData.Instance.PvPEnergyCore.BatteryLevel;
    }

    #endregion
}
