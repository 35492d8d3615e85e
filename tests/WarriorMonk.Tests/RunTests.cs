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
}
