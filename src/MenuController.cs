/*
 * Drives the main menu's panel flow: main menu to weapon, genetic and modes panels, then either
 * the level map in normal mode or a direct load of the survival scene, with a back step for each,
 * plus settings and leaderboard entries. Panels switch by activating one GameObject and
 * deactivating another, and Escape walks back through whichever panel is active. The static flags
 * weaponLayout and afterTutorial let another scene choose the panel opened on arrival, and the
 * static gameMode is shared with the modes panel. A loading flag drives the dot animation, blocks
 * Escape and stops repeated scene loads.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
	public GameObject weaponMenu, geneticMenu, modesMenu, mainMenu, settings, map, leaderBoardWindow, lockObject;
	public static bool weaponLayout = false;
    private AudioSource mouseSoundSource;
    public TextMesh loadingText;
	private bool loading=false;
	public static bool afterTutorial;
	private AppRater rater;
    public AudioClip menuSound;
    private float loadingTime = 2f;
    public static GameModes gameMode = GameModes.normalMode;
    public GameObject Exitpop;

	void Start ()
	{
	    // weaponLayout wins over afterTutorial; each flag is cleared once used, so it affects only
	    // the next arrival.
	    if (weaponLayout) {
			mainMenu.SetActive(false);
			weaponMenu.SetActive(true);
            weaponLayout = false;
		}
		else if(afterTutorial){
			mainMenu.SetActive (false);
			map.SetActive (true);
			afterTutorial=false;
		}
        mouseSoundSource = GetComponent<AudioSource>();
	    if (!NoDestroyControl.audioSource.isPlaying)
	        NoDestroyControl.audioSource.Play();
	}
	
    public static void ResetPlayerPrefs()
    {
		Debug.Log ("reset");
        PlayerPrefs.SetInt("Gun", 0);
        PlayerPrefs.SetInt("Grenade", 0);
        PlayerPrefs.SetInt("Grenade2", 0);
        PlayerPrefs.SetInt("Health", 0);
        PlayerPrefs.SetInt("Health2", 0);
        PlayerPrefs.SetInt("Armor", 0);
        PlayerPrefs.SetInt("Armor2", 0);
		PlayerPrefs.SetInt ("Tutorial", 0);
        PlayerPrefs.SetFloat("effectVolume", 0.5f);
        PlayerPrefs.SetFloat("menuVolume", 0.5f);
		PlayerPrefs.SetInt ("quality", 0);
        // 11 is past the highest level SetLevel accepts, and under the map's greying rule every
        // index below 11 is left open.
        PlayerPrefs.SetInt("Level", 11);
		PlayerPrefs.SetInt ("AimIndex", 2);
		PlayerPrefs.SetInt ("Rate", 0);
		PlayerPrefs.SetInt ("RaterShowed", 0);
        PlayerPrefs.SetString("HealthTime", string.Empty);
        PlayerPrefs.SetString("ArmorTime", string.Empty);
        PlayerPrefs.SetString("GrenadeTime", string.Empty);
        PlayerPrefs.SetString("GunTime", string.Empty);
    }

    void Update ()
	{
		if (loading) {
			Debug.Log ("loading in menu");
			loadingTime -= Time.deltaTime;
			// While the tutorial has not been played, the next load is the tutorial scene, so the
			// label says so.
			if (PlayerPrefs.GetInt ("Tutorial", 0) == 0)
				loadingText.text = "LOADING TUTORIAL";
			else 
				loadingText.text = "LOADING";
			int count = 0;
			if (loadingTime < 1.5f)
				count++;
			if (loadingTime < 1f)
				count++;
			if (loadingTime < 0.5f)
				count++;
			
			for (int i = 0; i < count; i++)
				loadingText.text += ".";
			if (loadingTime < 0f)
				loadingTime = 2f;
		}
		// Escape is ignored while a scene loads; otherwise only the first active panel in the
		// order below handles it.
		if (Input.GetKeyDown (KeyCode.Escape) && !loading) {
            if (mainMenu.activeSelf)
            {
                // While the exit popup is open, Resume is registered here, so this Escape closes
                // the popup.
                if (Global.Back != null)
                {
                    Global.Back();
                }
                else
                {
                    if (leaderBoardWindow.activeSelf)
                        leaderBoardWindow.SetActive(false);
                    else
                    {
                        // Registering Resume makes the next Escape or ExitWindowClose close this
                        // popup.
                        Exitpop.SetActive(true);
                        Global.Back += Resume;
                    }
                }
            }
            else if (weaponMenu.activeSelf)
            {
                // A visible no-videos popup is closed first, so Escape leaves the panel only when
                // no popup covers it.
                if (FindObjectOfType<MainBasic>() && FindObjectOfType<MainBasic>().noVideosObjInstance &&
                    FindObjectOfType<MainBasic>().noVideosObjInstance.activeSelf)
                    FindObjectOfType<MainBasic>().noVideosObjInstance.GetComponent<NoVideosPopup>().Close();
                else 
                    WeaponPaneBack();
            }
            else if (geneticMenu.activeSelf)
            {
                if (FindObjectOfType<MainBasic>().noVideosObjInstance &&
                    FindObjectOfType<MainBasic>().noVideosObjInstance.activeSelf)
                    FindObjectOfType<MainBasic>().noVideosObjInstance.GetComponent<NoVideosPopup>().Close();
                else
					GeneticPaneBack ();
            }
            else if (modesMenu.activeSelf)
				ModesPaneBack ();
			else if (settings.activeSelf)
				ExitSettings ();
			else if (map.activeSelf)
				MapBack ();
		} 
	}

	private void Exit ()
	{
		Debug.Log ("Exit");
		Application.Quit ();
	}

    public void ExitWindowClose()
    {
        Exitpop.SetActive(false);
        // Invokes Resume, which unregisters itself and hides the popup.
        Global.Back();
    }

	private void Resume()
	{
		// With no other handler left, Global.Back becomes null and the next Escape on the main
		// menu opens the popup again.
		Global.Back -= Resume;
		Exitpop.SetActive (false);
	}

	private void RankingAction () {
		if (GameServices.IsPlayerAuthenticated()) {
            GameServices.ShowLeaderboards();
        }
		else {
			GameServicesNotAuthd();
		}
	}

	private void GameServicesNotAuthd () {
		GameServices.AuthenticatePlayer();
	}

	public void WeaponPanePlay ()
	{
		weaponMenu.SetActive (false);
		geneticMenu.SetActive (true);
        
	}

	public void WeaponPaneBack ()
	{
		weaponMenu.SetActive (false);
		mainMenu.SetActive (true);
	}

	public void GeneticPaneBack ()
	{
		weaponMenu.SetActive (true);
		geneticMenu.SetActive (false);
	}

	public void GeneticPanePlay ()
	{
        // With the tutorial unplayed, Play loads the tutorial scene once; the loading flag stops
        // repeated loads while it runs.
        if (PlayerPrefs.GetInt ("Tutorial", 0) == 0)
		{
			if (!loading)
			{
				Global.loadOperation = Application.LoadLevelAsync ("tutorial");
				loading = true;
				lockObject.SetActive (true);
			}
		} 
		else 
		{
			geneticMenu.SetActive (false);
			modesMenu.SetActive (true);
		    // Entering the modes panel resets to normal mode and repaints its buttons to match.
		    gameMode = GameModes.normalMode;
		    modesMenu.GetComponent<ModesMenuController>().ChangeAppearance();
		}
	}
    
	public void ModesPaneBack ()
	{
		modesMenu.SetActive (false);
		geneticMenu.SetActive (true);
	}
    
	public void ModesPanePlay () {
		Global.score = 0;
        Debug.Log("Global.score = 0");
		// Normal mode continues to the level map; survival mode skips the map, turns on score
		// updating and loads the Surv scene.
		if (gameMode == GameModes.normalMode)
		{
            map.SetActive(true);
            modesMenu.SetActive(false);
        }
        else if (gameMode == GameModes.survivalMode)
        {
            if (loading) return;
            GameManager.updateScore = true;

            Global.loadOperation = Application.LoadLevelAsync("Surv");
            
            loading = true;

            lockObject.SetActive(true);
        }

	}

	public void MainMenuPlay ()
	{
        // Taps on menu buttons are ignored while the exit popup is shown.
        if (Exitpop.activeSelf) return;
		Global.score = 0;
		mainMenu.SetActive (false);
		weaponMenu.SetActive (true);
	}

	public void OpenSettings()
    {
        if (Exitpop.activeSelf) return;
        mainMenu.SetActive (false);
		settings.SetActive (true);
	}
	
	public void ExitSettings ()
	{
		settings.SetActive (false);
		mainMenu.SetActive (true);
	}

	public void OpenLeaderboards ()
	{
        if (Exitpop.activeSelf) return;

		// No network and not signed in each open the leaderboard window with a matching message;
		// only a signed-in player with network sees the leaderboards.
		if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            leaderBoardWindow.SetActive (true);
            leaderBoardWindow.GetComponent<LeaderBoardWindow>().SetNoInternet();
        }
        else if (!GameServices.IsPlayerAuthenticated())
        {
            leaderBoardWindow.SetActive (true);
            leaderBoardWindow.GetComponent<LeaderBoardWindow>().SetNotLogged();
        }
        else
            RankingAction ();
	}

	
	public void MapBack ()
	{
		map.SetActive (false);
		modesMenu.SetActive (true);
	}

    public enum GameModes
    {
        normalMode,
        survivalMode
    }
}
