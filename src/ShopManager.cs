/*
 * Runs in-app purchases for the slot-III upgrades and records rewarded-video slot-II unlocks in
 * PlayerPrefs. Start makes this object the persistent instance, wires the billing callbacks and
 * initialises billing, then caches the four purchasable items by id. A completed purchase reaches
 * AddSlot through onPurchased, which sets a flag for the matching item.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour 
{

	/// <summary>
	/// The slot-II values come from watched videos through VideoWatched. The slot-III values are
	/// bought through Buy.
	/// </summary>
	public enum PurchableType{
		none,
		weaponSlotII, weaponSlotIII,
		grenadeSlotII, grenadeSlotIII,
		healthSlotII, healthSlotIII,
	        armorSlotII, armorSlotIII	
	}

	public static PurchasableItem WeaponSlotIII;
	public static PurchasableItem GrenadeSlotIII;
	public static PurchasableItem HealthSlotIII;
	public static PurchasableItem ArmorSlotIII;

	public static ShopManager instance = new ShopManager();

	void Start () 
	{
		DontDestroyOnLoad (gameObject);
		instance = this;
		// Handlers are attached before fetching the items, so callbacks raised during
		// initialisation are received.
		Init ();
		Debug.Log ("Start - shop");
		WeaponSlotIII = Unibiller.GetPurchasableItemById ("com.zensazo_entertainment.deathfromspace.weapon");
		GrenadeSlotIII = Unibiller.GetPurchasableItemById ("com.zensazo_entertainment.deathfromspace.grenade");
		HealthSlotIII = Unibiller.GetPurchasableItemById ("com.zensazo_entertainment.deathfromspace.life");
		ArmorSlotIII = Unibiller.GetPurchasableItemById ("com.zensazo_entertainment.deathfromspace.armor");
	}
		
	/// <summary>
	/// Each call adds the handlers again, so calling Init twice makes every callback run twice.
	/// </summary>
	public static void Init()
	{
		Debug.Log ("unibil init");
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseComplete += onPurchased;
		Unibiller.onBillerReady += onInitialised;
		
		Unibiller.Initialise();
	}

	void Update(){
		// Once the store has returned localized prices, all four are logged on every frame after
		// that.
		if (WeaponSlotIII.localizedPriceString.Length > 0) { 
			Debug.Log ("WeaponSlotIII.localizedPriceString - " + WeaponSlotIII.localizedPriceString);
			Debug.Log ("GrenadeSlotIII.localizedPriceString - " + GrenadeSlotIII.localizedPriceString);
			Debug.Log ("HealthSlotIII.localizedPriceString - " + HealthSlotIII.localizedPriceString);
			Debug.Log ("ArmorSlotIII.localizedPriceString - " + ArmorSlotIII.localizedPriceString);
		
		}
	}
	
	public static void onInitialised (UnibillState result)
	{
		Debug.Log ("unibil - onInitialised - " + result);
		
	}
	
	public static void onTransactionsRestored (bool success)
	{
		Debug.Log("Transactions restored.");
	}

	
	public static void onPurchased (PurchasableItem item)
	{
		
		Debug.Log("buy");
		// Goes through the static instance, which Start has set to this live component.
		instance.AddSlot (item);
		Debug.Log("Purchase OK: " + item.Id);
		Debug.Log(string.Format("{0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount(item)));
	}
	
	
	public static void onCancelled (PurchasableItem item)
	{
		Debug.Log("Purchase cancelled: " + item.Id);
	}
	
	
	public static void onFailed (PurchasableItem item)
	{
		Debug.Log("Purchase failed: " + item.Id);
	}

	/// <summary>
	/// Items are matched by reference to the four cached items. The matching key is set to 1, and
	/// any other item is ignored.
	/// </summary>
	private void AddSlot(PurchasableItem item){
		
		if (item == WeaponSlotIII) {
			PlayerPrefs.SetInt ("Gun", 1);
		} else if (item == GrenadeSlotIII) {
			PlayerPrefs.SetInt ("Grenade", 1);
		} else if (item == HealthSlotIII) {
			PlayerPrefs.SetInt ("Health", 1);
		} else if (item == ArmorSlotIII) {
			PlayerPrefs.SetInt ("Armor", 1);
		}
	}

	/// <summary>
	/// Only the slot-III types start a purchase. None and the slot-II types do nothing here.
	/// </summary>
	public void Buy(PurchableType type){
		if (type == PurchableType.weaponSlotIII) {
			Unibiller.initiatePurchase (WeaponSlotIII);
		} else if (type == PurchableType.grenadeSlotIII) {
			Unibiller.initiatePurchase (GrenadeSlotIII);
		} else if (type == PurchableType.healthSlotIII) {
			Unibiller.initiatePurchase (HealthSlotIII);
		} else if (type == PurchableType.armorSlotIII) {
			Unibiller.initiatePurchase (ArmorSlotIII);
		}
	}

	/// <summary>
	/// Stores the current local time as a culture-formatted string under a per-slot key. Types
	/// other than the four slot-II values store nothing.
	/// </summary>
	public void VideoWatched(PurchableType type){
		Debug.Log ("VideoWatched - " + type);
		if(type == PurchableType.weaponSlotII){
			PlayerPrefs.SetString ("GunTime", System.DateTime.Now.ToString ());
		}else if(type == PurchableType.grenadeSlotII){
			PlayerPrefs.SetString ("GrenadeTime", System.DateTime.Now.ToString ());
		}if(type == PurchableType.healthSlotII){
			PlayerPrefs.SetString ("HealthTime", System.DateTime.Now.ToString ());
		}else if(type == PurchableType.armorSlotII){
			PlayerPrefs.SetString ("ArmorTime", System.DateTime.Now.ToString ());
		}
	}
}	
