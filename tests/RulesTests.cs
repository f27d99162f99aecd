/*
 * Checks single rules outside full play-throughs: the rating window's answers, leaderboard name
 * shortening and line fitting, the banner size choice, weighted bug spawning, armour damage and
 * the one-hour unlock window. Most tests start with Play.Fresh and a short wait; the spawning and
 * unlock tests only call EngineHost.Reset because they need no scene. Rater and NewWave build
 * their components by hand, and NewWave fills its fields while the object is inactive.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// Builds an inactive rater with Thanks and RateMain children and Thanks hidden, so Show has to
	/// activate it; sceneexit names the scene to load after an answer, and with "null" the test
	/// below expects MainMenu to stay loaded.
	/// </summary>
	static AppRater Rater(string sceneexit)
	{
		AppRater rater = new GameObject("AppRater").AddComponent<AppRater>();
		rater.Thanks = new GameObject("Thanks");
		rater.Main = new GameObject("RateMain");
		rater.Thanks.transform.parent = rater.Main.transform.parent = rater.transform;
		rater.Thanks.SetActive(false);
		rater.sceneexit = sceneexit;
		rater.gameObject.SetActive(false);
		return rater;
	}

	[Fact]
	public void AppRaterShowBackKeyYesAndNo()
	{
		Play.Fresh();
		Play.Do("wait 4");
		AppRater rater = Rater("null");
		// Time scale 0 before Show checks that closing with Escape restores it to 1, sets
		// Global.justRated and clears Global.Back.
		Time.timeScale = 0;
		rater.SendMessage("Show");
		Assert.True(rater.gameObject.activeSelf);
		Play.Do("key Escape");
		Assert.False(rater.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Global.justRated);
		Assert.Null(Global.Back);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		bool wentToRate = false;
		// GoRate is replaced so the test can see YesRate call it; after 0.1 seconds rated is 1 and
		// FinalScore is loaded.
		AppRater.GoRate = () => wentToRate = true;
		rater.sceneexit = "FinalScore";
		rater.SendMessage("Show");
		rater.SendMessage("YesRate");
		Play.Do("wait 0.1");
		Assert.True(wentToRate);
		Assert.Null(Global.Back);
		Assert.Equal(1, PlayerPrefs.GetInt("rated"));
		Assert.Equal("FinalScore", Application.loadedLevelName);

		// rated goes back to 0 so a new window can show; NoRate then shows Thanks in place of
		// Main, still saves rated as 1, and TryRate afterwards returns false.
		PlayerPrefs.SetInt("rated", 0);
		rater = Rater("null");
		rater.SendMessage("Show");
		rater.SendMessage("NoRate");
		Assert.True(rater.Thanks.activeSelf);
		Assert.False(rater.Main.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("rated"));
		Assert.False(rater.TryRate());
	}

	[Fact]
	public void LongLeaderboardNamesAreShortenedAndFitInBreaksLines()
	{
		Play.Fresh();
		Play.Do("wait 4");
		Application.LoadLevel("Leaderboard");
		Play.Do("wait 0.1");
		string longName = new string('a', 31), name30 = new string('b', 30);
		// A 31-character name is cut to 24 characters plus "...", while a 30-character name is
		// kept whole; the rows land at name indexes 4 and 5, and position 3 shows "...".
		BoardUI.instance.SetCenteredScores(new[] { longName, "10", "4", name30, "9", "5" });
		Assert.Equal(new string('a', 24) + "...", BoardUI.instance.names[4].text);
		Assert.Equal(name30, BoardUI.instance.names[5].text);
		Assert.Equal("...", BoardUI.instance.positions[3].text);

		// FitIn(5) breaks at spaces; a word longer than the width is cut every 4 characters with a
		// hyphen, so the last piece "ijklm" keeps 5; with true an existing line break stays as it
		// is.
		Assert.Equal("one\ntwo\nthree\nfour", "one two three four".FitIn(5));
		Assert.Equal("abcd-\nefgh-\nijklm", "abcdefghijklm".FitIn(5));
		Assert.Equal("ab\ncdef", "ab\ncdef".FitIn(4, true));
		Assert.Equal("short", "short".FitIn(5));
	}

	[Fact]
	public void StandardBannerIsTabletOnlyOnLargeWideScreens()
	{
		Play.Fresh();
		Play.Do("wait 0.1");
		// 1280x800 at 213 dpi gets the 728x90 tablet banner, while 800x480 at 240 dpi and a
		// portrait 720x1280 with dpi 0 both get 320x50; the banner id is kept until DestroyBanner
		// clears it.
		Screen.width = 1280; Screen.height = 800; Screen.dpi = 213;
		AdMobUniversal.CreateStandardBanner("banner", AdMobAdPos.BottomCenter);
		Assert.Equal(AdMobAndroidAd.tablet728x90, AdMobAndroid.bannerType);
		Screen.width = 800; Screen.height = 480; Screen.dpi = 240;
		AdMobUniversal.CreateStandardBanner("banner", AdMobAdPos.TopCenter);
		Assert.Equal(AdMobAndroidAd.phone320x50, AdMobAndroid.bannerType);
		Screen.width = 720; Screen.height = 1280; Screen.dpi = 0;
		AdMobUniversal.CreateStandardBanner("banner", AdMobAdPos.TopCenter);
		Assert.Equal(AdMobAndroidAd.phone320x50, AdMobAndroid.bannerType);
		Assert.Equal("banner", AdMobAndroid.banner);
		AdMobUniversal.DestroyBanner();
		Assert.Null(AdMobAndroid.banner);
	}

	static Wave NewWave(int[] counts, int[] weights)
	{
		// The object stays inactive until counts and weights are set, so setup that runs on
		// activation already sees them.
		GameObject go = new GameObject("Wave");
		go.SetActive(false);
		Wave wave = go.AddComponent<Wave>();
		wave.bugCount = counts;
		wave.bugProbability = weights;
		go.SetActive(true);
		return wave;
	}

	[Fact]
	public void SpawnBugFollowsTheWeightsAndNeverHandsBackAUsedUpKind()
	{
		EngineHost.Reset();
		int firstIsKind0 = 0;
		// For 400 seeds, a wave of 3 kind-0 and 1 kind-1 bugs with weights 3:1 is drawn four
		// times, each draw reported back through BugAdded, and every seed must give exactly 3 and
		// 1; kind 0 should come first about 300 times, accepted between 260 and 340.
		for (int seed = 0; seed < 400; seed++)
		{
			UnityEngine.Random.InitState(seed);
			Wave wave = NewWave(new[] { 3, 1 }, new[] { 3, 1 });
			int[] added = new int[2];
			for (int i = 0; i < 4; i++)
			{
				int kind = wave.SpawnBug();
				if (i == 0 && kind == 0) firstIsKind0++;
				added[kind]++;
				wave.BugAdded(kind);
			}
			Assert.Equal(new[] { 3, 1 }, added);
		}
		Assert.InRange(firstIsKind0, 260, 340);
	}

	[Fact]
	public void ArmourSoaksTheWholeHitAndOnlyTheOverflowReachesHealth()
	{
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.ToLevel();
		Status player = GameObject.Find("Player").GetComponent<Status>();
		// With armour 10, a hit of 25 takes the armour to -15 and health from 100 to 85, the 15
		// overflow; a further 5 with armour already negative all goes to health, leaving 80.
		player.Armor = 10;
		player.ApplyDamage(25, Vector3.zero);
		Assert.Equal(-15, player.Armor);
		Assert.Equal(85, player.Hp);
		player.ApplyDamage(5, Vector3.zero);
		Assert.Equal(80, player.Hp);
	}

	[Fact]
	public void UnlockWindowLastsOneHourAndAMissingOrUnreadableTimeIsLocked()
	{
		EngineHost.Reset();
		// A missing time and an unparsable string both count as locked; a time 59 minutes ago is
		// inside the hour, and one 60 minutes ago is not.
		Assert.False(Global.TimeElapsed("GunTime"));
		PlayerPrefs.SetString("GunTime", "not a date");
		Assert.False(Global.TimeElapsed("GunTime"));
		PlayerPrefs.SetString("GunTime", DateTime.Now.AddMinutes(-59).ToString());
		Assert.True(Global.TimeElapsed("GunTime"));
		PlayerPrefs.SetString("GunTime", DateTime.Now.AddMinutes(-60).ToString());
		Assert.False(Global.TimeElapsed("GunTime"));
	}
}
