/*
 * Places this object at the world point under the screen center, as seen by the first orthographic
 * camera FindObjectsOfType returns, keeping the object's own z; it runs once in Start.
 */
using UnityEngine;

public class CenterWidget : MonoBehaviour
{
    public CenterWidget()
    {
    }
    
    void Start ()
    {
        // Find position of the center of the screen.                
        Camera[] cams = FindObjectsOfType<Camera>();

        foreach (Camera cam in cams)
        {
            if (cam.orthographic)
            {
                Vector3 pos = cam.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, cam.nearClipPlane));
                pos.z = gameObject.transform.position.z;
                gameObject.transform.position = pos;
                break;
            }
        }
	}
	
	void Update ()
    {
	}
}
