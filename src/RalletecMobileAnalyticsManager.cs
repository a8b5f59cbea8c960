/*
 * A lazily created singleton that forwards events to the static AnalyticsManager.SendEvent, using
 * empty strings for omitted currency fields.
 */
using UnityEngine;

/// <summary>
/// Ralletec Mobile Analytics Manager
/// </summary>
public class RalletecMobileAnalyticsManager
{
    private static RalletecMobileAnalyticsManager _instance;

    public void SendEvent(string eventName, string subEventName, string currencyName = "", string currencyValue = "", string accountBalance = "")
    {
        AnalyticsManager.SendEvent(eventName, subEventName, currencyName, currencyValue, accountBalance);
    }

    /// <summary>
    /// Accepts any object but sends nothing.
    /// </summary>
    public void SendEvent(object obj)
    {
    }

    /// <summary>
    /// Creates the instance on the first call and returns that same instance afterwards.
    /// </summary>
    public static RalletecMobileAnalyticsManager getInstance()
    {
        if (_instance == null)
        {
            _instance = new RalletecMobileAnalyticsManager();
        }
        return _instance;
    }
}
