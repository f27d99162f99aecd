/*
 * Draws a full-screen damage flash. Damage sets the alpha to 1 and stuns this object's
 * MouseLooking. Each OnGUI call then fades the alpha by a hundredth of its value.
 */
using UnityEngine;

public class SelfDamageView : MonoBehaviour
{
	public Texture2D TextureDamage;
	
	private float hitalpha;
	
	public void Damage()
	{
		if(gameObject.GetComponent<MouseLooking>())
		{
			gameObject.GetComponent<MouseLooking>().Stun(10);
		}
		hitalpha = 1;
	}
	
	void OnGUI () {	
		hitalpha+=(0-hitalpha)/100;
		GUI.color = new Color(1,1,1,hitalpha);	
		if(TextureDamage)
		{
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height),TextureDamage);
		}
	}
}
