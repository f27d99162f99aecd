/*
 * Keeps a bar above a creature's Status, scaled on x by its remaining health, coloured by health
 * band and turned to face the same way as the first perspective camera found in Start.
 */
using UnityEngine;

public class HPBar : MonoBehaviour
{
    public Color[] colors;
    public Status bugStatus;
    public float yOffset = 3;

    private float maxSize;
    private Transform camTransform;
    
    void Start ()
    {
        maxSize = gameObject.transform.localScale.x;

        Camera[] cams = FindObjectsOfType<Camera>();

        foreach (Camera cam in cams)
        {
            if (!cam.orthographic)
            {
                camTransform = cam.transform;
                break;
            }
        }
    }
	
	void Update ()
    {
        // Health fraction, clamped below at 0: Hp 30 of Hpmax 120 makes the bar a quarter of its
        // starting width.
        float percent = (float)bugStatus.Hp / (float)bugStatus.Hpmax;
        if (percent < 0)
            percent = 0;
        Vector3 scale = gameObject.transform.localScale;
        scale.x = maxSize * percent;
        gameObject.transform.localScale = scale;

        // Change color of HPBar.
        for (int i = 0; i < colors.Length; i++)
        {
            // colors run from healthiest to lowest: with three colors the thresholds are 2/3, 1/3
            // and 0, so 0.5 picks colors[1]; at exactly 0 none match and the colour stays as it
            // was.
            float threshold = (float)((i+1)) / (float)colors.Length;
            threshold = 1 - threshold;
            if (percent > threshold)
            {
                gameObject.GetComponent<MeshRenderer>().materials[0].color = colors[i];
                break;
            }
        }
        
        Vector3 pos = bugStatus.gameObject.transform.position;
        Quaternion rot = camTransform.rotation;
        pos.y += yOffset;
        gameObject.transform.position = pos;
        gameObject.transform.LookAt(pos + rot * -Vector3.back, rot * Vector3.up);
    }
}
