/*
 * Colours the normal and survival mode buttons to show which one MenuController.gameMode selects,
 * and keeps survival locked until the saved Level is above 4.
 */
using UnityEngine;

public class ModesMenuController : MonoBehaviour {
    public GameObject[] normalButtonObjects;

    public GameObject[] survivalButtonObjects;

    public Color selectedColor;
    public Color notSelectedColor;
    public Color lockedColor;

    public GameObject lockText;

    private bool survLocked = true;
	// Use this for initialization
	void Start ()
	{
	    // Saved Level 4 or lower keeps survival locked; Level 5 unlocks it.
	    LockSurvival(PlayerPrefs.GetInt("Level", 1) <= 4);
	    ChangeAppearance();
	}

    public void SetNormalMode()
    {
        MenuController.gameMode = MenuController.GameModes.normalMode;
        ChangeAppearance();
    }

    public void SetSurvivalMode()
    {
        if (survLocked)
            return;
        MenuController.gameMode = MenuController.GameModes.survivalMode;
        ChangeAppearance();
    }

    public void ChangeAppearance()
    {
        foreach (GameObject item in normalButtonObjects)
        {
            item.renderer.material.color = MenuController.gameMode == MenuController.GameModes.normalMode ? selectedColor : notSelectedColor;
        }
        // Locked survival buttons keep the lockedColor that LockSurvival painted.
        if(survLocked)
            return;
        foreach (GameObject item in survivalButtonObjects)
        {
            item.renderer.material.color = MenuController.gameMode == MenuController.GameModes.survivalMode ? 
                selectedColor : 
                notSelectedColor;
        }
    }

    public void LockSurvival(bool value)
    {
        Debug.Log("LockSurvival - " + value);
        survLocked = value;
        // Every survival button gets lockedColor whatever the value, so an unlocked state needs
        // ChangeAppearance afterwards to recolour them, as Start does.
        foreach (GameObject item in survivalButtonObjects)
        {
            item.renderer.material.color = lockedColor;
        }
        lockText.SetActive(value);
    }
}
