/*
 * Runs the in-game HUD. Each frame it copies GameManager's score, wave and enemy count into text
 * meshes, routes Escape, and fades two blood overlays. PauseGame toggles pause by setting
 * Time.timeScale to 0 and showing Manup, and Resume undoes that. ShowBlood, called from Enemys,
 * flashes one overlay at full alpha for bloodTime seconds. Quit loads the main menu and decides
 * whether to show an ad.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {
	public GameManager gameManager;
	private bool showmainmenu = false;
	public AudioClip menuSound;
	public TextMesh Score;
	public TextMesh Wave;
	public TextMesh Insects;
	public GameObject Manup;
	public GameObject pausebutton;
	public float windVolumeMultiplier = 1;
	/// <summary>
	/// This is one blood fade's length in seconds. Alpha is the remaining time divided by it, so
	/// 0.5 seconds left gives 0.25.
	/// </summary>
	private float bloodTime = 2;
	public GameObject bloodLeft;
	public GameObject bloodRight;
	/// <summary>
	/// These are per-side countdowns; zero or below means that overlay is not fading.
	/// </summary>
	float bloodTimeLeft;
	float bloodTimeRight;
	public int buttonhight = Screen.height / 7;
	
	void Start() {
		bloodTimeLeft = bloodTimeRight = 0;
		if(NoDestroyControl.audioSource != null) {
			NoDestroyControl.audioSource.Stop();
		}
		Global.pause = false;
		// This volume defaults effectVolume to 0.5, while the menu click sounds default it to 1.0.
		GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("effectVolume", 0.5f) * windVolumeMultiplier;
	}
	
	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && WaveManager.instance != null) {
			// Escape first dismisses the wave popup, starting the next wave and toggling pause.
			// Otherwise it closes the completion window, and failing that it toggles pause.
			if(WaveManager.instance.wavep.activeSelf) {
				WaveManager.instance.NextWave();
				PauseGame();
			} else if (WaveManager.instance.completeWindow.activeSelf) {
				WaveManager.instance.NormalModeComplete();
			} else {
				PauseGame();
			}
		}
		if(gameManager != false) {
			if(Score != null) {
				Score.text = gameManager.Score.ToString();
			}
			if(Wave != null && gameManager.Wave > 0) {
				string t = gameManager.Wave.ToString();
				// Normal mode shows current over total, such as "3 / 10". Other modes show the
				// wave number alone, and nothing is shown until the wave passes 0.
				if(MenuController.gameMode == MenuController.GameModes.normalMode) {
					t += " / ";
					t += gameManager.waveCount.ToString();
				}
				Wave.text = t;
			}
			if(Insects != null) {
				int tmp =  gameManager.EnemysCount;
				// EnemysCount starts at -1 and AddScore keeps lowering it, so it is shown clamped
				// to 0.
				if(tmp < 0) {
					tmp = 0;
				}
				Insects.text = tmp.ToString();
			}
		}
		if(bloodTimeLeft> 0f) {
			bloodTimeLeft -= Time.deltaTime;
			if(bloodTimeLeft<= 0f) {
				bloodLeft.SetActive(false);
			} else {
				Color c = bloodLeft.GetComponent<SpriteRenderer>().color;
				c.a = bloodTimeLeft/bloodTime;
				bloodLeft.GetComponent<SpriteRenderer>().color = c;
			}
		}
		if(bloodTimeRight > 0f) {
			bloodTimeRight -= Time.deltaTime;
			if(bloodTimeRight <= 0f) {
				bloodRight.SetActive(false);
			} else {
				Color c = bloodRight.GetComponent<SpriteRenderer>().color;
				c.a = bloodTimeRight/bloodTime;
				bloodRight.GetComponent<SpriteRenderer>().color = c;
			}
		}	
	}	
	
	public void PauseGame() {
		// showmainmenu holds the pause state, so a second call resumes instead.
		if(!showmainmenu) {
			Time.timeScale = 0;
			showmainmenu = true;
			Manup.SetActive(true);
			pausebutton.SetActive(false);
			Debug.Log("PauseGame, Global.pause = " + Global.pause);
			Global.pause = true;
		} else {
			Resume();
		}
	}	

	public void Quit() {
		AudioSource.PlayClipAtPoint(menuSound, Vector3.zero, PlayerPrefs.GetFloat("effectVolume", 1.0f) * 0.2f);
		if(FindObjectOfType<GameManager>())
			Destroy(FindObjectOfType<GameManager>().gameObject);
		showmainmenu = false;
		// Time.timeScale is global and persists across scene loads, so it is restored before
		// leaving.
		Time.timeScale = 1;
		MenuController.weaponLayout = true;
		Application.LoadLevel("mainmenu");
		// Ads are only considered outside the tutorial and when ShowRater returns false. Survival
		// mode schedules a delayed interstitial. Other modes show an ad only when neither flag is
		// set, then clear both flags so a later quit can show one.
		if(TutorialController.instance == null && !GameRater.instance.ShowRater()) {
			if(MenuController.gameMode == MenuController.GameModes.survivalMode) {
				AdManager.instance.Invoke("ShowInterstitialAfterDelay", AdManager.inGameInterstitialDelay);
			}		
			else {
				Debug.Log("Global.justRated - " + Global.justRated + ", Global.adShowedAfterLv - " + Global.adShowedAfterLv);
				if(Global.justRated == false && Global.adShowedAfterLv == false) {
					AdManager.instance.ShowInGameAd();
				}
				if(Global.justRated == true) {
					Global.justRated = false;
				}
				if(Global.adShowedAfterLv == true) {
					Global.adShowedAfterLv = false;
				}
			}
		}
	}	
	
	public void Resume() {
		AudioSource.PlayClipAtPoint(menuSound, Vector3.zero, PlayerPrefs.GetFloat("effectVolume", 1.0f) * 0.2f);
		showmainmenu = false;
		Time.timeScale = 1;
		Manup.SetActive(false);
		pausebutton.SetActive(true);
		Global.pause = false;
	}
	
	public void ShowBlood(bool left) {
		// A new hit restores full alpha and restarts that side's countdown, so repeated hits
		// extend the fade.
		GameObject blood = left ? bloodLeft : bloodRight;
		Color c = blood.GetComponent<SpriteRenderer>().color;
		c.a = 1f;
		blood.GetComponent<SpriteRenderer>().color = c; 
		blood.SetActive(true);
		if(left) {
			bloodTimeLeft = bloodTime;
		} else {
			bloodTimeRight = bloodTime;
		}
	}
}
