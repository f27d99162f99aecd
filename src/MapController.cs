/*
 * Runs the level-select map: it greys out levels past the saved progress, highlights the chosen
 * level with its title and briefing, and starts that level's scene. SetLevel keeps Global.currLv
 * in step with the highlighted entry, and Play reads it to pick the scene. The loading flag set by
 * Play drives the dot animation in Update and blocks any further taps.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
	public LevelController[] levels;
	public TextMesh headerText;
	public TextMesh loadingText;
	public TextMesh levelText;
	public GameObject lockObject;
	private bool loading=false;

	private AppRater rater;

	void Awake ()
	{
		UpdateMap ();
		// Preselects the saved Level only when a MenuController exists; a saved 11 is clamped to
		// 10.
		if (FindObjectOfType<MenuController> ())
			SetLevel (PlayerPrefs.GetInt ("Level", 1));
	}

	
	private float loadingTime = 2f;

	void Update ()
	{
		if (loading) {
			Debug.Log ("loading in map");
			loadingTime -= Time.deltaTime;
			loadingText.text = "LOADING";
			// Adds one dot per half second of the 2-second cycle: at loadingTime 0.8 two checks
			// pass and the label reads LOADING..
			int count = 0;
			if (loadingTime < 1.5f)
				count ++;
			if (loadingTime < 1f)
				count ++;
			if (loadingTime < 0.5f)
				count ++;

			for (int i = 0; i < count; i++)
				loadingText.text += ".";
			if (loadingTime < 0f)
				loadingTime = 2f;
		}
	}

	public void UpdateMap ()
	{
		for (int i=0; i < levels.Length; i++) {
			// With saved Level 3, indices 0 to 2 get false and every later index gets true.
			levels [i].GreyOut (i >= PlayerPrefs.GetInt ("Level", 1));
		}
	}
	
	public void SetLevel (int index)
	{
		if (index > 10)
			index = 10;
		
		// Only unlocked levels are accepted; 0, negatives and levels past the saved Level leave
		// the selection unchanged.
		if (index > 0 && index <= PlayerPrefs.GetInt("Level",1)) {
			
			// Global.currLv must already be a valid 1-based entry, since it indexes the old
			// selection to clear.
			levels[Global.currLv-1].selection.SetActive(false);
			
			levels [index - 1].selection.SetActive (true);
			Global.currLv = index;
			
			if(index==1){
				headerText.text= "Aliens\nInvasion";
				levelText.text ="Aliens Have\nAttacked\nYour City!";
			}
			else if(index==2){
				headerText.text= "City\nWarZone";
				levelText.text ="The War\nHas Begun.";
			}
			else if(index==3){
				headerText.text= "Road of\nDeath";
				levelText.text ="Defend Your\nSupplies!";
			}
			else if(index==4){
				headerText.text= "Near the\nDocks";
				levelText.text ="Clear the Docks\nfor Citizens.";
			}
			else if(index==5){
				headerText.text= "Horror in\nHarbor ";
				levelText.text ="Aliens Try to\nGet in the Ship!\nStop Them!";
			}
			else if(index==6){
				headerText.text= "Swarm in\nAirport";
				levelText.text ="People Want to\nEscape.\nClear Airport.";
			}
			else if(index==7){
				headerText.text= "Infected\nArea";
				levelText.text ="The City is\nDestroyed.\nRevenge Time!";
			}
			else if(index==8){
                headerText.text= "Suprising\nTrap";
                levelText.text ="You are in Trap.\nSurvive!";
			}
			else if(index==9){
				headerText.text= "Plague on\nthe Horizon";
				levelText.text ="The Hive is Near.\nKill Defenders!";
			}
			else if(index==10){
				headerText.text= "The Hive";
                levelText.text ="Kill Servants of\nThe Breeding\nQueen!";
			}
        }	
	}
	
	public void SetLevel ()
	{
		if (loading)
			return;

		for (int i=0; i<levels.Length; i++) {
			if (levels [i] == BoolButton.tapedObject.GetComponent<LevelController> ()) {
				Debug.Log ("SetLevel - SetLevel");
				SetLevel (i + 1);
				break;
			}
		}
	}

	public void Play ()
	{
		Debug.Log ("map - play1, loading - " + loading);
		if (loading)
			return;
		
		// Replaying a level at or below the previous one resets the score and turns off score
		// updating.
		if (Global.currLv <= Global.previousLevel) {
			GameManager.updateScore = false;
			Global.score = 0;
		}
		if (Global.currLv == 1 && PlayerPrefs.GetInt("Intro",0) == 0) {
            Application.LoadLevelAsync ("intro");
		}
		else{
			// Scene names are sc plus the level number, so level 4 loads sc4; only this branch
			// stores the operation in Global.loadOperation.
			string scene = "sc";
            scene += Global.currLv.ToString ();
			Global.loadOperation = Application.LoadLevelAsync (scene);
		}
		loading = true;
		Debug.Log ("map - play2, loading - " + loading);
		lockObject.SetActive (true);
	}

}
