using UnityEngine;

/// <summary>
/// Game sounds found by name ("SoundEffects") and called through SendMessage.
/// </summary>
public class SoundEffects : MonoBehaviour
{
	public AudioClip comboClip;
	public AudioClip deadClip;
	public AudioClip startClip;

	void ComboSound()
	{
		SoundManager.Play(comboClip);
	}

	void DeadSound()
	{
		SoundManager.Play(deadClip);
	}

	void StartSound()
	{
		SoundManager.Play(startClip);
	}
}
