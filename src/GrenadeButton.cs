/*
 * Throws a grenade through GunShooter when a touch begins over this object. The ray goes through
 * interfaceCamera and tests only this object's layer.
 */
using UnityEngine;

public class GrenadeButton : MonoBehaviour 
{
	public Camera interfaceCamera;
	public GunShooter gunShooter;

	void Start () 
	{
		
	}
	
	public void Update ()
	{	
		for(int n = 0; n < Input.touches.Length; n++) 
		{	
			Ray ray_touch = interfaceCamera.ScreenPointToRay(Input.touches[n].position);
			RaycastHit hit_touch ;
			if(Physics.Raycast(ray_touch, out hit_touch, 100.0F, 1 << gameObject.layer))
			{
				// Another collider on the same layer that is nearer blocks the touch.
				if(hit_touch.collider.gameObject.GetInstanceID()==gameObject.GetInstanceID())
				{
					if(Input.touches[n].phase == TouchPhase.Began)
					{
						Debug.Log("Grenade");
						gunShooter.ThrowGrenade();
					}
				}
			}
		}	
	}
}
