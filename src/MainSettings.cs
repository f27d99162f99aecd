using UnityEngine;
using System;

public class MainSettings : MonoBehaviour 
{
	/// <summary> Version of the app </summary>
	public string version;
	
	/// <summary> IOS Application Id </summary>
	public string iOS_appId;
	/// <summary> IOS Virtual Currency ZONE Id </summary>
	public string iOS_v4vcId;
	
	/// <summary> Android Application Id </summary>
	public string Android_appId;
	/// <summary> Android Virtual Currency ZONE Id </summary>
	public string Android_v4vcId_weapon;
	public string Android_v4vcId_grenade;
	public string Android_v4vcId_health;
	public string Android_v4vcId_armor;

	public GameObject lockObj;
	public GameObject noVideosObj;
	
	/// <summary>
	/// Each MainSettings builds its own persistent manager, and MainBasic.instance points at the
	/// last one initialised. Only Android ids are passed; the iOS fields are not used.
	/// </summary>
	void Start(){	
		GameObject adColonyObject = new GameObject("AdColonyManager");
		MainBasic managerScript = adColonyObject.AddComponent<MainBasic>();
		managerScript.Initialize(version, Android_appId, lockObj, noVideosObj, Android_v4vcId_weapon, Android_v4vcId_grenade, Android_v4vcId_health, Android_v4vcId_armor);
	}
}
