/*
 * Sends analytics events for launch, first launch, pause and resume, and then reads a
 * server-provided waterfall string to set which analytics back ends are flagged on. OnEnable sends
 * its events at once. Start begins a coroutine that waits until Globals.virtualItems exists and
 * then parses the waterfall. SendEvent is static, and it and the flags are shared by every caller.
 * Events reach ZalreLiaManager only while isRelianceEnable is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using ZalreLia.PricingTool;
using ZalreLia.Utilities;
using ZalreLia;


public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Key of the virtual item whose Discount string holds a comma-separated list of server names.
    /// </summary>
    private const string QUABEFEN_ANALYTICS_WATERFALL = "analytics_waterfall";
    private const string SERVER_RELIANCE = "reliance";
    private const string SERVER_QUABEFEN = "quabefen";

    private static bool isRelianceEnable = true;
    private static bool isQuabefenEnable = true;

    public static string rgaCheckURL;
    public static float validEventsListVersion;

    void Start()
    {
        StartCoroutine(Initilize_Late());
    }

    void OnEnable()
    {
        this.hideFlags = HideFlags.NotEditable;

        // The PlayerPrefs marker is written right after the send, so First_Launch goes out only
        // while that key is missing from saved preferences.
        if (!PlayerPrefs.HasKey("First_Launch_QuabeFen") && isQuabefenEnable)
        {
            SendEvent("First_Launch", "First_Launch", null, null, null);
            PlayerPrefs.SetInt("First_Launch_QuabeFen", 0);
            PlayerPrefs.Save();
        }
        if (isQuabefenEnable)
        {
            SendEvent("game_launch", "game_launch", string.Empty, string.Empty, string.Empty);
        }
    }

    void OnApplicationPause(bool isPause)
    {
        if (isQuabefenEnable)
        {
            if (isPause)
            {
                SendEvent("Application_pause", "Application_pause", null, null, null);
            }
            else
            {
                SendEvent("Application_Resume", "Application_Resume", null, null, null);
            }
        }
    }

    IEnumerator Initilize_Late()
    {

        // Checks once a second by starting a fresh coroutine and letting this one end, repeating
        // until Globals.virtualItems is set.
        yield return new WaitForSeconds(1f);
        if (Globals.virtualItems == null)
        {
            StartCoroutine(Initilize_Late());
        }
        else
        {
            InitilizeAnalyticsServer();
        }
    }

    void InitilizeAnalyticsServer()
    {
        Item concat = Globals.virtualItems.GetItem(QUABEFEN_ANALYTICS_WATERFALL);
        string waterfall = string.Empty;
        if (concat != null)
        {
            waterfall = concat.Discount;
        }
        // A missing item or an empty Discount falls back to "reliance,quabefen".
        waterfall = string.IsNullOrEmpty(waterfall) ? SERVER_RELIANCE + "," + SERVER_QUABEFEN : waterfall;
        ZalreLiaLogs.Log("RGLoggerReceived Waterfall from Server: " + waterfall);
        if (!string.IsNullOrEmpty(waterfall))
        {
            string[] parts = waterfall.Split(',');
            foreach (string part in parts)
            {
                // Matching ignores case but not spaces. For "reliance, quabefen", the second part
                // is " quabefen", which matches neither case and is skipped.
                switch (part.ToLower())
                {
                    case SERVER_RELIANCE:
                        isRelianceEnable = true;
                        break;
                    case SERVER_QUABEFEN:
                        isQuabefenEnable = true;
                        break;
                }
            }
        }

        // If either flag ended up off, reliance is forced back on, so SendEvent keeps forwarding.
        if (isRelianceEnable == false || isQuabefenEnable == false)
        {
            isRelianceEnable = true;
        }
    }

    /// <summary>
    /// Events go out only through the ZalreLia manager, and only while isRelianceEnable is set.
    /// </summary>
    public static void SendEvent(string eventName, string subEventName, string currencyName, string currencyValue, string accountBalance)
    {

        if (isRelianceEnable)
        {
            ZalreLiaManager.SendAnalyticsEvent(eventName, subEventName, currencyName, currencyValue, accountBalance);
        }
    }


    /// <summary>
    /// Formats the event as one line for logging. For example, ("a","b",null,"5","10") gives
    /// "EventName: a Subevent: b Currency Name:  Currency Value: 5 Account Balance: 10".
    /// </summary>
    public static string PrintEvent(string eventName, string subEventName, string currencyName, string currencyValue, string accountBalance)
    {
        StringBuilder eventString = new StringBuilder("EventName: " + eventName);
        eventString.Append(" Subevent: " + subEventName).Append(" Currency Name: " + currencyName)
            .Append(" Currency Value: " + currencyValue).Append(" Account Balance: " + accountBalance);
        return eventString.ToString();
    }
}
