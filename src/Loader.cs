/*
 * Keeps a looping Loading label running while it loads the MainMenu scene asynchronously, and sets
 * up frame rate, ratings, shaders, game services, analytics, notifications and menu music. The
 * object survives the scene change. Once the scene has loaded, it waits for an interstitial ad,
 * then destroys itself and schedules the ad on AdManager if one is ready.
 */
using UnityEngine;
using System.Collections;

public class Loader : MonoBehaviour
{
	public static bool isLoading = true;
    public TextMesh loading;
    private float adLoadTimeout = 5f;
    void Awake()
    {
        Debug.Log("size: " + Screen.width);
        Application.targetFrameRate=60;
        RatingManager.Init();
        Shader.WarmupAllShaders();
        // Keeps this object, and so its Load and LoadingText coroutines, alive across the MainMenu
        // scene load.
        DontDestroyOnLoad(gameObject);
        this.StartCoroutine(LoadingText);
        // -1 is Unity's never-sleep value, so the screen stays on.
        Screen.sleepTimeout=-1;
    }

    void Start()
    {
        PlayerPrefs.SetInt("Buy",1);
        Debug.Log("ShopManager.Init ()");
        Application.backgroundLoadingPriority = ThreadPriority.Low;

        // Start loading scene first
        this.StartCoroutine(Load);
        
        GameServices.Init();
		AnalyticsManager.Init();
		AnalyticsManager.EnteredMenu();
        Notifications.Set();
        
        NoDestroyControl.audioSource.volume = PlayerPrefs.GetFloat("menuVolume", 0.5f);
        NoDestroyControl.audioSource.Play();
    }

    
    IEnumerator Load()
    {
        Debug.Log("Load");
        AsyncOperation asyncOp = Application.LoadLevelAsync("MainMenu");

        while (!asyncOp.isDone)
        {
            yield return null;
        }

        // Scene Loaded -- Check Ad Status
        yield return this.StartCoroutine(WaitForInterstitialCache);
    }

    private IEnumerator WaitForInterstitialCache()
    {
        Debug.Log("[Loader] Waiting for interstitial");
        // Counted down by frame time, so with 5 it gives up after about five seconds even if no ad
        // arrives.
        float timeout = adLoadTimeout;
        // Waits until the ad is ready, at most 5 seconds.
        while (!AdMobUniversal.IsInterstitialReady() && timeout > 0f)
        {
            while(timeout > 0f && !AdMobUniversal.IsInterstitialReady())
            {
                timeout -= Time.deltaTime;
                yield return null;
            }
        }
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(1f);
        // Unity defers the destruction to the end of the frame, so the lines below still run in
        // this step.
        Destroy(gameObject);

        if (AdMobUniversal.IsInterstitialReady())
        {
            // Invoke works by method name, so the string must match a method on AdManager.
            AdManager.instance.Invoke("ShowInterstitialAfterDelay", AdManager.entryInterstitialDelay);
        }
        Debug.Log("[Loader] Self destructing");
    }
    
    private void LoadName()
    {
        if (PlayerPrefs.GetInt ("FirstTime", 0) == 0) {
			PlayerPrefs.SetInt ("FirstTime", 1);
			string name = "Player" + Random.Range(0,10);
        }
    }

    IEnumerator LoadingText()
    {
        loading.text = "Loading";
        loading.text += ".";

        yield return new WaitForSeconds(0.5f);

        loading.text += ".";

        yield return new WaitForSeconds(0.5f);

        loading.text += ".";

        yield return new WaitForSeconds(0.5f); 

        // Restarts itself, so the label steps through one, two and three dots every half second
        // for as long as this object lives.
        this.StartCoroutine(LoadingText);
    }
   
}
