/*
 * Spawns enemies around its own position. Spawn refuses while the cooldown, counted down in
 * Update, is running. Otherwise it picks a random point around the spawner, drops it to the ground
 * by raycast and creates the chosen prefab there. Each enemy is listed in the first free slot of
 * EnemyList.points, set to attack, slowed when FPS is low and reported to WaveManager. Particles,
 * sound and a new cooldown follow.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(AudioSource))]
public class Spawner: MonoBehaviour
{	
	public GameObject[] objectSpawn;
	public GameObject ParticleSpawn;

	public bool Enabled = true;
	
	public int SpawnedMax = 0;
	public int SpawnAreaSize = 0;
	public float TimeSpawn = 3.0f;

	public Terrain TerrainObj;

	float timetemp=0;
	
	public bool AutoSpawn;
	private AudioSource audioSource;

	public WaveManager waveManager;

    void Start ()
	{
		if(renderer)
		{
			renderer.enabled=false;
		}
		
		if(FindObjectOfType<Terrain>())
		{
			TerrainObj = FindObjectOfType<Terrain>();
		}
		
		audioSource = GetComponent<AudioSource>();
		// A pan level of 0.2 keeps the spawn sound mostly 2D.
		audioSource.panLevel = 0.2f;
	}
	
	void Update ()
    {
		if(timetemp > 0)
			timetemp -= Time.deltaTime;
	}

	public void addtonavi(GameObject obj)
	{
		// If every slot is taken, the new enemy is not added to the list.
		for (int i = 0; i<EnemyList.points.Length; i++)
		{
			if(EnemyList.points[i] == null)
			{
				EnemyList.points[i] = obj;
				return;
			}	
		}
	}

	public void CreateMonster(RaycastHit positionSpawn, int bugIndex)
	{
		GameObject gobj = (GameObject)Instantiate(objectSpawn[bugIndex], positionSpawn.point, Quaternion.identity);
		
		addtonavi(gobj);
		
		gobj.GetComponent<Enemys>().AItypes = Enemys.AItype.Attacker;

		// At avrFPS 30 the multiplier is 0.75, so a max forward speed of 8 becomes 6. An FPS of 0
		// or at least 40 leaves the speed unchanged.
		if(GameManager.avrFPS > 0 && GameManager.avrFPS < 40)
		{
			float mult = GameManager.avrFPS / 40;
            Debug.Log("multiplier - " + mult + ", speed - " + gobj.GetComponent<CharacterMotor>().movement.maxForwardSpeed);
            gobj.GetComponent<CharacterMotor>().movement.maxForwardSpeed *= mult;
            Debug.Log("speed - " + gobj.GetComponent<CharacterMotor>().movement.maxForwardSpeed);
        }
		
		WaveManager.instance.EnemyAdded(bugIndex);
	}
	
	public bool Spawn(int bugIndex)
	{
		if(timetemp > 0)
			return false;

		RaycastHit positionSpawn = new RaycastHit();
		// When disabled, no enemy is made, but particles, sound and the cooldown still run at the
		// default hit point, and true is returned.
		if (Enabled)
		{
			// Integer Random.Range is used, so offsets are whole numbers from -size up to size-1.
			// A size of 5 gives -5 to 4, and a size of 0 gives 0.
			positionSpawn = PositionOnTerrain(transform.position + new Vector3(UnityEngine.Random.Range(-SpawnAreaSize, SpawnAreaSize), 0, UnityEngine.Random.Range(-SpawnAreaSize, SpawnAreaSize)));
			CreateMonster(positionSpawn, bugIndex);
		}
		if(PlayerPrefs.GetInt("quality", 0) > 0 && ParticleSpawn)
		{
			GameObject part = (GameObject)Instantiate(ParticleSpawn, positionSpawn.point, Quaternion.identity);
			
			Quaternion rt = part.transform.rotation;
			rt.eulerAngles = new Vector3(270, 0, 0);
			
			part.transform.rotation = rt;
			
			Destroy(part,3);
		}
		SoundManager.Play(audioSource, waveManager.bugSpawnSound);

		timetemp = TimeSpawn;
		return true;
	}	

	RaycastHit PositionOnTerrain(Vector3 position)
	{
		RaycastHit tempCoords = new RaycastHit();
		tempCoords.point=position;
		
		RaycastHit hit;
		// Without a terrain, or with nothing below the point, the unprojected point is returned.
		if (TerrainObj &&  Physics.Raycast(position, -Vector3.up, out hit))
		{	
			return hit;
		}
		return tempCoords;
	}
	
}
