/*
 * Tests the home scene's stand-by window and, apart from any running game, the InGame scene's
 * save-me window, both end screens and a few HUDs. Each window is driven by clicks and frame
 * steps, and the static helpers (Field, Click, Shown, Up, Text, Home, Alert, Shop) read private
 * fields and shared windows. Window builds the InGame screen without starting a run, pulls out one
 * window, then hides and detaches it so the test decides when it turns on. StandBy reaches the
 * stand-by window from home through the endless-game button. Every test ends by checking that the
 * host recorded no exception.
 */
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;
using static HomeScreenTests;

// The stand-by window (at home), and the InGame scene's windows and HUDs on their own: the save-me window, both end
// screens, the HUDs. The InGame object itself is left asleep: the run is not started here.
public class InGameScreenTests : HostTest {
	// a window of the InGame scene taken out of the sleeping InGame object, still hidden
	static T Window<T>(Func<InGame, T> window) where T : Component {
		Boot();
		T w = window(Scene.BuildScreen<InGame>("InGame"));
		// Hidden and unparented, the window no longer depends on the sleeping InGame object for
		// activeInHierarchy, and it stays off until the test switches it on.
		w.gameObject.SetActive(false);
		w.transform.parent = null;
		return w;
	}

	static StandByWindow StandBy(out HomeScreen home) {
		// The setup action passed to Home turns the tutorial off before the home screen is built,
		// so the endless-game button leads to the stand-by window.
		home = Home(() => Settings.IsTutorialEnabled = false);
		Click(home, "_startInfiniteGameButton");
		return Field<StandByWindow>(home, "_standByWindow");
	}

	[Fact]
	public void StandByShowsAndBrowsesCharacters() {
		HomeScreen home;
		StandByWindow standBy = StandBy(out home);
		List<Character> monks = Field<List<Character>>(standBy, "_monks");
		// The browse starts on Wuzheng, and the name text follows the current character's data.
		Assert.Equal(CharacterType.Wuzheng, standBy.CurrentCharacter.Type);
		Assert.Equal(standBy.CurrentCharacter.Data.Name, Text(standBy, "_name"));
		// Of the four level icons in the health HUD, only the first is expected to be lit for the
		// starting character.
		Assert.Equal(new[] { true, false, false, false }, Field<List<GameObject>>(Field<LevelHud>(standBy, "_healthHud"), "_levelIcons").ConvertAll(g => g.activeSelf).ToArray());
		// 2000 is the wooden-fish balance these tests start from; the end-screen test below adds
		// to it.
		Assert.Equal("2000", Text(standBy, "_woodenFishCount"));
		Assert.False(Shown(standBy, "_lock"));
		Assert.False(Shown(standBy, "_buyButton"));
		Assert.True(Shown(standBy, "_startButton"));
		Field<UpgradeButton>(standBy, "_upgradeButton").GetComponent<tk2dUIItem>().Click();
		// The upgrade pane opens over a few frames, so four frames pass before the test checks
		// that it is up and that the consumable pane has been hidden.
		Frames(4);
		Assert.True(Up(Field<UpgradeDetailsPane>(standBy, "_upgradeDetailsPane")));
		Assert.False(Shown(standBy, "_consumablePane"));
		Click(Field<UpgradeDetailsPane>(standBy, "_upgradeDetailsPane"), "_backButton");
		Assert.True(Shown(standBy, "_consumablePane"));
		// One step right lands on monks[1], which is not owned: the lock and the buy button show,
		// and the price is the character's Price followed by 元.
		Click(standBy, "_rightButton");
		Assert.True(monks[1].gameObject.activeSelf);
		Assert.False(monks[0].gameObject.activeSelf);
		Assert.Equal(monks[1].Data.Name, Text(standBy, "_name"));
		Assert.True(Shown(standBy, "_lock"));
		Assert.True(Shown(standBy, "_buyButton"));
		Assert.Equal(monks[1].Data.Price + "元", Text(standBy, "_realMoneyToBuy"));
		Click(standBy, "_leftButton");
		// Two steps left from index 1 go to 0 and then wrap to the last monk, so browsing runs in
		// a ring.
		Click(standBy, "_leftButton");
		Assert.Same(monks[monks.Count - 1], standBy.CurrentCharacter);
		// Twenty more frames let pending tweens run, so a late exception is also caught by the
		// check below.
		Frames(20);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StandByStartSpendsALife() {
		HomeScreen home;
		StandByWindow standBy = StandBy(out home);
		PlayerLivesHud lives = Field<PlayerLivesHud>(standBy, "_playerLivesHud");
		// The lives HUD fills its texts after a frame: full charge and 10 life bottles.
		Frames(1);
		Assert.Equal("已满", Text(lives, "_chargeTimer"));
		Assert.Equal("10", Text(lives, "_numOfLifeBottles"));
		// Start takes a life at once (NumOfLives becomes 4, the fifth life icon goes off) and then
		// loads the InGame scene with an endless game mode.
		Click(standBy, "_startButton");
		Assert.Equal(4, PlayerPreservation.NumOfLives);
		Assert.False(Field<List<GameObject>>(lives, "_lifeIcons")[4].activeSelf);
		Until(() => Host.LoadedScene == "InGame");
		Assert.Equal("InfiniteGameMode", InGameData.CurrentGame.GetType().Name);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StandByGiftBagAndLifeBottleButtons() {
		HomeScreen home;
		StandByWindow standBy = StandBy(out home);
		GiftBagPane pane = Field<GiftBagPane>(home, "_giftBagPane");
		// Opened from stand-by, the gift bag pane is reparented under the stand-by window without
		// its gray mask and hides the consumable pane until it is closed.
		Field<GiftBagButton>(standBy, "_gifBagButton").UIItem.Click();
		Assert.True(pane.gameObject.activeInHierarchy);
		Assert.Same(standBy.transform, pane.transform.parent);
		Assert.False(Shown(pane, "_grayMask"));
		Assert.False(Shown(standBy, "_consumablePane"));
		Click(pane, "_closeButton");
		Assert.True(Shown(standBy, "_consumablePane"));

		// The life-bottle button hides stand-by and opens the shop on its consumable page; the
		// shop's back button brings stand-by up again.
		Click(Field<PlayerLivesHud>(standBy, "_playerLivesHud"), "_buyLifeBottleButton");
		Assert.False(Up(standBy));
		Assert.True(Field<Element2D>(Shop.Content, "_consumablePage").gameObject.activeInHierarchy);
		Click(Shop, "_backButton");
		Assert.True(Up(standBy));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SaveMeShowsPriceAndRanking() {
		SaveMeWindow saveMe = Window(g => g.Player.InGameUI.SaveMeView);
		saveMe.gameObject.SetActive(true);
		Assert.Equal("WoodenFish", Field<tk2dSprite>(saveMe, "_currencyIcon").CurrentSprite.name);
		Assert.True(saveMe.UpgradeButton.gameObject.activeSelf);
		// With the default number of save-mes, a price of 3 is shown as 300 next to the
		// wooden-fish icon.
		saveMe.Price = 3;
		Assert.Equal("300", Text(saveMe, "_priceText"));
		saveMe.SetRankingInfo(0.5, 120);
		// The ranking line formats 0.5 as a percentage with {0:P} and 120 as metres left to first
		// place.
		Assert.Equal(string.Format("您已超过全球{0:P}的师兄，\n离第一名还有{1}米", 0.5, 120), Text(saveMe, "_rankingText"));
		PlayerPreservation.NumOfSaveMe = 1;
		// The price text is written when Price is set, so it is set again after NumOfSaveMe
		// changes; with one save-me the same 3 reads 3元.
		saveMe.Price = 3;
		Assert.Equal("3元", Text(saveMe, "_priceText"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void EndlessEndScreenShowsTheRunAndItsButtons() {
		InfiniteLevelEndScreen end = Window(g => g.InfiniteLevelEndScreen);
		GiftBagPane pane = Field<InGame>(end, "_ingame").GiftBagPane;
		PlayerProfileWindow profile = Field<PlayerProfileWindow>(end, "_playerProfileWindow");
		EntryRow(profile);
		end.gameObject.SetActive(true);
		end.CurrentDistance = 1234;
		end.CurrentCoinCount = 56;
		end.CurrentArrowCount = 7;
		// The distance text gets an m suffix and the coin and arrow counts are shown bare, giving
		// 1234m 56 7.
		Assert.Equal("1234m 56 7", Text(end, "_currentDistanceText") + " " + Text(end, "_currentCoinCountText") + " " + Text(end, "_currentArrowCountText"));
		MissionWindow missions = Field<MissionWindow>(end, "_missionWindow");
		Assert.True(missions.gameObject.activeInHierarchy);
		// On this screen the mission window is shown inline without its own close button.
		Assert.False(Shown(missions, "_closeButton"));
		Transform windows = Field<Transform>(end, "_windowsParent");
		// The mission button slides the windows parent down to y = -20 over a few frames and
		// brings up the back button; back slides it to 0 and shows the home button again.
		Click(end, "_missionButton");
		Frames(7);
		Assert.Equal(-20f, windows.localPosition.y, 3);
		Assert.True(Shown(end, "_backButton"));
		Click(end, "_backButton");
		Frames(7);
		Assert.Equal(0f, windows.localPosition.y, 3);
		Assert.True(Shown(end, "_homeButton"));

		// The leaderboard replaces the end screen with the player profile until the profile's back
		// button.
		Click(end, "_leaderboardButton");
		Assert.True(Up(profile));
		Assert.False(Up(end));
		Click(profile, "_backButton");
		Assert.True(Up(end));
		Field<GiftBagButton>(end, "_giftBagButton").UIItem.Click();
		Assert.True(Up(pane));
		// Unlike the stand-by case, the gift bag opened here shows its gray mask.
		Assert.True(Shown(pane, "_grayMask"));
		Click(pane, "_closeButton");
		Field<ShopButton>(end, "_shopButton").UIItem.Click();
		Assert.False(Up(end));
		Click(Shop, "_backButton");
		Assert.True(Up(end));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Builds the story end screen for level C_001 in checkpoint mode. Grade colours, star icons,
	/// star shines, clips and chest sprites are set to test values: four colours, three blank stars
	/// with null effects and three blank chest sprites. The game data is reset for the level before
	/// the screen is given it.
	/// </summary>
	static FiniteLevelEndScreen StoryEnd() {
		FiniteLevelEndScreen end = Window(g => g.FiniteLevelEndScreen);
		Scene.Set(end, "_gradeColors", new[] { Color.white, Color.green, Color.blue, Color.yellow });
		StarsHud stars = Field<StarsHud>(end, "_starsHud");
		Scene.Set(stars, "_starIcons", Blanks(3));
		Scene.Set(stars, "_starShines", new List<ParticleEmitter> { null, null, null });
		Scene.Set(stars, "_audioClips", new List<AudioClip> { null, null, null });
		TreasureChestsView chests = Field<TreasureChestsView>(end, "_treasureBoxReward");
		Scene.Set(chests, "_treasureChests", Blanks(3).ConvertAll(g => Scene.Blank<tk2dSprite>("Chest")));
		end.gameObject.SetActive(true);
		FiniteLevel level = MonoSingleton<Preload>.Instance.FiniteLevelConfigs.GetLevel("C_001");
		InGameData.ResetFiniteGame(level, true);
		end.SetCurrentFiniteLevel(level);
		return end;
	}

	[Fact]
	public void StoryEndScreenGradesAndAnimates() {
		FiniteLevelEndScreen end = StoryEnd();
		PlayerPreservation.PlayerLevel = 1000;
		Assert.Equal(LocalizedStrings.Get("FINITE_LEVEL_C_001_TITLE"), Text(end, "_title"));
		Assert.Equal("100", Text(end, "_priceToReplay"));
		Assert.True(Shown(end, "_checkPointMode"));
		end.IsSuccess = true;
		end.LevelStarCount = 3;
		// A success with three stars grades as perfect, which takes the fourth grade colour,
		// yellow.
		end.SetLevelResult(true, 0, 3, false, false);
		Assert.Equal(LocalizedStrings.FINITE_MES_PERFECT, Text(end, "_gradeText"));
		Assert.Equal(Color.yellow, Field<tk2dSprite>(end, "_grade").color);
		// The stars grow in from zero scale; the reward alert comes only once the animation has
		// run, and by then the third star is at full scale.
		end.SetModeBasedOnLevelResult();
		GameObject star = Field<List<GameObject>>(Field<StarsHud>(end, "_starsHud"), "_starIcons")[2];
		Assert.Equal(Vector3.zero, star.transform.localScale);
		Assert.False(Up(Alert));
		Until(() => Alert.gameObject.activeSelf);
		Assert.Equal(Vector3.one, star.transform.localScale);
		Assert.Equal("TreasureChest_Empty", Field<List<tk2dSprite>>(Field<TreasureChestsView>(end, "_treasureBoxReward"), "_treasureChests")[0].CurrentSprite.name);
		Click(Alert, "_okButton");
		// Confirming the reward raises the balance from the starting 2000 to 2100.
		Assert.Equal(2100, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StoryEndReplayWithoutFeeOffersCoins() {
		FiniteLevelEndScreen end = StoryEnd();
		// Ten wooden fish are less than the replay fee of 100, so restart asks through an alert
		// and OK opens the shop on its coins page.
		PlayerPreservation.CurrentNumOfWoodenfish = 10;
		Click(end, "_restartButton");
		Click(Alert, "_okButton");
		Assert.False(Up(end));
		Assert.True(Field<Element2D>(Shop.Content, "_coinsPage").gameObject.activeInHierarchy);
		Click(Shop, "_backButton");
		Assert.True(Up(end));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HudsShowTheirValues() {
		Boot();
		DistanceHud distance = Scene.Blank<DistanceHud>("DistanceHud");
		distance.SetDistance(42);
		// The distance HUD writes its localized prefix followed by the number.
		Assert.Equal(LocalizedStrings.CURRENT_DISTANCE + "42", distance.GetComponent<TextMesh>().text);
		TimerHud timer = Scene.Blank<TimerHud>("TimerHud");
		Assert.Equal("0 : 0", Text(timer, "_textMesh"));
		PlayerPreservation.BestDistance = 777;
		PlayerInfoBoard board = Scene.Blank<PlayerInfoBoard>("Board");
		// The info board reads its values after a frame: best distance with an m suffix, the 2000
		// coins and 0 of 9 golden leaves.
		Frames(1);
		Assert.Equal("777m", Text(board, "_bestDistance"));
		Assert.Equal("2000", Text(board, "_coinsCount"));
		Assert.Equal("0/9", Text(board, "_goldenleafCount"));
		Assert.Empty(Host.Exceptions);
	}
}
