using System;
using System.Linq;
using System.Reflection;
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;

// The economy jobs: shop cards, real money, rewards, lucky draw, timed boosts, lives and missions.
public class EconomyTests : HostTest {
	const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic;

	// the billing the game picks for the platform, made anew: on Android the China Mobile delegate over the
	// billing stand-in (paid only when the test says so), elsewhere the mockup with its date check
	static void Billing(RuntimePlatform platform, bool paid = false) {
		foreach (string e in new[] { "OnSMSPurchaseSucceeded", "OnSMSPurchaseFailed", "OnSMSPurchaseCancelled" }) {
			typeof(ChinaMobilePayManager).GetField(e, Statics).SetValue(null, null);
		}
		typeof(Iap).GetField("_delegate", Statics).SetValue(null, null);
		ChinaMobilePayManager.Paid = paid;
		Host.Platform = platform;
		Assert.NotNull(Iap.Delegate);
		Host.Platform = RuntimePlatform.LinuxPlayer;
	}

	public override void Dispose() {
		Billing(RuntimePlatform.LinuxPlayer);
		typeof(Iap).GetField("_delegate", Statics).SetValue(null, null);
		base.Dispose();
	}

	// saved to the file and read back
	static void Saved() {
		PlayerPreservation.Save();
		PreviewLabs.PlayerPrefs.LoadEncrypted();
	}

	// a touch on the UI item a field of the owner holds
	static void Tap(Component owner, string field) {
		((Component)Scene.Get(owner, field)).GetComponent<tk2dUIItem>().Click();
		Host.Frame(0.02f);
	}

	// the game on the home screen, its popups hidden as the scene holds them
	static new void Boot() {
		HostTest.Boot();
		Alert.gameObject.SetActive(false);
	}

	static AlertWindow Alert { get { return (AlertWindow)Scene.Get(AlertManager.Instance, "_alertWindow"); } }

	static ShopScreen OpenShop() {
		Boot();
		ShopScreen shop = Preload.Instance.ShopScreen;
		shop.Show(null);
		Host.Frame(0.02f);
		return shop;
	}

	// the shop card of an item, a second after the last touch (the billing refuses a second purchase within
	// one second; pages rebuilt since have their new cards started)
	static ShopItemCard Card(object config) {
		Host.Frame(1.1f);
		return Preload.Instance.ShopScreen.GetComponentsInChildren<ShopItemCard>(true).First(c => c.Data == config
			|| c.Data is CharacterCostumePair && ((CharacterCostumePair)c.Data).Costume == config);
	}

	static CostumeConfig Costume(CostumeType type) {
		CostumeConfig costume;
		CharacterManager.Instance.TryGetCostume(type, out costume);
		return costume;
	}

	// ---- shop

	[Fact]
	public void UpgradingAPowerupOnItsCardSpendsWoodenfishAndSavesTheLevel() {
		ShopScreen shop = OpenShop();
		Tap(Card(ItemManager.Instance.GetPowerupConfig(PowerupType.CoinMagnet)), "_upgradeButton");

		Saved();
		Assert.Equal(1, PlayerPreservation.GetPowerupLevel(PowerupType.CoinMagnet));
		Assert.Equal(1000, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Equal("1000", ((TextMesh)Scene.Get(shop, "_woodenfishCountText")).text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void APowerupUpgradeAsksForWoodenfishWhenShortAndStopsAtTheMaxLevel() {
		ShopScreen shop = OpenShop();
		PlayerPreservation.CurrentNumOfWoodenfish = 3999;
		PlayerPreservation.SetPowerupLevel(PowerupType.Lotus, 2);
		ShopItemCard card = Card(ItemManager.Instance.GetPowerupConfig(PowerupType.Lotus));
		Tap(card, "_upgradeButton");
		Tap(card, "_upgradeButton");
		Assert.Equal(3, PlayerPreservation.GetPowerupLevel(PowerupType.Lotus));
		Assert.Equal(999, PlayerPreservation.CurrentNumOfWoodenfish);

		Tap(Card(ItemManager.Instance.GetPowerupConfig(PowerupType.MegaCoin)), "_upgradeButton");
		Assert.Equal(0, PlayerPreservation.GetPowerupLevel(PowerupType.MegaCoin));
		Tap(Alert, "_okButton");
		Assert.Same(Scene.Get(shop.Content, "_coinsPage"), Scene.Get(shop.Content, "_curShownPage"));
		Assert.Equal(999, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AConsumableIsBoughtWithWoodenfishThenWithRealMoney() {
		Billing(RuntimePlatform.Android, true);
		OpenShop();
		ConsumableItemConfig rush = ItemManager.Instance.GetConsumableConfig(ConsumableType.Rush);
		Tap(Card(rush), "_buyButton");
		Assert.Equal(1000, PlayerPreservation.CurrentNumOfWoodenfish);
		Tap(Card(rush), "_buyButton");

		Saved();
		Assert.Equal(2, PlayerPreservation.GetConsumableCount(ConsumableType.Rush));
		Assert.Equal(1000, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ACharacterIsUnlockedWithItsItemsOrRealMoneyAndMadeActive() {
		Billing(RuntimePlatform.Android, true);
		OpenShop();
		PlayerPreservation.CurrentNumOfWoodenfish = 6000;
		Tap(Card(CharacterManager.Instance.GetCharacterByType(CharacterType.Wubao)), "_buyButton");
		Assert.Equal(CharacterType.Wubao, PlayerPreservation.CurrentActiveCharacterType);
		Tap(Card(CharacterManager.Instance.GetCharacterByType(CharacterType.Wuxing)), "_buyButton");

		Saved();
		Assert.True(PlayerPreservation.IsCharacterPurchased(CharacterType.Wubao));
		Assert.True(PlayerPreservation.IsCharacterPurchased(CharacterType.Wuxing));
		Assert.Equal(CharacterType.Wuxing, PlayerPreservation.CurrentActiveCharacterType);
		Assert.Equal(1000, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AnOwnedCharacterIsActivatedOnItsCardWithItsCostume() {
		OpenShop();
		PlayerPreservation.SetCharacterPurchased(CharacterType.Huihai);
		PlayerPreservation.SetCurrentActiveCostumeType(CostumeType.Huihai_Red, CharacterType.Huihai);
		Preload.Instance.ShopScreen.Content.RefreshCharactersPage();
		Host.Frame(0.02f);
		Tap(Card(CharacterManager.Instance.GetCharacterByType(CharacterType.Huihai)), "_activateButton");

		Saved();
		Assert.Equal(CharacterType.Huihai, PlayerPreservation.CurrentActiveCharacterType);
		Assert.Equal(CostumeType.Huihai_Red, CharacterManager.Instance.CurrentCostume.Type);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ACharacterIsUpgradedWithWoodenfishThenRealMoneyThenFully() {
		Billing(RuntimePlatform.Android, true);
		OpenShop();
		CharacterConfig wuzheng = CharacterManager.Instance.GetCharacterByType(CharacterType.Wuzheng);
		Tap(Card(wuzheng), "_upgradeButton");
		Assert.Equal(1, wuzheng.CurrentLevel);
		Tap(Card(wuzheng), "_upgradeButton");
		Assert.Equal(1000, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Equal(2, wuzheng.CurrentLevel);
		PlayerPreservation.CurrentNumOfWoodenfish = 0;
		Tap(Card(wuzheng), "_upgradeButton");

		Saved();
		Assert.Equal(3, PlayerPreservation.GetCharacterLevel(CharacterType.Wuzheng));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ACostumeIsBoughtWithWoodenfishOrRealMoneyAndWorn() {
		Billing(RuntimePlatform.Android, true);
		OpenShop();
		ShopItemCard green = Card(Costume(CostumeType.Wuzheng_Green));
		Tap(green, "_buyButton");
		Tap(green, "_activateButton");
		Tap(Card(Costume(CostumeType.Wuzheng_Black)), "_buyButton");

		Saved();
		Assert.True(PlayerPreservation.IsCostumePurchased(CostumeType.Wuzheng_Green));
		Assert.True(PlayerPreservation.IsCostumePurchased(CostumeType.Wuzheng_Black));
		Assert.Equal(CostumeType.Wuzheng_Green, PlayerPreservation.GetCurrentActiveCostumeType(CharacterType.Wuzheng));
		Assert.Equal(0, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ACostumeNeedsItsCharacterAndWearingOneOfAnotherSwitchesCharacter() {
		OpenShop();
		Tap(Card(Costume(CostumeType.Wubao_Yellow)), "_buyButton");
		Tap(Alert, "_okButton");
		Assert.False(PlayerPreservation.IsCostumePurchased(CostumeType.Wubao_Yellow));
		Assert.Same(Scene.Get(Preload.Instance.ShopScreen.Content, "_characterPage"), Scene.Get(Preload.Instance.ShopScreen.Content, "_curShownPage"));

		PlayerPreservation.SetCharacterPurchased(CharacterType.Wubao);
		Preload.Instance.ShopScreen.Content.ShowCostumesPage();
		ShopItemCard yellow = Card(Costume(CostumeType.Wubao_Yellow));
		Tap(yellow, "_buyButton");
		Tap(yellow, "_activateButton");
		Tap(Alert, "_okButton");
		Saved();
		Assert.Equal(CharacterType.Wubao, PlayerPreservation.CurrentActiveCharacterType);
		Assert.Equal(CostumeType.Wubao_Yellow, PlayerPreservation.GetCurrentActiveCostumeType(CharacterType.Wubao));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheWinterPackIsBoughtWithWoodenfishWornAndTakenOff() {
		OpenShop();
		bool changed = false;
		CharacterManager.OnWinterCostumeChange += () => changed = true;
		ShopItemCard card = Card(ItemManager.Instance.GetSpecialPackageConfig(SpecialIapPackageType.WinterCostume));
		Tap(card, "_buyButton");
		Assert.True(PlayerPreservation.IsSpecialIapPackageEquipped(SpecialIapPackageType.WinterCostume));
		Tap(card, "_activateButton");

		Saved();
		Assert.True(PlayerPreservation.IsSpecialIapPurchased(SpecialIapPackageType.WinterCostume));
		Assert.False(PlayerPreservation.IsSpecialIapPackageEquipped(SpecialIapPackageType.WinterCostume));
		Assert.Equal(1000, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.True(changed);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AWoodenfishPackAddsItsWoodenfishAndAFirstTimeBonus() {
		Billing(RuntimePlatform.Android, true);
		OpenShop();
		WoodenfishPackageConfig small = ItemManager.Instance.WoodenfishPackages[0];
		Tap(Card(small), "_buyButton");
		Assert.True(Alert.gameObject.activeSelf);
		Tap(Alert, "_okButton");
		Tap(Card(small), "_buyButton");

		Saved();
		Assert.Equal(2000 + 10000 + 1000 + 10000, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.True(PlayerPreservation.IsWoodenfishPackageEverPurchased(WoodenfishPackageType.W_Small));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FollowingForFreeWoodenfishGrantsThemOnce() {
		ShopScreen shop = OpenShop();
		FreeCoinsPackageConfig follow = ItemManager.Instance.FreeCoinsPackages[0];
		Tap(Card(follow), "_activateButton");

		Saved();
		Assert.Equal(3000, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.True(PlayerPreservation.IsFreeCoinsPackagePurchased(FreeCoinsPackageType.Weibo_Follow));
		Host.Frame(0.02f);
		Assert.DoesNotContain(shop.GetComponentsInChildren<ShopItemCard>(true), c => c.Data == follow);
		Assert.Empty(Host.Exceptions);
	}

	// a scene object that holds other screens, those left out of the scene (inactive)
	static T Window<T>(params string[] others) where T : Component {
		T window = Scene.Make<T>(typeof(T).Name);
		foreach (string other in others) {
			((Component)Scene.Get(window, other)).gameObject.SetActive(false);
		}
		window.gameObject.SetActive(true);
		return window;
	}

	[Fact]
	public void TheGiftBagGrantsItsItems() {
		Billing(RuntimePlatform.Android, true);
		Boot();
		GiftBagPane pane = Window<GiftBagPane>("_standByWindow", "_homescreen");
		bool succeeded = false;
		pane.GiftBagPurchaseSucceeded = () => succeeded = true;
		pane.Show(true, false);
		Host.Frame(1.1f);
		Tap(pane, "_buyButton");

		Saved();
		Assert.True(succeeded);
		Assert.True(PlayerPreservation.IsCharacterPurchased(CharacterType.Panda));
		Assert.Equal(2, PlayerPreservation.GetConsumableCount(ConsumableType.Rush));
		Assert.Equal(2, PlayerPreservation.GetConsumableCount(ConsumableType.WalkOnWater));
		Assert.Equal(2, PlayerPreservation.GetConsumableCount(ConsumableType.GoldenBellMantle));
		Assert.Empty(Host.Exceptions);
	}

	// the in-run consumable buttons as a started run holds them: the player's model and sounds, the run's states
	// (the player's and the run's own start need the whole in-run scene)
	static InGameConsumableButtons InRunButtons() {
		InGameConsumableButtons buttons = Scene.Make<InGameConsumableButtons>("ConsumableButtons");
		Player player = (Player)Scene.Get(buttons, "_player");
		InGame game = (InGame)Scene.Get(buttons, "_ingame");
		player.gameObject.SetActive(false);
		game.gameObject.SetActive(false);
		typeof(Player).GetProperty("Model").SetValue(player, new PlayerModel(player));
		Scene.Set(player, "_audios", Scene.Blank<PlayerAudios>("PlayerAudios"));
		Scene.Set(game, "_stateMachine", new Garlalor.Utils.StateMachine("InGame", false));
		buttons.gameObject.SetActive(true);
		Host.Frame(1.1f);
		return buttons;
	}

	[Fact]
	public void GoldenBellMantleAndWalkOnWaterAreBoughtInARun() {
		Billing(RuntimePlatform.Android, true);
		Boot();
		InGameConsumableButtons buttons = InRunButtons();
		Tap(buttons, "_goldenBellMantleButton");
		Assert.Equal(0f, Time.timeScale);
		Tap(Alert, "_okButton");
		Host.Frame(1.1f);
		Tap(buttons, "_walkOnWaterButton");
		Tap(Alert, "_okButton");

		Saved();
		Assert.Equal(1, PlayerPreservation.GetConsumableCount(ConsumableType.GoldenBellMantle));
		Assert.Equal(1, PlayerPreservation.GetConsumableCount(ConsumableType.WalkOnWater));
		Assert.True(((Player)Scene.Get(buttons, "_player")).Model.IsWithGoldenBellMantle);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("1", ((TextMesh)Scene.Get(buttons, "_walkOnWaterCount")).text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ARushIsSpentInARun() {
		Boot();
		PlayerPreservation.SetConsumableCount(ConsumableType.Rush, 2);
		InGameConsumableButtons buttons = InRunButtons();
		Tap(buttons, "_rushButton");

		Saved();
		Assert.Equal(1, PlayerPreservation.GetConsumableCount(ConsumableType.Rush));
		Assert.True(PlayerPreservation.IsRushEverTried);
		Assert.Empty(Host.Exceptions);
	}

	// the lives HUD's five life icons
	static void LifeIcons(PlayerLivesHud hud) {
		System.Collections.Generic.List<GameObject> icons = (System.Collections.Generic.List<GameObject>)Scene.Get(hud, "_lifeIcons");
		for (int i = 0; i < GameConfig.Player_MaxExplicitLives; i++) {
			icons.Add(new GameObject("Life"));
			icons[i].transform.parent = hud.transform;
		}
	}

	// the stand-by window with the monks it walks in, one of each character
	static StandByWindow StandBy() {
		StandByWindow window = Scene.Make<StandByWindow>("StandByWindow");
		((Component)Scene.Get(window, "_homescreen")).gameObject.SetActive(false);
		foreach (string background in new[] { "_playerInfoBarBackground", "_consumablePaneBackground" }) {
			((tk2dBaseSprite)Scene.Get(window, background)).SetSprite(ItemManager.Instance.IconSpriteCollection, background);
		}
		LifeIcons((PlayerLivesHud)Scene.Get(window, "_playerLivesHud"));
		System.Collections.Generic.List<Character> monks = (System.Collections.Generic.List<Character>)Scene.Get(window, "_monks");
		foreach (CharacterConfig character in CharacterManager.Instance.Characters) {
			GameObject monk = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Characters/" + character.PrefabName));
			monk.transform.parent = window.transform;
			monks.Add(monk.GetComponent<Character>());
		}
		window.gameObject.SetActive(true);
		Host.Frame(1.1f);
		return window;
	}

	[Fact]
	public void LivesAreBoughtWhenNoneAreLeftAndTheRunStarts() {
		Billing(RuntimePlatform.Android, true);
		Boot();
		PlayerPreservation.NumOfLives = 0;
		PlayerPreservation.SetConsumableCount(ConsumableType.LifeCharge, 0);
		Tap(StandBy(), "_startButton");
		Frames(30, 0.1f);

		Saved();
		Assert.Equal(0, PlayerPreservation.NumOfLives);
		Assert.Equal(0, PlayerPreservation.GetConsumableCount(ConsumableType.LifeCharge));
		Assert.Equal("InGame", Host.LoadedScene);
		Assert.Empty(Host.Exceptions);
	}

	// ---- rewards

	[Fact]
	public void EachRewardKindIsGrantedWhenItsPopupIsAccepted() {
		Boot();
		int accepted = 0;
		foreach (RewardConfig reward in RewardConfigs.Instance.All) {
			if (reward.Type != RewardItemType.RewardCharacterTrial && reward.Type != RewardItemType.RewardCostumeTrial) {
				AlertManager.Instance.AlertReward(reward, 3, () => accepted++);
				Assert.Equal(reward.Delegate.GetDescription(reward, 3), ((TextMesh)Scene.Get(Alert, "_rewardItemText")).text);
				Tap(Alert, "_okButton");
			}
		}
		AlertManager.Instance.AlertGemReward(2);
		Tap(Alert, "_okButton");
		RewardPacksConfig.Instance.GetPack("LifePack").RewardPlayer();

		Saved();
		Assert.Equal(10, accepted);
		Assert.Equal(2003, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Equal(5, PlayerPreservation.CurrentNumOfGem);
		Assert.Equal(3, PlayerPreservation.CurrentNumOfTurquoises);
		Assert.Equal(3, PlayerPreservation.CurrentNumOfBamboos);
		Assert.Equal(18, PlayerPreservation.GetConsumableCount(ConsumableType.LifeCharge));
		Assert.True(PlayerPreservation.IsCharacterPurchased(CharacterType.Wubao));
		Assert.True(PlayerPreservation.IsCostumePurchased(CostumeType.Wuzheng_Green));
		Assert.True(PlayerPreservation.IsSpecialIapPurchased(SpecialIapPackageType.WinterCostume));
		Assert.InRange(ExpirableContentManager.GetContinuousPowerupUseRemainingSeconds(PowerupType.CoinMagnet), 170, 180);
		Assert.InRange(ExpirableContentManager.NoWoodenfishConsumptionRemainingSeconds, 170, 180);
		Assert.NotEmpty(PlayerPreservation.GetNoWoodenfishConsumptionExpirationTime());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TreasureChestsGrantALevelsRewardsAndTheGiantChestOnAHeroBadge() {
		Boot();
		TreasureChestsView view = Scene.Make<TreasureChestsView>("TreasureChests");
		System.Collections.Generic.List<tk2dSprite> chests = (System.Collections.Generic.List<tk2dSprite>)Scene.Get(view, "_treasureChests");
		for (int i = 0; i < 3; i++) {
			chests.Add(new GameObject("Chest").AddComponent<tk2dSprite>());
		}
		view.gameObject.SetActive(true);
		view.SetWindowData(0, 2, false, true, Preload.Instance.FiniteLevelConfigs.GetLevel("C_001"));
		view.OpenTreasureChest();
		for (int chest = 0; chest < 3; chest++) {
			Until(() => tk2dUIManager.Instance.InputEnabled);
			Assert.True(Alert.gameObject.activeSelf);
			Tap(Alert, "_okButton");
		}
		Frames(20);

		Saved();
		Assert.Equal(2300, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Equal(3, PlayerPreservation.CurrentNumOfGem);
		Assert.False(Alert.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheLuckyDrawSpinsAndGrantsItsPrize() {
		Boot();
		LuckyDrawView view = Scene.Make<LuckyDrawView>("LuckyDraw");
		System.Collections.Generic.List<LuckyDrawItemCard> cards = (System.Collections.Generic.List<LuckyDrawItemCard>)Scene.Get(view, "_luckyDrawItemCards");
		for (int i = 0; i < 8; i++) {
			cards.Add(Scene.Blank<LuckyDrawItemCard>("Card"));
		}
		view.Show();
		Frames(2);
		tk2dUIItem start = (tk2dUIItem)Scene.Get(view, "_startButton");
		start.Press();
		Frames(10);
		start.Release();
		Until(() => ((Component)Scene.Get(view, "_closeButton")).gameObject.activeSelf);

		Saved();
		LuckyDrawItemConfig prize = (LuckyDrawItemConfig)Scene.Get(view, "_luckDrawItem");
		if (prize.Reward.Type == RewardItemType.RewardCoin) {
			Assert.Equal(2000 + prize.RewardNumber, PlayerPreservation.CurrentNumOfWoodenfish);
		} else if (prize.Reward.Type == RewardItemType.RewardConsumable) {
			Assert.Equal(10 + prize.RewardNumber, PlayerPreservation.GetConsumableCount(ConsumableType.LifeCharge));
		} else {
			Assert.NotEqual(string.Empty, PlayerPreservation.GetContinuousPowerupExpirationTime(PowerupType.CoinMagnet) + PlayerPreservation.GetNoWoodenfishConsumptionExpirationTime());
		}
		Assert.Equal(prize.Description, ((TextMesh)Scene.Get(view, "_luckyDrawItemDescription")).text);
		Assert.Empty(Host.Exceptions);
	}
}
