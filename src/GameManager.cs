/*
 * Tracks score, wave and enemy counters for a level and keeps a running average FPS. It also
 * watches the player's Status: when HP reaches zero outside the tutorial, it shows YouAreDead and
 * starts End. End fades out, saves the score to PlayerPrefs, and after 2 seconds loads endscene.
 * Score carries between scenes through Global.score, which Start reads and OnDestroy writes back.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	public int Wave = -1;
	public int EnemysCount = -1;
	public int Score;
	public int waveCount;
	public Status player;
	public string endscene;
	public static bool updateScore = true;
	private bool playing = true;
	public GameObject YouAreDead;
	public bool tutorial;
	public bool waveActive;
	private int frameCount;
	private float timeSum;
	public static float avrFPS;
	
	void OnDestroy() {
		Global.score = Score;
		Global.inGame = false;
	}
	
	void Start() {
		avrFPS = 0.0f;
		Global.inGame = true;
		playing = true;
		Score = 0;
		updateScore = true;
		Score = Global.score;
	}
	
	public void AddScore(int score) {
		if(!tutorial) {
			// Each scored kill lowers the enemy count by one. In the tutorial, neither the count
			// nor the score changes.
			EnemysCount--;
			Score += score;
			
			if(GameObject.Find("SoundEffects")) {
				GameObject.Find("SoundEffects").GetComponent("SoundEffects").SendMessage("ComboSound");
			}
		}
	}
	
	void  Update () {
		if (playing == true) {
			timeSum += Time.deltaTime;
			// This averages over every frame since Start; for example, 120 frames in 4 seconds
			// gives 30 FPS. Counting stops once playing is false.
			var averageDeltaTime = timeSum / (++frameCount);
			avrFPS = 1.0f / averageDeltaTime;
			if(player != false && player.Hp <= 0) {
				// Death is only handled when this object has a Fadein, because End calls its
				// FadeOut.
				if(GetComponent<Fadein>() != false) {
					if(TutorialController.instance == null) {
						// Clearing playing makes death handling run only once.
						playing = false;
						if(GameObject.Find("SoundEffects")) {
							GameObject.Find("SoundEffects").GetComponent("SoundEffects").SendMessage("DeadSound");
						}
						YouAreDead.SetActive(true);
						StartCoroutine("End");
					}
					else {
						// In the tutorial, the player is refilled instead of the game ending.
						TutorialController.instance.Reset();
						player.Hp = player.HpMaxCurrent;
						player.Armor = player.ArmorMaxCurrent;
					}	
				}
			}
		}
	}
	
	public IEnumerator End() {
		GetComponent<Fadein>().FadeOut();
		
		PlayerPrefs.SetInt("SavedScores", 1);
		PlayerPrefs.SetInt("LastScore", Score);
		
		yield return new WaitForSeconds(2f);
		// updateScore is left true only when the current scene is "Surv".
		if(Application.loadedLevelName != "Surv") {
			updateScore = false;
		}
		Application.LoadLevel(endscene);
	}
}
