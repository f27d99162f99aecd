/*
 * At Start, stretches the middle pane to fill the gap between the first and third panes and sets
 * it against the first pane's right edge.
 */
using UnityEngine;

public class PopUpController : MonoBehaviour
{
	public GameObject[] panes;

	void Start ()
	{
		// Pane 0 at x -3 and pane 2 at x 3, each 2 wide, give 6 - 1 - 1 = 4.
		float distance = Mathf.Abs(panes [0].transform.localPosition.x - panes [2].transform.localPosition.x) - panes [0].GetComponent<Renderer> ().bounds.size.x/2 - panes [2].GetComponent<Renderer> ().bounds.size.x/2;

		Vector3 newScale = panes [1].transform.localScale;
		newScale.x = distance;

		panes [1].transform.localScale = newScale;

		Vector3 newPos = panes [1].transform.localPosition;
		newPos.x = panes [0].transform.localPosition.x + panes [0].GetComponent<Renderer> ().bounds.size.x/2 + panes [1].GetComponent<Renderer> ().bounds.size.x/2;

		panes [1].transform.localPosition = newPos;
	}

	void Update ()
	{

	}
}
