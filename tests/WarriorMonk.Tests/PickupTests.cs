/*
 * Most tests run an endless game in the InGame scene and check how the runner deals with pickups
 * and hazards. Running enters the game with the tutorial off and starts the run. Pieces come from
 * prefabs (Piece), from blank components with a trigger (Make) or from Scene.Make, and Touch or a
 * placement beside the runner lets the engine report the contact. Frames of 0.02 s drive the
 * physics between checks. Two tests need no run: the high-end asset check and the comparison of
 * the two skill-delegate families.
 */
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;

public class PickupTests : InGameTest {
	// an endless run past the first (no starter consumables), its health raised by a character level
	void Running(int characterLevel = 0) {
		Settings.IsTutorialEnabled = false;
		Enter(() => {
			// Two games already played keep the starter consumables out, and the character level
			// raises health: level 1 starts at 2.
			PlayerPreservation.NumOfGamesPlayed = 2;
			PlayerPreservation.SetCharacterLevel(CharacterType.Wuzheng, characterLevel);
			InGameData.ResetInfiniteGame();
		});
		StartRunning();
	}

	[Fact]
	public void ACoinIsCountedWhenRunThroughOrAbsorbedByTheMagnet() {
		Running();
		// A coin 3 units ahead at height 1 is run through and switches off.
		GameObject coin = Piece("CoinSmall", Player.transform.position.x + 3f, 1f);
		Until(() => !coin.activeSelf);
		Assert.Equal(1, Player.Model.CoinCountThisRound);
		// over the runner's head: only its absorb area reaches the runner
		GameObject absorbed = Piece("CoinBig", Player.transform.position.x + 2f, 3.5f);
		Frames(2, 0.02f);
		Assert.True(absorbed.activeSelf);
		Touch(Piece("CoinMagnet", Player.transform.position.x));
		Until(() => !absorbed.activeSelf);
		// The magnet pulls in the big coin, which adds InGameData.CurrentMegaCoinValue and counts
		// as one MegaCoin use.
		Assert.Equal(1 + InGameData.CurrentMegaCoinValue, Player.Model.CoinCountThisRound);
		Assert.Equal(1, Player.Statistics.PowerupUses[PowerupType.MegaCoin]);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheMultiplierDoublesCoinsForItsTime() {
		Running();
		// The multiplier makes a small coin count 2; after 51 frames it is back to 1.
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
		// The spike takes 1 of the 2 health, and the health pickup gives it back.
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

	[Fact]
	public void HazardsSlowBounceHurtAndDrownTheRunner() {
		Running(1);
		GameObject net = Make<SpiderNet>();
		Touch(net);
		// The net slows horizontal speed to 0.8; lifting it 50 units away ends the contact and
		// restores 1.
		Assert.Equal(0.8f, Player.MoveData.HorizontalSpeedAttenuation);
		net.transform.position += Vector3.up * 50f;
		Host.Frame(0.02f);
		Assert.Equal(1f, Player.MoveData.HorizontalSpeedAttenuation);
		Touch(Make<Frog>());
		Assert.True(Player.MoveData.VerticalSpeed > 0f);
		Touch(Piece("Spike"));
		// The spike takes health from 2 to 1 and leaves the runner unhurtable.
		Assert.Equal(1, Player.Model.Health);
		Assert.True(Player.Model.IsUnhurtable);
		RollingStone stone = Scene.Make<RollingStone>("Stone");
		stone.gameObject.AddComponent<Rigidbody>();
		stone.gameObject.SetActive(true);
		// The stone's collision with the runner is sent directly; the stone switches off, and
		// health stays at 1 during the unhurtable time.
		stone.SendMessage("OnCollisionEnter", new Collision(new[] { new ContactPoint(Player.CharacterController, Vector3.right) }));
		Assert.False(stone.gameObject.activeSelf);
		Assert.Equal(1, Player.Model.Health);
		Touch(Make<GroundStomp>());
		Assert.Equal(-40f, Player.MoveData.VerticalSpeed);
		// a gap in the course: the ground under the water switches off, the runner falls in and drowns
		Piece("Water", Player.transform.position.x + 8f);
		Until(() => Player.Model.IsDead);
		Assert.True(Player.Statistics.IsPlayerKilledByWater());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheChaserReachingTheRunnerBitesOnceThenCoolsDown() {
		Running(1);
		// Placed 3.5 units behind, the chaser bites once (health 2 to 1) and then cools down.
		Player.Chaser.transform.position = Player.transform.position + Vector3.left * 3.5f;
		Frames(5, 0.02f);
		Assert.Equal(1, Player.Model.Health);
		Assert.True(Player.Chaser.IsCoolingdown);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ProjectilesRopesAndExitsLaunchSwingAndResumeTheRun() {
		Running();
		Touch(Make<Projectile>());
		// A projectile sets horizontal speed to 40.
		Assert.Equal(40f, Player.MoveData.HorizontalSpeed);
		SwingRope rope = Scene.Make<SwingRope>("Rope");
		// The rope gets one attach point.
		Scene.Fill(rope, "_attachPoints", 1);
		BoxCollider grip = rope.gameObject.AddComponent<BoxCollider>();
		grip.isTrigger = true;
		grip.size = new Vector3(1f, 1f, 20f);
		rope.gameObject.SetActive(true);
		// the blank rope swings through its turn in the frame it is grasped and throws the runner on
		Touch(rope.gameObject);
		Assert.True(Player.IsRunning);
		// The vertical speed is compared to 10 with no decimal places.
		Assert.Equal(10f, Player.MoveData.VerticalSpeed, 0);
		Touch(Piece("Lotus"));
		// The tunnel exit ends the lotus flight and the runner runs again.
		Touch(Make<TunnelExit>());
		Assert.True(Player.IsRunning);
		Assert.False(Player.Model.IsFlyingOnLotus);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ADrumTheRunnerLandsOnBouncesItHigherThanAJump() {
		Running();
		JumpToTheTop();
		float top = Player.transform.position.y;
		Spring drum = Scene.Make<Spring>("Spring");
		BoxCollider skin = drum.gameObject.AddComponent<BoxCollider>();
		skin.size = new Vector3(12f, 1f, 20f);
		// The drum is 12 units wide, 4 ahead of the runner, with its centre at world y = −0.3
		// whatever the current height, so the falling runner lands on it.
		drum.transform.position = Player.transform.position + new Vector3(4f, -Player.transform.position.y - 0.3f, 0f);
		drum.gameObject.SetActive(true);
		Until(() => Player.MoveData.CurrentLandObject == drum);
		Until(() => Player.MoveData.IsInTheAirReachedApex);
		// The apex after the drum must be more than 3 units above the top of the plain jump.
		Assert.True(Player.transform.position.y > top + 3f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CoinsChargeTheCharactersSkillWhichDoublesCoinsForItsTime() {
		Settings.IsTutorialEnabled = false;
		Enter(() => {
			CharacterManager.Instance.SetCharacter(CharacterType.Wubao);
			CharacterManager.Instance.SetCharacterCostume(CostumeType.Wubao_Blue);
			InGameData.ResetInfiniteGame();
		});
		StartRunning();
		Assert.Equal(CharacterType.Wubao, Player.Character.Type);
		Assert.StartsWith("Wubao_Blue", Player.Character.CostumeMaterial.name);
		GameObject coin = Piece("CoinBig");
		// A pickup switches the coin off, so it is switched on before each of the ten touches.
		for (int i = 0; i < 10; i++) {
			coin.SetActive(true);
			Touch(coin);
		}
		// Ten big coins charge Wubao's skill: it doubles coins and absorbs them.
		Assert.True(Player.Model.IsSpecialSkillActive);
		Assert.Equal(2, Player.Model.CurrentCoinMultiplier);
		Assert.True(Player.Model.IsAbsorbing);
		// for its time; the frame it stops, its charge starts again from none (the runner goes on meeting coins)
		Frames(49);
		Assert.True(Player.Model.IsSpecialSkillActive);
		Until(() => !Player.Model.IsSpecialSkillActive);
		Assert.Equal(1, Player.Model.CurrentCoinMultiplier);
		Assert.Equal(0, Player.Model.CoinCountForSkill);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheSecondSkillFamilyMirrorsTheCharactersDelegates() {
		// For every CharacterType, both factories must agree on whether there is a special skill
		// and whether it is timed.
		foreach (CharacterType type in System.Enum.GetValues(typeof(CharacterType))) {
			ICharacterSkillDelegate skill = CharacterSkillDelegateFactory.Create(type);
			ICharacterDelegate character = CharacterDelegateFactory.Get(type);
			Assert.Equal(character.HasSpecialSkill(), skill.HasSpecialSkill());
			Assert.Equal(character.IsSpecialSkillTimed(), skill.IsTimedSkill());
		}
	}
}
