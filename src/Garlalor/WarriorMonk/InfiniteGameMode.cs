/*
 * Defines the endless game mode. Most capability flags are fixed constants. The level is built in
 * Init from the infinite scene config. At round start the mode sets up the UI, music, score
 * markers and chaser. The golden bell mantle is equipped there when one is owned. A first-time
 * dialogue can grant starter consumables.
 */
using UnityEngine;
using Garlalor.Utils;

namespace Garlalor.WarriorMonk
{
	class InfiniteGameMode : IGameMode
	{
		public static readonly string InfiniteSceneName = "InfiniteSceneConfig";
		public InfiniteLevel _level;
		
		public int MaxHealth
		{
			get
			{
				// Health powerup level 1 gives 2, 2 gives 3 and 3 gives 4; any other level,
				// including 0, gives 1.
				switch (PlayerPreservation.GetPowerupLevel (PowerupType.Health)) 
				{
				case 1:
					return 2;
				case 2:
					return 3;
				case 3:
					return 4;
				default:
					return 1;
				}
			}
		}
		
		public bool IsEnforcingFixedGroundSpeed
		{
			get
			{
				return false;
			}
		}
		
		public float FixedGroundSpeedVaration
		{
			get
			{
				return 0;
			}
		}
		
		public bool IsImmotalMode
		{
			get
			{
				return false;
			}
		}
		
		public bool CanUseItem
		{
			get
			{
				return true;
			}
		}
		
		public bool CanRush
		{
			get
			{
				return true;
			}
		}
		
		public bool CanTriggerSkill
		{
			get
			{
				return true;
			}
		}
		
		public bool HasChaser
		{
			get
			{
				return true;
			}
		}
		
		public bool HasParallaxBackground
		{
			get
			{
				return true;
			}
		}
		
		public bool ShowPathDot
		{
			get
			{
				return false;
			}
		}
		
		public ILevel Level
		{
			get
			{
				return _level;
			}
			
			set
			{
				// A value that is not an InfiniteLevel leaves the level null and logs an error.
				_level = value as InfiniteLevel;
				
				if (_level == null)
					Debug.LogError("Couldn't parse value to InfiniteLevel");
			}
		}
		
		public InfiniteLevel InfiniteLevel
		{
			get
			{
				return _level;
			}
		}
		
		public string GetSegmentNameAtPosition(Vector3 position) {
			// Without a level the segment name is empty rather than failing.
			if (_level != null)
				return _level.GetSegmentByPosition(position).Name;
			else
				return string.Empty;
		}
		
		public void Init(InGame ingame)
		{
			_level = new InfiniteLevel(SceneConfigs.GetScene(InfiniteSceneName), ingame.Player);
		}
		
		public void OnStartGameRound(InGame ingame)
		{
			TalkingDataUtil.OnBeginInfiniteGame();
			
			ingame.Audios.PlayBgm(0f);
			ingame.UI.SetInfiniteMode();
			ingame.PauseMenu.SetNormalMode();
			ingame.ScoreMarkers.Show();
			ingame.PlayerChaser.Show();
			
			// The mantle is equipped only when at least one is owned.
			ingame.Player.Model.IsWithGoldenBellMantle = 
				PlayerPreservation.GetConsumableCount(ConsumableType.GoldenBellMantle) > 0;
		}
		
		public void OnPlayerStartRunning(Player player)
		{
		}
		
		public bool TryPopupDialogue(Player player)
		{
			// Up to and including the first game played, the intro dialogue appears. Its callback
			// adds one of each of four consumables and equips the mantle. The return value tells
			// the caller whether the dialogue was shown.
			if (PlayerPreservation.NumOfGamesPlayed <= 1)
			{
				AlertManager.Instance.PopupDialogue("infinitemode", () => {
					PlayerPreservation.PlusConsumableCount(ConsumableType.WalkOnWater);
					PlayerPreservation.PlusConsumableCount(ConsumableType.GoldenBellMantle);
					PlayerPreservation.PlusConsumableCount(ConsumableType.Rush);
					PlayerPreservation.PlusConsumableCount(ConsumableType.BuddhaPalmDouble);
					player.Model.IsWithGoldenBellMantle = true;
				});
				return true;
			}
			return false;
		}
		
		public bool CanPopupEquipWindowWhenStandby(InGame ingame)
		{
			return true;
		}
	}
}
