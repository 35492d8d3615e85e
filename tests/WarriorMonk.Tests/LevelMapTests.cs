/*
 * Tests the home scene's level map: the marks drawn from saved progress, the unlock by best
 * distance that happens when the map opens, the alerts a locked mark gives, the detail window with
 * its two modes and entry fee, a level queued to open on load, and the free-play timer. Map builds
 * the home screen and takes its level map; View and Detail reach a mark's view and the detail
 * window through private fields. Progress is written through PlayerPreservation before Show is
 * called, because Show is where the map reads it.
 */
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;
using static HomeScreenTests;

// The level map: its marks, a locked level's message, the level detail window and its start.
public class LevelMapTests : HostTest {
	// the HomeScreen scene's level map, with its marks for C_001..C_003
	static LevelsScreen Map() { return Field<LevelsScreen>(Home(), "_levelsScreen"); }

	/// <summary>
	/// Index 0, 1 and 2 are the marks of C_001, C_002 and C_003.
	/// </summary>
	static FiniteLevelMarkView View(LevelsScreen levels, int i) { return Field<FiniteLevelPath>(levels, "_finiteLevelPath").AllMarks[i].View; }

	static FiniteLevelDetailWindow Detail(LevelsScreen levels) { return Field<FiniteLevelDetailWindow>(levels, "_levelDetailWindow"); }

	[Fact]
	public void MapShowsLocksStarsBadgesAndDistances() {
		LevelsScreen levels = Map();
		HomeScreen home = Field<HomeScreen>(levels, "_homeScreen");
		// C_001 unlocked, passed with two stars and passed in challenge mode: its mark should show
		// no lock, a thumb-up, the hero ring and stars 0 and 1 lit.
		PlayerPreservation.UnlockLevel("C_001");
		PlayerPreservation.PassLevel("C_001");
		PlayerPreservation.SetLevelStarCount("C_001", 2);
		PlayerPreservation.PassLevelChallengeMode("C_001");
		Array.Find(home.GetComponentsInChildren<tk2dUIItem>(true), b => b.name == "LevelsButton").Click();
		Frames(1);
		Assert.False(Up(home));
		Assert.True(Up(levels));
		Assert.False(Shown(View(levels, 0), "_lock"));
		Assert.True(Shown(View(levels, 0), "_thumbupIcon"));
		Assert.True(Shown(View(levels, 0), "_heroRing"));
		List<GameObject> stars = Field<List<GameObject>>(Field<StarsHud>(View(levels, 0), "_stars"), "_starIcons");
		Assert.True(stars[1].activeSelf);
		Assert.False(stars[2].activeSelf);
		Assert.True(Shown(View(levels, 2), "_lock"));
		// C_002 is the next level, so its mark shows the 500m still to run; C_003 only shows a
		// lock.
		Assert.True(Shown(View(levels, 1), "_distanceToUnlock"));
		Assert.Equal("500m", Text(View(levels, 1), "_distanceToUnlockText"));
		Click(levels, "_backButton");
		Assert.True(Up(home));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OpeningTheMapUnlocksByBestDistance() {
		LevelsScreen levels = Map();
		PlayerPreservation.UnlockLevel("C_001");
		PlayerPreservation.PassLevel("C_001");
		// A best distance of exactly 500 meets C_002's 500m, so Show unlocks C_002 while C_003
		// stays locked.
		PlayerPreservation.BestDistance = 500;
		levels.Show();
		Assert.False(PlayerPreservation.IsLevelLocked("C_002"));
		Assert.True(PlayerPreservation.IsLevelLocked("C_003"));
	}

	[Fact]
	public void LockedLevelSaysWhatUnlocksIt() {
		LevelsScreen levels = Map();
		levels.Show();
		Frames(1);
		View(levels, 1).GetComponent<tk2dUIItem>().Click();
		Assert.True(Up(Alert));
		// With no best distance, C_002's mark alerts with the 500m it needs; newlines are stripped
		// because the alert wraps its text.
		Assert.Equal(string.Format(LocalizedStrings.POPUP_NO_ENOUGH_DISTANCE, 500), Text(Alert, "_messageText").Replace("\n", ""));
		Click(Alert, "_okButton");
		PlayerPreservation.BestDistance = 1200;
		// Hide then Show makes the map read the new 1200m best, yet C_003 still asks for the
		// earlier levels to be finished, and no detail window opens.
		levels.Hide();
		levels.Show();
		View(levels, 2).GetComponent<tk2dUIItem>().Click();
		Assert.Equal(LocalizedStrings.POPUP_NEED_TO_FINISH_PRE_LEVELS, Text(Alert, "_messageText").Replace("\n", ""));
		Assert.False(Detail(levels).gameObject.activeSelf);
	}

	[Fact]
	public void LevelShowsItsDetailsAndModes() {
		LevelsScreen levels = Map();
		levels.Show();
		Frames(1);
		View(levels, 0).GetComponent<tk2dUIItem>().Click();
		FiniteLevelDetailWindow detail = Detail(levels);
		Assert.True(detail.gameObject.activeInHierarchy);
		Assert.Equal(LocalizedStrings.Get("FINITE_LEVEL_C_001_TITLE"), Text(detail, "_title"));
		// An unplayed level shows 0 attempts and a fee of 100, in checkpoint mode until the
		// challenge tab is pressed.
		Assert.Equal("0", Text(detail, "_numOfAttempts"));
		Assert.Equal("100", Text(detail, "_coinsToPlayText"));
		Assert.True(Shown(detail, "_checkPointMode"));
		Field<tk2dSlicedSprite>(detail, "_challengeButtonBg").GetComponent<tk2dUIItem>().Click();
		Assert.True(Shown(detail, "_challengeMode"));
		Assert.False(Shown(detail, "_checkPointMode"));
		Click(detail, "_closeButton");
		Assert.False(Up(detail));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StartTakesTheFeeOrOffersTheShop() {
		LevelsScreen levels = Map();
		levels.Show();
		Frames(1);
		View(levels, 0).GetComponent<tk2dUIItem>().Click();
		FiniteLevelDetailWindow detail = Detail(levels);
		// 50 wooden fish are short of the fee of 100: start alerts, and OK opens the shop in place
		// of the map.
		PlayerPreservation.CurrentNumOfWoodenfish = 50;
		Click(detail, "_startButton");
		Assert.True(Up(Alert));
		Click(Alert, "_okButton");
		Assert.True(Shop.gameObject.activeSelf);
		Assert.False(Up(levels));
		Click(Shop, "_backButton");

		// With 150, start takes the fee, leaving 50, keeps checkpoint mode and loads the InGame
		// scene.
		PlayerPreservation.CurrentNumOfWoodenfish = 150;
		Click(detail, "_startButton");
		Assert.Equal(50, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.True(InGameData.IfUseCheckpoint);
		Until(() => Host.LoadedScene == "InGame");
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelAskedOnLoadOpensItsDetails() {
		LevelsScreen levels = Map();
		PlayerPreservation.UnlockLevel("C_002");
		PlayerPreservation.SetLevelStarCount("C_002", 2);
		// A level queued on LevelNeedToShowOnLoad opens its details on the next Show with its
		// saved stars (two of three), and the queue is cleared so later shows do not reopen it.
		LevelsScreen.LevelNeedToShowOnLoad = MonoSingleton<Preload>.Instance.FiniteLevelConfigs.GetLevel("C_002");
		levels.Show();
		Frames(1);
		Assert.True(Detail(levels).gameObject.activeSelf);
		Assert.Equal(LocalizedStrings.Get("FINITE_LEVEL_C_002_TITLE"), Text(Detail(levels), "_title"));
		Assert.Equal(new[] { true, true, false }, Field<List<GameObject>>(Field<StarsHud>(Detail(levels), "_starsHud"), "_starIcons").ConvertAll(g => g.activeSelf).ToArray());
		Assert.Null(LevelsScreen.LevelNeedToShowOnLoad);
	}

	[Fact]
	public void FreePlayTimerCountsDown() {
		LevelsScreen levels = Map();
		levels.Show();
		Frames(1);
		Assert.False(Shown(levels, "_noCoinConsumptionRemainingTimeText"));
		// An expiry ten minutes ahead makes the timer text appear; the pattern allows 9:5x or
		// 10:00 because some time passes before it is read.
		PlayerPreservation.SetNoWoodenfishConsumptionExpirationTime(DateTime.Now.AddMinutes(10).ToString());
		ExpirableContentManager.UpdateAllTime();
		Frames(1);
		Assert.True(Shown(levels, "_noCoinConsumptionRemainingTimeText"));
		Assert.Matches("^(9:5\\d|10:00)$", Text(levels, "_noCoinConsumptionRemainingTimeText"));
	}
}
