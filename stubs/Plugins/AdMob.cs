// Stand-in for the Android AdMob plugin: interstitials load at once while the device is online
// and fail while it is offline; a shown interstitial closes at once; one banner is kept.
using System;
using UnityEngine;

public enum AdMobAndroidAd { phone320x50, tablet300x250, tablet468x60, tablet728x90, smartBanner }

public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public static class AdMobAndroidManager
{
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	public static event Action interstitialDismissingScreenEvent;

	internal static void Received() { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); }
	internal static void Failed(string error) { if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(error); }
	internal static void Dismissed() { if (interstitialDismissingScreenEvent != null) interstitialDismissingScreenEvent(); }
}

public static class AdMobAndroid
{
	public static string banner;
	public static AdMobAndroidAd bannerType;
	public static int interstitialsShown;
	static bool loaded;

	public static void init(string publisherId)
	{
		Debug.Log("[AdMob stand-in] init " + publisherId);
	}

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		banner = adUnitId;
		bannerType = type;
		Debug.Log("[AdMob stand-in] banner " + type + " at " + placement);
	}

	public static void destroyBanner()
	{
		banner = null;
		Debug.Log("[AdMob stand-in] banner destroyed");
	}

	public static void requestInterstital(string adUnitId)
	{
		Debug.Log("[AdMob stand-in] request interstitial " + adUnitId);
		loaded = Application.internetReachability != NetworkReachability.NotReachable;
		// Received or Failed fires before this call returns, so any handler must already be
		// subscribed; with the real plugin the result arrives only after its network request
		// completes.
		if (loaded) AdMobAndroidManager.Received();
		else AdMobAndroidManager.Failed("network unreachable");
	}

	public static void displayInterstital()
	{
		if (!loaded)
		{
			Debug.Log("[AdMob stand-in] no interstitial loaded");
			return;
		}
		loaded = false;
		interstitialsShown++;
		Debug.Log("[AdMob stand-in] interstitial shown");
		AdMobAndroidManager.Dismissed();
	}
}
