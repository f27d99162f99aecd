/// <summary>
/// Banner sizes of the AdMob wrapper; AdMobUniversal maps them to the plugin's types.
/// </summary>
public enum AdMobAdType
{
	Phone320x50,
	Tablet300x250,
	Tablet468x60,
	Tablet728x90,
	SmartBannerPortrait,
	SmartBannerLandscape
}

/// <summary>
/// Banner positions of the AdMob wrapper; cast directly to AdMobAdPlacement, so the values match.
/// </summary>
public enum AdMobAdPos
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}
