/*
 * Holds static helpers for picking random powerups and computing powerup values. The static
 * constructor sets the default mega-coin value and builds the randomizer. The player model
 * assigned through SetPlayer is read when deciding on health powerups.
 */
using UnityEngine;
using Garlalor.Utils;

namespace Garlalor.WarriorMonk
{
	static class PowerupUtil
	{
		private static ElementsRandomizer<PowerupType> _powerupRandomizer;
		private static PlayerModel _player;
		private static readonly int DefaultMegaCoinValue;
		
		static PowerupUtil()
		{
			DefaultMegaCoinValue = 10;
			Init();
		}
		
		public static void Init()
		{
			// The null check makes repeated Init calls keep the first randomizer.
			if (_powerupRandomizer == null)
			{
				_powerupRandomizer = new ElementsRandomizer<PowerupType>(
					new PowerupType[] { PowerupType.CoinMagnet, PowerupType.CoinMultiplier, PowerupType.MegaCoin },
					new float[] { .33f, .33f },
					false
				);
			}
		}
		
		public static void SetPlayer(PlayerModel player)
		{
			_player = player;
		}
		
		public static LevelComponentConfig GetRandomPowerupConfig()
		{
			// Without a randomizer no config is returned.
			if (_powerupRandomizer != null)
			{
				PowerupType type = _powerupRandomizer.Get();
				if (type == PowerupType.Health && CanGenerateHealthPowerup())
					return null;
				else
					return ItemManager.Instance.GetPowerupConfig(type).LevelComponent;
			}
			return null;
		}
		
		public static bool CanGenerateHealthPowerup()
		{
			// True when max health is at most 1 or a known player is at full health.
			return InGameData.CurrentMaxHealth <= 1 || (_player != null && _player.Health == InGameData.CurrentMaxHealth);
		}
		
		public static int GetMegaCoinValue(int level)
		{
			// Level 0 or below gives the default of 10; level n uses ItemValues[n-1], cast to int.
			return (int)(level > 0 ? ItemManager.Instance.GetPowerupConfig (PowerupType.MegaCoin).ItemValues [level - 1] : DefaultMegaCoinValue);
		}
	}
}
