/*
 * Spawns enemy waves within a level. Awake picks the first wave, using weighted random choice in
 * loop mode, and sets the difficulty. Update counts down, then fills the spawners round-robin
 * while keeping at most enemyMaxInScene enemies alive. EnemyAdded and EnemyKilled keep counts, and
 * once the whole wave has spawned and the scene is empty, WaveComplete pauses play and either
 * offers the next wave or finishes the level. NextWave resets the counters and picks the next
 * wave.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; Status uses it to report kills.
    /// </summary>
    public static WaveManager instance = null;

    public Wave[] waves;
    public Spawner[] spawnerList;
    public GameObject wavep;
    public GameObject map;
    public GameObject pausebutt;
    public GameObject flashObject;
    public GameObject completeWindow;

    public GameManager gameManager;

	public bool loopSpawn;

    public AudioClip bugSpawnSound;

    /// <summary>
    /// Enemies currently alive, and enemies spawned so far in this wave.
    /// </summary>
    int enemyInScene;
    int addedEnemy;

    public int enemyMaxInScene = 5;

    float time;

    public bool spawnenable;

    public float timeBeforeNewWave = 1.5f;
    public float timeBeforeStartWave = 3;

    public int difficultLevel = 1;

    public int waveNum;

    private int maxWave;

    bool startSpawn = true;

	private int currentIndex;
	private float maxProbality;

	private int currWave = 1;

    void Awake()
    {
        instance = this;
		Global.adShowedAfterLv = false;

        spawnenable = false;
        if (GameObject.Find("SoundEffects"))
        {
            GameObject.Find("SoundEffects").GetComponent("SoundEffects").SendMessage("StartSound");
        }
        time = timeBeforeStartWave;

        Time.timeScale = 1;
        // waveNum starts at 0 and WaveComplete continues while waveNum < currLv, so level 2 plays
        // three waves.
        maxWave = Global.currLv + 1;

        gameManager.Wave = currWave;
        gameManager.waveCount = maxWave;

		if (loopSpawn)
		{
			for (int i = 0; i < waves.Length; ++i)
			{
				maxProbality += waves[i].propabilty;
			}
			// Weighted choice over the waves' propabilty; subtracting 0.01 keeps value below the
			// total. With weights 1 and 3, a value below 1 picks wave 0.
			float value = UnityEngine.Random.Range(0, maxProbality - 0.01f);
			float temp = 0;
			int num = 0;
			for (int i = 0; i < waves.Length; ++i)
			{
				temp += waves[i].propabilty;
				if (value < temp)
				{
					num = i;
					break;
				}
			}
			waveNum = num;
            Debug.Log("waveNum = " + waveNum);
		}

		if (!loopSpawn)
			difficultLevel = Global.currLv;
		else 
		{
			// In loop mode difficulty starts at 1 and rises every 25 seconds.
			StartCoroutine("ChangeDifficultLevel");
			difficultLevel = 1;
		}
    }

	void Start()
	{
		gameManager.EnemysCount = waves[waveNum].totalBugCount;
	}

	IEnumerator ChangeDifficultLevel () 
	{
		while (true)
		{
			yield return new WaitForSeconds(25.0f);
			Debug.Log("difficultLevel++");
			++difficultLevel;
		}
	}

	public void EnemyAdded(int bugIndex)
	{
		++addedEnemy;
		++enemyInScene;

		waves[waveNum].BugAdded(bugIndex);
	}

	public void EnemyKilled()
	{
		--enemyInScene;

		// A wave ends only when every bug has been spawned and none are left alive.
		if (enemyInScene == 0 && addedEnemy == waves[waveNum].totalBugCount)
		{
			StartCoroutine("WaveComplete");
		}
	}

	public int EnemyLeft()
	{
		return waves[waveNum].totalBugCount - addedEnemy;
	}

    void Update()
    {
        // Escape closes the completion window the same way its button does.
        if (Input.GetKeyDown(KeyCode.Escape) && completeWindow.activeSelf)
        {
            NormalModeComplete();
        }

        if (time > 0)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                spawnenable = true;
                pausebutt.SetActive(true);
            }
        }
        else if (spawnenable)
        {
            if (startSpawn)
            {
                // The first burst is limited by the number of spawners, the wave total and
                // enemyMaxInScene.
                for (int i = 0; i < spawnerList.Length && i < waves[waveNum].totalBugCount && i < enemyMaxInScene; ++i)
				{
                    spawnerList[i].Spawn(waves[waveNum].SpawnBug());
				}

                // Next spawner for the round-robin: 4 spawners and 10 bugs give 4, which wraps to
                // 0.
                currentIndex = Mathf.Min(spawnerList.Length, waves[waveNum].totalBugCount);

                if (currentIndex == spawnerList.Length)
                {
                    currentIndex = 0;
                }
                startSpawn = false;
            }

            else if (addedEnemy < waves[waveNum].totalBugCount && enemyInScene < enemyMaxInScene)
            {
                for (int i = 0; i < spawnerList.Length; ++i)
                {
                    // Tries each spawner starting from currentIndex and stops at the first
                    // success. SpawnBug is called on every attempt, but a type's quota moves only
                    // when BugAdded is reached through EnemyAdded.
                    if (spawnerList[(i + currentIndex) % spawnerList.Length].Spawn(waves[waveNum].SpawnBug()))
                    {
                        currentIndex = (i + currentIndex) % spawnerList.Length + 1;
						if (currentIndex == spawnerList.Length)
						{
							currentIndex = 0;
						}
                        break;
                    }
                }
            }
        }
    }
    IEnumerator WaveComplete()
    {
        pausebutt.SetActive(false);
        spawnenable = false;
        // Pausing and reloading the gun happen before the 1.5 s wait.
        Global.pause = true;

        FindObjectOfType<GunShooter>().Reload();

        yield return new WaitForSeconds(1.5f);


        if (!loopSpawn)
        {
            // More waves remain in the level, so time freezes and the wave panel waits for
            // NextWave.
            if (waveNum < Global.currLv)
            {
                Time.timeScale = 0;
                wavep.SetActive(true);
            }
            else 
            {
                int newLevel = Global.currLv + 1;
                // The stored unlocked level is raised only, never lowered.
                if (newLevel > PlayerPrefs.GetInt("Level", 1))
                {
                    PlayerPrefs.SetInt("Level", newLevel);
                }

                // Beyond level 10 the completion window appears; otherwise play returns to the
                // map, with a rating prompt or an ad first.
                if (newLevel > 10)
                {
                    completeWindow.SetActive(true);
                }
                else
                {
                    flashObject.SetActive(false);

                    Global.inGame = false;
                    
                    if (!GameRater.instance.ShowRater())
					{
						Global.adShowedAfterLv = true;
                    	AdManager.instance.ShowInGameAd();
					}

                    map.SetActive(true);
                    Global.previousLevel = Global.currLv;
                    map.GetComponent<MapController>().SetLevel(newLevel);
                    map.GetComponent<MapController>().UpdateMap();
                }
            }
        }
        else 
        {
            Time.timeScale = 0;
            wavep.SetActive(true);
        }
    }

    public void NextWave()
    {
        // Restores time and waits timeBeforeNewWave before spawning starts again.
        Time.timeScale = 1;
        time = timeBeforeNewWave;
        startSpawn = true;

        addedEnemy = 0;
        enemyInScene = 0;

        wavep.SetActive(false);
        Global.pause = false;

		if (!loopSpawn)
		{
			waveNum++;
		}
		else
		{
			float value = UnityEngine.Random.Range(0, maxProbality - 0.01f);
			float temp = 0;
			int num = 0;
			for (int i = 0; i < waves.Length; ++i)
			{
				temp += waves[i].propabilty;
				if (value < temp)
				{
					num = i;
					break;
				}
			}
			waveNum = num;
		}

		// currWave counts the waves played and is shown through GameManager.
		gameManager.Wave = currWave += 1;

		gameManager.EnemysCount = waves[waveNum].totalBugCount;
    }

	public void NormalModeComplete()
	{
		completeWindow.SetActive(false);
		MenuController.weaponLayout = true;
		Application.LoadLevel("mainmenu");
	}

}
