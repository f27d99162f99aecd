/*
 * Casts a ray forward up to Raylength on Start and every frame. On the first hit against a
 * collider with another tag, it spawns a hit effect, applies DamageManager damage and pushes the
 * hit rigidbody. The bullet is destroyed after LifeTime seconds either way.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{

	public int Damage = 100;
	public int ForceHit = 1000;
	public GameObject[] ParticleHit;
	public string[] HitTagLists;
	public int LifeTime = 3;
	public int Raylength = 100;
	bool hitted;

	void HitTarget(Collider collision)
	{
		if (collision.gameObject.GetComponent<DamageManager>())
		{
				collision.gameObject.GetComponent<DamageManager>().ApplyDamage(Damage, transform.forward*50.0f);
		}
	}

	void Start () 
	{
		RayShoot();
		Destroy(gameObject, LifeTime);
	}

	void Update () 
	{
		// Casts every frame until the first hit; a bullet hits once.
		RayShoot();
		if (rigidbody)
		{
			// Turns the bullet to face its velocity, so the next ray follows the curved path.
			transform.forward = Vector3.Normalize(rigidbody.velocity);
		}
	}

	void ParticleHitted(RaycastHit hit)
	{
		// The effect is chosen by matching the hit tag against HitTagLists, which must have the
		// same length as ParticleHit. A tag with no match falls back to index 0.
		if (ParticleHit.Length > 0 && HitTagLists.Length == ParticleHit.Length)
		{
			int indexParticle = 0;
			for (int i =0 ; i < HitTagLists.Length; i++)
			{
				if (hit.collider.tag == HitTagLists[i])
				{
						indexParticle = i;
						break;
				}
			}
			GameObject particle = (GameObject)Instantiate (ParticleHit[indexParticle], hit.point, Quaternion.identity);
			particle.transform.forward = hit.normal;
			
			Destroy (particle,1f);
		}
	}

	void RayShoot()
	{
		RaycastHit hit;

		if (!hitted && Physics.Raycast(transform.position, transform.forward, out hit, Raylength))
		{
			if(hit.collider){
				// Colliders with the bullet's own tag are passed through without counting as a
				// hit.
				if(hit.collider.tag != gameObject.tag){
					hitted = true;
					ParticleHitted(hit);
					HitTarget(hit.collider);
					
					if (hit.rigidbody)
					{
						// The push is ForceHit plus the bullet's speed along its forward: 1000
						// plus a speed of 20 gives 1020.
						hit.rigidbody.AddForceAtPosition((ForceHit + rigidbody.velocity.magnitude) * transform.forward, hit.point) ;
					}		
				}
			}
		}
	}

}
