/*
 * Drives the game's jobs through the host as a player would: start-up, the home menu, the store,
 * runs, deaths and continues, level ends, pausing, sharing and the touch controls. Each test
 * inherits GameTest's fresh world, save folder and stub settings, seeds saved data or a platform
 * before Host.Start, then moves time forward with run's wait commands. Results are read from scene
 * objects, from GameData and GlobalSettings loaded anew, and from the lines the stubs print into
 * output. A few tests set state directly, such as the ad timer by reflection or the level score by
 * its field, to reach cases that play would be slow to reach.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, driven as the host drives it, with the rules that the jobs rest on.
public class JobTests : GameTest {
	/// <summary>
	/// Names of the medal children under levelEnd, in rising score order; the medal test expects
	/// exactly one of them active.
	/// </summary>
	static readonly string[] medals = { "none", "bronce", "plata", "oro", "platino", "diamante" };

	static Vector3 player {
		get { return find("player").transform.position; }
	}

	/// <summary>
	/// The stub's implicit conversion drops z, so comparisons with this value check only the
	/// camera's x and y.
	/// </summary>
	static Vector2 camera {
		get { return find("camera").transform.position; }
	}

	// A scene fades out in 1 s, then Loading stays for 30 frames.
	static void loadsThroughLoading(string scene) {
		// 1.1 s lands just past the 1 s fade, so the scene must already be Loading; one more
		// second is expected to cover its 30 frames.
		run("wait 1.1");
		Assert.Equal("Loading", SceneManager.current);
		run("wait 1");
		Assert.Equal(scene, SceneManager.current);
	}

	/// <summary>
	/// Moves the director's private last-ad time four minutes back, which the tests calling this
	/// take to be long enough for an ad to be due at the next scene change.
	/// </summary>
	static void makeAdDue() {
		typeof(GameDirector).GetField("_adLastShownTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameDirector.director, System.DateTime.Now.AddMinutes(-4));
	}

	/// <summary>
	/// Android expects the Play Games sign-in and five reminders, iPhone the Game Center sign-in
	/// and none; each reminder must end with one of the sayings in Refranes._refranes.
	/// </summary>
	[Theory]
	[InlineData(RuntimePlatform.Android, "[play games] signed in", 5)]
	[InlineData(RuntimePlatform.IPhonePlayer, "[game center] signed in", 0)]
	public void StartLoadsTheSavedGameAndSettingsSchedulesRemindersAndSignsIn(RuntimePlatform platform, string signIn, int reminders) {
		Application.platform = platform;
		save(new LevelData { level = 0, cleared = true });
		new GlobalSettings { music = false }.save();
		// The notification stub's list is static and outlives earlier tests, so it is emptied
		// before counting.
		NotificationManager.scheduled.Clear();
		Host.Start();
		run("wait 0.1");
		Assert.False(child("guavate", "lock").activeSelf);
		Assert.False(find("music").GetComponent<Toggle>().isOn);
		Assert.Contains(signIn, output.ToString());
		Assert.Equal(reminders, NotificationManager.scheduled.Count);
		Assert.All(NotificationManager.scheduled, r => Assert.Contains(Refranes._refranes, refran => r.EndsWith(refran)));
	}

	[Fact]
	public void HomeLocksClosedLevelsShowsTheirMessageForThreeSecondsAndPlaysOpenOnesThroughLoading() {
		Host.Start();
		Assert.False(child("elmorro", "lock").activeSelf);
		Assert.True(child("guavate", "lock").activeSelf);
		run("click guavate");
		Assert.True(child("backgrounds", "guavate").activeSelf);
		Assert.False(child("backgrounds", "elmorro").activeSelf);

		// Guavate's message must be visible at 2.9 s and gone at 3.1 s, which brackets the three
		// seconds, and the scene stays Home.
		run("click play", "wait 2.9");
		Assert.True(child("guavate", "message").activeSelf);
		run("wait 0.2");
		Assert.False(child("guavate", "message").activeSelf);
		Assert.Equal("Home", SceneManager.current);

		run("click elmorro", "click play");
		loadsThroughLoading("Level1");
	}

	[Fact]
	public void HomeButtonsSaveMusicAndSoundOpenTheirPagesAndHideTheDebugOnes() {
		Application.platform = RuntimePlatform.Android;
		Host.Start();
		run("click music", "click guavate", "click facebook", "click twitter", "click rating", "click leaderboard", "click reset");
		// Switching to iPhone makes the second rating click open the App Store page, while the
		// first, on Android, opened the Play store page.
		Application.platform = RuntimePlatform.IPhonePlayer;
		run("click rating");
		GlobalSettings saved = new GlobalSettings();
		// A new GlobalSettings reads what was saved; the single music click is expected to leave
		// both music and sound off, and no button sound printed.
		Assert.False(saved.music || saved.sound);
		string printed = output.ToString();
		Assert.Contains("[sound] pause home music", printed);
		Assert.DoesNotContain("[sound] MenuButton1", printed);
		Assert.Contains("[url] http://facebook.com/", printed);
		Assert.Contains("[url] http://twitter.com/", printed);
		Assert.Contains("[url] https://play.google.com/store/apps/", printed);
		Assert.Contains("[url] http://itunes.apple.com/app/", printed);
		Assert.Contains("[play games] leaderboards", printed);
		// Without Host.Start(true) the debug buttons are absent, so the host reports that it has
		// nothing to click.
		Assert.Contains("nothing to click named reset", printed);
	}

	[Fact]
	public void DebugButtonsUnlockEveryLevelAndResetTheGame() {
		// Passing true shows the debug buttons; unlock is expected to open elyunque and report
		// level 5 unlocked in the save, and reset to lock it again.
		Host.Start(true);
		run("click unlock");
		Assert.False(child("elyunque", "lock").activeSelf);
		Assert.True(GameData.loadGameData().isLevelUnlocked(5));
		run("click reset");
		Assert.True(child("elyunque", "lock").activeSelf);
	}

	[Fact]
	public void RemoveAdsGoesToTheUnpaidStoreAndMenuReturnsHome() {
		Host.Start();
		run("click ads", "wait 1.5");
		Assert.Equal("RemoveAds", SceneManager.current);
		// Restore is not found on the desktop platform GameTest sets; the iPhone test below does
		// click it.
		Assert.Null(find("restore"));
		run("click buy");
		Assert.Contains("OnPurchaseFailed", output.ToString());
		Assert.True(GameDirector.director.gameData._showAds);
		run("click menu", "wait 1.5");
		Assert.Equal("Home", SceneManager.current);
	}

	[Fact]
	public void APaidStoreTurnsAdsOffForGoodAndRestoresOnlyWhatWasPaid() {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Host.Start();
		run("click ads", "wait 1.5", "click restore");
		// Before paying, restore replays nothing, as the store stub restores only ids in
		// UnityPurchasing.paid.
		Assert.DoesNotContain("ProcessPurchase: PASS", output.ToString());
		UnityPurchasing.paying = true;
		run("click buy", "click restore");
		// Splitting counts occurrences plus one: one PASS from the paid buy and one from the
		// restore replaying it gives 3 pieces, so 2.
		Assert.Equal(2, output.ToString().Split("ProcessPurchase: PASS").Length - 1);
		Assert.False(GameData.loadGameData()._showAds);

		// Even with an ad due, going Home must print no ad once ads are removed.
		makeAdDue();
		run("click menu", "wait 1.5");
		Assert.DoesNotContain("[ad]", output.ToString());
	}

	[Fact]
	public void PlayShowsInstructionsThenRunsJumpsTwiceAtMostScoresAndTheCameraFollows() {
		Host.Start();
		run("click play", "wait 2");
		Assert.Null(find("instructions"));
		Assert.Null(find("gap"));
		run("wait 1");
		Assert.NotNull(find("instructions"));
		// Taps at 0, 1, 1.3 and 1.5 s: the fourth comes while still airborne and is expected to
		// add no third jump; the score must read 1.
		run("tap jumpButton", "wait 1", "tap jumpButton", "wait 0.3", "tap jumpButton", "wait 0.2", "tap jumpButton", "wait 0.3");
		Assert.Null(find("instructions"));
		Assert.Equal("1", text("hudScore"));
		Assert.True(player.y > 3.2f);
		// The camera keeps the player's x but is expected to stop at y 3.2 while the player is
		// higher, then settle at 1.96 once landed.
		Assert.Equal(new Vector2(player.x, 3.2f), camera);

		run("wait 2");
		Assert.Equal(new Vector2(player.x, 1.96f), camera);
		// Thirty more jumps a second apart must carry the player past x 72; precision 0 compares
		// the loop section's x rounded to 68.
		for (int i = 0; i < 30; i++) {
			run("tap jumpButton", "wait 1");
		}
		Assert.True(player.x > 72);
		Assert.Equal(68, find("loopSection").transform.position.x, 0);
	}

	[Theory]
	[InlineData(249, true)]
	[InlineData(0, false)]
	public void CoinsCountRiseFadeAndReturnAndOnlyTheLastOneClearsTheLevel(int saved, bool cleared) {
		// 249 of 250 coins saved makes this run's coin the last one, which must clear level 1;
		// with 0 saved the level ends uncleared.
		save(new LevelData { level = 0, cleared = true }, new LevelData { level = 1, coins = saved });
		startRun("guavate");
		Assert.Equal(saved + "/250", text("CoinCount"));
		// By 5.2 s the player has taken coin1: the count rises by one, the coin hides and its
		// points have risen to y 1.
		run("wait 5.2");
		Assert.Equal((saved + 1) + "/250", text("CoinCount"));
		Assert.False(child("coin1", "coin").activeSelf);
		Assert.Equal(1f, child("coin1", "points").transform.position.y, 3);
		// Four seconds later the coin is back and its points are hidden again at y 0.5.
		run("wait 4");
		Assert.True(child("coin1", "coin").activeSelf);
		Assert.False(child("coin1", "points").activeSelf);
		Assert.Equal(0.5f, child("coin1", "points").transform.position.y, 3);

		run("wait 10");
		Assert.NotNull(find("levelEnd"));
		Assert.Equal(cleared, GameData.loadGameData().getLevel(1).cleared);
	}

	[Theory]
	[InlineData(ShowResult.Finished)]
	[InlineData(ShowResult.Skipped)]
	[InlineData(ShowResult.Failed)]
	public void DeathOffersAContinueThatRevivesOnlyAfterAFinishedAd(ShowResult result) {
		Advertisement.result = result;
		// startRun's first tap scores nothing, so ten more jumps give the 10 points a continue
		// needs; by 8.5 s the player is expected to have died.
		startRun("elmorro", 10);
		run("wait 8.5");
		Assert.Equal("10", text("hudScore"));
		Assert.NotNull(find("continue"));
		run("click continue", "wait 2.5");
		// Only a finished ad revives: no level end, and the player stands at y 0.5 with x between
		// 20 and 40; a skipped or failed ad prints the Continuar alert.
		bool finished = result == ShowResult.Finished;
		Assert.Equal(finished, find("levelEnd") == null);
		Assert.Equal(!finished, output.ToString().Contains("Alert: Continuar"));
		if (finished) {
			Assert.Equal(0.5f, player.y, 3);
			Assert.InRange(player.x, 20, 40);
		}
	}

	[Fact]
	public void AnUnansweredContinueEndsTheLevelAfterThreeSeconds() {
		startRun("elmorro", 10);
		run("wait 8.5");
		Assert.NotNull(find("continue"));
		// At 2 s the level end must not show yet; by 3.5 s the offer is gone and the level end is
		// up, bracketing the three seconds.
		run("wait 2");
		Assert.Null(find("levelEnd"));
		run("wait 1.5");
		Assert.Null(find("continue"));
		Assert.NotNull(find("levelEnd"));
	}

	[Theory]
	[InlineData(9, true, false)]
	[InlineData(10, false, false)]
	[InlineData(10, true, true)]
	public void TheContinueIsOfferedOnlyWithTenPointsAndAnAdReady(int score, bool ready, bool offered) {
		startRun();
		// The score and ad readiness are set directly; only 10 points together with a ready ad may
		// offer the continue.
		Level._instance._score = score;
		Advertisement.ready = ready;
		Assert.Equal(offered, Level._instance.canContinue);
	}

	// Each level posts to its own board.
	[Theory]
	[InlineData("elmorro", 0, "YOUR_LEADERBOARD_ID_1")]
	[InlineData("laguancha", 3, "YOUR_LEADERBOARD_ID_4")]
	public void LevelEndKeepsTheBestScoreAndPostsOnlyANewBest(string toggle, int level, string board) {
		Application.platform = RuntimePlatform.Android;
		// Saves levels 0 through the chosen one as cleared so its toggle is open; for laguancha,
		// level 3, that is four entries.
		save(Enumerable.Range(0, level + 1).Select(l => new LevelData { level = l, cleared = true }).ToArray());
		// Three scoring jumps give 3 as both score and best, below any medal, and that first best
		// is posted to the level's board.
		startRun(toggle, 3);
		run("wait 20");
		Assert.Equal("3", text("score"));
		Assert.Equal("3", text("best"));
		Assert.True(child("levelEnd", "none").activeSelf);
		Assert.Equal(3, GameData.loadGameData().getLevel(level).score);
		Assert.Contains("[play games] score 3 on " + board, output.ToString());

		// The replay taps only once, which scores nothing, so 0 stays under the best of 3: the
		// save keeps 3 and no score of 0 is posted.
		run("click replay", "wait 3", "tap jumpButton", "wait 20");
		Assert.Equal("0", text("score"));
		Assert.Equal("3", text("best"));
		Assert.Equal(3, GameData.loadGameData().getLevel(level).score);
		Assert.DoesNotContain("score 0 on", output.ToString());
	}

	/// <summary>
	/// Sample scores around the medal steps: 20 gives none and no shine, 21 bronce, up to 300 for
	/// diamante; shine must show for any score above 20.
	/// </summary>
	[Theory]
	[InlineData(20, "none")]
	[InlineData(21, "bronce")]
	[InlineData(39, "plata")]
	[InlineData(59, "oro")]
	[InlineData(299, "platino")]
	[InlineData(300, "diamante")]
	public void TheMedalAndShineFollowTheScore(int score, string medal) {
		startRun();
		Level._instance._score = score;
		Level._instance.showLevelEnd("0");
		// Exactly one medal child may be active, and it must be the one named for the score.
		Assert.Equal(new[] { medal }, medals.Where(m => child("levelEnd", m).activeSelf));
		Assert.Equal(score > 20, child("levelEnd", "shine").activeSelf);
	}

	[Fact]
	public void ReplayReloadsTheLevelAndExitGoesHomeAfterAnAdWhenOneIsDue() {
		save(new LevelData { level = 0, cleared = true });
		startRun();
		// The run is over by 20 s; replay must reload Level1 through Loading, and with no ad due
		// none prints.
		run("wait 20", "click replay");
		loadsThroughLoading("Level1");
		run("tap jumpButton", "wait 20");
		Assert.DoesNotContain("[ad]", output.ToString());

		// With an ad due, exit must print one and reach Home within 1.1 s.
		makeAdDue();
		run("click exit", "wait 1.1");
		Assert.Contains("[ad] an ad plays", output.ToString());
		Assert.Equal("Home", SceneManager.current);
	}

	[Fact]
	public void PauseStopsTimeAndMusicUntilUnpaused() {
		startRun();
		run("wait 1", "click pause");
		float x = player.x;
		run("wait 1");
		// Pausing sets timeScale to 0, so game time and the player's x stand still while a second
		// of host time passes.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(x, player.x);
		// The music pause must be the last line printed while paused.
		Assert.EndsWith("[sound] pause level music", output.ToString().Trim());
		run("click pause", "wait 1");
		Assert.True(player.x > x);
		// Carriage returns are removed so that the pause-then-play pair matches under any newline
		// convention.
		Assert.Contains("[sound] pause level music\n[sound] play level music", output.ToString().Replace("\r", ""));
	}

	[Fact]
	public void ANewClearShowsLevelUnlockedOnceWithTheNextLevelAndItsCoinsThenPlaysTheNextLevel() {
		// With 249 coins saved on level 1, this run clears guavate for the first time, so exit
		// must lead to LevelUnlocked showing level3 and PASTELES.
		save(new LevelData { level = 0, cleared = true }, new LevelData { level = 1, coins = 249 });
		startRun("guavate");
		run("wait 20", "click exit", "wait 1.1");
		Assert.Equal("LevelUnlocked", SceneManager.current);
		run("wait 0.1");
		Assert.True(child("levels", "level3").activeSelf);
		Assert.True(child("coins", "PASTELES").activeSelf);
		run("click play");
		loadsThroughLoading("Level3");
	}

	[Fact]
	public void ShareSavesTheScreenAsAPngAndSharesItWithTheScoreOnAndroid() {
		Application.platform = RuntimePlatform.Android;
		startRun();
		run("wait 20", "click share");
		// Exactly one PNG must exist anywhere under the save folder; its first four bytes are the
		// ones EncodeToPNG writes first.
		byte[] png = File.ReadAllBytes(Directory.GetFiles(Application.persistentDataPath, "*.png", SearchOption.AllDirectories).Single());
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		// The share text must carry 0 points, as startRun's only tap scores nothing.
		Assert.Contains("EXTRA_TEXT, 0 puntos en EL MORRO", output.ToString());
		Assert.Contains("startActivity", output.ToString());
	}

	[Fact]
	public void TouchControlsAreScaledToTheScreenHiddenAndHiddenAgainWhenTheSceneFades() {
		startRun();
		GUITexture jump = find("touchJump").GetComponent<GUITexture>();
		// Width expected as 100 times the mean of the two aspect ratios of the 1024 by 768 screen
		// the test assumes: 100 × (1.333 + 0.75) / 2 ≈ 104.167.
		Assert.Equal(100 * (1024f / 768 + 768f / 1024) / 2, jump.pixelInset.width, 3);
		Assert.False(jump.enabled);
		GameDirector.director.showPlayerTouchControls();
		Assert.True(jump.enabled);
		// Exiting starts the scene fade, which must hide the controls again.
		run("wait 20", "click exit");
		Assert.False(jump.enabled);
	}

	[Fact]
	public void TheHomeCarouselShrinksToTheScreenKeepingItsAspect() {
		Host.Start();
		// Both x and y must scale by 1024/1200 ≈ 0.853 with z left at 1, so the carousel keeps its
		// aspect.
		Assert.Equal(new Vector3(1024f / 1200, 1024f / 1200, 1), find("carousel").transform.localScale);
	}
}
