/*
 * Controls one level tile: reveals its point markers one at a time, shows or hides them all at
 * once, and greys the tile out by swapping its texture and disabling its BoolButton.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public float showTime = 0.5f;

    public GameObject[] poitns;
    public Renderer image;
    public TextMesh text;
    public Texture levelComplited;
    public Texture levelNotCoplited;
    public GameObject selection;
    
    float time;
    bool showPoitns;
    int currIndex;
    
    void Start ()
    {
	}
	
	void Update ()
    {
	    if (showPoitns)
        {
            time -= Time.deltaTime;
            // Each marker appears showTime after the previous one: three markers at 0.5 seconds
            // appear at 0.5, 1.0 and 1.5 seconds, then revealing stops.
            if (time <= 0 && currIndex < poitns.Length)
            {
                poitns[currIndex].SetActive(true);
                time = showTime;
                ++currIndex;
                if (currIndex >= poitns.Length)
                {
                    showPoitns = false;
                }
            }
        }
	}

    public void ShowPoints()
    {
        // An empty marker list never starts the reveal.
        if (poitns.Length > 0)
        {
            showPoitns = true;
            time = showTime;
            currIndex = 0;
        }
    }

    public void LevelComplete()
    {
        // Stops any reveal in progress so it does not keep switching markers on after all are
        // shown.
        showPoitns = false;
        foreach (GameObject point in poitns)
        {
            point.SetActive(true);
        }
    }

    public void HidePoints()
    {
        foreach (GameObject point in poitns)
        {
            point.SetActive(false);
        }
    }

    public void GreyOut(bool value)
    {
        if (value)
        {
            image.materials[0].SetTexture(0, levelNotCoplited);
        }
        else
        {
            image.materials[0].SetTexture(0, levelComplited);
        }
        if (gameObject.GetComponent<BoolButton>())
        {
            // A greyed-out tile cannot be pressed, and restoring it enables the button again.
            gameObject.GetComponent<BoolButton>().enabled = !value;
        }
    }
}
