/*
 * Plays the intro at the effect volume with the shared menu music stopped, then after 22 seconds
 * marks the intro as seen and starts loading sc1 asynchronously.
 */
using UnityEngine;

public class IntroController : MonoBehaviour
{
	void Start ()
    {
        Global.inGame = true;
        NoDestroyControl.audioSource.Stop();
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("effectVolume", 0.5f);
        Invoke("EndIntro", 22);
    }
	
	void Update ()
    {

	}

    void EndIntro()
    {
        PlayerPrefs.SetInt("Intro", 1);
        Global.loadOperation = Application.LoadLevelAsync("sc1");
        Global.inGame = false;
    }
}
