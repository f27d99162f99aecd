/*
 * Fades one kill entry out over lifeTime seconds and then destroys the whole entry. SetBugText
 * attaches a copy of a text object, which fades in step with the sprite.
 */
using UnityEngine;

public class BugKilledController : MonoBehaviour {

	public GameObject deadObject;
	GameObject deadInstance;
	private float time;
	public float lifeTime = 3.0f;
	// Use this for initialization
	void Start () {
		time = lifeTime;
	
	}
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		
		Color c = deadObject.GetComponent<SpriteRenderer>().color;
		// Alpha is the remaining share of lifeTime: with 1.5 of 3 seconds left it is 0.5.
		c.a = time/lifeTime;
		deadObject.GetComponent<SpriteRenderer>().color = c;

		if(deadInstance){
			c = deadInstance.GetComponent<SpriteRenderer>().color;
			c.a = time/lifeTime;
			deadInstance.GetComponent<SpriteRenderer>().color = c;
		}	
		
		if(time < 0f){
			Destroy(gameObject);
		}
	}
	
	public void SetBugText(GameObject bugText){
		deadInstance = (GameObject)Instantiate(bugText, Vector3.zero, Quaternion.identity);
		deadInstance.transform.parent = gameObject.transform;
		deadInstance.transform.localScale = deadObject.transform.localScale;
		Vector3 pos = deadObject.transform.localPosition;
		// Places the text 0.55 local units to the right of the sprite, at the sprite's scale.
		pos.x += 0.55f;
		deadInstance.transform.localPosition = pos;
	}
}
