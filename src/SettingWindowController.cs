/*
 * Runs one shop window with a top and a bottom item row: weapon and grenade, or health and armor,
 * depending on windowType. Each frame it fills empty price labels from ShopManager. From each
 * item's PlayerPrefs ownership flag and timer key, it marks the slot buttons selected, disables
 * their taps and shows a countdown. Slot II is bought by watching a rewarded video through
 * MainBasic, or shows the no-videos popup and lock when none is available; slot III is bought
 * through ShopManager.Buy.
 */
using UnityEngine;
using System;

public class SettingWindowController : MonoBehaviour {
    public enum WindowType
    {
        none,
        weaponWindow,
        geneticWindow
    }

    public WindowType windowType;
    /// <summary>
    /// Index 0 holds the slot II button and index 1 the slot III button, as the Buy methods check
    /// them.
    /// </summary>
    public GameObject[] topButtons = new GameObject[4];
    public GameObject[] bottomButtons = new GameObject[4];
    public TextMesh timeTop;
    public TextMesh timeBottom;

    public WeaponButtonController topBuyButtonControllers;
    public WeaponButtonController bottomButtonControllers;

	void Start ()
	{
	
	}
	
	void Update ()
	{
	    // A price is written only while the label is empty, so the store string is fetched every
	    // frame until it is non-empty and then kept.
	    if (topBuyButtonControllers.priceObjects[0].GetComponent<TextMesh>().text.Length <= 0)
	    {
	        string priceStr = string.Empty;
	        if (windowType == WindowType.weaponWindow)
	            priceStr = ShopManager.WeaponSlotIII.localizedPriceString;
            else if (windowType == WindowType.geneticWindow)
                priceStr = ShopManager.HealthSlotIII.localizedPriceString;
	        topBuyButtonControllers.priceObjects[0].GetComponent<TextMesh>().text = priceStr;
	    }

        if (bottomButtonControllers.priceObjects[0].GetComponent<TextMesh>().text.Length <= 0)
        {
            string priceStr = string.Empty;
            if (windowType == WindowType.weaponWindow)
                priceStr = ShopManager.GrenadeSlotIII.localizedPriceString;
            else if (windowType == WindowType.geneticWindow)
                priceStr = ShopManager.ArmorSlotIII.localizedPriceString;
            bottomButtonControllers.priceObjects[0].GetComponent<TextMesh>().text = priceStr;
        }
        
        if (windowType == WindowType.weaponWindow)
        {
            // An owned item, flag 1, marks both slot buttons selected, the slot II one with centre
            // selection, and hides the timer.
            if (PlayerPrefs.GetInt("Gun", 0) == 1)
            {
                ChangeButtonAppearance(0, true, true, true);
                ChangeButtonAppearance(1, true, true);
                timeTop.gameObject.SetActive(false);
            }
            else if (Global.TimeElapsed("GunTime"))
            {
                ChangeButtonAppearance(0, true, true);
                // When TimeElapsed reports true, slot II shows as selected and the timer shows
                // Global.lockTime minus the elapsed time.
                TimeSpan dt = Global.lockTime - Global.GetTimeDelta("GunTime");
                // Only the minutes and seconds parts are shown, so a remaining 4 minutes 7 seconds
                // reads 04:07 and whole hours are left out.
                timeTop.text = string.Format("{0:D2}:{1:D2}", dt.Minutes, dt.Seconds);
                timeTop.gameObject.SetActive(true);
            }
            else
            {
                // Otherwise slot II shows unselected and tappable, and the timer is hidden.
                ChangeButtonAppearance(0, true, false);
                timeTop.gameObject.SetActive(false);
            }

            if (PlayerPrefs.GetInt("Grenade", 0) == 1)
            {
                ChangeButtonAppearance(0, false, true, true);
                ChangeButtonAppearance(1, false, true);
                timeBottom.gameObject.SetActive(false);
            }
            else if (Global.TimeElapsed("GrenadeTime"))
            {
                ChangeButtonAppearance(0, false, true);
                TimeSpan dt = Global.lockTime - Global.GetTimeDelta("GrenadeTime");
                timeBottom.text = string.Format("{0:D2}:{1:D2}", dt.Minutes, dt.Seconds);
                timeBottom.gameObject.SetActive(true);
            }
            else
            {
                ChangeButtonAppearance(0, false, false);
                timeBottom.gameObject.SetActive(false);
            }
        }
        else if (windowType == WindowType.geneticWindow)
        {
            // Follows the same rules as the weapon rows, with Health and HealthTime for the top
            // row and Armor and ArmorTime for the bottom.
            if (PlayerPrefs.GetInt("Health", 0) == 1)
            {
                ChangeButtonAppearance(0, true, true, true);
                ChangeButtonAppearance(1, true, true);
                timeTop.gameObject.SetActive(false);
            }
            else if (Global.TimeElapsed("HealthTime"))
            {
                TimeSpan dt = Global.lockTime - Global.GetTimeDelta("HealthTime");
                timeTop.text = string.Format("{0:D2}:{1:D2}", dt.Minutes, dt.Seconds);
                timeTop.gameObject.SetActive(true);
                ChangeButtonAppearance(0, true, true);
            }
            else
            {
                ChangeButtonAppearance(0, true, false);
                timeTop.gameObject.SetActive(false);
            }

            if (PlayerPrefs.GetInt("Armor", 0) == 1)
            {
                ChangeButtonAppearance(0, false, true, true);
                ChangeButtonAppearance(1, false, true);
                timeBottom.gameObject.SetActive(false);
            }
            else if (Global.TimeElapsed("ArmorTime"))
            {
                TimeSpan dt = Global.lockTime - Global.GetTimeDelta("ArmorTime");
                timeBottom.text = string.Format("{0:D2}:{1:D2}", dt.Minutes, dt.Seconds);
                timeBottom.gameObject.SetActive(true);
                ChangeButtonAppearance(0, false, true);
            }
            else
            {
                ChangeButtonAppearance(0, false, false);
                timeBottom.gameObject.SetActive(false);
            }
        }
	}

    private void ChangeButtonAppearance(int index, bool up, bool select, bool ceneterSelection = false)
    {
        GameObject go = up ? topButtons[index] : bottomButtons[index];
        if (go.GetComponent<WeaponButtonController>())
            go.GetComponent<WeaponButtonController>().Select(select, ceneterSelection);
        // A selected button has its BoolButton disabled, so an owned or timed slot can't be tapped
        // again.
        if (go.GetComponent<BoolButton>())
            go.GetComponent<BoolButton>().enabled = !select;
    }

    public void Buy2ndTop()
    {
        // A selected slot II button, owned or with its timer running, ignores the tap.
        if (topButtons[0].GetComponent<WeaponButtonController>().selected)
            return;

        // Without an available video, the lock and the no-videos popup are shown instead;
        // NoVideosPopup.Close or Escape in the menu hides them.
        if (MainBasic.instance.adsAvailable)
        {
            if (windowType == WindowType.weaponWindow)
                MainBasic.instance.PlayV4VC(ShopManager.PurchableType.weaponSlotII);
            else if (windowType == WindowType.geneticWindow)
                MainBasic.instance.PlayV4VC(ShopManager.PurchableType.healthSlotII);
        }
        else
        {
            MainBasic.instance.ToggleLock(true);
            MainBasic.instance.ToggleNoVideoPopup(true);
        }
    }

    public void Buy3rdTop()
    {
        // Slot III goes through the store purchase instead of a video.
        if (topButtons[1].GetComponent<WeaponButtonController>().selected)
            return;

        if (windowType == WindowType.weaponWindow)
            ShopManager.instance.Buy(ShopManager.PurchableType.weaponSlotIII);
        else if (windowType == WindowType.geneticWindow) 
            ShopManager.instance.Buy(ShopManager.PurchableType.healthSlotIII);
    }

    public void Buy2ndBottom()
    {
        // Works like Buy2ndTop for the bottom row: grenade or armor slot II by video.
        if (bottomButtons[0].GetComponent<WeaponButtonController>().selected)
            return;

        if (MainBasic.instance.adsAvailable)
        {
            if (windowType == WindowType.weaponWindow)
                MainBasic.instance.PlayV4VC(ShopManager.PurchableType.grenadeSlotII);
            else if (windowType == WindowType.geneticWindow)
                MainBasic.instance.PlayV4VC(ShopManager.PurchableType.armorSlotII);
        }
        else
        {
            MainBasic.instance.ToggleLock(true);
            MainBasic.instance.ToggleNoVideoPopup(true);
        }
    }

    public void Buy3rdBottom()
    {
        if (bottomButtons[1].GetComponent<WeaponButtonController>().selected)
            return;

        if (windowType == WindowType.weaponWindow)
            ShopManager.instance.Buy(ShopManager.PurchableType.grenadeSlotIII);
        else if (windowType == WindowType.geneticWindow)
            ShopManager.instance.Buy(ShopManager.PurchableType.armorSlotIII);
    }
}
