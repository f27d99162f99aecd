/*
 * Passes hits on to the Status on body, scaling both damage and velocity by DamageMult, and drops
 * them if body or its Status is missing.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour {

    public GameObject body;
    public int DamageMult = 1; // для head damage равняется 2

    // Use this for initialization
    void Start ()
    {
    }
	
    public void ApplyDamage(float damage, Vector3 velosity)
    {
        if (body && body.GetComponent<Status>())
        {
            body.GetComponent<Status>().ApplyDamage(damage * DamageMult, velosity * DamageMult);
        }
	}
}
