using UnityEngine;

public static class RatingManager
{
    private const string prefsKey = "Rate";
    private const int launchesBetweenRequests = 3;

    public static bool hasPlayedAGame = false;
    public static bool hasRatedThisSession;

    private static bool hasLaunchedEnoughTimes;

    /// <summary>
    /// Sets up a delay on every AppRating dialog excluding the launch timestamps.
    /// Call shortly after app launch
    /// </summary>
    public static void Init()
    {
        InitPlugin();

        int timesSinceLastRateRequest = PlayerPrefs.GetInt(prefsKey, 0);

        // Set hasLaunchedEnoughTimes to true if the times since last request is 0, decrease times since last rate request by one otherwise
        if (timesSinceLastRateRequest <= 0)
        {
            hasLaunchedEnoughTimes = true;
        }
        else
        {
            timesSinceLastRateRequest--;
        }

        // Save back
        PlayerPrefs.SetInt(prefsKey, timesSinceLastRateRequest);
    }

    /// <summary>
    /// Tries rating, showing rating requests if possible.
    /// Make sure to call this after a game has been played, whenever it is appropriate and not jarring for the player to be shown a rating request
    /// </summary>
	public static bool TryShowing()
	{

		if (hasLaunchedEnoughTimes && !hasRatedThisSession)
		{
			hasRatedThisSession = true;
			PlayerPrefs.SetInt(prefsKey, launchesBetweenRequests);
			if(GameObject.FindObjectOfType<MenuController>())
			{
				GameObject.FindObjectOfType<MenuController>().lockObject.SetActive(true);
			}
			return Show();
		}
		return false;
	}

    private static void InitPlugin()
    {
    }

    /// <summary>
    /// Show AppRating dialog.
    /// </summary>
    public static bool Show()
    {
		bool b = false;
#if UNITY_ANDROID
		b = RatingAndroid.Show();
#endif
		return b;
    }
}
