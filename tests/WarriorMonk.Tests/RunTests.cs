using System.Linq;
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;

public class RunTests : InGameTest {
	[Fact]
	public void EndlessModeAtHomeOpensTheStandbyWindowOrFirstTheTutorial() {
		Boot();
		HomeScreen home = Scene.BuildHome();
		Host.Frame(0.02f);
		Settings.IsTutorialEnabled = false;
		Call(home, "OnStartInfiniteModeClicked");
		Assert.False(home.gameObject.activeSelf);
		Assert.True(((StandByWindow)Scene.Get(home, "_standByWindow")).gameObject.activeSelf);
		Settings.IsTutorialEnabled = true;
		Call(home, "OnStartInfiniteModeClicked");
		Until(Started);
		Assert.IsType<TutorialLevel>(InGameData.CurrentGame.Level);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StartingAnEndlessRunSpendsALife() {
		Boot();
		Settings.IsTutorialEnabled = false;
		StandByWindow standby = (StandByWindow)Scene.Get(Scene.BuildHome(), "_standByWindow");
		standby.Show(null);
		int lives = PlayerPreservation.NumOfLives;
		((tk2dUIItem)Scene.Get(standby, "_startButton")).Click();
		Until(Started);
		Assert.Equal(lives - 1, PlayerPreservation.NumOfLives);
		Assert.IsType<InfiniteLevel>(InGameData.CurrentGame.Level);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheEndlessCourseStreamsFromSegmentsAroundTheRunner() {
		Endless();
		StartRunning();
		Assert.Equal(1, PlayerPreservation.GetConsumableCount(ConsumableType.Rush));
		Assert.True(Player.IsRunning);
		Rush();
		Until(() => !Player.Model.IsRushing);
		InfiniteLevel level = (InfiniteLevel)InGameData.CurrentGame.Level;
		Assert.InRange(Player.Model.DistanceThisRound, 480, 520);
		Assert.True(level.CurrentSegments.Count > 20);
		float x = Player.transform.position.x;
		LevelComponentConfig[] shown = Object.FindObjectsOfType(typeof(LevelComponentConfig)).Cast<LevelComponentConfig>().ToArray();
		Assert.NotEmpty(shown);
		Assert.All(shown, piece => Assert.InRange(piece.transform.position.x, x - 50, x + 50));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheFirstEndlessRespawnPlaysTheChaserIntroThenStandsBy() {
		Endless(true);
		Assert.Equal("PlayerIntroChaserState", Player.CurrentStateType.Name);
		Assert.True(Player.PlayerCamera.transform.position.x < -20f);
		Assert.True(Player.Chaser.IsCoolingdown);
		Until(() => Player.IsStandingBy);
		Assert.InRange(Player.PlayerCamera.transform.position.x, 0f, 2f);
		Assert.False(Player.Chaser.IsCoolingdown);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ATapStartsTheRunAndInTheAirALongTapGlidesAndASwipeDownStomps() {
		Endless();
		StartRunning();
		Assert.True(Player.IsRunning);
		Frames(4, 0.02f);
		EasyTouch.RaiseLongTap(new Gesture { position = new Vector2(100, 100) });
		Frames(2, 0.02f);
		Assert.True(Player.RunController.IsGliding);
		EasyTouch.RaiseTouchUp(new Gesture());
		Assert.False(Player.RunController.IsGliding);
		EasyTouch.RaiseSwipeStart(new Gesture());
		EasyTouch.RaiseSwipe(new Gesture { swipe = EasyTouch.SwipeType.Down, actionTime = 0.1f });
		Host.Frame(0.02f);
		Assert.True(Player.RunController.IsStomping);
		Assert.Equal(1, Player.Statistics.NumOfActions[PlayerActionType.Glide]);
		Assert.Equal(1, Player.Statistics.NumOfActions[PlayerActionType.Stomp]);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PausingStopsTheRunAndResumingCountsDownThreeTwoOne() {
		Endless();
		StartRunning();
		Host.Pause(true);
		Assert.True(Game.IsPaused);
		Assert.True(Game.PauseMenu.gameObject.activeSelf);
		Vector3 position = Player.transform.position;
		Frames(5);
		Assert.Equal(position, Player.transform.position);
		Host.Pause(false);
		Game.Unpause();
		Assert.Equal("3", Game.PauseCountDownText.text);
		Frames(15);
		Assert.Equal("2", Game.PauseCountDownText.text);
		Assert.Equal(position, Player.transform.position);
		Frames(16);
		Assert.False(Game.PauseCountDownText.gameObject.activeSelf);
		Assert.Equal("InGamePlayingState", Game.CurrentStateType.Name);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AfterDeathWoodenfishSaveTheRunnerInPlace() {
		Endless();
		StartRunning();
		Until(() => Game.CurrentState is InGameSaveMeState);
		Assert.True(Game.UI.SaveMeView.gameObject.activeSelf);
		int woodenfish = PlayerPreservation.CurrentNumOfWoodenfish;
		Game.UI.SaveMeView.SaveMeButton.Click();
		Frames(5);
		Assert.Equal(woodenfish - 100, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Equal(1, PlayerPreservation.NumOfSaveMe);
		Assert.Equal(1, Player.Model.SavedCountThisRound);
		Assert.True(Player.IsRunning);
		Assert.False(Player.Model.IsDead);
		Assert.False(Game.UI.SaveMeView.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void EndingTheRunBanksItsRewardsSavesTheRecordAndQueuesTheScore() {
		Endless();
		StartRunning();
		Rush();
		Touch(Piece("CoinSmall", Player.transform.position.x));
		PlayerPreservation.UserNetworkID = "runner";
		Until(() => Game.CurrentState is InGameSaveMeState);
		int distance = Player.Model.DistanceThisRound, woodenfish = PlayerPreservation.CurrentNumOfWoodenfish;
		Game.UI.SaveMeView.CloseButton.Click();
		Assert.True(Game.InfiniteLevelEndScreen.gameObject.activeSelf);
		PlayerPreservation.Save();
		Assert.Equal(1, PlayerPreservation.NumOfGamesPlayed);
		Assert.Equal(distance, PlayerPreservation.BestDistance);
		Assert.Equal(woodenfish + 1, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Equal(distance, PlayerPreservation.GetUnsentScore(LeaderboardConfig.LeaderboardBestDistance));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ASkyModeTriggerFliesTheRunnerInTheSkyLayerThenBringsItBack() {
		Endless();
		StartRunning();
		Touch(Piece("SkyModeTrigger"));
		Assert.True(Player.Model.SkyModeSkill.IsActive);
		Frames(5);
		Assert.True(Player.IsFlying);
		Assert.InRange(Player.transform.position.y, 190f, 201f);
		InfiniteLevel level = (InfiniteLevel)InGameData.CurrentGame.Level;
		Assert.All(level.CurrentSegments, s => Assert.StartsWith("sky", s.Segment.Name));
		Until(() => !Player.Model.SkyModeSkill.IsActive);
		Frames(5);
		Assert.True(Player.IsRunning);
		Assert.InRange(Player.transform.position.y, -1f, 10f);
		Assert.DoesNotContain(level.CurrentSegments, s => s.Segment.Name.StartsWith("sky"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheEndScreenShowsTheRunsDistanceCoinsAndArrows() {
		Endless();
		StartRunning();
		Touch(Piece("CollectableArrow"));
		Touch(Piece("CoinBig"));
		Until(() => Game.CurrentState is InGameSaveMeState);
		Game.UI.SaveMeView.ContinueButton.Click();
		Assert.Equal("0m", Text(Game.InfiniteLevelEndScreen, "_currentDistanceText"));
		Assert.Equal(InGameData.CurrentMegaCoinValue.ToString(), Text(Game.InfiniteLevelEndScreen, "_currentCoinCountText"));
		Assert.Equal("1", Text(Game.InfiniteLevelEndScreen, "_currentArrowCountText"));
		Assert.Equal(1, PlayerPreservation.CurrentNumOfArrows);
		Assert.True(Game.GiftBagPane.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FromTheEndScreenARestartSpendsALifeAndRunsAgainOrHomeLeavesTheRun() {
		Endless();
		StartRunning();
		Until(() => Game.CurrentState is InGameSaveMeState);
		Game.UI.SaveMeView.CloseButton.Click();
		((tk2dUIItem)Scene.Get(Game.InfiniteLevelEndScreen, "_restartButton")).Click();
		Assert.True(Game.StandbyWindow.gameObject.activeSelf);
		int lives = PlayerPreservation.NumOfLives;
		((tk2dUIItem)Scene.Get(Game.StandbyWindow, "_startButton")).Click();
		Until(() => Player.IsStandingBy);
		Assert.Equal(lives - 1, PlayerPreservation.NumOfLives);
		Assert.Equal("InGamePlayingState", Game.CurrentStateType.Name);
		Assert.False(Game.StandbyWindow.gameObject.activeSelf);
		Assert.Equal(0, Player.Model.DistanceThisRound);
		Game.BackToHome();
		Until(() => Host.LoadedScene == "HomeScreen");
		Assert.Equal(1, PlayerPreservation.NumOfGamesPlayed);
		Assert.Empty(Host.Exceptions);
	}
}
