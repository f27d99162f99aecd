/*
 * Shows an eight-row leaderboard (position, name and score text meshes) for the game services
 * account, plus the login, no-internet and loading states around it. Loading runs in two rounds:
 * Init or DisableNotLoggedObj report Global.score and request four entries around the player,
 * GPSCallback passes them to SetCenteredScores and the player's rank to LeaderboardDataReceived,
 * which requests the top entries; the second callback goes to SetTopScores and StopLoading. Update
 * polls reachability and sign-in every frame and switches the panels to match. Leaderboard data
 * arrives as a flat string array of name, score, rank triples.
 */
using UnityEngine;
using System.Collections;
using System;

public class BoardUI : MonoBehaviour
{
    /// <summary>
    /// Rows 0 to 7 of the board; positions, names and scores share the same row index and are
    /// filled together.
    /// </summary>
    public TextMesh[] positions;
    public TextMesh[] names;
    public TextMesh[] scores;

    public GameObject positionsObject;
    public GameObject namesObject;
    public GameObject scoresObject;

    public static Action TakeScores = null;
    public static Action TakePlayerScore;

    public Color textColor;

    public TextMesh Loader;

    public static bool isconnected = false;

    public GameObject gpsNotLogged;
    public GameObject logInButton;
    public GameObject Internet;
    public GameObject leaderboardButton;

    /// <summary>
    /// Set in Awake so GPSCallback can route plugin results to the board of the current scene.
    /// </summary>
    public static BoardUI instance;

    /// <summary>
    /// Rank from the first round of data; SetTopScores uses it to choose a layout and the row to
    /// highlight.
    /// </summary>
    private int playerRank;
    private bool leaderboardLoaded;
    private bool logging;
    private bool noInternet;

    void Awake()
    {
        instance = this;
        // Resets the round flag so the first data callback after this scene loads is treated as
        // the centered round.
        GPSCallback.playerDataReceived = false;
    }
	
	void Start ()
    {
        Debug.Log("Start");
        // When an interstitial is ready, the rater or a delayed interstitial is shown instead, and
        // Init is not called from here.
        if (AdMobUniversal.isInterstitialLoaded)
        {
            if (!GameRater.instance.ShowRater())
            {
                AdManager.instance.Invoke("ShowInterstitialAfterDelay", AdManager.inGameInterstitialDelay);
            }
        }
        else
        {
            Init();
        }
	}

    public void LogIn()
    {
        StartCoroutine("LoggingIn");
    }

    /// <summary>
    /// Requests authentication once, then polls every 0.5 seconds with no limit until the player is
    /// signed in, then reports the score and starts the two-round fetch.
    /// </summary>
    public IEnumerator LoggingIn()
    {
        Debug.Log("LogIn - start");
        bool authorize = false;
        while (!GameServices.IsPlayerAuthenticated())
        {
            if (!authorize)
            {
                Debug.Log("LogIn - authorize");
                GameServices.AuthenticatePlayer();
                authorize = true;
            }

            Debug.Log("LogIn - wait");
            yield return new WaitForSeconds(0.5f);
        }

        Debug.Log("LogIn - score: " + Global.score);
        GameServices.ReportScore(Global.score);
        SetLeaderboards();
    }

    public void Init()
    {
        // Does nothing when the player is not signed in; CheckState calls it again when a lost
        // connection comes back.
        if (GameServices.IsPlayerAuthenticated())
        {
            Debug.Log("Init, score - " + Global.score);
            Loader.gameObject.SetActive(true);
            StartCoroutine("Loading");

            GameServices.ReportScore(Global.score);
            SetLeaderboards();
        }
    }

    private static void SetLeaderboards()
    {
        // First round: four entries centered on the player (getTop false); the result comes back
        // through GPSCallback.LoadingLeaderboardDataFinished.
        GPSAndroid.GetData(GameServices.leaderboardID, 4, false);
    }

    public void LeaderboardDataReceived(int rank)
    {
        playerRank = rank;
        // Ranks up to 10 ask for the top 10, others for the top 3, which SetTopScores puts into
        // rows 0 to 2.
        if (rank <= 10)
        {
            Debug.Log("[Leaderboard] player rank is top ten.");
            GPSAndroid.GetData(GameServices.leaderboardID, 10, true);
        }
        else
        {
            Debug.Log("[Leaderboard] player rank is NOT top ten.");
            GPSAndroid.GetData(GameServices.leaderboardID, 3, true);
        }
    }

    public void SetCenteredScores(string[] data)
    {
        // Rows 4 to 7 take the four centered entries and row 3 becomes a "..." separator; entry k
        // sits at data indexes 3k (name), 3k+1 (score) and 3k+2 (rank), so row 6 reads indexes 6,
        // 7 and 8.
        positions[3].text = "...";

        SetPositionLabel(data, 4, 2);
        SetPositionLabel(data, 5, 5);
        SetPositionLabel(data, 6, 8);
        SetPositionLabel(data, 7, 11);

        names[3].text = string.Empty;
        SetNameLabel(data, 4, 0);
        SetNameLabel(data, 5, 3);
        SetNameLabel(data, 6, 6);
        SetNameLabel(data, 7, 9);
        
        scores[3].text = string.Empty;
        SetScoreLabel(data, 4, 1);
        SetScoreLabel(data, 5, 4);
        SetScoreLabel(data, 6, 7);
        SetScoreLabel(data, 7, 10);
    }

    public void SetTopScores(string[] data)
    {
        // Ranks above 8 keep the centered rows and overwrite only rows 0 to 2, then highlight any
        // row whose position text begins with the rank, so rank 15 matches "15.".
        if (playerRank > 8)
        {
            SetPositionLabel(data, 0, 2);
            SetPositionLabel(data, 1, 5);
            SetPositionLabel(data, 2, 8);

            SetNameLabel(data, 0, 0);
            SetNameLabel(data, 1, 3);
            SetNameLabel(data, 2, 6);

            SetScoreLabel(data, 0, 1);
            SetScoreLabel(data, 1, 4);
            SetScoreLabel(data, 2, 7);

            for (int i = 0; i < positions.Length; i++)
            {
                if (positions[i].text.StartsWith(playerRank.ToString()))
                {
                    positions[i].color = Color.red;
                    names[i].color = Color.red;
                    scores[i].color = Color.red;
                }
            }
        }
        else
        {
            // Ranks 1 to 8 replace all eight rows with the top entries and highlight row rank-1,
            // so rank 5 turns row 4 red.
            SetPositionLabel(data, 0, 2);
            SetPositionLabel(data, 1, 5);
            SetPositionLabel(data, 2, 8);
            SetPositionLabel(data, 3, 11);
            SetPositionLabel(data, 4, 14);
            SetPositionLabel(data, 5, 17);
            SetPositionLabel(data, 6, 20);
            SetPositionLabel(data, 7, 23);

            SetNameLabel(data, 0, 0);
            SetNameLabel(data, 1, 3);
            SetNameLabel(data, 2, 6);
            SetNameLabel(data, 3, 9);
            SetNameLabel(data, 4, 12);
            SetNameLabel(data, 5, 15);
            SetNameLabel(data, 6, 18);
            SetNameLabel(data, 7, 21);

            SetScoreLabel(data, 0, 1);
            SetScoreLabel(data, 1, 4);
            SetScoreLabel(data, 2, 7);
            SetScoreLabel(data, 3, 10);
            SetScoreLabel(data, 4, 13);
            SetScoreLabel(data, 5, 16);
            SetScoreLabel(data, 6, 19);
            SetScoreLabel(data, 7, 22);

            positions[playerRank-1].color = Color.red;
            names[playerRank-1].color = Color.red;
            scores[playerRank-1].color = Color.red;
        }
    }

    public void StopLoading()
    {
        // Ends the dots animation and marks the board loaded, after which DisableNotLoggedObj no
        // longer refetches.
        StopCoroutine("Loading");
        Loader.gameObject.SetActive(false);
        leaderboardLoaded = true;
    }

    private void SetPositionLabel(string[] data, int scoreIndex, int rankIndex)
    {
        if (scoreIndex >= positions.Length)
            Debug.Log("scoreIndex >= positions.Length");

        // A missing or null data entry blanks the row; a present rank gets a trailing dot, so "3"
        // shows as "3.".
        if (rankIndex < data.Length && data[rankIndex] != null)
        {
            positions[scoreIndex].text = data[rankIndex] + ".";
        }
        else
        {
            positions[scoreIndex].text = string.Empty;
        }
    }

    private void SetNameLabel(string[] data, int scoreIndex, int nameIndex)
    {
        if (scoreIndex >= names.Length)
            Debug.Log("scoreIndex >= names.Length");

        if (nameIndex < data.Length && data[nameIndex] != null)
        {
            names[scoreIndex].text = data[nameIndex];
            // Names over 30 characters are passed through ShortenTo(27) to fit the row.
            if (names[scoreIndex].text.Length > 30)
            {
                names[scoreIndex].text = names[scoreIndex].text.ShortenTo(27);
            }
        }
        else
        {
            names[scoreIndex].text = string.Empty;
        }
    }

    private void SetScoreLabel(string[] data, int scoreIndex, int valIndex)
    {
        if (valIndex < data.Length && data[valIndex] != null)
        {
            string temp = data[valIndex];
            string val = string.Empty;
            for (int i = 0; i < temp.Length; ++i)
            {
                // Character code 160 is the no-break space; each one becomes a plain space and
                // every other character is copied unchanged.
                if (temp[i] != 160)
                {
                    val += temp[i];
                }
                else
                {
                    val += ' ';
                }
            }
            scores[scoreIndex].text = val;
        }
        else
        {
            scores[scoreIndex].text = string.Empty;
        }
    }

    public void DisableNotLoggedObj()
    {
        // Once the top scores are in, further calls do nothing.
        if (leaderboardLoaded)
            return;

        gpsNotLogged.SetActive(false);
        Loader.gameObject.SetActive(true);
        StartCoroutine("Loading");
        SetLeaderboards();
    }

    IEnumerator Loading()
    {
        // Shows "Loading." then adds a dot every 0.5 seconds up to three and ends, leaving
        // "Loading..." on screen.
        Loader.text = "Loading";
        Loader.text += ".";
        yield return new WaitForSeconds(0.5f);
        Loader.text += ".";
        yield return new WaitForSeconds(0.5f);
        Loader.text += ".";
        yield return new WaitForSeconds(0.5f);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Continue();
        }
        // Offline hides every panel and button and shows the Internet notice; noInternet lets
        // CheckState reload the data once the connection returns.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            noInternet = true;
            StopCoroutine("Loading");            
            Loader.gameObject.SetActive(false);
            Internet.SetActive(true);
            positionsObject.SetActive(false);
            namesObject.SetActive(false);
            scoresObject.SetActive(false);
            leaderboardButton.SetActive(false);
            logInButton.SetActive(false);
        }
        else
        {
            CheckState();            
            // logging is set by Leaderboards when it had to start sign-in; the fetch runs on the
            // first frame the player is signed in, then the flag clears.
            if (logging && GameServices.IsPlayerAuthenticated())
            {
                SetLeaderboards();
                logging = false;
            }
        }
    }

    public void CheckState()
    {
        // Runs on every online frame: signed in shows the board panels and hides the login prompt,
        // signed out does the reverse.
        Internet.SetActive(false);
        if (GameServices.IsPlayerAuthenticated())
        {
            if (noInternet)
            {
                noInternet = false;
                Init();
            }
            gpsNotLogged.SetActive(false);
            logInButton.SetActive(false);
            positionsObject.SetActive(true);
            namesObject.SetActive(true);
            scoresObject.SetActive(true);
            leaderboardButton.SetActive(true);
        }
        else
        {
            gpsNotLogged.SetActive(true);
            logInButton.SetActive(true);
            positionsObject.SetActive(false);
            namesObject.SetActive(false);
            scoresObject.SetActive(false);
            leaderboardButton.SetActive(false);
        }
    }

    void Continue()
    {
        MenuController.weaponLayout = true;
        Application.LoadLevel("Mainmenu");
    }

    void Leaderboards()
    {
        // Signed in opens the native leaderboard screen; otherwise sign-in starts and Update
        // fetches the data once it succeeds.
        if (GameServices.IsPlayerAuthenticated())
        {
            GameServices.ShowLeaderboards();
        }
        else
        {
            GameServices.AuthenticatePlayer();
            logging = true;
        }
    }

    public void TryAgain()
    {
        GPSAndroid.HidePlusOne();
        // Reset before reloading so the next board starts again from the centered round.
        GPSCallback.playerDataReceived = false;
        Application.LoadLevel("Surv");
    }
}
