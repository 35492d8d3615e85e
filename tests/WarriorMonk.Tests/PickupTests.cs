using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;

public class PickupTests : InGameTest {
	// an endless run past the first (no starter consumables), its health raised by a character level
	void Running(int characterLevel = 0) {
		Settings.IsTutorialEnabled = false;
		Enter(() => {
			PlayerPreservation.NumOfGamesPlayed = 2;
			PlayerPreservation.SetCharacterLevel(CharacterType.Wuzheng, characterLevel);
			InGameData.ResetInfiniteGame();
		});
		StartRunning();
	}

	// a piece with no prefab in Resources, as a scene would hold it
	static GameObject Make<T>() where T : Component {
		return Scene.Blank<T>(typeof(T).Name).gameObject;
	}

	[Fact]
	public void ACoinIsCountedWhenTouchedOrAbsorbedByTheMagnet() {
		Running();
		GameObject coin = Piece("CoinSmall");
		Touch(coin);
		Assert.Equal(1, Player.Model.CoinCountThisRound);
		Assert.False(coin.activeSelf);
		GameObject absorbed = Piece("CoinBig", 3);
		Touch(absorbed.transform.GetChild(0).gameObject);
		Assert.True(absorbed.activeSelf);
		Touch(Piece("CoinMagnet"));
		Touch(absorbed.transform.GetChild(0).gameObject);
		Frames(6);
		Assert.False(absorbed.activeSelf);
		Assert.Equal(1 + InGameData.CurrentMegaCoinValue, Player.Model.CoinCountThisRound);
		Assert.Equal(1, Player.Statistics.PowerupUses[PowerupType.MegaCoin]);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheMultiplierDoublesCoinsForItsTime() {
		Running();
		Touch(Piece("CoinMultiplier"));
		Assert.Equal(2, Player.Model.CurrentCoinMultiplier);
		GameObject coin = Piece("CoinSmall");
		Touch(coin);
		Assert.Equal(2, Player.Model.CoinCountThisRound);
		Frames(51);
		Assert.Equal(1, Player.Model.CurrentCoinMultiplier);
		Assert.Equal(1, Player.Statistics.PowerupUses[PowerupType.CoinMultiplier]);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HealthArrowAndLotusPickups() {
		Running(1);
		Assert.Equal(2, Player.Model.Health);
		Touch(Piece("Spike"));
		Assert.Equal(1, Player.Model.Health);
		Touch(Make<HealthPowerup>());
		Assert.Equal(2, Player.Model.Health);
		Touch(Piece("CollectableArrow"));
		Assert.Equal(1, Player.Model.ArrowCountThisRound);
		Touch(Piece("Lotus"));
		Assert.True(Player.IsFlying);
		Assert.True(Player.Model.IsFlyingOnLotus);
		Assert.True(Player.Lotus.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ARocketCarriesTheRunnerToItsExitAndSuperModeStarts() {
		Running();
		Touch(Make<RocketPickup>());
		Assert.True(Player.IsRidingRocket);
		Assert.Equal(1, Player.Statistics.NumOfActions[PlayerActionType.Rocket]);
		Frames(3, 0.02f);
		Assert.True(Player.transform.position.x > 0f);
		GameObject exit = Make<RocketExit>();
		Touch(exit);
		Assert.True(Player.IsRunning);
		Touch(Make<SuperModePowerup>());
		Assert.True(Player.Model.SuperModeSkill.IsActive);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void APowerupSlotHoldsARandomPowerupFromThePoolsAndReturnsIt() {
		Running();
		LevelComponentConfig slot = LevelComponentFactory.Instance.Create("PowerupSlot");
		Transform powerup = slot.transform.GetChild(0);
		Assert.Contains(powerup.GetComponent<LevelComponentConfig>().ID, new[] { "CoinMagnet", "CoinMultiplier", "CoinBig" });
		Assert.True(powerup.gameObject.activeInHierarchy);
		slot.gameObject.SetActive(false);
		Host.Frame(0.02f);
		Assert.Equal(0, slot.transform.childCount);
		Assert.False(powerup.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HighEndOnlyAssetsAreHiddenOnOtherDevices() {
		GameObject asset = new GameObject("Glow");
		asset.AddComponent<HighEndOnlyAsset>();
		Assert.Equal(PlatformSetting.IsHighEnd, asset.activeSelf);
	}
}
