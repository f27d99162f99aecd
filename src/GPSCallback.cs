/*
 * Receives result messages from the Android game services plugin on a persistent game object and
 * forwards them: sign-in changes go to the static events, a +1 click is saved in PlayerPrefs, and
 * leaderboard data goes to BoardUI.instance. Leaderboard results come in two rounds, and the
 * static playerDataReceived flag decides which BoardUI method gets each round.
 */
using UnityEngine;
using System;

public class GPSCallback : MonoBehaviour
{
    private bool loggingEnabled;

    public static bool playerDataReceived = false;
    public static bool plusClickedOnThisSession = false;

    public static event Action SignedInEvent;
    public static event Action<string> SignInErrorEvent;
    public static event Action SignedOutEvent;
    /// <summary>
    /// The object survives scene loads, and its name is what GPSAndroid.Init registers with the
    /// plugin as the message target.
    /// </summary>
    public static GPSCallback Create()
    {
        GameObject obj = new GameObject("GPSCallback");
        DontDestroyOnLoad(obj);
        return obj.AddComponent<GPSCallback>();
    }

    private void GPSGeneralError(string reason)
    {
        Debug.Log("[GPSCallback] General error: " + reason);
    }

    private void GPSSignedIn()
    {
        if (loggingEnabled)
        {
            Debug.Log("[GPSCallback] Signed in");
        }

        if (SignedInEvent != null)
        {
            SignedInEvent();
        }
    }

    private void GPSSignInError(string reason)
    {
        if (loggingEnabled)
        {
            Debug.Log("[GPSCallback] Sign in failed: " + reason);
        }

        if (SignInErrorEvent != null)
        {
            SignInErrorEvent(reason);
        }
    }

    private void GPSSignedOut()
    {
        if (loggingEnabled)
        {
            Debug.Log("[GPSCallback] Signed out");
        }

        if (SignedOutEvent != null)
        {
            SignedOutEvent();
        }
    }

    private void PlusOneClicked()
    {
        Debug.Log("[PLUS] plusOne save state to 1");
        // The pref persists across sessions, while the static plusClickedOnThisSession flag lasts
        // only until the app restarts.
        PlayerPrefs.SetInt("plusOneState", 1);
        plusClickedOnThisSession = true;
    }

    private void LoadingLeaderboardDataFinished()
    {
        GameServices.ReportScore(Global.score);

        Debug.Log("[GPSCallback] Loading leaderboard data was finished.");
        string[] data = GPSAndroid.GetLeaderboardData();
        // Entries are triples of name, score and rank, so the loop steps by three.
        for (int i = 0; i < data.Length; i += 3)
        {
            Debug.Log("Player " + data[i] + ", score " + data[i + 1] + ", rank " + data[i + 2]);
        }

        if (!BoardUI.instance)
            return;

        // First round: center the board on the player and pass the rank at player data index 3 so
        // the top entries get requested; second round: fill the top rows and stop the loader.
        if (!playerDataReceived)
        {
            playerDataReceived = true;
            BoardUI.instance.SetCenteredScores(data);
            string[] playerData = GPSAndroid.GetPlayerData();
            Debug.Log("Info from LB is: " + playerData[0] + ", " + playerData[1] + ", " + playerData[2] + ", " + playerData[3]);
            BoardUI.instance.LeaderboardDataReceived(Convert.ToInt32(playerData[3]));
        }
        else
        {
            BoardUI.instance.SetTopScores(data);
            BoardUI.instance.StopLoading();
        }
    }
}
