/*
 * Drives one enemy. Each frame Update gets a destination from AIState, turns toward it, and pushes
 * the CharacterMotor forward while the enemy is farther than AttackDistance. Closer than that, it
 * plays the attack animation and calls MeleeDamage at most once every AttackTime seconds.
 * MeleeDamage damages the Status on Target, then AddBlood compares the enemy-to-destination
 * direction with the target's facing to pick which GameUI blood overlay to flash. Start picks a
 * random first destination within reconLangth on x and z, switches to the tagged target if one
 * exists, and picks a material by Global.currLv.
 */
using UnityEngine;
using System;

public class Enemys : MonoBehaviour {

	public enum AItype { Recond, Attacker, Stop };
	public Transform Target;
	public string 	TargetTag = "Player";
	public int		Speed = 5;
	public Vector3 	PositionTarget;
	public int reconLangth = 300;
	public GameObject Model;
	public AItype AItypes;
	/// <summary>
	/// This is a frame countdown for Recond mode. It starts at 0, so the first AIState call picks a
	/// destination at once.
	/// </summary>
	int aiTime = 0;
	public float AttackDistance = 20;
	public float AttackTime = 1;
	/// <summary>
	/// Holds the Time.time of the last hit. The next hit needs AttackTime seconds to pass after it.
	/// </summary>
	float attacktimetemp;
	public int AttackDamage = 2;
	Vector3 lastPos;
	public float distance;
	public float animationSpeedMultiplier = 10;
	public bool IsMoving = false;
	public Material[] materials;
	public Renderer renderer;

	public GameObject BugFront;

	void Start() {
		attacktimetemp = Time.time;
		PositionTarget = transform.position + new Vector3(UnityEngine.Random.Range(-reconLangth,reconLangth),0,UnityEngine.Random.Range(-reconLangth,reconLangth));
		if(GameObject.FindGameObjectWithTag(TargetTag) != false) {
			Target = GameObject.FindGameObjectWithTag(TargetTag).gameObject.transform;
		}
		
		if(Target != false) {
			PositionTarget = Target.transform.position;
		}
		// Materials are indexed from level 1, so level 1 uses materials[0]. Levels outside
		// 1..materials.Length keep the renderer's current material.
		if(Global.currLv > 0 && Global.currLv <= materials.Length) {
			renderer.material = materials[Global.currLv-1];
		}
	}

	public void RandomDir() {
		PositionTarget = transform.position + new Vector3(UnityEngine.Random.Range(-reconLangth,reconLangth),0,UnityEngine.Random.Range(-reconLangth,reconLangth));
	}

	/// <summary>
	/// In Recond mode, a new destination is chosen every 50 to 299 frames. With a target present,
	/// Random.Range(0,10) &gt; 5 holds for 6 through 9, so the target is chosen about 40% of the
	/// time and a random point otherwise. Stop keeps the destination about 2.24 units away, which
	/// is below the default AttackDistance of 20, so the enemy does not walk. Attacker follows the
	/// target and falls back to Recond once the target is gone.
	/// </summary>
	public void AIState() {
		switch(AItypes) {
		case AItype.Recond:
			aiTime--;
			if(aiTime <= 0) {
					if(Target == false) {
						RandomDir();
					}
					else {
						if(UnityEngine.Random.Range(0,10) > 5) {
							PositionTarget = Target.transform.position;
						}
						else {
							RandomDir();
						}
					}
				aiTime = UnityEngine.Random.Range(50,300);		
			}
			break;
		case AItype.Stop:
			PositionTarget = new Vector3(this.gameObject.transform.position.x + 1, this.gameObject.transform.position.y, this.gameObject.transform.position.z - 2);
			break;
		case AItype.Attacker:
			if(Target == false) {
				AItypes = AItype.Recond;
			}
			else {
				PositionTarget = Target.transform.position;
			}
			break;
		}
	}

	public void MeleeDamage() {
		Vector3 pos = transform.position;
		Collider[] cols = Physics.OverlapSphere(pos, AttackDistance);
		// Target is dereferenced here without a check. Update only calls this method when Target
		// is present.
		if(Target.gameObject.GetComponent<Status>() != false) {
			Target.gameObject.GetComponent<Status>().ApplyDamage(AttackDamage,transform.forward);
			AddBlood();
		}
	}

	void AddBlood() {
		// Atd is the horizontal direction from the enemy to its destination, and Ator is the
		// target's horizontal facing. Their dot product gives the angle between them. For example,
		// Ator (0.6,0.8) and Atd (0.8,0.6) are about 16 degrees apart, both in quadrant 0, and 0.6
		// <= 0.8 flashes the left overlay.
		Vector3 vtd = PositionTarget - this.gameObject.transform.position;
		Vector2 Atd = new Vector2(vtd.x, vtd.z);
		Atd.Normalize();
		Vector2 Ator = new Vector2(Target.transform.forward.x, Target.transform.forward.z);
		Ator.Normalize();
		float cos = Atd.x *Ator.x + Atd.y * Ator.y;
		float Al = Mathf.Acos(cos);
		float Angle = Al * 180 / Mathf.PI;
		if(Angle < 155) {
			// Quadrants go 0: +x+z, 1: +x-z, 2: -x-z, 3: -x+z, which is clockwise seen from above.
			int Quorant_plr, Quorant_mob;
			if(Ator.x >= 0 && Ator.y >= 0) {
				Quorant_plr = 0;
			}
			else if(Ator.x >= 0 && Ator.y < 0) {
				Quorant_plr = 1;
			}
			else if(Ator.x < 0 && Ator.y < 0) {
				Quorant_plr = 2;
			}
			else {
				Quorant_plr = 3;
			}
			
			if(Atd.x >= 0 && Atd.y >= 0) {
				Quorant_mob = 0;
			}
			else if(Atd.x >= 0 && Atd.y < 0) {
				Quorant_mob = 1;
			}
			else if(Atd.x < 0 && Atd.y < 0) {
				Quorant_mob = 2;
			}
			else {
				Quorant_mob = 3;
			}
			if(Quorant_plr == Quorant_mob) {
				if(Quorant_plr == 0  || Quorant_plr == 3) {
					GameObject.FindObjectOfType<GameUI>().ShowBlood((Ator.x <= Atd.x ) ? true : false);
				}	
				else {
					GameObject.FindObjectOfType<GameUI>().ShowBlood((Ator.x > Atd.x) ? true : false);
				}
			}
			else if(Mathf.Abs(Quorant_plr - Quorant_mob)  == 2) {
				if(Quorant_plr == 0 || Quorant_plr == 2) {
					GameObject.FindObjectOfType<GameUI>().ShowBlood((Mathf.Abs(Ator.x) >= Mathf.Abs(Atd.x))  ? true : false);
				}
				else {
					GameObject.FindObjectOfType<GameUI>().ShowBlood((Mathf.Abs(Ator.x) < Mathf.Abs(Atd.x) )  ? true : false);
				}
			}
			else {
				if(Quorant_plr == 0) {
					GameObject.FindObjectOfType<GameUI>().ShowBlood(Quorant_mob == 1 ? true : false);
				}
				else if(Quorant_plr == 1) {
					GameObject.FindObjectOfType<GameUI>().ShowBlood(Quorant_mob == 2 ? true : false);
				}
				else if(Quorant_plr == 2) {
					GameObject.FindObjectOfType<GameUI>().ShowBlood(Quorant_mob == 3 ? true : false);
				}
				else if(Quorant_plr == 3) {
					GameObject.FindObjectOfType<GameUI>().ShowBlood(Quorant_mob == 0 ? true : false);
				}
			}
		}
		else {
			GameObject.FindObjectOfType<GameUI>().ShowBlood(true);
			GameObject.FindObjectOfType<GameUI>().ShowBlood(false);
		}
	}

	void Update () {
		IsMoving = false;

		// All behaviour stops while the Status in the children reports dying, and IsMoving stays
		// false.
		if(this.gameObject.GetComponentInChildren<Status>().dying== true)
			return;


		AIState();
		// Movement since the last frame sets the walk animation speed. For example, 0.05 units
		// times the multiplier of 10 gives a speed of 0.5.
		float distance_moved = Vector3.Distance(transform.position, lastPos);
		
		// Giving the destination the enemy's own height keeps the direction horizontal, so
		// LookRotation only yaws the enemy.
		PositionTarget.y = transform.position.y;
		Vector3 direction = PositionTarget - transform.position;
		if (direction != Vector3.zero)
		{
			Quaternion rotation = Quaternion.LookRotation(PositionTarget - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 20);
		}
		distance = Vector3.Distance(PositionTarget, transform.position);
		if(distance_moved > 0.001f) {
			Model.animation["Walk"].speed = distance_moved * animationSpeedMultiplier;
		}
		if(distance > AttackDistance) {
			this.gameObject.GetComponent<CharacterMotor>().inputMoveDirection = transform.forward;
			// IsMoving was reset to false at the top of Update, so this branch runs on every frame
			// that moves the enemy.
			if(!IsMoving) {
				Model.animation["Walk"].wrapMode = WrapMode.Loop;
				Model.animation.Play("Walk");
			}
			IsMoving = true;
		}
		// This branch is also entered when the enemy is far away but barely moved. The repeated
		// distance check then makes a stuck enemy idle rather than attack.
		if(distance <= AttackDistance || distance_moved < 0.001f) {
			if(Target != false && Vector3.Distance(PositionTarget, transform.position) <= AttackDistance) {
				Model.animation.CrossFade("Attack");
				if( Time.time >= attacktimetemp + AttackTime) {
					MeleeDamage();
					attacktimetemp = Time.time;
				}
			}
			
			else {

				Model.animation.CrossFade("Idle");

			}

		}
		lastPos = transform.position;
		// Leaving the height band of -30 to 30 kills the body through its Status.
		if (transform.position.y < -30 | transform.position.y > 30) {	
			this.gameObject.GetComponentInChildren<Status>().AfterDead();
			this.gameObject.GetComponentInChildren<Status>().ExplosionBody();
		} 
	}

	void OnCollisionEnter(Collision collision) {
		foreach (ContactPoint contact in collision.contacts) {
			Debug.Log("Collider - " + contact.otherCollider.gameObject.name);
		}
	}
}
