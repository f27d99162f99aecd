/*
 * Runs a minimap. Each frame it counter-rotates Map by this object's change in yaw and places a
 * dot under "Navi" for each enemy in EnemyList.points that is in range. Each dot sits in
 * EnemyList.dots at the same index as its enemy. Dots are created on demand and destroyed when out
 * of range or when their enemy slot is empty.
 */
using UnityEngine;

public class Navigator : MonoBehaviour {
	public enum Alignment { None, LeftTop, RightTop, LeftBot, RightBot };
	
	public string[] EnemyTag;
	public float Size = 400;
	public float Distance = 100;
	public Vector2 PositionOffset = new Vector2(0, 0);
	public float Scale = 1;
	public Navigator.Alignment PositionAlignment;
	public bool MapRotation;
	public GameObject Map;
	public GameObject Point;
	
	float rotate;
	Vector2 inposition;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		// Rotating by previous minus current yaw undoes this frame's turn. Turning from 10 to 30
		// degrees rotates Map by -20.
		Map.transform.Rotate(0, rotate-transform.eulerAngles.y, 0);
		rotate = transform.eulerAngles.y;
		DrawEnemy(EnemyList.points);
	}
	
	/// <summary>
	/// Offsets x and z from this object, shifts them by half the map size and divides by Scale, so
	/// this object lands at (Size/2, Size/2). With Size 400 and Scale 1, an enemy 50 units along +x
	/// and 20 along +z maps to (250, 180).
	/// </summary>
	Vector2 ConvertToNavPosition(Vector3 pos) {
		Vector2 tmpPos;
		tmpPos.x = (pos.x - transform.position.x + Size * Scale / 2) /  Scale;
        tmpPos.y = (- (pos.z - transform.position.z) + Size*Scale/2) / Scale;
		return tmpPos;
	}
	
	void DrawEnemy(GameObject[] enemylists) {
		int k = 0;
		foreach(GameObject el in enemylists) {
			if(el != null)
				k++;
		}
		
		for (int i = 0; i < enemylists.Length; i++)
		{
			if(enemylists[i] != null) {	
				GameObject inFront = enemylists[i].GetComponent<Enemys>().BugFront;
				if(inFront == null) {
					Debug.Log("FRONT NOT FOUND");
					inFront = enemylists[i];
				}
				
				// The range check uses world units scaled by Scale.
				if(Vector3.Distance(transform.position, inFront.transform.position) <= Distance * Scale) {
					
					Vector2 vector = ConvertToNavPosition(inFront.transform.position );
					
					// With inposition left at zero, this keeps dots inside a circle of radius
					// Size/2 around the map centre.
					if(Vector2.Distance(vector, inposition + new Vector2(Size/2, Size/2)) < Size / 2 - 0) {
						float denScale = Scale;
						if(denScale < 1)
							denScale = 1;
						// A dot slot is filled only the first time its enemy shows in range. The
						// new dot is parented to "Navi" so that localPosition below is relative to
						// it.
						if(EnemyList.dots[i] == null) {
							GameObject dot = Instantiate(Point, Vector3.zero, Quaternion.identity) as GameObject;
							dot.layer = Map.layer;
							EnemyList.dots[i] = dot;
							dot.name = "Point";
							EnemyList.dots[i].transform.position = GameObject.Find("Navi").transform.position;
							EnemyList.dots[i].transform.rotation = GameObject.Find("Navi").transform.rotation;
							EnemyList.dots[i].transform.parent = GameObject.Find("Navi").transform;
						}
						
						// Map coordinates are divided by 100, shifted by 1.5 and z is negated.
						// With Size 400, they span -1.5 to 2.5, so (250, 180) becomes a local x of
						// 1.0 and z of -0.3.
						float x = 0, y = 0.1f, z = 0;
						x += vector.x / 100;
						z += vector.y / 100;
						x -= 1.5f;
						z = z - 1.5f;
						z = -z;
						EnemyList.dots[i].transform.localPosition = new Vector3(x, y, z);
					} 
					else Destroy(EnemyList.dots[i]);
				}
				else Destroy(EnemyList.dots[i]);
			} else {
				// A dot whose enemy slot is now empty, or whose enemy is out of range (above), is
				// removed; the slot is refilled on the next Instantiate.
				Destroy(EnemyList.dots[i]);
			}
		}
	}
}
