/*
 * Keeps the aim selection buttons in step with the saved AimIndex and offers Game Services
 * sign-in, showing LOGGED IN once authenticated.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour
{
	public GameObject[] buttons;
	public TextMesh loggedText;

	void Start ()
	{
        
		SelectAim (PlayerPrefs.GetInt ("AimIndex", 2));
	}

	void Update ()
	{
		if (GameServices.IsPlayerAuthenticated ()) {
			loggedText.text = "LOGGED IN";
		}
	}

	public void ChooseAim1 ()
	{
        Debug.Log ("select 1");
        SelectAim (0);
	}
    
	public void ChooseAim2 ()
	{
        Debug.Log ("select 2");
        SelectAim (1);
	}
    
	public void ChooseAim3 ()
	{
        Debug.Log ("select 3");
        SelectAim (2);
	}

	public void LogIn ()
	{
		// Sign-in is tried only with network and only when not already signed in.
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return;

		if (!GameServices.IsPlayerAuthenticated ()) {
			GameServices.AuthenticatePlayer ();
		}
	}

	private void SelectAim (int index)
	{
		// An out-of-range index becomes 0 and is saved as such; with three buttons, a stored 5
		// selects the first.
		if (index < 0 || index >= buttons.Length)
			index = 0;

		PlayerPrefs.SetInt ("AimIndex", index);
		for (int i=0; i<buttons.Length; i++)
			if (buttons [i].GetComponent<WeaponButtonController> ())
				buttons [i].GetComponent<WeaponButtonController> ().Select (i == index, false);
	}
}
