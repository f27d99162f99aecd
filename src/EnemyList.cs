/*
 * Holds two shared static arrays of ten GameObject slots each.
 */
using UnityEngine;

public class EnemyList : MonoBehaviour {
	public static GameObject[] points = new GameObject[10];
	public static GameObject[] dots = new GameObject[10];
	public EnemyList() {

	}
}
