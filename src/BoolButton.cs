using UnityEngine;

/// <summary>
/// Tap handler of a button: sends message to target and remembers the tapped object.
/// </summary>
public class BoolButton : MonoBehaviour
{
	public static GameObject tapedObject;

	public GameObject target;
	public string message;

	void OnMouseUpAsButton()
	{
		// A disabled button (greyed level, selected slot) ignores taps.
		if (!enabled)
			return;

		tapedObject = gameObject;
		target.SendMessage(message);
	}
}
