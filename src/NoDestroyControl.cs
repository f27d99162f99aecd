/*
 * Keeps the first instance and its AudioSource alive across scene loads, exposes that source
 * statically, and destroys any later copy.
 */
using UnityEngine;

public class NoDestroyControl : MonoBehaviour
{
    private static bool initialized;
	
	public static AudioSource audioSource = null;
	
	void Awake()
    {
        if (!initialized)
        {
			audioSource = gameObject.GetComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);
            initialized = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
