using System;
using System.IO;
using System.Linq;
using com.tb.gps;
using com.zemariamm.appirater;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Menu tests drive the game through the Play helper. Play.Fresh starts a run, and Play.Do runs
	/// script steps: wait, tap, key, drag, hold and net. Play.Screen and Play.Log return the
	/// visible text and the log for the assertions. Tests also read PlayerPrefs, static fields of
	/// the ad, analytics, notification, store and game-service classes, and objects found by name.
	/// SavedProgressSurvivesARestart calls Play.Fresh twice with one file, so preferences carry
	/// across the restart.
	/// </summary>
	[Fact]
	public void StartShowsLoadingStartsServicesAndOpensTheMainMenuAfterTheEntryAd()
	{
		// Fresh start with no preset preferences. The loading text gains one dot by 0.2 seconds
		// and two by 0.5 seconds.
		Play.Fresh();
		Play.Do("wait 0.2");
		Assert.Contains("Loading: Loading.\n", Play.Screen());
		Play.Do("wait 0.3");
		Assert.Contains("Loading: Loading..\n", Play.Screen());
		// After 10.5 seconds in all, the Loader object is gone, the GPS callback object exists and
		// the main menu is shown.
		Play.Do("wait 10");
		string screen = Play.Screen();
		Assert.StartsWith("== MainMenu", screen);
		Assert.Contains("[Play]", screen);
		Assert.DoesNotContain("Loading:", screen);
		Assert.Null(GameObject.Find("Loader"));
		Assert.NotNull(GameObject.Find("GPSCallback"));
		Assert.Equal(new[] { "screen Menu", "event Main/Main/Main/0 on Menu" }, GoogleAnalyticsManager.sent);
		// Four notifications, ordered by key, fall on Friday, Saturday, Sunday and Wednesday, each
		// at 17:00 and at least four hours ahead.
		Assert.Equal(new[] { DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday, DayOfWeek.Wednesday },
			NotificationsAndroid.scheduled.OrderBy(n => n.Key).Select(n => n.Value.DayOfWeek));
		Assert.All(NotificationsAndroid.scheduled.Values, d => Assert.True(d.Hour == 17 && (d - DateTime.Now).TotalHours >= 4));
		// Rate is written as 0 on start, the menu music plays at half volume and the entry
		// interstitial has been shown once.
		Assert.Equal(0, PlayerPrefs.GetInt("Rate", -1));
		Assert.True(NoDestroyControl.audioSource.isPlaying);
		Assert.Equal(0.5f, NoDestroyControl.audioSource.volume);
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
	}

	[Fact]
	public void MainMenuPanelsBackKeyAndExitPopup()
	{
		Play.Fresh();
		Play.Do("wait 4", "tap Play");
		Assert.Contains("[WeaponII]", Play.Screen());
		Play.Do("tap Next");
		Assert.Contains("[HealthII]", Play.Screen());
		Play.Do("tap Back");
		Assert.Contains("[WeaponII]", Play.Screen());
		// From the second shop page, two Escapes lead back to the main menu. The third opens the
		// exit popup, the fourth closes it, and Escape then Exit requests quit.
		Play.Do("tap Next", "key Escape", "key Escape");
		Assert.Contains("[Settings]", Play.Screen());
		Play.Do("key Escape");
		Assert.Contains("[Exit]", Play.Screen());
		Play.Do("key Escape");
		Assert.DoesNotContain("[Exit]", Play.Screen());
		Play.Do("key Escape", "tap Exit");
		Assert.True(EngineHost.quitRequested);
	}

	[Fact]
	public void SettingsSaveAimVolumesQualityAndLogIn()
	{
		Play.Fresh();
		Play.Do("wait 4", "tap Settings", "tap Aim1");
		Assert.Equal(0, PlayerPrefs.GetInt("AimIndex"));
		Assert.Contains("Aim1Mark: SELECTED", Play.Screen());
		// A drag of 72 saves effect volume 0.75 and -72 saves menu volume 0.25, which the music
		// source also takes. A drag of 150 saves quality 1 and leaves the knob at local x 0.
		Play.Do("drag SoundKnob 72", "drag MusicKnob -72", "drag QualityKnob 150");
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("effectVolume"), 2);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("menuVolume"), 2);
		Assert.Equal(0.25f, NoDestroyControl.audioSource.volume, 2);
		Assert.Equal(1, PlayerPrefs.GetInt("quality"));
		Assert.Equal(0f, GameObject.Find("QualityKnob").transform.localPosition.x, 3);
		// Logging in fails while the network is off and succeeds once it is back on.
		Play.Do("net off", "tap LogIn");
		Assert.Contains("LoggedText: NOT LOGGED IN", Play.Screen());
		Play.Do("net on", "tap LogIn");
		Assert.Contains("LoggedText: LOGGED IN", Play.Screen());
		// The chosen aim carries into play: after reaching the level, the shooter's aim texture is
		// "aim 1" for AimIndex 0.
		Play.Do("key Escape", "tap Play", "tap Next", "tap Next", "tap Next", "tap Play", "wait 2", "wait 3");
		Assert.Equal("aim 1", Play.Find<GunShooter>().aimObject.renderer.material.mainTexture.name);
	}

	static bool VideoLockShown()
	{
		// Throws if AdColonyManager or its VideoLock clone is absent, so it also checks that the
		// lock exists.
		return GameObject.Find("AdColonyManager").transform.Find("VideoLock(Clone)").gameObject.activeSelf;
	}

	[Fact]
	public void VideoUnlocksASlotForAnHourAndOfflineShowsTheNoVideosPopup()
	{
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.Do("wait 4", "tap Play", "tap WeaponII");
		// The game is paused (timeScale 0) while the video lock shows. After 3 seconds the slot is
		// unlocked with a countdown just under an hour.
		Assert.Equal(0, Time.timeScale);
		Assert.True(VideoLockShown());
		Play.Do("wait 3");
		string screen = Play.Screen();
		Assert.Contains("WeaponIIMark: UNLOCKED", screen);
		Assert.False(VideoLockShown());
		Assert.Matches("WeaponTime: 59:5[0-9]", screen);
		Assert.DoesNotContain("[WeaponII]", screen);
		Play.Do("tap Next", "tap ArmorII", "wait 3", "tap Next", "tap Next", "tap Play", "wait 5");
		Assert.Equal(2, Play.Find<GunShooter>().guns);
		Status player = GameObject.Find("Player").GetComponent<Status>();
		// ArmorII brings the player's armor to 75 while health stays at 100, and the unlocked
		// weapon slot gives two guns.
		Assert.Equal(100, player.HpMaxCurrent);
		Assert.Equal(75, player.ArmorMaxCurrent);

		// Backdating GunTime by 61 minutes expires the hour, so WeaponII is offered again after
		// quitting to the menu.
		PlayerPrefs.SetString("GunTime", DateTime.Now.AddMinutes(-61).ToString());
		Play.Do("tap Pause", "tap Quit", "tap Back", "tap Play");
		Assert.Contains("[WeaponII]", Play.Screen());
		// Offline, a video request shows the no-videos popup. Both Close and Escape dismiss it
		// without leaving the lock shown.
		Play.Do("net off", "tap GrenadeII");
		Assert.Contains("NoVideosText", Play.Screen());
		Play.Do("tap Close");
		Assert.DoesNotContain("NoVideosText", Play.Screen());
		Assert.False(VideoLockShown());
		Play.Do("tap GrenadeII", "key Escape");
		Assert.DoesNotContain("NoVideosText", Play.Screen());
		Assert.False(VideoLockShown());
	}

	[Fact]
	public void SavedProgressSurvivesARestart()
	{
		// A unique temp file holds the preferences across both runs and is deleted even if an
		// assertion fails.
		string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
		try
		{
			Play.Fresh(file, ("Tutorial", 1), ("Intro", 1));
			Play.Do("wait 4", "tap Settings", "tap Aim1", "drag MusicKnob -72", "key Escape");
			Play.ToLevel();
			// The holds with Continue between them bring the saved Level from its start to 2.
			Play.Do("hold 1100 360 12", "tap Continue", "hold 1100 360 12");
			Assert.Equal(2, PlayerPrefs.GetInt("Level"));

			// The second run starts from the same file with no presets, so volume, aim and level
			// progress must come from it.
			Play.Fresh(file);
			Play.Do("wait 4");
			Assert.Equal(0.25f, NoDestroyControl.audioSource.volume, 2);
			Play.Do("tap Settings");
			Assert.Contains("Aim1Mark: SELECTED", Play.Screen());
			Play.Do("key Escape", "tap Play", "tap Next", "tap Next");
			Assert.Contains("[Survival]", Play.Screen());
			Play.Do("tap Next");
			Assert.Contains("[Level2]", Play.Screen());
			Assert.DoesNotContain("[Level3]", Play.Screen());
		}
		finally { File.Delete(file); }
	}

	[Fact]
	public void PurchasesAreUnpaidUnlessTheStorePays()
	{
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.Do("wait 4", "tap Play");
		Assert.Contains("WeaponIIIPrice: $1.99", Play.Screen());
		Play.Do("tap WeaponIII");
		// The store refuses by default: the failure is logged with the slot id and Gun stays 0.
		Assert.Contains("Purchase failed: " + ShopManager.WeaponSlotIII.Id, Play.Log.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("Gun"));

		Unibiller.pays = true;
		Play.Do("tap WeaponIII", "tap GrenadeIII", "tap Next", "tap HealthIII", "tap ArmorIII");
		string screen = Play.Screen();
		// Buying HealthIII also unlocks HealthII, and bought slots show no timer.
		Assert.Contains("HealthIIMark: UNLOCKED", screen);
		Assert.Contains("HealthIIIMark: UNLOCKED", screen);
		Assert.DoesNotContain("HealthTime", screen);
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "Gun", "Grenade", "Health", "Armor" }.Select(k => PlayerPrefs.GetInt(k)));
		// Bought items carry into play: two guns, a 29-second grenade cooldown after a throw, 250
		// health and 100 armor.
		Play.Do("tap Next", "tap Next", "tap Play", "wait 2", "wait 3.5", "tap Grenade");
		Assert.Equal(2, Play.Find<GunShooter>().guns);
		Assert.Contains("GrenadeTimer: 00:29", Play.Screen());
		Status player = GameObject.Find("Player").GetComponent<Status>();
		Assert.Equal(250, player.HpMaxCurrent);
		Assert.Equal(100, player.ArmorMaxCurrent);
	}

	[Fact]
	public void SurvivalIsLockedUntilLevelFive()
	{
		Play.Fresh(("Tutorial", 1));
		// Below level 5, tapping Survival shows its lock, and normal mode stays selected (green,
		// Survival grey). Next then opens the map at Level1.
		Play.Do("wait 4", "tap Play", "tap Next", "tap Next", "tap Survival");
		Assert.Contains("SurvivalLock", Play.Screen());
		Assert.Equal(MenuController.GameModes.normalMode, MenuController.gameMode);
		Assert.Equal(Color.green.g, GameObject.Find("Normal").renderer.material.color.g);
		Assert.Equal(Color.gray.r, GameObject.Find("Survival").renderer.material.color.r);
		Play.Do("tap Next");
		Assert.Contains("[Level1]", Play.Screen());

		// With Level 5 saved, Survival can be selected, and Next loads the Surv scene after one
		// second.
		Play.Fresh(("Tutorial", 1), ("Level", 5));
		Play.Do("wait 4", "tap Play", "tap Next", "tap Next", "tap Survival");
		Assert.DoesNotContain("SurvivalLock", Play.Screen());
		Assert.Equal(Color.white.r, GameObject.Find("Normal").renderer.material.color.r);
		Assert.Equal(Color.green.r, GameObject.Find("Survival").renderer.material.color.r);
		Play.Do("tap Next");
		Assert.Contains("LoadingText: LOADING", Play.Screen());
		Play.Do("wait 1");
		Assert.Equal("Surv", Application.loadedLevelName);
	}

	[Fact]
	public void MapGreysLockedLevelsSelectsAndPlays()
	{
		Play.Fresh(("Tutorial", 1), ("Level", 3));
		// With Level 3 saved, levels up to 3 are offered and Level4 keeps the grey texture.
		Play.ToMap();
		string screen = Play.Screen();
		Assert.Contains("[Level3]", screen);
		Assert.DoesNotContain("[Level4]", screen);
		Assert.Contains("MapHeader: Road of Death", screen);
		Assert.Equal("level grey", GameObject.Find("Level4").renderer.materials[0].mainTexture.name);
		// Selecting Level2 swaps the header and text, moves the selection mark, and Play loads sc2
		// after one second.
		Play.Do("tap Level2");
		screen = Play.Screen();
		Assert.Contains("MapHeader: City WarZone", screen);
		Assert.Contains("MapText: The War Has Begun.", screen);
		Assert.Contains("Level2Selected", screen);
		Assert.DoesNotContain("Level3Selected", screen);
		Play.Do("tap Play");
		Assert.Contains("MapLoading: LOADING", Play.Screen());
		Play.Do("wait 1");
		Assert.Equal("sc2", Application.loadedLevelName);
	}

	[Fact]
	public void LeaderboardsFromTheMenuOfflineSignedOutAndSignedIn()
	{
		Play.Fresh();
		// Leaderboards answer in three ways: a no-internet window offline, a signed-out window
		// whose button logs in, and the board itself once authenticated.
		Play.Do("wait 4", "net off", "tap Leaderboards");
		Assert.Contains("LeaderboardWindowText: Internet is not available.", Play.Screen());
		Play.Do("tap WindowButton");
		Assert.DoesNotContain("LeaderboardWindowText", Play.Screen());
		Play.Do("net on", "tap Leaderboards");
		Assert.Contains("LeaderboardWindowText: You are not logged to game services.", Play.Screen());
		Assert.Contains("WindowButtonText: Log In", Play.Screen());
		Play.Do("tap WindowButton");
		Assert.True(GameServices.IsPlayerAuthenticated());
		Play.Do("tap Leaderboards");
		Assert.Contains("[Play Games stand-in] showing the leaderboards", Play.Log.ToString());
	}

	[Fact]
	public void InterstitialLoadFailureIsRetriedAfterThirtySecondsWithTheInGameUnit()
	{
		Play.Fresh();
		// With the network off, the entry ad still counts one show and the failure is logged.
		// About 25 seconds after the network returns, nothing is loaded yet; by 35 seconds the
		// in-game unit has been requested and is ready.
		Play.Do("net off", "wait 10");
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		Assert.Contains("Interstitial receive failed", Play.Log.ToString());
		Assert.False(AdMobUniversal.IsInterstitialReady());
		Play.Do("net on", "wait 15");
		Assert.False(AdMobUniversal.IsInterstitialReady());
		Play.Do("wait 10");
		Assert.Contains("request interstitial ca-app-pub-XXXXXXXXXXXXXXXX/GAME_INTERSTITIAL_ID", Play.Log.ToString());
		Assert.True(AdMobUniversal.IsInterstitialReady());
		// The first in-game show leaves the count at 1 and the second raises it to 2. Another
		// interstitial is ready afterwards.
		AdManager.instance.ShowInGameAd();
		Play.Do("wait 1");
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		AdManager.instance.ShowInGameAd();
		Play.Do("wait 1");
		Assert.Equal(2, AdMobAndroid.interstitialsShown);
		Assert.True(AdMobUniversal.IsInterstitialReady());
	}
}
