/*
 * Runs a rate-the-app prompt. TryRate and TryRatenoAD allow it once per session, and only while
 * the "rated" preference is still 0. Show opens the prompt and hooks the global back event to
 * Leater. Each of the three choices sets Global.justRated and hides the MenuController lock
 * object. YesRate and NoRate also store the rated flag. YesRate then fires GoRate and closes,
 * while NoRate swaps the Main panel for Thanks.
 */
using UnityEngine;

public class AppRater : MonoBehaviour 
{
	public static System.Action AppRate = null;
	public static System.Action GoRate;
	
	public GameObject Thanks;
	public GameObject Main;
	
	/// <summary>
	/// Both Try methods set this and require it to be false, and nothing shown resets it, so after
	/// the first true they return false for the rest of the run.
	/// </summary>
	public static bool sesionshow = false;
	
	public bool TryRate()
	{
		if(PlayerPrefs.GetInt("rated",0) == 0 && !sesionshow)
		{	
			sesionshow = true;
			return true;
		}
		else
		{
			return false;
		}
	}
	public bool TryRatenoAD()
	{
		if(PlayerPrefs.GetInt("rated",0) == 0 && !sesionshow)
		{	
			sesionshow = true;
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public static void Rate()
	{
		if(AppRate != null)
		{
			AppRate();
		}
		
	}
	
	
	public static void Rated()
	{
		PlayerPrefs.SetInt("rated",1);
	}
	
	
	private void YesRate()
	{
		Debug.Log("YesRate");
		Global.justRated = true;
		
		if(GameObject.FindObjectOfType<MenuController>())
		{
			GameObject.FindObjectOfType<MenuController>().lockObject.SetActive(false);
		}
		
		Rated();
		if(GoRate != null)
		{
			GoRate();
		}
		
		Back();
	}
	
	private void NoRate()
	{
		Debug.Log("NoRate");
		Global.justRated = true;
		if(GameObject.FindObjectOfType<MenuController>())
		{
			GameObject.FindObjectOfType<MenuController>().lockObject.SetActive(false);
		}
		Rated();
		Thanks.SetActive(true);
		Main.SetActive(false);
	}
	private void Leater()
	{
		Debug.Log("Leater");
		Global.justRated = true;
		if(GameObject.FindObjectOfType<MenuController>())
		{
			GameObject.FindObjectOfType<MenuController>().lockObject.SetActive(false);
		}
		// Unsubscribing (here and in Back) keeps the handler added in Show to one run per showing.
		Global.Back -= Leater;
		Back();
	}
	
	private void Back()
	{	
		Debug.Log("appback");
		Global.Back -= Leater;
		gameObject.SetActive(false);
		Time.timeScale = 1;
		
		// The literal text "null" means stay in the current scene; any other value is passed to
		// LoadLevel.
		if(sceneexit != "null")
    	{
   			Application.LoadLevel(sceneexit);
    	}
	}

	public string sceneexit;
	private void Show()
	{
		Global.Back += Leater;
		gameObject.SetActive(true);

	}
}
