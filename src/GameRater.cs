/*
 * Connects the native rating dialog to ads. ShowRater names this object as the plugin's callback
 * target and asks RatingManager to show the dialog. ButtonPressed shows an ad for "Remind" and
 * marks the game rated for any other option.
 */
using UnityEngine;

public class GameRater : MonoBehaviour
{
	public static GameRater instance;
	
	void Awake ()
	{	
		Debug.Log("Awake");
		instance = this;
		// Kept across scene loads so the callback name registered in ShowRater keeps pointing at a
		// live object.
		DontDestroyOnLoad(gameObject);
	}
	
	public void ButtonPressed(string option)
	{
		if (option.Equals("Remind"))
		{
			if ( MenuController.gameMode == MenuController.GameModes.normalMode )
			{
				if(PlayerPrefs.GetInt("RaterShowed",0) == 0)
				{
					AdManager.instance.showAd=true;
				}
				AdManager.instance.ShowInGameAd();
			}
			else
			{
				// Outside normal mode the interstitial is shown only after inGameInterstitialDelay
				// seconds.
				AdManager.instance.Invoke("ShowInterstitialAfterDelay", AdManager.inGameInterstitialDelay);
			}
		}
		else
		{
			PlayerPrefs.SetInt("rated",1);
			AdManager.instance.ShowInGameAd();
		}
		PlayerPrefs.SetInt("RaterShowed",1);
		if(GameObject.FindObjectOfType<MenuController>())
		{
			GameObject.FindObjectOfType<MenuController>().lockObject.SetActive(false);
		}
	}
	
	public bool ShowRater()
	{
		RatingAndroid.SetCallbackName(gameObject.name);
		
		return RatingManager.TryShowing();

	}
}
