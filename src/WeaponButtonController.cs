/*
 * Switches a weapon button between showing its prices and showing its selected marker. It can
 * recenter the marker horizontally and records the state in selected.
 */
using UnityEngine;

public class WeaponButtonController : MonoBehaviour
{
	public GameObject[] priceObjects;
	public GameObject selectedObject;

	public bool selected;

	public void Select(bool value, bool centerSelection = false)
	{
		foreach(GameObject priceObject in priceObjects)
		{
			priceObject.SetActive(!value);
		}

		selectedObject.SetActive(value);

		if(centerSelection)
		{
			Vector3 pos = selectedObject.transform.localPosition;
			pos.x = 0;
			selectedObject.transform.localPosition = pos;
		}

		selected = value;
	}
}
