using UnityEngine;

/// <summary>
/// A class that wraps access to the different Analytics implementations.
/// </summary>
public static class AnalyticsManager
{
    /// <summary>
    /// Convenience method for initializing Google Analytics. Note that
    /// your tracking ID will be different from the one used here.
    /// </summary>
    public static void Init()
    {
        // Initialize Google Analytics.
        GoogleAnalyticsManager.Init("UA-XXXXXXXX-X");
    }

    /// <summary>
    /// Reports the game entering the menu screens.
    /// </summary>
    public static void EnteredMenu()
    {
        // The screen is set before the event so the event is recorded under Menu.
        GoogleAnalyticsManager.SetScreen("Menu");
        ReportEvent("Main");
    }

    /// <summary>
    /// Send an analytics event for a previously initialized Analytics system.
    /// </summary>
    public static void ReportEvent(string eventName)
    {
        // Sends the one name as category, action and label, with a value of 0.
        GoogleAnalyticsManager.SendEvent(eventName, eventName, eventName, 0);
    }

    /// <summary>
    /// Send an analytics event for a previously initialized Google analytics system.
    /// </summary>
    public static void ReportEvent(string category, string action, string label)
    {
        // The value is always 0; only the three strings vary.
        GoogleAnalyticsManager.SendEvent(category, action, label, 0);
    }
    
	/// <summary>
    /// Indicates the game will enter gameplay.
    /// </summary>
    public static void WillEnterGame()
    {
    }

    /// <summary>
    /// Sent when the game is entered
    /// </summary>
    public static void EnteredGame()
    {
    }
}
