/*
 * Runs the tutorial in three stages. ShowInterface steps through tutorialObjects one tap at a
 * time, KillBug activates a single bug and waits for it to disappear, and KillWave spawns a
 * five-enemy wave. Status calls BugKilled for each enemy death and Reset when the player dies.
 * Five kills in the wave stage save a completion flag and load the main menu.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy; Status checks it to decide how deaths behave in
	/// the tutorial.
	/// </summary>
	public static TutorialController instance = null;

	public GameObject[] tutorialObjects;

	public GameObject bugToKill;
	public GameObject bugWave;
	public GameObject playerStatus;

	public TextMesh tutorialText;
	public GameObject continueText;

	[System.NonSerialized]
	public TutorialState state = TutorialState.ShowInterface;

	/// <summary>
	/// Seconds a step must stay on screen before a tap can advance it.
	/// </summary>
	public float tapeDelay = 2.0f;

	private float time;

	/// <summary>
	/// -1 means no step is shown yet; the first step appears by itself once the delay passes, with
	/// no tap needed.
	/// </summary>
	private int index = -1;
	private int waveBugKilled;

	private GameObject currentWave;

	public enum TutorialState
	{
		ShowInterface,
		KillBug,
		KillWave
	}

	/// <summary>
	/// Latches a touch so that a held finger advances only one step; it clears once all touches
	/// lift.
	/// </summary>
	private bool taped = false;
	
	/// <summary>
	/// True while Reset rebuilds the wave; BugKilled will not complete the tutorial while it is
	/// set.
	/// </summary>
	private bool reseting = false;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		time = tapeDelay;

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Pausing also freezes the step timer.
		if (Global.pause)
			return;

		if (state == TutorialState.ShowInterface)
		{
			if (time <= 0)
			{
				continueText.SetActive(true);
			}
			if (time <= 0 && (index == -1 || (Input.touches.Length > 0 && !taped)))
			{
				taped = true;
				NewStep();
			}
			else if (Input.touches.Length == 0)
			{
				taped = false;
			}
			time -= Time.deltaTime;
		}
		else if (state == TutorialState.KillBug)
		{
			// A destroyed bug compares equal to null in Unity, which moves the tutorial on to the
			// wave stage.
			if (bugToKill == null)
				KillWave();
		}
	}

	public void NewStep()
	{
		if (index >= 0 && index < tutorialObjects.Length)
			tutorialObjects[index].SetActive(false);

		++index;

		// After the last object the bug stage starts. Text is set only for indices 0–4, so any
		// further step keeps the previous text.
		if (index >= tutorialObjects.Length)
		{
			KillBug();
			return;
		}
		tutorialObjects[index].SetActive(true);
		continueText.SetActive(false);

		if (index == 0)
		{
			tutorialText.text = "STAMINA: if you waste it,\nyou will lose";
		}
		else if (index == 1)
		{
			tutorialText.text = "RADAR: it shows\nyour enemies";
		}
		else if (index == 2)
		{
			tutorialText.text = "Swipe to look around";
		}
		else if (index == 3)
		{
			tutorialText.text = "Tap to shoot,\nhold to autofire";
		}
		else if (index == 4)
		{
			tutorialText.text = "Tap to use grenade";
		}
		time = tapeDelay;
	}

	private void KillBug()
	{
		state = TutorialState.KillBug;
		bugToKill.SetActive(true);
		tutorialText.text = "Kill Bug";
		continueText.SetActive(false);
	}

	private void KillWave()
	{
		state = TutorialState.KillWave;
		tutorialText.text = "Kill Wave,\nGrenade makes area damage";
		
		FindObjectOfType<GameManager>().EnemysCount = 5;

		currentWave = (GameObject)Instantiate(bugWave, new Vector3(-20, 0, -1), Quaternion.identity);
		Enemys[] enemys = currentWave.GetComponentsInChildren<Enemys>();
		Debug.Log("enemys = " + enemys.Length);

		// The shared enemy list is replaced with the wave's enemies; it must have at least as many
		// slots as the wave has enemies, or the loop throws.
		System.Array.Clear(EnemyList.points, 0, EnemyList.points.Length);
		for (int i = 0; i < enemys.Length; ++i)
		{
			EnemyList.points[i] = enemys[i].gameObject;
		}

		// Shows the grenade step again, since area damage helps against the wave.
		tutorialObjects[4].SetActive(true);
	}

	public void BugKilled()
	{
		if (state == TutorialState.KillWave)
		{
			++waveBugKilled;

			Debug.Log("BugKilled, waveBugKilled: " + waveBugKilled);
            Debug.Log("reseting3 - " + reseting);
            // The threshold of 5 matches the EnemysCount set for the wave, and kills count only in
            // the KillWave stage.
            if (waveBugKilled >= 5 && !reseting)
			{
				tutorialText.text = "Tutorial Complete";
                Invoke("EndTutorial", 3.0f);
			}
		}

	}

    public void EndTutorial()
    {
        Debug.Log("EndTutorial");
        PlayerPrefs.SetInt("Tutorial", 1);
        MenuController.afterTutorial = true;
        Application.LoadLevel("MainMenu");
    }

	public void Reset()
	{
        reseting = true;

		Debug.Log("reseting1 - " + reseting);

		tutorialText.text = "Try Again";
		waveBugKilled = 0;
		Debug.Log("Reset - waveBugKilled: " + waveBugKilled);

		// The old wave is replaced by a fresh one at the same position, and the kill count
		// restarts from zero.
		Destroy(currentWave);

		currentWave = null;

		currentWave = (GameObject)Instantiate(bugWave, new Vector3(-20, 0, -1), Quaternion.identity);
		
		FindObjectOfType<GameManager>().EnemysCount = 5;

		Enemys[] enemys = currentWave.GetComponentsInChildren<Enemys>();
		

		System.Array.Clear(EnemyList.points, 0, EnemyList.points.Length);
		for (int i = 0; i < enemys.Length; ++i)
		{
			EnemyList.points[i] = enemys[i].gameObject;
		}

		reseting = false;
		Debug.Log("reseting2 - " + reseting);
	}

	void OnDestroy()
	{
		instance = null;

        // Leaving the scene queues an interstitial ad if one is ready.
        if (AdMobUniversal.IsInterstitialReady())
            AdManager.instance.Invoke("ShowInterstitialAfterDelay", AdManager.inGameInterstitialDelay);
	}
}
