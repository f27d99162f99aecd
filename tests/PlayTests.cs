/*
 * End-to-end play-throughs: each test starts a fresh game through Play.Fresh with chosen saved
 * preferences, drives it with text commands (tap, wait, hold, swipe, key, answer, net) and checks
 * the printed screen, the loaded scene, static game state and saved preferences. Most tests preset
 * Tutorial and Intro to 1 and go straight into level 1 through Play.ToLevel. Player and ClearWave
 * are shared helpers: Player reads the Status on the object named Player, and ClearWave keeps
 * firing until the wave panel offers Continue. Tests run one after another because they share the
 * game's static fields.
 */
using System.Linq;
using com.tb.gps;
using com.zemariamm.appirater;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Looks the player up by name on every call, so it finds the current scene's player after a
	/// reload; if no active object named Player exists, the GetComponent call throws.
	/// </summary>
	static Status Player() { return GameObject.Find("Player").GetComponent<Status>(); }

	/// <summary>Holds fire until the wave panel shows, at most tries times 12 seconds.</summary>
	static void ClearWave(int tries = 3)
	{
		// The screen is checked before each hold, so an already cleared wave costs no firing; with
		// the default 3 tries it fires for at most 36 seconds and then returns whether or not
		// Continue appeared, leaving the caller's asserts to catch a wave that did not clear.
		for (int i = 0; i < tries && !Play.Screen().Contains("[Continue]"); i++)
			Play.Do("hold 1100 360 12");
	}

	[Fact]
	public void IntroPlaysOnceThenLoadsLevelOne()
	{
		// Tutorial set to 1 skips the tutorial, while Intro is left unset, so the first Play from
		// the map is expected to go through the intro scene.
		Play.Fresh(("Tutorial", 1));
		Play.ToMap();
		Play.Do("tap Play", "wait 1");
		Assert.Contains("IntroText", Play.Screen());
		Assert.False(NoDestroyControl.audioSource.isPlaying);
		// After 1 + 21.5 seconds the intro scene is still loaded; one more second later level 1
		// has loaded and Intro is saved as 1, the value later tests preset to skip it.
		Play.Do("wait 21.5");
		Assert.Equal("intro", Application.loadedLevelName);
		Play.Do("wait 1");
		Assert.Equal("sc1", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("Intro"));
	}

	[Fact]
	public void TutorialStepsKillBugKillWaveAndBackToTheMap()
	{
		Play.Fresh();
		// With no preferences, Play followed by two Next taps leads into the tutorial's loading
		// screen instead of the map.
		Play.Do("wait 4", "tap Play", "tap Next", "tap Next");
		Assert.Contains("LoadingText: LOADING TUTORIAL", Play.Screen());
		Play.Do("wait 3");
		Assert.Contains("TutorialText: STAMINA", Play.Screen());
		// Each tutorial step needs 2.5 seconds and a tap on its text to advance; the steps must
		// show in this order.
		foreach (string text in new[] { "RADAR", "Swipe", "Tap to shoot", "Tap to use grenade", "Kill Bug" })
		{
			Play.Do("wait 2.5", "tap TutorialText");
			Assert.Contains("TutorialText: " + text, Play.Screen());
		}
		// The rotation is taken before the swipe because the assert below expects a swipe at this
		// step to leave the yaw unchanged.
		Quaternion look = GameObject.Find("Player").transform.rotation;
		Play.Do("swipe 200 360 600 360 0.5", "tap Grenade");
		Assert.Equal(look.y, GameObject.Find("Player").transform.rotation.y);
		Assert.Contains("GrenadeReady", Play.Screen());
		// Three seconds of fire kills the bug and moves the tutorial on to Kill Wave.
		Play.Do("hold 1100 360 3");
		Assert.Contains("TutorialText: Kill Wave", Play.Screen());
		// Twelve seconds without firing brings Try Again while the player is still alive; a
		// grenade then completes the tutorial.
		Play.Do("wait 12");
		Assert.Contains("TutorialText: Try Again", Play.Screen());
		Assert.True(Player().Hp > 0);
		Play.Do("tap Grenade");
		Assert.Contains("TutorialText: Tutorial Complete", Play.Screen());
		Play.Do("wait 3");
		string screen = Play.Screen();
		Assert.StartsWith("== MainMenu", screen);
		Assert.Contains("[Level1]", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		// Backs out with one tap and three Escape keys, then goes through the menu again: with
		// Tutorial saved, the same Play and two Next taps now reach a panel that offers Survival.
		Play.Do("tap Back", "key Escape", "key Escape", "key Escape", "tap Play", "tap Next", "tap Next");
		Assert.Contains("[Survival]", Play.Screen());
	}

	[Fact]
	public void LevelWavesKillsScoreAndTheNextLevelOnTheMap()
	{
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.ToLevel();
		// Level 1 has two waves.
		Assert.Contains("Wave: 1 / 2", Play.Screen());
		// Takes the first live enemy point, moves its bug 10 units ahead along z and gives it 300
		// hit points, so one 0.1-second burst can be measured: the assert expects exactly 100
		// damage.
		Status bug = EnemyList.points.First(p => p != null).GetComponentInChildren<Status>();
		bug.RootBody.transform.position = new Vector3(0, 0, 10);
		bug.Hp = bug.HpMaxCurrent = 300;
		Play.Do("hold 1100 360 0.1", "wait 1");
		Assert.Equal(200, bug.Hp);
		// After wave 1 the score is 40, no bugs remain and the game stays paused at time scale 0
		// until Continue is tapped.
		ClearWave();
		string screen = Play.Screen();
		Assert.Contains("WaveCleared: WAVE CLEARED", screen);
		Assert.Contains("Score: 40", screen);
		Assert.Contains("Bugs: 0", screen);
		Assert.Contains("Killed(Clone): B", screen);
		Assert.Equal(0, Time.timeScale);
		Play.Do("tap Continue");
		Assert.Contains("Wave: 2 / 2", Play.Screen());
		// Clearing wave 2 ends the level: the map shows with score 80, Level saved as 2 and the
		// rating prompt open, and Play then loads sc2 with three waves.
		Play.Do("hold 1100 360 12");
		screen = Play.Screen();
		Assert.Contains("MapHeader: City WarZone", screen);
		Assert.Contains("Score: 80", screen);
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		Assert.True(AppiraterBase.open);
		Play.Do("tap Play", "wait 1");
		Assert.Equal("sc2", Application.loadedLevelName);
		Assert.Contains("Wave: 1 / 3", Play.Screen());
	}

	[Fact]
	public void LastLevelShowsTheCompleteWindowThenTheWeaponPanel()
	{
		// With Level saved as 10, Play from the map loads sc10.
		Play.Fresh(("Tutorial", 1), ("Intro", 1), ("Level", 10));
		Play.ToMap();
		Play.Do("tap Play", "wait 1", "wait 3");
		Assert.Equal("sc10", Application.loadedLevelName);
		// Clears waves for at most 11 rounds until the complete text shows; the bound only stops a
		// stuck test and does not assert how many waves sc10 has.
		for (int wave = 0; wave < 11 && !Play.Screen().Contains("CompleteText"); wave++)
		{
			ClearWave();
			Play.Do("tap Continue");
		}
		Assert.Contains("[Ok]", Play.Screen());
		Play.Do("tap Ok");
		string screen = Play.Screen();
		Assert.StartsWith("== MainMenu", screen);
		Assert.Contains("[WeaponII]", screen);
	}

	[Fact]
	public void BugsStrikeUntilDeathThenTheFinalScoreSceneOffersTryAndMenu()
	{
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.ToLevel();
		// Fires for 4 seconds, then waits in 0.1-second steps, up to 10 seconds, for a bug to
		// strike: the first hits come off the armour, 50 at the start, while health stays at 100
		// and a blood overlay shows.
		Play.Do("hold 1100 360 4");
		Status player = Player();
		for (int i = 0; i < 100 && player.Armor == 50; i++)
			Play.Do("wait 0.1");
		Assert.True(player.Armor < 50);
		Assert.Equal(100, player.Hp);
		Assert.True(GameObject.Find("BloodLeft") || GameObject.Find("BloodRight"));
		// Waits up to 30 more seconds for death; the score at that moment must carry over to the
		// FinalScore scene and the LastScore preference.
		for (int i = 0; i < 300 && player.Hp > 0; i++)
			Play.Do("wait 0.1");
		Assert.Contains("YouAreDead: You are dead", Play.Screen());
		int score = Play.Find<GameManager>().Score;
		Assert.True(score > 0);
		Play.Do("wait 2");
		string screen = Play.Screen();
		Assert.StartsWith("== FinalScore", screen);
		Assert.Contains("Score: " + score, screen);
		Assert.Equal(score, PlayerPrefs.GetInt("LastScore"));
		// Try reloads sc1; with no input the player dies again within 25 seconds and FinalScore
		// returns, where Menu opens the weapon panel.
		Play.Do("tap Try");
		Assert.Contains("LoadingText: LOADING", Play.Screen());
		Play.Do("wait 1");
		Assert.Equal("sc1", Application.loadedLevelName);
		Play.Do("wait 25");
		Assert.Equal("FinalScore", Application.loadedLevelName);
		Play.Do("tap Menu");
		Assert.Contains("[WeaponII]", Play.Screen());
	}

	[Fact]
	public void GrenadeHitsEveryBugThenCountsDownSixtySeconds()
	{
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.ToLevel();
		// One grenade tap scores 20 and starts a 60-second countdown shown from 00:59; a second
		// tap during the countdown only writes a ThrowGrenade line to the log.
		Play.Do("tap Grenade");
		string screen = Play.Screen();
		Assert.Contains("Score: 20", screen);
		Assert.Contains("GrenadeTimer: 00:59", screen);
		Assert.DoesNotContain("GrenadeReady", screen);
		Assert.True(GameObject.Find("Flash").activeSelf);
		Play.Do("tap Grenade");
		Assert.Contains("ThrowGrenade, time = ", Play.Log.ToString());
		// Plays up to 8 rounds of 10 seconds of fire plus Continue until the countdown ends and
		// GrenadeReady shows again.
		for (int i = 0; i < 8 && !Play.Screen().Contains("GrenadeReady"); i++)
			Play.Do("hold 1100 360 10", "tap Continue");
		Assert.Contains("GrenadeReady: GRENADE READY", Play.Screen());
	}

	[Fact]
	public void SwipeOnTheLeftTurnsTheViewWithPitchHeldWithinSixtyDegrees()
	{
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.ToLevel();
		// A left-to-right swipe on the left half must turn the yaw into 1 to 180 degrees; the same
		// swipe on the right half must leave it unchanged to 3 decimals.
		Play.Do("swipe 200 360 600 360 0.5");
		float yaw = GameObject.Find("Player").transform.eulerAngles.y;
		Assert.InRange(yaw, 1f, 180f);
		Play.Do("swipe 1000 360 1200 360 0.5");
		Assert.Equal(yaw, GameObject.Find("Player").transform.eulerAngles.y, 3);
		// Two long vertical swipes push the pitch to its limit; the pitch, read as 0 to 360, is
		// folded to its distance from 0 and must sit at 60 degrees.
		Play.Do("swipe 300 50 300 700 1", "swipe 300 50 300 700 1");
		float pitch = GameObject.Find("Player").transform.eulerAngles.x;
		Assert.InRange(pitch > 180 ? 360 - pitch : pitch, 59.9f, 60.1f);
	}

	[Fact]
	public void PauseResumeBackKeyAndQuitToTheWeaponPanelWithAnAdEverySecondQuit()
	{
		Play.Fresh(("Tutorial", 1), ("Intro", 1), ("Rate", 5));
		Play.ToLevel();
		// The direct ShowInterstitialAfterDelay call makes the count 1; the first Quit below adds
		// none and the second adds one.
		AdManager.instance.ShowInterstitialAfterDelay();
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		// Pause sets the time scale to 0 and Resume puts it back to 1.
		Play.Do("tap Pause");
		Assert.Contains("PausedText", Play.Screen());
		Assert.Equal(0, Time.timeScale);
		Play.Do("tap Resume");
		Assert.DoesNotContain("PausedText", Play.Screen());
		Assert.Equal(1, Time.timeScale);
		// Escape during play offers Quit, which returns to the main menu on the weapon panel.
		Play.Do("key Escape");
		Assert.Contains("[Quit]", Play.Screen());
		Play.Do("tap Quit");
		string screen = Play.Screen();
		Assert.StartsWith("== MainMenu", screen);
		Assert.Contains("[WeaponII]", screen);
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		// Three Next taps and Play start a level again from the weapon panel; this second Quit
		// shows the next interstitial.
		Play.Do("tap Next", "tap Next", "tap Next", "tap Play", "wait 5", "tap Pause", "tap Quit");
		Assert.Equal(2, AdMobAndroid.interstitialsShown);
	}

	[Fact]
	public void DisplayShowsBarsClipRadarAndBugHealth()
	{
		// Gun and Health set to 1 change the display: HealthBar2 active, HealthBar3 at half width,
		// a single armour bar and a clip of 20 rounds.
		Play.Fresh(("Tutorial", 1), ("Intro", 1), ("Gun", 1), ("Health", 1));
		Play.ToLevel();
		Assert.True(GameObject.Find("HealthBar2").activeSelf);
		Assert.Equal(0.5f, GameObject.Find("HealthBar3").transform.localScale.x, 3);
		Assert.True(GameObject.Find("ArmorBar1").activeSelf);
		Assert.Null(GameObject.Find("ArmorBar2"));
		Assert.Contains("Rounds: 20", Play.Screen());
		// Two bugs show as radar dots; a bug moved to x 150 loses its dot within 0.1 seconds, and
		// the dot is found at the same index as its point.
		Assert.Equal(2, EnemyList.dots.Count(d => d != null));
		int far = System.Array.FindIndex(EnemyList.points, p => p != null);
		EnemyList.points[far].transform.position = new Vector3(150, 0, 0);
		Play.Do("wait 0.1");
		Assert.True(EnemyList.dots[far] == null);
		Assert.Equal(Color.green.g, GameObject.Find("HPBar").renderer.material.color.g);
		Play.Do("hold 1100 360 1");
		string screen = Play.Screen();
		// A 1-second burst leaves 10 to 19 rounds and does not end wave 1 of 2, with 3 bugs left.
		Assert.Matches("Rounds: 1[0-9]\\n", screen);
		Assert.Contains("Wave: 1 / 2", screen);
		Assert.Contains("Bugs: 3", screen);
	}

	/// <summary>
	/// Taps Continue if a wave panel is up, then stays idle for 40 seconds, by which time the
	/// player must be dead and the Leaderboard scene loaded.
	/// </summary>
	static void DieInSurvival()
	{
		if (Play.Screen().Contains("[Continue]"))
			Play.Do("tap Continue");
		Play.Do("wait 40");
		Assert.Equal("Leaderboard", Application.loadedLevelName);
	}

	[Fact]
	public void SurvivalRunsEndlessWavesWithRisingDifficultyUntilDeath()
	{
		Play.Fresh(("Tutorial", 1), ("Level", 5));
		// With Level 5 saved, Play, two Next taps, Survival and Next load the Surv scene with
		// looping spawns.
		Play.Do("wait 4", "tap Play", "tap Next", "tap Next", "tap Survival", "tap Next", "wait 1");
		Assert.Equal("Surv", Application.loadedLevelName);
		Assert.True(WaveManager.instance.loopSpawn);
		ClearWave();
		Assert.Contains("WaveCleared", Play.Screen());
		Play.Do("tap Continue");
		// Survival shows no wave total: the wave line ends right after the number.
		Assert.Contains("Wave: 2\n", Play.Screen());
		ClearWave();
		// After the second clear and 6 seconds of fire the difficulty level is 2.
		Play.Do("tap Continue", "hold 1100 360 6");
		Assert.Equal(2, WaveManager.instance.difficultLevel);
		DieInSurvival();
	}

	[Fact]
	public void LeaderboardSignInRowsOfflineViewTryAgainAndBack()
	{
		Play.Fresh(("Tutorial", 1), ("Level", 5));
		// Same route into survival, with 8 seconds of fire so the run scores before it ends.
		Play.Do("wait 4", "tap Play", "tap Next", "tap Next", "tap Survival", "tap Next", "wait 1", "hold 1100 360 8");
		DieInSurvival();
		string screen = Play.Screen();
		// Before sign-in the board shows NotLogged and a LogIn button and no rows.
		Assert.Contains("NotLogged", screen);
		Assert.Contains("[LogIn]", screen);
		Assert.DoesNotContain("Position1", screen);
		Play.Do("tap LogIn", "wait 1");
		screen = Play.Screen();
		Assert.DoesNotContain("NotLogged", screen);
		string name = MainActivity._getPlayerName();
		// After LogIn the first row holds the signed-in name and Global.score; an empty second
		// position line is removed before matching, and the player's own row is red.
		Assert.Contains("Position1: 1.\nName1: " + name + "\nPoints1: " + Global.score, screen.Replace("\nPosition2: \n", "\n"));
		Assert.Equal(Color.red.g, GameObject.Find("Name1").GetComponent<TextMesh>().color.g);
		Assert.True(Global.score > 0);
		// With the network off the rows give way to NoInternet, and turning it back on restores
		// them.
		Play.Do("net off");
		screen = Play.Screen();
		Assert.Contains("NoInternet", screen);
		Assert.DoesNotContain("Position1", screen);
		Play.Do("net on");
		Assert.Contains("Position1: 1.", Play.Screen());
		// Try Again loads Surv; after a second death the player's row is still on the board, and
		// Escape returns to the weapon panel.
		Play.Do("tap TryAgain", "wait 1");
		Assert.Equal("Surv", Application.loadedLevelName);
		DieInSurvival();
		Assert.Contains("Name1: " + name, Play.Screen());
		Play.Do("key Escape");
		Assert.Contains("[WeaponII]", Play.Screen());
	}

	[Fact]
	public void RatingPromptAfterAQuitAndItsAnswers()
	{
		// First pass: quitting level 1 opens the rating prompt; Remind sets RaterShowed, leaves
		// rated at 0, shows one interstitial and hides the menu's lock object.
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.ToLevel();
		Play.Do("tap Pause", "tap Quit");
		Assert.True(AppiraterBase.open);
		int shown = AdMobAndroid.interstitialsShown;
		Play.Do("answer Remind");
		Assert.Equal(1, PlayerPrefs.GetInt("RaterShowed"));
		Assert.Equal(0, PlayerPrefs.GetInt("rated"));
		Assert.Equal(shown + 1, AdMobAndroid.interstitialsShown);
		Assert.False(Play.Find<MenuController>().lockObject.activeSelf);

		// The second pass carries over the Rate value saved by the first, and then quitting opens
		// no prompt.
		Play.Fresh(("Tutorial", 1), ("Intro", 1), ("Rate", PlayerPrefs.GetInt("Rate")));
		Play.ToLevel();
		Play.Do("tap Pause", "tap Quit");
		Assert.False(AppiraterBase.open);

		// The third pass starts without that value, so the prompt opens again, and Rate saves both
		// rated and RaterShowed as 1.
		Play.Fresh(("Tutorial", 1), ("Intro", 1));
		Play.ToLevel();
		Play.Do("tap Pause", "tap Quit", "answer Rate");
		Assert.Equal(1, PlayerPrefs.GetInt("rated"));
		Assert.Equal(1, PlayerPrefs.GetInt("RaterShowed"));
	}
}
