using UnityEngine;

/// <summary>
/// Centres the object horizontally on screen and stretches its width to the screen minus margin
/// pixels on each side.
/// </summary>
public class Autosize : MonoBehaviour 
{
    public Camera camera;
    public int margin;

	public Autosize()
	{
	}
	
	void Start ()
    {
        int width = Screen.width;                 // Screen width in pixels.
        Vector3 centerScreenPos = camera.ScreenToWorldPoint(new Vector3(width / 2, 0, camera.nearClipPlane));    // Screen position of the gameobject expressed in world coordinates.
        Vector3 widegoutOffser = camera.ScreenToWorldPoint(new Vector3(margin, 0, camera.nearClipPlane));       // Screen position of the gameobject expressed in world coordinates.

        // Change the position.
        Vector3 pos = gameObject.transform.position;
        pos.x = centerScreenPos.x;
        gameObject.transform.position = pos;

        // Change the size.
        Vector3 scale = gameObject.transform.localScale;
        // Twice the world distance from the margin to the centre. With width 1080 and margin 40
        // this spans pixels 40 to 1040.
        scale.x = Mathf.Abs(centerScreenPos.x - widegoutOffser.x) * 2;
        gameObject.transform.localScale = scale;
    }
	
	void Update ()
    {
	
	}
}
