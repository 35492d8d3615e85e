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
}
