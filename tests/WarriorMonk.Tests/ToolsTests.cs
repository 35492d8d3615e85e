using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using UnityEngine;
using Xunit;

// The admin, debug and level-design tools: IMGUI pages driven by pressing their buttons (Host.PressButton) and sending OnGUI.
public class ToolsTests : ServerTest {
	static void Gui(Component c) {
		c.SendMessage("OnGUI");
	}

	static void Press(Component c, params string[] texts) {
		foreach (string text in texts) {
			Host.PressButton(text);
		}
		Gui(c);
	}

	static AlertWindow Alert {
		get { return (AlertWindow)Scene.Get(MonoSingleton<AlertManager>.Instance, "_alertWindow"); }
	}

	static string AlertText {
		get { return Alert.gameObject.activeSelf ? ((TextMesh)Scene.Get(Alert, "_messageText")).text : null; }
	}

	static void AlertOk() {
		((tk2dUIItem)Scene.Get(Alert, "_okButton")).Click();
	}

	static string Reply(Action<Action<string>> call) {
		string reply = null;
		call(r => reply = r);
		Until(() => reply != null);
		return reply;
	}

	static AdminConsole Admin() {
		Boot();
		LoginController.LoginWithDevice();
		Until(() => PlayerPreservation.IsPlayerLoggedIn);
		return Scene.Blank<AdminConsole>("Admin");
	}

	[Fact]
	public void AdminCreatesRedeemCodesThatRedeemAccepts() {
		AdminConsole admin = Admin();
		List<string> before = Server.UnusedRedeemCodes();
		Scene.Set(admin, "_rewardCount", "500");
		Scene.Set(admin, "_redeemCodeQuantity", "2");
		Press(admin, "创建兑换码");
		Assert.Equal("是否确定?", AlertText);
		AlertOk();
		Until(() => AlertText != null);
		Assert.Equal("成功", AlertText);

		List<string> codes = Server.UnusedRedeemCodes();
		codes.RemoveAll(before.Contains);
		Assert.Equal(2, codes.Count);
		Assert.Equal("true", Reply(done => RedeemStub.Redeem(PlayerPreservation.UserNetworkID, codes[0], done, done)));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AdminNotifiesOnePlayerWithAPack() {
		AdminConsole admin = Admin();
		Frames(1);
		Scene.Set(admin, "_recipientName", PlayerPreservation.UserName);
		Press(admin, "通知", "礼包", "某个玩家", "发送");
		AlertOk();
		Until(() => AlertText == "Succeeded");

		string pack = RewardPacksConfig.Instance.RewardPacks[0].ID;
		string requests = Reply(done => RequestStub.RetrieveRequests(PlayerPreservation.UserNetworkID, done, done));
		Assert.Contains(RewardPacksConfig.Instance.GetPack(pack).GetDescripition(), requests);
		Assert.Contains(pack, requests);
		Assert.Empty(Host.Exceptions);
	}

	static DebugConsole Console() {
		Preload preload = Boot();
		preload.IsDebugOn = true;
		Frames(1);
		return (DebugConsole)UnityEngine.Object.FindObjectOfType(typeof(DebugConsole));
	}

	[Fact]
	public void DebugConsoleShowsEachPage() {
		DebugConsole console = Console();
		Assert.NotNull(console);
		foreach (string title in new[] { "InGame", "States", "PlayerPreservation" }) {
			Host.Labels.Clear();
			Press(console, title);
			Assert.NotEmpty(Host.Labels);
		}
		Assert.Contains("Number of coins: " + PlayerPreservation.CurrentNumOfWoodenfish, Host.Labels);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DebugCheatsEditTheSave() {
		DebugConsole console = Console();
		int coins = PlayerPreservation.CurrentNumOfWoodenfish;
		int gems = PlayerPreservation.CurrentNumOfGem;
		Press(console, "Gimme Coins", "Gimme Gem", "Gimme WalkOnWater", "Unlock all levels", "Unlock all characters",
			"Unlock winter costume", "Gimme 30min of coin magnet use", "Clean device history");
		Assert.Empty(Host.Exceptions);

		PreviewLabs.PlayerPrefs.LoadEncrypted();
		Assert.Equal(coins + 10000, PlayerPreservation.CurrentNumOfWoodenfish);
		Assert.Equal(gems + 100, PlayerPreservation.CurrentNumOfGem);
		Assert.Equal(100, PlayerPreservation.GetConsumableCount(ConsumableType.WalkOnWater));
		Assert.False(PlayerPreservation.IsLevelLocked("C_003"));
		Assert.True(PlayerPreservation.IsCharacterPurchased(CharacterType.Panda));
		Assert.True(PlayerPreservation.IsSpecialIapPurchased(SpecialIapPackageType.WinterCostume));
		Assert.InRange(ExpirableContentManager.GetContinuousPowerupUseRemainingSeconds(PowerupType.CoinMagnet), 1700, 1800);

		Press(console, "Delete All");
		PreviewLabs.PlayerPrefs.LoadEncrypted();
		Assert.Equal(0, PlayerPreservation.CurrentNumOfWoodenfish);
	}

	// a player as the InGame scene holds one, with the parts these tools reach
	static Player Monk() {
		GameObject go = new GameObject("Player");
		go.SetActive(false);
		go.AddComponent<CharacterController>();
		Player player = go.AddComponent<Player>();
		Scene.Set(player, "_gameInput", Scene.Blank<PlayerInput>("Input"));
		Scene.Set(player, "_audios", Scene.Blank<PlayerAudios>("Audios"));
		player.PlayerCamera = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("PlayerCamera"))).GetComponent<PlayerCamera>();
		player.PlayerCamera.GetComponent<PlayerWindowedCamera>().Target = go.transform;
		player.SpawnPoint = go.transform;
		go.SetActive(true);
		Frames(1);
		Scene.Set(player, "_character", ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Characters/Wuzheng"))).GetComponent<Character>());
		return player;
	}

	[Fact]
	public void DebugPlayerPageMakesThePlayerImmortal() {
		DebugConsole console = Console();
		Player player = Monk();
		Press(console, "Player", "IS PLAYER IMMOTAL");
		Assert.True(player.Model.IsImmortal);
		Assert.Contains("Is Dead: False", Host.Labels);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DebugStatesPageShowsThePlayerState() {
		DebugConsole console = Console();
		Player player = Monk();
		InGameData.ResetFiniteGame(null, false);
		player.RespawnAndResetLevel();
		Press(console, "States");
		Assert.Contains("Current player state: Garlalor.WarriorMonk.PlayerStandbyState", Host.Labels);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DebugInGamePageFixesDifficultyAndSpeed() {
		DebugConsole console = Console();
		Player player = Monk();
		new GameObject("EasyTouch").AddComponent<EasyTouch>();
		InGameData.ResetInfiniteGame();
		Press(console, "InGame", "Debug无限关卡 Debug Infinite Levels", "困难", "固定速度 Debug speed", "20", "Disable Camera");
		float speed = InGameData.DebugSpeed;
		bool fixedSpeed = InGameData.IsEnforcingFixedGroundSpeed;
		InfiniteLevel level = new InfiniteLevel(SceneConfigs.GetScene("InfiniteSceneConfig"), player);
		level.ResetLevel(0f);
		InGameData.IsDebuggingInfinite = false;
		InGameData.IsDebuggingSpeed = false;

		Assert.Equal(20f, speed);
		Assert.True(fixedSpeed);
		Assert.NotEmpty(level.CurrentSegments);
		Assert.All(level.CurrentSegments, s => Assert.Equal(LevelDifficulty.Hard, s.Segment.Difficulty));
		Assert.Equal(CameraMode.InGameNoParallax, MonoSingleton<CameraManager>.Instance.Mode);
		Assert.Empty(Host.Exceptions);
	}
}
