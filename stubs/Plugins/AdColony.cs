// Stand-in for the AdColony rewarded video SDK. Zones connect a few seconds after Configure and
// are reported available while the device is online, unavailable while it is offline; a shown
// video plays for two seconds of real time and then rewards the viewer.
using System;
using UnityEngine;

public class AdColony
{
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;
	public static Action<bool, string> OnAdAvailabilityChange;

	static string[] zones = new string[0];
	static bool available;
	static string playingZone;

	public static void Configure(string version, string appId, string[] zoneIds)
	{
		Debug.Log("[AdColony stand-in] configure " + appId);
		zones = zoneIds;
		if (!GameObject.Find("AdColonyService"))
		{
			GameObject service = new GameObject("AdColonyService");
			UnityEngine.Object.DontDestroyOnLoad(service);
			service.AddComponent<AdColonyService>();
		}
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return available && Array.IndexOf(zones, zoneId) >= 0;
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		if (!IsV4VCAvailable(zoneId)) return false;
		playingZone = zoneId;
		if (OnVideoStarted != null) OnVideoStarted();
		return true;
	}

	class AdColonyService : MonoBehaviour
	{
		float connectIn = 3f, videoLeft = 2f;

		void Update()
		{
			bool online = Application.internetReachability != NetworkReachability.NotReachable;
			if (!online)
			{
				connectIn = 3f;
				if (available) Report(false);
			}
			else if (!available)
			{
				connectIn -= Time.unscaledDeltaTime;
				if (connectIn <= 0) Report(true);
			}
			if (playingZone == null) return;
			videoLeft -= Time.unscaledDeltaTime;
			if (videoLeft > 0) return;
			string zone = playingZone;
			playingZone = null;
			videoLeft = 2f;
			if (OnVideoFinished != null) OnVideoFinished(true);
			if (OnV4VCResult != null) OnV4VCResult(true, zone, 1);
		}

		void Report(bool value)
		{
			available = value;
			foreach (string zone in zones)
				if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(value, zone);
		}
	}
}
