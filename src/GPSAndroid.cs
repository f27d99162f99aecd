using UnityEngine;

/// <summary>
/// Static bridge to the Android plugin class; Init must run first, or every call except the two
/// data getters and HidePlusOne throws on a null class.
/// </summary>
public static class GPSAndroid
{
    private static AndroidJavaClass pluginClass;

    public static void Init()
    {
        // The callback object survives scene loads, and its name is where the plugin sends
        // messages.
        pluginClass = new AndroidJavaClass("com.tb.gps.MainActivity");
        GPSCallback obj = GPSCallback.Create();
        SetCallbackName(obj.name);
    }
	
	// Sets the name of the game object that will receive the callbacks
	public static void SetCallbackName(string name)
	{
		pluginClass.CallStatic("_setCallbackGameObjectName", name);
    }

    // Gets a value indicating whether the user has signed in
    // to the API client.
	public static bool IsSignedIn()
	{
		return pluginClass.CallStatic<bool>("_isSignedIn");
	}

    // Gets a value indicating whether the user has connected to
    // the API client.
    public static bool IsConnected()
    {
        return pluginClass.CallStatic<bool>("_isConnected");
    }

	// Attempts to sign in. Results are returned via the GPSCallback events
	public static void SignIn()
	{
		pluginClass.CallStatic("_signIn");
	}

    // Sign out
    public static void SignOut()
    {
        pluginClass.CallStatic("_signOut");
    }

    // Show achievements
    public static void ShowAchievs()
    {
        pluginClass.CallStatic("_showAchievs");
    }

	// Shows all leaderboards in the order you've specified on Google Play
	public static void ShowLeaderboards()
	{
		pluginClass.CallStatic("_showLeaderboards");
	}

    // Gets data for leaderboard by its ID
    public static void GetData(string leaderboardId, int positionsToGet, bool getTop)
    {
        // With getTop false the plugin returns rows around the player; with true, from the top.
        // Either way LoadingLeaderboardDataFinished follows.
        pluginClass.CallStatic("_getData", leaderboardId, positionsToGet, getTop);
    }

    // Gets current signed in user's name
    public static string PlayerName()
    {
        return pluginClass.CallStatic<string>("_getPlayerName");
    }

	// Post an highscore
    public static void ReportScore(string leaderboardID, long score)
	{
        pluginClass.CallStatic("_reportScore", leaderboardID, score);
    }

    // Post an achievement
    public static void ReportAchiev(string achievID)
    {
        pluginClass.CallStatic("_reportAchiev", achievID);
    }
    
    // Hide PlusOne button.
    public static void HidePlusOne()
    {
        // These three return or do nothing when Init has not run, so screens can call them anyway.
        if (pluginClass != null)
        {
            pluginClass.CallStatic("_hidePlusOne");
        }
    }

    public static string[] GetLeaderboardData()
    {
        if (pluginClass != null)
        {
            return pluginClass.CallStatic<string[]>("_getLeaderboardDataUnity");
        }

        return null;
    }

    public static string[] GetPlayerData()
    {
        if (pluginClass != null)
        {
            return pluginClass.CallStatic<string[]>("_getPlayerData");
        }

        return null;
    }
}
