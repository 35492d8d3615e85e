/*
 * Debug page for inspecting and editing saved player data: currencies, consumables, power-up
 * levels, unlocks, login info and timed rewards. Each editing button changes values through
 * PlayerPreservation and then calls Save. Where a shop screen shows the changed value, the page
 * looks that screen up in the scene and tells it to refresh. Timed rewards are stored as
 * expiration strings, and the expirable-content manager is then told to reread them. The buttons
 * that open home-screen windows also call SwitchDebug on the debug console.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class DebugPlayerPreservation : IDebugPage
{
	public string Title 
	{
		get { return "PlayerPreservation"; }
	}
	
	public void Draw()
	{
        GUILayout.Label("first launch time: " + PlayerPreservation.GetFirstLuanchTime());
        GUILayout.Label("last luck draw time: " + PlayerPreservation.GetLastLuckyDrawTime());
        if(GUILayout.Button("Lucky Draw", GUILayout.Width(150)))
        {
            // This button acts only when a HomeScreen exists in the scene; elsewhere it does
            // nothing.
            var home = Object.FindObjectOfType(typeof(HomeScreen)) as HomeScreen;
            if(home != null)
            {
                home.ForceToShowLuckyDraw();
                var console = Object.FindObjectOfType(typeof(DebugConsoleControl)) as DebugConsoleControl;
                console.SwitchDebug();
            }
        }
        GUILayout.Label("no coin consumption remain time: " + ExpirableContentManager.NoWoodenfishConsumptionRemainingSeconds);		
		GUILayout.Label("coin magnet remain time: " + ExpirableContentManager.GetContinuousPowerupUseRemainingSeconds(PowerupType.CoinMagnet));
		GUILayout.Label("prayerwheel ramain time: " + ExpirableContentManager.GetContinuousPowerupUseRemainingSeconds(PowerupType.CoinMultiplier));
		GUILayout.Label("Number of coins: " + PlayerPreservation.CurrentNumOfWoodenfish);
		
		if (GUILayout.Button("Gimme Coins", GUILayout.Width(150)))
		{
			// Each click adds 10000 to the coin count. The shop's count display is refreshed only
			// if a ShopScreen is found.
			PlayerPreservation.CurrentNumOfWoodenfish += 10000;
			PlayerPreservation.Save();
			ShopScreen shopScreen = Object.FindObjectOfType(typeof(ShopScreen)) as ShopScreen;
			if (shopScreen != null)
			{
				shopScreen.UpdateWoodenfishCount();
			}
		}
		
		if (GUILayout.Button("Gimme Gem", GUILayout.Width(150)))
		{
			PlayerPreservation.CurrentNumOfGem += 100;
			PlayerPreservation.Save();
			ShopScreen shopScreen = Object.FindObjectOfType(typeof(ShopScreen)) as ShopScreen;
			if (shopScreen != null)
			{
				shopScreen.UpdateGemCount();
			}
		}

        if (GUILayout.Button("Charge full lives", GUILayout.Width(150)))
        {
            PlayerLivesManager.FullChargeExplicitLife();
        }

		if (GUILayout.Button("Clear Coins", GUILayout.Width(150)))
		{
			// This sets coins to zero rather than subtracting, so repeated clicks give the same
			// result.
			PlayerPreservation.CurrentNumOfWoodenfish = 0;
			PlayerPreservation.Save();
			ShopScreen shopScreen = Object.FindObjectOfType(typeof(ShopScreen)) as ShopScreen;
			if (shopScreen != null)
			{
				shopScreen.UpdateWoodenfishCount();
			}
		}
		
		if (GUILayout.Button("Popup loginin window", GUILayout.Width(150)))
		{
			HomeScreen home = Object.FindObjectOfType(typeof(HomeScreen)) as HomeScreen;
			if (home != null)
			{
				home.ShowLoginWindow();
				
				DebugConsoleControl console = Object.FindObjectOfType(typeof(DebugConsoleControl)) as DebugConsoleControl;
				console.SwitchDebug();
			}
		}
		
		if (GUILayout.Button("Clear Login Info", GUILayout.Width(150)))
		{
			// Only the network ID is cleared; all other saved data stays.
			PlayerPreservation.UserNetworkID = string.Empty;
			PlayerPreservation.Save();
		}
		
		if (GUILayout.Button("Delete All", GUILayout.Width(150)))
		{
			PlayerPreservation.DeleteAll();
			PlayerPreservation.Save();
		}
		
		// Each enum name is parsed back to its value, so every PowerupType name gets its own line.
		foreach (string powerupName in System.Enum.GetNames(typeof(PowerupType)))
		{
			PowerupType type = (PowerupType)System.Enum.Parse(typeof(PowerupType), powerupName);
			GUILayout.Label(powerupName + " level: " + PlayerPreservation.GetPowerupLevel(type));
		}
		
		foreach (string consumableName in System.Enum.GetNames(typeof(ConsumableType)))
		{
			ConsumableType type = (ConsumableType)System.Enum.Parse(typeof(ConsumableType), consumableName);
			GUILayout.Label(consumableName + " count: " + PlayerPreservation.GetConsumableCount(type));
		}
		
		if (GUILayout.Button("Gimme WalkOnWater", GUILayout.Width(150)))
		{
			// This sets the count to 100 rather than adding to it; the clear button below sets it
			// to 0.
			PlayerPreservation.SetConsumableCount(ConsumableType.WalkOnWater, 100);
			PlayerPreservation.Save();
		}
		
		if (GUILayout.Button("Clear WalkOnWater", GUILayout.Width(150)))
		{
			PlayerPreservation.SetConsumableCount(ConsumableType.WalkOnWater, 0);
			PlayerPreservation.Save();
		}
		
		GUILayout.Space(5);
		
		// The level configs are loaded from Resources on the first draw and cached in the field
		// for later frames.
		if (_finiteLevels == null)
		{
			_finiteLevels = Resources.Load("FiniteLevels/FiniteLevelConfigs", typeof(FiniteLevelConfigs)) as FiniteLevelConfigs;
		}
		
		if (GUILayout.Button("Unlock all levels", GUILayout.Width(200)))
		{
			_finiteLevels.UnlockAllLevels();
			PlayerPreservation.Save();
		}

        if (GUILayout.Button("Unlock all characters", GUILayout.Width(200)))
		{
            // Only these four characters are marked as purchased.
            PlayerPreservation.SetCharacterPurchased(CharacterType.Wubao);
            PlayerPreservation.SetCharacterPurchased(CharacterType.Wuxing);
            PlayerPreservation.SetCharacterPurchased(CharacterType.Huihai);
			PlayerPreservation.SetCharacterPurchased(CharacterType.Panda);
			PlayerPreservation.Save();
		}
		
		if (GUILayout.Button("Unlock winter costume", GUILayout.Width(200)))
		{
			PlayerPreservation.SetSpecialIapPurchased(SpecialIapPackageType.WinterCostume);
			PlayerPreservation.Save();
		}
		
		if (GUILayout.Button("Gimme 1min of NoCoinReward", GUILayout.Width(200)))
		{
			// The expiration is one minute from local time. It is stored as DateTime.ToString
			// text, which follows the current culture's format.
			string expirationTime = System.DateTime.Now.AddMinutes(1).ToString();
			PlayerPreservation.SetNoWoodenfishConsumptionExpirationTime(expirationTime);
			// The manager is updated after the stored time changes, so the remaining-seconds label
			// above reads the new expiration.
			ExpirableContentManager.UpdateNoWoodenfishConsumptionExpirationTime();
			PlayerPreservation.Save();
		}
		
		if (GUILayout.Button("Gimme 30min of coin magnet use", GUILayout.Width(200)))
		{
			// This grants thirty minutes, unlike the one-minute buttons around it.
			string expirationTime = System.DateTime.Now.AddMinutes(30).ToString();
			PlayerPreservation.SetContinuousPowerupExpirationTime(PowerupType.CoinMagnet, expirationTime);
			ExpirableContentManager.UpdateContinuousPowerupUseExpirationTime(PowerupType.CoinMagnet);
			PlayerPreservation.Save();
		}

		if (GUILayout.Button("Gimme 1min of coin multiplier use", GUILayout.Width(200)))
		{
			string expirationTime = System.DateTime.Now.AddMinutes(1).ToString();
			PlayerPreservation.SetContinuousPowerupExpirationTime(PowerupType.CoinMultiplier, expirationTime);
			ExpirableContentManager.UpdateContinuousPowerupUseExpirationTime(PowerupType.CoinMultiplier);
			PlayerPreservation.Save();
		}
		
		if (GUILayout.Button("Clean device history", GUILayout.Width(200)))
		{
			PopupAdBinding.CleanDeviceHistory();
		}
		
		if (GUILayout.Button("Make Local Notification", GUILayout.Width(200)))
		{
		}
		
		// This reads the unsent score stored under the best-distance leaderboard key.
		GUILayout.Label("Unsent best distance=" + PlayerPreservation.GetUnsentScore(LeaderboardConfig.LeaderboardBestDistance));
	}

	private FiniteLevelConfigs _finiteLevels;
}
