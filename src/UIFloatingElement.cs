/*
 * Shifts a UI element horizontally once, on Awake, to fit the screen width. It measures
 * Device.UIRange against the 16:9 design width of 1.7777, then removes the component.
 */
using UnityEngine;

public class UIFloatingElement: MonoBehaviour
{
    public enum UIFloatSide
    {
        Left,
        Right,
    }

    public enum UIFloatType
    {
        Relative,
        Proportional
    }

    public UIFloatSide	side;
	public UIFloatType	type;

    private float designLimit = 1.7777f;//16:9;

    private void Awake()
    {
        AdjustPosition();
    }

    public void AdjustPosition()
    {
		Vector3 localPosition = transform.localPosition;

		if(type == UIFloatType.Relative)
		{
			float sign = (side == UIFloatSide.Left ? -1 : 1);
			float relativePosition = Device.UIRange * sign;
			// Relative keeps the element's distance from the chosen edge, moving it by UIRange −
			// 1.7777 toward that side.
			localPosition.x = transform.localPosition.x - designLimit * sign + relativePosition;
		}
		else
		{
			// Proportional scales x by UIRange / 1.7777.
			localPosition.x = transform.localPosition.x / designLimit * Device.UIRange;
		}

		transform.localPosition = localPosition;
        // Removes only this component, so the adjustment runs just once.
        Destroy(this);
    }
}
