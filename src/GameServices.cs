using UnityEngine;

/// <summary>
/// A class that wraps access to the game services plugin (sign-in and leaderboards).
/// </summary>
public static class GameServices
{
	public static string leaderboardID = "survival_leaderboard";

	public static void Init()
	{
		GPSAndroid.Init();
	}

	public static bool IsPlayerAuthenticated()
	{
		return GPSAndroid.IsSignedIn();
	}

	public static void AuthenticatePlayer()
	{
		GPSAndroid.SignIn();
	}

	public static void ShowLeaderboards()
	{
		GPSAndroid.ShowLeaderboards();
	}

	public static void ReportScore(long score)
	{
		GPSAndroid.ReportScore(leaderboardID, score);
	}
}
