/*
 * Exposes itself through a static instance set in Start, survives scene loads, and holds four
 * MainSettings references.
 */
using UnityEngine;

public class AdColonyController : MonoBehaviour
{

	public static AdColonyController instance;
	
	public MainSettings weapon;
	public MainSettings grenade;
	public MainSettings health;
	public MainSettings armor;
	
	void Start()
	{
		instance = this;

		DontDestroyOnLoad(gameObject);
	}
	
	void Update(){}
}
