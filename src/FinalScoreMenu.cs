/*
 * Runs the end-of-game screen. Start shows an in-game ad only when GameRater.instance.ShowRater()
 * returns false. Menu returns to the main menu, and Try reloads the current level asynchronously
 * while Update animates a loading label.
 */
using UnityEngine;

public class FinalScoreMenu : MonoBehaviour {
	public GUISkin skin;
	private GameManager gameManager;
	public AudioClip menuSound;
	public TextMesh loadingText;
	bool loading = false;
	float loadingTime = 2.0f;
	
	void Start()
	{	
		if(!GameRater.instance.ShowRater()) {
			AdManager.instance.ShowInGameAd();
		}
		
	} 
	
	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Menu();
		}
		
		if(loading == true) {
			// The dots cycle every 2 seconds. There are none above 1.5 seconds left, one below
			// 1.5, two below 1.0 and three below 0.5, after which the timer resets to 2.
			loadingTime -= Time.deltaTime;
			loadingText.text = "LOADING"; 
			int k = 0;
			if(loadingTime < 1.5f)
				k++;
			if(loadingTime < 1.0f)
				k++;
			if(loadingTime < 0.5f)
				k++;
			for(int i=0; i<k; i++) {
				loadingText.text += ".";
			}
			if(loadingTime < 0) {
				loadingTime = 2f;
			} 
		}
	}
	
	public void Menu() {
		AudioSource.PlayClipAtPoint(menuSound, Vector3.zero, PlayerPrefs.GetFloat("effectVolume", 1.0f) * 0.2f);
		// Destroying GameManager runs its OnDestroy, which copies Score into Global.score and
		// clears Global.inGame.
		if(FindObjectOfType<GameManager>())
			Destroy(FindObjectOfType<GameManager>().gameObject);
		MenuController.weaponLayout = true;
		Application.LoadLevel("Mainmenu");
	}	
	public void Try() {
		// The loading flag stops repeated taps from starting more loads. The level name is "sc"
		// plus the level number, so level 3 loads "sc3".
		if(!loading) {
			loading = true;
			AudioSource.PlayClipAtPoint(menuSound, Vector3.zero, PlayerPrefs.GetFloat("effectVolume", 1.0f) * 0.2f);
			if(FindObjectOfType<GameManager>())
				Destroy(FindObjectOfType<GameManager>().gameObject);
			
			string lvl = "sc";
			lvl += Global.currLv.ToString();
			Global.loadOperation = Application.LoadLevelAsync(lvl);
		}
	}
}
