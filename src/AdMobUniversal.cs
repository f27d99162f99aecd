using System;
using UnityEngine;


/// <summary>
/// wrapper for the Android AdMob plugin
/// </summary>
public static class AdMobUniversal
{
	public static bool canShowInterstitial = false;
	public static bool isInterstitialLoaded = false;
	private static bool initialized;

	public static event Action InterstitialReceivedEvent;
	public static event Action<string> InterstitialReceiveFailedEvent;
	public static event Action InterstitialClosedEvent;
	
	
	/// <summary>
	/// standard initialization for AdMob ads
	/// </summary>
	public static void Init( string publisherId )
	{
		// Guards against subscribing to plugin events twice, which would run every handler twice.
		if( !initialized )
		{
			ListenForEvents();
			AdMobAndroid.init( publisherId );

			initialized = true;
		}
	}


	/// <summary>
	/// create a banner at the passed location with the passed type
	/// </summary>
	public static void CreateBanner( string adUnitId, AdMobAdType bannerType, AdMobAdPos position )
	{
		AdMobAndroid.createBanner( adUnitId, AdTypeToPlatformSpecific( bannerType ), AdPosToPlatformSpecific( position ) );
	}
	

	/// <summary>
	/// creates a real banner that will take account of tablet vs phone on every device
	/// </summary>
	/// <param name="adUnitId">Ad unit identifier.</param>
	/// <param name="position">Position.</param>
	public static void CreateStandardBanner( string adUnitId, AdMobAdPos position )
	{
		// Tablet banner needs a diagonal over 6 inches and a width over 728 px. For example,
		// 1280x800 at 213 dpi is 6.01 by 3.76 inches, about 7.09 diagonal, so it gets the tablet
		// banner.
		var bannerType = GetScreenInchSize() > 6 && CanFitTabletBanner() ? AdMobAdType.Tablet728x90 : AdMobAdType.Phone320x50;
		AdMobAndroid.createBanner( adUnitId, AdTypeToPlatformSpecific( bannerType ), AdPosToPlatformSpecific( position ) );
	}
		
		
	/// <summary>
	/// destroys any active banner
	/// </summary>
	public static void DestroyBanner()
	{
		AdMobAndroid.destroyBanner();
	}
	
	
	/// <summary>
	/// requests a new interstitial
	/// </summary>
	public static void RequestInterstitial( string adUnitId )
	{
		// Cleared before requesting so IsInterstitialReady reports false until the received event
		// arrives.
		isInterstitialLoaded = false;
		AdMobAndroid.requestInterstital( adUnitId );
	}
	
	
	/// <summary>
	/// returns whether or not an interstitial is ready to be shown
	/// </summary>
	public static bool IsInterstitialReady()
	{
		return isInterstitialLoaded;
	}
	
	
	/// <summary>
	/// displays the interstitial if it is available
	/// </summary>
	public static void ShowInterstitial()
	{		
		AdMobAndroid.displayInterstital();
	}
	
	
	/// <summary>
	/// wire up the required events
	/// </summary>
	static void ListenForEvents()
	{
		AdMobAndroidManager.interstitialReceivedAdEvent += InterstitialReceived;
		AdMobAndroidManager.interstitialFailedToReceiveAdEvent += InterstitialReceiveFailed;
		AdMobAndroidManager.interstitialDismissingScreenEvent += InterstitialClosed;
	}
	
		
	/// <summary>
	/// Interstitial received event handler
	/// </summary>
	static void InterstitialReceived()
	{
		Debug.Log( "[AdMob] Interstitial received" );
		isInterstitialLoaded = true;
		if( InterstitialReceivedEvent != null )
			InterstitialReceivedEvent();
	}
	
	
	/// <summary>
	/// Interstitial receive failed event handler
	/// </summary>
	static void InterstitialReceiveFailed( string error )
	{
		Debug.Log("[AdMob] Interstitial receive failed: "+error);
		if( InterstitialReceiveFailedEvent != null )
			InterstitialReceiveFailedEvent( error );

		// Schedules a retry through AdManager, so AdManager.instance must already be set.
		AdManager.instance.RequestAgain ();
	}
	
	
	/// <summary>
	/// Interstitial closed event handler
	/// </summary>
	static void InterstitialClosed()
	{
		Debug.Log("[AdMob] Interstitial closed");
		isInterstitialLoaded = false;
		
		// post notification
		if( InterstitialClosedEvent != null )
			InterstitialClosedEvent();

		// After any close the next ad is loaded from the in-game unit, not the entry unit.
		canShowInterstitial = false;
		AdManager.interstitialDelay = AdManager.inGameInterstitialDelay;
		RequestInterstitial (AdManager.gameInterstitial);
		if(BoardUI.instance){
			BoardUI.instance.Init();
		}
	}
	
	static float GetScreenInchSize(){
		float dpi = Screen.dpi;
		// Screen.dpi is 0 when the device does not report it. 170 is used instead so the divisions
		// stay finite.
		if(Mathf.Approximately (dpi, 0f)) dpi = 170f;
		float height = Screen.height / dpi;
		float width = Screen.width / dpi;
		float s = Mathf.Sqrt(Mathf.Pow(height, 2) + Mathf.Pow(width, 2));
		Debug.Log("widthInInches = "+s);
		return s;
	}
	
	static bool CanFitTabletBanner(){
		bool result = false;
		if(Screen.width > 728){result = true;}
		return result;
	}
	
	/// <summary>
	/// converts the AdMobAdPos enum to the platform specific one
	/// </summary>
	static AdMobAdPlacement AdPosToPlatformSpecific( AdMobAdPos adPos )
	{
		// Direct cast, so AdMobAdPos and AdMobAdPlacement must keep the same underlying values.
		return (AdMobAdPlacement)adPos;
	}
	
	
	/// <summary>
	/// converts the AdMobAdType enum to the platform specific one
	/// </summary>
	static AdMobAndroidAd AdTypeToPlatformSpecific( AdMobAdType adType )
	{
		// Both smart banner orientations map to the single smartBanner type, and unknown values
		// fall back to phone 320x50.
		switch( adType )
		{
		case AdMobAdType.Phone320x50:
			return AdMobAndroidAd.phone320x50;
		case AdMobAdType.Tablet300x250:
			return AdMobAndroidAd.tablet300x250;
		case AdMobAdType.Tablet468x60:
			return AdMobAndroidAd.tablet468x60;
		case AdMobAdType.Tablet728x90:
			return AdMobAndroidAd.tablet728x90;
		case AdMobAdType.SmartBannerPortrait:
		case AdMobAdType.SmartBannerLandscape:
			return AdMobAndroidAd.smartBanner;
		default:
			return AdMobAndroidAd.phone320x50;
		}
	}
	
}
