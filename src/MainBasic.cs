using UnityEngine;

/// <summary>
/// Persistent AdColony bridge. MainSettings creates it at runtime and calls Initialize on it.
/// </summary>
public class MainBasic : MonoBehaviour {
	private string version; 

	private string appId;
	
	public string v4vcId_1;
	public string v4vcId_2;
	public string v4vcId_3;
	public string v4vcId_4;

	public static MainBasic instance;
	private GameObject lockObjInstance;
	public GameObject noVideosObjInstance;
	public bool adsAvailable = false;
	public AdColony adColony;
	private ShopManager.PurchableType currentPurchableType;
	private int currGunSlot = int.MaxValue;
	
	void Awake(){
		DontDestroyOnLoad (transform.gameObject);
	}
	
	///<summary>
	/// Initialize AdColony SDK
	///</summary>
	public void Initialize(string version, string appId, GameObject lockObj, GameObject noVideoObj, string v4vcId_1, string v4vcId_2, string v4vcId_3, string v4vcId_4) {
		Debug.Log ("[ADCOLONY] Initialize called. ");
		// instance is set here, not in Awake, so it stays null until Initialize runs.
		instance = this;
		
		this.version = version;
		this.appId = appId;
		this.v4vcId_1 = v4vcId_1;
		this.v4vcId_2 = v4vcId_2;
		this.v4vcId_3 = v4vcId_3;
		this.v4vcId_4 = v4vcId_4;
		
		// The lock and popup clones must exist before any callback toggles them, so they are built
		// before Configure.
		SetListeners ();
		SetLock (lockObj);
		SetNoVideoPopup(noVideoObj);
		// Zone order is weapon, grenade, health, armour, matching the v4vcId fields and the
		// MainSettings arguments.
		AdColony.Configure( version, //App version
		                    appId, //AdColony app ID 
		                    new string[] {v4vcId_1, v4vcId_2, v4vcId_3, v4vcId_4}); //AdColony zone IDs
	}
	
	private void SetListeners(){
		Debug.Log ("[ADCOLONY] Set listeners called.");
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;
		AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
	}
	
	private void SetNoVideoPopup(GameObject noVideoObj){	
		GameObject noVClone = Instantiate(noVideoObj) as GameObject;
		noVClone.transform.parent = gameObject.transform;
		noVClone.transform.localPosition = new Vector3(-0.2142805f, 0.8562856f, -1.580213f);
		noVideosObjInstance = noVClone;
		ToggleNoVideoPopup (false);
	}
	
	private void SetLock(GameObject lockObj){	
		GameObject lClone = Instantiate(lockObj) as GameObject;
		lClone.transform.parent = gameObject.transform;
		lClone.transform.localPosition = new Vector3(0,-12.22f,0.623f);
		lockObjInstance = lClone;
		ToggleLock (false);
	}
	
	public void ToggleNoVideoPopup(bool enabled){
		noVideosObjInstance.SetActive(enabled);
	}
	
	public void ToggleLock(bool enabled){
		lockObjInstance.SetActive(enabled);
	}

	///<summary>
	/// Play video with specified id
	///</summary>
	public void PlayVideo(string _id) {
		Debug.Log("[ADCOLONY] Play AdColony Video1");
		AdColony.ShowV4VC (false, _id);
	}
	
	/// <summary>
	/// Only the four slot-II types have a zone. For any other type the id stays empty.
	/// </summary>
	public void PlayV4VC(ShopManager.PurchableType type){
		string id = string.Empty;
		switch (type) {
			case ShopManager.PurchableType.armorSlotII: id = v4vcId_4; break;
			case ShopManager.PurchableType.grenadeSlotII: id = v4vcId_2; break;
			case ShopManager.PurchableType.healthSlotII: id = v4vcId_3; break;
			case ShopManager.PurchableType.weaponSlotII: id = v4vcId_1; break;
		}
		Debug.Log ("[AdColony] " + id);
		if (AdColony.IsV4VCAvailable (id)) {
			Debug.Log("[ADCOLONY] Do V4VC");
			// The reward callback carries no type, so this stored value decides which slot is
			// unlocked. A second request before the reward arrives overwrites it.
			currentPurchableType = type;
			// Game time stops and the lock overlay is shown before the video starts.
			Pause();
			ToggleLock(true);
			PlayVideo (id);
		}else{
			Debug.Log("[ADCOLONY] V4VC Not Available "+id);
		}
	}

	public void Pause(){
		// A timeScale of 0 freezes scaled time and physics, but Update still runs.
		Time.timeScale = 0.0f;
	}

	public void Resume(){
		Time.timeScale = 1.0f;
	}
	
	///<summary>
	/// Video start callback
	///</summary>
	private void OnVideoStarted() {
		Debug.Log("[ADCOLONY] On Video Started");
		Pause();
	}
	
	///<summary>
	/// Video finish callback
	///</summary>
	private void OnVideoFinished(bool ad_was_shown) {
		Debug.Log("[ADCOLONY] On Video Finished, and Ad was shown: " + ad_was_shown);
		// Time resumes and the lock is hidden whether or not the ad played.
		Resume();
		ToggleLock(false);
	}
	
	///<summary>
	/// Watched to complete callback V4VC
	///</summary>
	private void OnV4VCResult(bool success, string name, int amount) {
		if(success) {
			Debug.Log("[ADCOLONY] V4VC SUCCESS: name = " + name + ", amount = " + amount);
			// Grants the type saved in PlayV4VC; the reported name and amount are only logged.
			ShopManager.instance.VideoWatched(currentPurchableType);
		} else {
			Debug.LogWarning("[ADCOLONY] V4VC FAILED!");
		}
	}
	
	///<summary>
	/// Video availability change callback
	///</summary>
	///<Remarks>
	/// NOTE CAREFULLY: if your app start up, there will be a delay for AdColony engine to connect with their Ad server,
	/// So during this period, OnAdAvailabilityChange was called will indicate ad IS NOT AVAILABLE,
	/// which is intended behavior. ad will just be available a few seconds later after the connection is established.
	///</Remarks>
	private void OnAdAvailabilityChange(bool avail, string zone_id) {
		Debug.Log("[ADCOLONY] Ad Availability Changed to available=" + avail + " In zone: " + zone_id);
		// Keeps the last change from any zone, so one zone becoming unavailable clears the flag
		// for all zones.
		adsAvailable = avail;
	}
}
