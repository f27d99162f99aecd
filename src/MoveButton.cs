/*
 * Lets the player drag this handle sideways within the controller's minPos2 to maxPos2 range, and
 * tells the controller to update its value on release.
 */
using UnityEngine;

public class MoveButton : MonoBehaviour {
    public Camera camera;
    public SliderController controller;
    
    private Vector3 previousMousePos;
	// Use this for initialization
	void Start ()
	{
	}

	private void OnMouseDown()
	{
	    previousMousePos = camera.ScreenToWorldPoint(Input.mousePosition);
	}
	
    private void OnMouseDrag()
    {
        Vector3 currMousePos = camera.ScreenToWorldPoint(Input.mousePosition);
        float deltaDistance = currMousePos.x - previousMousePos.x;
        previousMousePos = currMousePos;

        Vector3 newPos = gameObject.transform.localPosition;
        newPos.x += deltaDistance;
        // A step that would leave the range is dropped rather than clamped.
        if(newPos.x >= controller.minPos2 && newPos.x <= controller.maxPos2)
            gameObject.transform.localPosition = newPos;
    }

    private void OnMouseUp()
    {
        controller.UpdateValue();
    }
}
