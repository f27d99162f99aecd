/*
 * Fades the TextMesh alpha from 1 to 0 over blinkTime, then back to 1 over the next blinkTime, and
 * repeats.
 */
using UnityEngine;

public class BlinkText : MonoBehaviour {

	private float time;
	public float blinkTime = 2.0f;
	private bool hiding = false;
	
	void Awake(){
		time = blinkTime;
	}
	
	void Update(){
		time -= Time.deltaTime;
		if( time <= 0 ){
			time += blinkTime;
			hiding = !hiding;
		}
		Color c = GetComponent<TextMesh>().color;
		c.a = (hiding) ? 1 - time/blinkTime : time/blinkTime;
		GetComponent<TextMesh>().color = c;	
	}
}
