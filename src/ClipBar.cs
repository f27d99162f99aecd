/*
 * Drives an ammo bar: SetValue shrinks the bar's x scale by progress, slides it so one end stays
 * fixed, and shows the count in the text mesh. Awake and Start record the bar's starting centre,
 * full scale and fixed end, which SetValue relies on.
 */
using UnityEngine;

public class ClipBar : MonoBehaviour
{

    public GameObject bar;
    public TextMesh text;

    private float minBarPos;
    private float maxBarPos;
    private float maxBarSize;

    public bool rightDirection = true;

    // Use this for initialization
    void Start()
    {
        minBarPos = rightDirection ?
                        bar.transform.localPosition.x - bar.GetComponent<Renderer>().bounds.size.x / 2 :
                        bar.transform.localPosition.x + bar.GetComponent<Renderer>().bounds.size.x / 2;
        maxBarPos = bar.transform.localPosition.x;
        maxBarSize = bar.transform.localScale.x;
    }

    void Awake()
    {
        // When rightDirection is true the left end is pinned; when false, the right end.
        minBarPos = rightDirection ?
            bar.transform.localPosition.x - bar.GetComponent<Renderer>().bounds.size.x / 2 :
            bar.transform.localPosition.x + bar.GetComponent<Renderer>().bounds.size.x / 2;
        maxBarPos = bar.transform.localPosition.x;
        maxBarSize = bar.transform.localScale.x;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetValue(int ammoCount, float progress)
    {
        // сужение scale от 1 до 0
        // искусное смещение - сглаживание пустоты

        // сужаем
        float x = progress * maxBarSize;

        Vector3 vector3 = bar.transform.localScale;
        vector3.x = x;

        bar.transform.localScale = vector3;

        // искусное смещение
        float s = minBarPos + (maxBarPos - minBarPos) * progress;

        Vector3 p = bar.transform.localPosition;
        p.x = s;

        bar.transform.localPosition =  p;
		
        text.text = ammoCount.ToString();
    }
}
