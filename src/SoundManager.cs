/*
 * Plays sounds at the saved effect volume (default 0.5) times an optional multiplier. A clip can
 * play once at a point, or a given AudioSource can play. A null clip or source is only logged.
 */
using UnityEngine;

public class SoundManager
{
	public static void Play(AudioClip clip, Vector3 pos, float volumeMultiplier = 1)
	{
		if (clip == null)
		{
			Debug.Log("SoundManager.Play - no clip");
			return;
		}
		
		AudioSource.PlayClipAtPoint (clip, pos, PlayerPrefs.GetFloat("effectVolume", 0.5f) * volumeMultiplier);
	}

	public static void Play(AudioClip clip, float volumeMultiplier = 1)
	{
		if (clip == null)
		{
			Debug.Log("SoundManager.Play - no clip");
			return;
		}
		// Vector3.zero is a world position, so this clip sounds as if it comes from the origin.
		AudioSource.PlayClipAtPoint (clip, Vector3.zero, PlayerPrefs.GetFloat("effectVolume", 0.5f) * volumeMultiplier);
	}
	
	public static void Play(AudioSource source, float volumeMultiplier = 1)
	{
		if (source == null)
		{
			Debug.Log("SoundManager.Play - no source");
			return;
		}
		
		source.volume = PlayerPrefs.GetFloat("effectVolume", 0.5f) * volumeMultiplier;
		
		source.Play();
	}
	
	public static void Play(AudioSource source, AudioClip clip, float volumeMultiplier = 1)
	{
		if (source == null || clip == null)
		{
			Debug.Log("SoundManager.Play - no source or clip");
			return;
		}
		
		// The clip is assigned before Play, so the source replaces whatever it was holding.
		source.clip = clip;
		source.volume = PlayerPrefs.GetFloat("effectVolume", 0.5f) * volumeMultiplier;
		source.Play();
	}
}
