/*
 * Holds static per-round settings read across the game. The reset methods first choose a game
 * mode. They then derive health, powerup durations, lotus abilities and ground speed from saved
 * powerup levels and from that mode. CurrentGame must be assigned before ResetPowerupProperties or
 * ResetGroundSpeedBasedOnMode runs, because both read it.
 */
using UnityEngine;
using Garlalor.Utils;

namespace Garlalor.WarriorMonk
{
	public class InGameData
	{
		public static IGameMode CurrentGame { get; private set; }
		
		public static int CurrentMaxHealth { get; private set; }
		
		public static bool IsEnforcingFixedGroundSpeed {get; private set;}
		
		public static float FixedGroundSpeedVaration {get; private set;}
		
		public static float CurrentCoinMagnetDuration { get; private set; }
		
		public static float CurrentSlowMotionDuration { get; private set; }
		
		public static float CurrentSuperModeDuration { get; private set; }
		
		public static float CurrentCoinMultiplierDuration { get; private set; }
		
		public static int CurrentMegaCoinValue { get; private set; }
		
		public static bool CanAbsorbCoinOnLotus {get; private set;}
		
		public static int CoinMultiplierOnLotus {get; private set;}
		
		public static bool CanGetExtraLifeOnLotus {get; private set;}
		
		public static float CurrentMaxHeightOnLotus {get; private set;}
		
		public static bool IfUseCheckpoint {get;private set;}
		
		private static bool _isDebuggingSpeed;
		public static bool IsDebuggingSpeed {
			get
			{
				return _isDebuggingSpeed;
			}
			set
			{
				_isDebuggingSpeed = value;
				// Turning debugging on forces a fixed ground speed. Turning it off restores the
				// mode's own setting, which needs CurrentGame to be set.
				if (value) {
					IsEnforcingFixedGroundSpeed = true;
				} else {
					ResetGroundSpeedBasedOnMode();
				}
			}
		}
		
		public static bool IsDebuggingInfinite {
			get;
			set;
		}
		
		public static LevelDifficulty DebugInfiniteDifficulty {
			get; set;
		}
		
		public static float DebugSpeed {
			// The debug speed is stored as an offset from the base ground speed: with a base of
			// 10, setting 12 stores 2, and reading returns 12 again.
			get { return FixedGroundSpeedVaration + GameConfig.Player_HorizontalSpeedOnGround; }
			set { FixedGroundSpeedVaration = value - GameConfig.Player_HorizontalSpeedOnGround; }
		}
		
		public static void ResetInfiniteGame()
		{
			// While the tutorial is enabled, an infinite-game reset starts the tutorial mode
			// instead.
			if (Settings.IsTutorialEnabled) {
				TalkingDataUtil.OnBeginTutorial();
				ResetTutorialGame();
			}
			else {
				CurrentGame = new InfiniteGameMode();
				IfUseCheckpoint = false;
				LevelComponentManager.LevelOffset = 0;
				ResetPowerupProperties();
				ResetGroundSpeedBasedOnMode();
			}
		}
		
		public static void ResetFiniteGame(FiniteLevel level, bool useCheckpoint)
		{
			// The flag is set here because the float overload below leaves IfUseCheckpoint
			// unchanged.
			IfUseCheckpoint = useCheckpoint;
			ResetFiniteGame(level, 0);
		}
		
		public static void ResetTutorialGame() {
			CurrentGame = new TutorialGameMode();
			IfUseCheckpoint = false;
			LevelComponentManager.LevelOffset = 0;
			ResetPowerupProperties();
			ResetGroundSpeedBasedOnMode();
		}
		
		public static void ResetFiniteGame(FiniteLevel level, float levelOffset)
		{
			FiniteGameMode mode = new FiniteGameMode();
			// With a null level the mode keeps whatever Level it starts with.
			if (level != null)
				mode.Level = level;
			CurrentGame = mode;
			LevelComponentManager.LevelOffset = levelOffset;
			ResetPowerupProperties();
			ResetGroundSpeedBasedOnMode();
		}
		
		public static void ResetPowerupProperties() {
			ResetMaxHealth();
			ResetCoinMagnetDuration();
			ResetCoinMultiplierDuration();
			ResetMegaCoinValue();
			ResetFlyProperty();
		}
				
		private static void ResetGroundSpeedBasedOnMode() 
		{
			IsEnforcingFixedGroundSpeed = CurrentGame.IsEnforcingFixedGroundSpeed;
			FixedGroundSpeedVaration = CurrentGame.FixedGroundSpeedVaration;
		}
		
		private static void ResetMaxHealth() 
		{
			// Max health comes from the current character, not from the mode's MaxHealth.
			CurrentMaxHealth = CharacterManager.Instance.CurrentCharacter.CurrentFullHealth;
		}
		
		private static void ResetCoinMagnetDuration() 
		{
			int level = PlayerPreservation.GetPowerupLevel(PowerupType.CoinMagnet);
			// Level 0 gives 5. Level n adds ItemValues[n-1], so level 2 gives 5 + ItemValues[1].
			CurrentCoinMagnetDuration = level > 0 ? 5 + ItemManager.Instance.GetPowerupConfig(PowerupType.CoinMagnet).ItemValues[level - 1]: 5;
		}
		
		private static void ResetCoinMultiplierDuration() 
		{
			int level = PlayerPreservation.GetPowerupLevel(PowerupType.CoinMultiplier);
			CurrentCoinMultiplierDuration = level > 0 ? 5 + ItemManager.Instance.GetPowerupConfig(PowerupType.CoinMultiplier).ItemValues[level - 1]: 5;
		}
		
		private static void ResetMegaCoinValue() 
		{
			int level = PlayerPreservation.GetPowerupLevel(PowerupType.MegaCoin);
			CurrentMegaCoinValue = PowerupUtil.GetMegaCoinValue(level);
		}
		
		private static void ResetFlyProperty()
		{
			int level = PlayerPreservation.GetPowerupLevel(PowerupType.Lotus);
			// Example: lotus level 3 in a finite mode that allows items gives an extra life, coin
			// absorbing, a multiplier of 2 and twice the base fly height.
			CanGetExtraLifeOnLotus = CurrentGame.CanUseItem && level > 0;
			CanAbsorbCoinOnLotus = level >= 2;
			CoinMultiplierOnLotus = level >= 3 ? 2 : 1;
			CurrentMaxHeightOnLotus = GameConfig.Player_MaxFlyHeight * (CurrentGame is FiniteGameMode ? 2 : 1);
		}
		
		
		
	}
}
