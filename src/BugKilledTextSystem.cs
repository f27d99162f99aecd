/*
 * Keeps a stack of kill entries with the newest in texts[0]. AddText pushes older entries one slot
 * down, and the oldest is destroyed. Entries destroy themselves when they fade out, and Update
 * then shifts the remaining entries up.
 */
using UnityEngine;

public class BugKilledTextSystem : MonoBehaviour 
{
	
	public GameObject textInstance;
	public GameObject textObject;
	
	private GameObject[] texts;
	
	public int textCount = 5;
	public float lineSpacing = 0.05f;

	// Use this for initialization
	void Start () 
	{
		// Clamps the stack to at least two slots.
		if (textCount < 2 ) 
		{
			textCount = 2;
		}
		texts = new GameObject[textCount];
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A destroyed Unity object compares equal to null, so this also triggers after texts[0]
		// fades out.
		if (texts[0] == null)
		{
			RemoveFirstText();	
		}
		
	}
	
	public void AddText(GameObject deadBugText)
	{
		if (texts[0] != null) 
		{	
			MoveTextDown();
		}
		
		GameObject instance = (GameObject)Instantiate(textInstance, textObject.transform.position, Quaternion.identity);
		instance.transform.rotation = textObject.transform.rotation;
		instance.transform.parent = textObject.transform;
		deadBugText.layer = textInstance.layer;
		instance.GetComponent<BugKilledController>().SetBugText(deadBugText);
		
		texts[0] = instance;
	}
	
	void RemoveFirstText()
	{
		for(int n = 1; n < texts.Length; n++) 
		{
			if(texts[n]!=null)
			{
				Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
				// An entry moving into slot n-1 sits (n-1)*lineSpacing below the anchor, so slot 1
				// moving to slot 0 lands at y=0.
				position.y -= (n-1)*lineSpacing;
				texts[n].transform.localPosition = position;
				texts[n-1] = texts[n];
			}
		}
	}
	
	void MoveTextDown()
	{
		// Frees the last slot before shifting; its entry would otherwise be overwritten.
		Object.Destroy(texts[texts.Length-1]);
		for(int n = texts.Length-2; n >= 0; n--) 
		{
			if(texts[n]!=null)
			{
				Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
				// Slot 0 moving to slot 1 with lineSpacing 0.05 lands at y=-0.05.
				position.y -= (n+1)*lineSpacing;
				texts[n].transform.localPosition = position;
				texts[n+1] = texts[n];
			}
		}
	}
}
