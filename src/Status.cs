/*
 * Tracks a unit's health and armor, regenerates health on a timer and handles death for both the
 * player and enemies. Start sets the starting values, scaling the player's maxima by saved flags,
 * while enemies simply start at Hpmax. ApplyDamage takes hits out of armor first and then out of
 * Hp. When an enemy reaches zero, ApplyDamage reports the kill through AfterDead and then either
 * bursts the body with ExplosionBody or plays a slower death through Dead. Both ExplosionBody and
 * Dead end by destroying RootBody, so nothing should touch RootBody after calling either one.
 */
using UnityEngine;

public class Status : MonoBehaviour
{
	public GameObject DeadbodyExplosion;
	public GameObject Oldbody;
	public GameObject RootBody;
	public GameObject fountainFx;
	public GameObject PuddleFx;
	public GameObject[] hitsFx;
	public GameObject[] explodesFX;
	public AudioClip[] hitSounds;
	public AudioClip[] deadSounds;
	public AudioClip[] explodeSounds;
	/// <summary>
	/// Added to Hp every two seconds in Update while Hp is positive, then clamped to HpMaxCurrent.
	/// </summary>
	public int Hpregen;

	[System.NonSerialized]
	public int Hp = 100;
	public int Hpmax = 100;
	public int LifeTime;
	public int Score;
	[System.NonSerialized]
	public int Armor;
	public int ArmorMax;
	public bool player;
	/// <summary>
	/// The health cap after Start applies its coefficient; Update's clamp and RestoreHP use this
	/// value, not Hpmax.
	/// </summary>
	[System.NonSerialized]
	public int HpMaxCurrent;
	[System.NonSerialized]
	public int ArmorMaxCurrent;
	public GameObject deadBugText;

	[System.NonSerialized]
	public int basicHpMax;
	[System.NonSerialized]
	public int basicArmorMax;

	float starttime;
	Vector3 velositydamage;
	AudioSource audioSource;

	float timetemp;

	bool killReported = false;

	/// <summary>
	/// Set by Dead so that the LifeTime expiry in Update does not call Dead a second time.
	/// </summary>
	[System.NonSerialized]
	public bool dying = false;
	float dyingTime = 2.0f;

	public AnimationClip[] deadClips;

	//------------------restore hp hero
	public void RestoreHP()
	{
		Debug.Log ("RestoreHP");
		Hp = HpMaxCurrent;
	}

	void OnDestroy()
	{
	}

	void Start () 
	{
		if (Hpmax <= 0)
		{
			Hpmax = 0;
		}

		if (player)
		{
			float coeff = 1.0f;
			// A saved health flag outranks the timed boost: with Hpmax 100, Hp starts at 250 with
			// the flag, 150 while the boost runs, and 100 otherwise.
			if (PlayerPrefs.GetInt("Health", 0) == 1)
			{
				coeff = 2.5f;
			}
			else 
				if (Global.TimeElapsed("HealthTime"))
			{
				coeff = 1.5f;
			}
			// The cast truncates: Hpmax 33 × 1.5 = 49.5 gives 49.
			Hp = (int)(Hpmax * coeff);
			HpMaxCurrent = Hp;
			basicHpMax = Hpmax;

			if (ArmorMax < 0)
			{
				ArmorMax = 0;
			}
			coeff = 1.0f;
			if (PlayerPrefs.GetInt("Armor", 0) == 1)
			{
				coeff = 2.0f;
			}
			else 
				if (Global.TimeElapsed("ArmorTime"))
			{
				coeff = 1.5f;
			}
			Armor = (int)(ArmorMax * coeff);
			ArmorMaxCurrent = Armor;
			basicArmorMax = ArmorMax;
		}
		else 
		{
			// Enemies get no coefficient, so Hp and the cap both equal Hpmax.
			Hp = HpMaxCurrent = Hpmax;
		}

		timetemp = Time.time;
		// Each unit gets its own AudioSource so that hit sounds play from its position with linear
		// falloff.
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		starttime = Time.time;
	}

	void Update ()
	{
		if (LifeTime > 0)
		{
			// LifeTime is in seconds counted from Start; zero or a negative value means the unit
			// never expires.
			if (Time.time > starttime + LifeTime && !dying)
			{
				Dead();
			}
		}

		// Regeneration ticks once every two seconds whatever the frame rate, and a unit at Hp 0 or
		// below gets none.
		if (Time.time > timetemp+2)
		{
			if (Hp > 0) Hp += Hpregen;
			timetemp = Time.time;
		}
		// The clamp runs every frame so regeneration cannot overshoot: with a cap of 150, Hp 148
		// and Hpregen 5, Hp becomes 153 and is cut back to 150.
		if (Hp > HpMaxCurrent)
			Hp = HpMaxCurrent;
			
	}
	
	public void AfterDead()
	{
		// Players give no score and no kill, so only enemy deaths are reported.
		if (player) return;

		if (FindObjectOfType<GameManager>())
			FindObjectOfType<GameManager>().AddScore(Score);

		if (FindObjectOfType<BugKilledTextSystem>() && !player)
			FindObjectOfType<BugKilledTextSystem>().AddText(deadBugText);

		if (WaveManager.instance)
		{
			WaveManager.instance.EnemyKilled();
			killReported = true;
		}
	}

	// Метод наносит урон юниту. Аргументы: кол-во урона, вектор скорости снаряда (для отталкивания).
	public void ApplyDamage(float damage, Vector3 velocity)
	{
		// Units already at zero ignore further hits, so a death is reported only once.
		if (Hp <= 0) return;

		if (GetComponent<SelfDamageView>())
		{
			GetComponent<SelfDamageView>().Damage();
		}
	// Damage beyond the remaining armor spills into Hp: Armor 10 and damage 25 leave Armor at -15
	// and take 15 off Hp. After that Armor is not positive, so later hits go straight to Hp.
	// Damage is truncated to int.
	if (Armor > 0)
	{
		Armor -= (int)damage;
		if (Armor < 0)
		{
			Hp += Armor;
		}
	}
	else
	{
		Hp -= (int)damage;
	}

		velositydamage = velocity;
		
		if (Hp <= 0)
		{
			// Under the tutorial, a player death refills health and armor and rebuilds the wave
			// instead of ending the game.
			if (player)
			{
				if(TutorialController.instance)
				{
					Hp = HpMaxCurrent;
					Armor = ArmorMaxCurrent;
					TutorialController.instance.Reset();
				}
			}
			else 
			{
				if (TutorialController.instance)
				{
					TutorialController.instance.BugKilled();
				}
				// Random.Range over ints excludes the upper bound, giving 0–9, so 9 deaths in 10
				// explode. AfterDead runs first on both paths so that score and wave counts update
				// before the body is destroyed.
				if (Random.Range(0, 10) < 9) 
				{
					AfterDead();
					ExplosionBody();
				}
				else 
				{
					AfterDead();
					Dead();
				}
			}
		}
		
		//-----------------Sound on Hit--------------
		if (hitSounds.Length > 0)
		{
			SoundManager.Play(audioSource, hitSounds[Random.Range(0, hitSounds.Length)], 1.0f);
		}
		//----------------Blood

		if (PlayerPrefs.GetInt("quality", 0) == (int)QualityLevel.Good && (hitsFx.Length > 0))
		{
			Vector3 pos = gameObject.transform.position;
			Vector3 sizes = gameObject.GetComponent<Renderer>().bounds.size;
			pos.x += Random.Range (-sizes.x/6, sizes.x/6);
			pos.y += (sizes.y/3) + Random.Range (-sizes.y/10, sizes.y/10);
			pos.z += Random.Range (-sizes.z/6, sizes.z/6);
			GameObject fx = hitsFx[Random.Range(0, hitsFx.Length)];
			GameObject hit = Instantiate(fx, pos, Quaternion.identity) as GameObject;
			Vector3 tpos = RootBody.GetComponent<Enemys>().PositionTarget;
			tpos.y += 5;
			hit.transform.LookAt(tpos);
		}
	}

	public void ExplosionBody()
	{
        
		if (DeadbodyExplosion)
		{
			// The corpse copies Oldbody's pose and RootBody's scale.
			GameObject cor = (GameObject)Instantiate(DeadbodyExplosion, Oldbody.transform.position, Oldbody.transform.rotation);
			cor.transform.localScale = RootBody.transform.localScale;
			Enemys enemys = RootBody.GetComponent<Enemys>();
			// currLv picks a material starting from 1, so level 3 uses materials[2]; levels out of
			// range keep the prefab's material.
			if (Global.currLv > 0 && Global.currLv <= enemys.materials.Length)
			{
				Renderer[] ob = cor.GetComponentsInChildren<Renderer>();
				foreach (Renderer o in ob)
				{
					o.material = enemys.materials[Global.currLv-1];
				}
			}
			//-------Sound on explodeSounds------------
			if (explodeSounds.Length > 0)
			{
				SoundManager.Play(explodeSounds[Random.Range(0, explodeSounds.Length)], 1.0f);
			}
			//-----------------fx------------
			if ((PlayerPrefs.GetInt("quality", 0) > 0) && (explodesFX.Length > 0))
			{
				Vector3 pos = gameObject.transform.position;
				Vector3 sizes = gameObject.GetComponent<Renderer>().bounds.size;
				pos.y += (sizes.y*0.7f);
				GameObject fx = Instantiate(explodesFX[Random.Range(0, explodesFX.Length)], pos, Quaternion.identity) as GameObject;
			}
			// The corpse lasts 3 s, but RootBody is destroyed at once, even when no
			// DeadbodyExplosion prefab is set.
			Destroy(cor, 3f);
			
		}
		Destroy (RootBody);
		
	}

	public void Dead() // Метод смерти юнита.
	{
		
		
		if (deadSounds.Length > 0)
		{
			SoundManager.Play(deadSounds[Random.Range(0, deadSounds.Length)], 1.0f);
		}
		
		// Clears this body's slot in the shared EnemyList so the list no longer refers to it; only
		// the first match is cleared.
		for (int i = 0; i < EnemyList.points.Length; ++i)
		{
			if (EnemyList.points[i] == RootBody)
			{
				EnemyList.points[i] = null;
				break;
			}
		}
		
		dying = true;

		// Disabling the collider and controller stops further hits and movement during the 3 s
		// before RootBody is destroyed.
		gameObject.GetComponent<BoxCollider>().enabled = false;
		RootBody.GetComponent<CharacterController>().enabled = false;

		Destroy (RootBody, 3.0f);

		if (deadClips.Length > 0)
		{
			RootBody.animation.Play(deadClips[Random.Range(0, deadClips.Length)].name);
		}
		if (PlayerPrefs.GetInt("quality", 0) > 0)
		{
			if (fountainFx)
			{
				Vector3 pos = gameObject.transform.position;
				Vector3 sizes = gameObject.GetComponent<Renderer>().bounds.size;
				// The fountain sits at a fixed height of 0.5 and is turned 270° about x.
				pos.y = .5f;
				GameObject fx = Instantiate(fountainFx, pos, Quaternion.identity) as GameObject;
				Quaternion fxrot = fx.transform.rotation;
				fxrot.eulerAngles = new Vector3(270, 0, 0);
				fx.transform.rotation = fxrot;
				
			}
			
			if (PuddleFx)
			{
				// The puddle is added one second later through Invoke.
				Invoke ("AddPuddleFx", 1);
			}
			
		}
		
	}
	
	void AddPuddleFx()
	{
		Vector3 pos = gameObject.transform.position;
		pos.y += .05f;
		GameObject fx = (GameObject)Instantiate(PuddleFx, pos, Quaternion.identity);
	}
	
	/// <summary>
	/// Copies the pose of the src hierarchy onto dst, matching children by name, and gives every
	/// Rigidbody the velocity of the last hit, so the parts carry the projectile's push. A dst
	/// child with no source of the same name is skipped along with its subtree.
	/// </summary>
	public void CopyTransformsRecurse(Transform src, GameObject dst)
	{
		dst.transform.position = src.position;
		dst.transform.rotation = src.rotation;
		dst.transform.localScale = src.localScale;
		if(dst.GetComponent<Rigidbody>())
		{
			dst.GetComponent<Rigidbody>().velocity = velositydamage;
		}
		foreach(Transform child in dst.transform)
		{
			Transform curSrc = src.Find(child.name);
			if (curSrc) {
				CopyTransformsRecurse(curSrc, child.gameObject);
			}
		}
	}
}
