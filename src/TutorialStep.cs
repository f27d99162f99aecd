/*
 * Moves a tutorial arrow back and forth along one axis. Each frame it advances by speed from its
 * start position out to distanace and back, moving toward negative values for left and down.
 */
using UnityEngine;

public class TutorialStep : MonoBehaviour
{
	public enum ArrowDirection
	{
		left,
		right,
		down,
		up,
	};

	public ArrowDirection direction;

	public float distanace;
	public float speed;

	/// <summary>
	/// Start coordinate on the animated axis, captured in Start.
	/// </summary>
	private float startPos;
	private float currentDistanace;
	private bool forwardDirection = true;

	// Use this for initialization
	void Start ()
	{

		if (direction == ArrowDirection.left || direction == ArrowDirection.right)
		{
			startPos = gameObject.transform.position.x; 
		}
		else if (direction == ArrowDirection.up || direction == ArrowDirection.down)
		{
			startPos = gameObject.transform.position.y;
		}
		currentDistanace = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Global.pause)
			return;

		if (forwardDirection)
		{
			// The step is applied per frame, so the rate depends on frame rate: speed 0.1 at 60
			// fps covers 6 units a second.
			currentDistanace += speed;

			// Overshoot is clamped before turning back: with distanace 1 and speed 0.3 the offsets
			// run 0.3, 0.6, 0.9, 1.0, 0.7 and so on.
			if (currentDistanace > distanace)
			{
				currentDistanace = distanace;
				forwardDirection = false;
			}
		}
		else
		{
			currentDistanace -= speed;

			if (currentDistanace < 0)
			{
				currentDistanace = 0;
				forwardDirection = true;
			}
		}

		Vector3 position = gameObject.transform.position;
		if (direction == ArrowDirection.left || direction == ArrowDirection.right)
		{
			position.x = startPos + (direction == ArrowDirection.left ? -currentDistanace : currentDistanace);
		}
		else if (direction == ArrowDirection.up || direction == ArrowDirection.down)
		{
			position.y = startPos + (direction == ArrowDirection.down ? -currentDistanace : currentDistanace);
		}
		gameObject.transform.position = position;
	}
}
