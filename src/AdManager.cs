/*
 * Loads and shows AdMob interstitials through AdMobUniversal. It starts by requesting the entry
 * interstitial, shows the in-game one on every second ShowInGameAd call, and retries failed loads
 * after a pause.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

	public static AdManager instance;
	private float timePassed;
	private float timeLimit = 5.0f;
	private bool once = false;
	private float timeInterstitialLimit = 3.0f;
	public bool showAd = false;
	public static float inGameInterstitialDelay = 0f;
	public static float interstitialDelay;
	public static string publisherId = "pub-XXXXXXXXXXXXXXXX";
	public static string entryInterstitial = "ca-app-pub-XXXXXXXXXXXXXXXX/ENTRY_INTERSTITIAL_ID";
	public static string gameInterstitial = "ca-app-pub-XXXXXXXXXXXXXXXX/GAME_INTERSTITIAL_ID";
	public static float entryInterstitialDelay = 1.3f;
	private bool locked = false;
	
	void Awake(){
		Init ();
	}

	void Init(){
		DontDestroyOnLoad (gameObject);
		instance = this;
		AdMobUniversal.Init(publisherId);
		AdMobUniversal.RequestInterstitial(entryInterstitial);
		Debug.Log("[ADMOB] requestInterstital: "+entryInterstitial);
	}
	
	public static void CreateBanner(){}
	
	public void ShowInterstitialAfterDelay(){
		if(Global.inGame) return;
		AdMobUniversal.ShowInterstitial();
	}

	public void ButtonPressed(){
		AdMobUniversal.ShowInterstitial();
	}

	/// <summary>
	/// The locked flag lets only one 30-second retry be pending, so repeated failure callbacks do
	/// not stack requests.
	/// </summary>
	public void RequestAgain(){
		if(locked) return;
		locked = true;
		Invoke("Req", 30.0f);
	}

	private void Req(){
		AdMobUniversal.RequestInterstitial(gameInterstitial);
		locked = false;
	}

	public void ShowInGameAd(){
		Debug.Log("ShowInGameAd: showAd = "+showAd);
		// showAd starts false, so the first call only arms it and the second call shows the ad;
		// the pattern repeats after that.
		if(showAd){
			Invoke("ShowInterstitialAfterDelay", inGameInterstitialDelay);
			showAd = false;
		}else{	
			showAd = true;
		}
	}
}
