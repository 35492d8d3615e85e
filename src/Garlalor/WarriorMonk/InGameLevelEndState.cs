/*
 * Runs the end of a round. OnEnter mutes audio and adds this round's coins, arrows and game count
 * to saved progress. It then branches on the mode to update records, show the matching result
 * screen, prompt purchases and send analytics. After that it saves and zeroes the per-round coin
 * and arrow counters. The counters are cleared only after the branch, because the branch still
 * reads them. The save comes after the branch, so its record and star changes are written too.
 */
using UnityEngine;
using Garlalor.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Garlalor.WarriorMonk
{
	public class InGameLevelEndState : IState
	{
		private InGame _game;
	
		public InGameLevelEndState(InGame game)
		{
			_game = game;
		}
		
		public void OnEnter()
		{
			CameraManager.Instance.SetMode(CameraMode.UI, false);
			_game.ShopButton.Show();
			_game.UI.gameObject.SetActive(false);
			_game.Player.Audios.Disable();
			AudioManager.Instance.DisableMusic();
			PlayerPreservation.NumOfGamesPlayed++;
			// The banked total includes additional coins, while TotalCollectedCoins below counts
			// only the base coins.
			PlayerPreservation.CurrentNumOfWoodenfish += _game.Player.Model.CoinCountThisRound + _game.Player.Model.AdditionalCoinCountThisRound;
			PlayerPreservation.CurrentNumOfArrows += _game.Player.Model.ArrowCountThisRound;
			PlayerPreservation.TotalCollectedCoins += _game.Player.Model.CoinCountThisRound;
			PlayerPreservation.BestNumOfCoinPerRound = _game.Player.Model.CoinCountThisRound;
			
			if (InGameData.CurrentGame is InfiniteGameMode)
				OnInfiniteLevelEnd();
			else
				OnFiniteLevelEnd();
			
			PlayerPreservation.Save();
			
			// AdditionalCoinCountThisRound is not cleared here.
			_game.Player.Model.CoinCountThisRound = 0;
			_game.Player.Model.ArrowCountThisRound = 0;
		}
		
		public void OnExit()
		{
			_game.InfiniteLevelEndScreen.gameObject.SetActive(false);
			_game.FiniteLevelEndScreen.gameObject.SetActive(false);
			_game.ShopButton.Hide();
		}
		
		public void OnUpdate()
		{
		}

		private void OnInfiniteLevelEnd()
		{
			int distance = _game.Player.Model.DistanceThisRound;
			// This is compared before BestDistance is assigned further down, so it tests against
			// the previous record.
			bool isBreakingRecord = distance > PlayerPreservation.BestDistance;
			_game.InfiniteLevelEndScreen.gameObject.SetActive(true);
			_game.InfiniteLevelEndScreen.CurrentDistance = distance;
			_game.InfiniteLevelEndScreen.CurrentCoinCount = _game.Player.Model.CoinCountThisRound + _game.Player.Model.AdditionalCoinCountThisRound;
			_game.InfiniteLevelEndScreen.CurrentArrowCount = _game.Player.Model.ArrowCountThisRound;
			// NumOfGamesPlayed was already incremented in OnEnter, so 1 means this was the first
			// game.
			_game.InfiniteLevelEndScreen.ShowHand = PlayerPreservation.NumOfGamesPlayed == 1;

			PlayerPreservation.BestDistance = distance;
			PlayerPreservation.TotalDistance += distance;
			_game.InfiniteLevelEndScreen.UpdatePlayerInfoBoard();
			_game.InfiniteLevelEndScreen.SetShareText(distance);
			
			// 1. prompt finite unlocked alert
			if (_game.FiniteLevels.GetNewUnlockableLevel(PlayerPreservation.BestDistance) != null)
				AlertManager.Instance.PopupAchievement(LocalizedStrings.POPUP_UNLOCK_FINITE_LEVELS, 5, _game.BackToLevelsScreen);
			// 2. prompt consumable unlocked alert
			else if (_game.Player.Statistics.IsPlayerKilledByWater())
			{
				// A water death shows at most the walk-on-water prompt; the golden bell prompt is
				// reached only for other deaths, and unlock alerts take priority over both.
				if (ItemManager.Instance.ShouldPromptUserToBuyConsumable(ConsumableType.WalkOnWater))
				{
					AlertManager.Instance.PopupAchievement(LocalizedStrings.POPUP_BUY_WALKONWATER, 5, _game.InfiniteLevelEndScreen.GoToShopConsumablePage);
				}
			}
			else if (ItemManager.Instance.ShouldPromptUserToBuyConsumable(ConsumableType.GoldenBellMantle))
			{
				AlertManager.Instance.PopupAchievement(LocalizedStrings.POPUP_BUY_GOLDENBELLMANTLE, 5, _game.InfiniteLevelEndScreen.GoToShopConsumablePage);
			}
			
			// 4. some statistics report
			GatherInfiniteGameStats(distance, _game.Player.Model.CoinCountThisRound, _game.Player.RunningTime);
			List<PlayerHurtInfo> hurtInfos = _game.Player.Statistics.HurtInfos.ToList();
			// The last hurt record is taken as the fatal one, so at least one record must exist;
			// its type also picks the comic below.
			PlayerHurtInfo info = hurtInfos[hurtInfos.Count - 1];
			GatherInfiniteHurtStats(hurtInfos);
			TalkingDataUtil.OnEndInfiniteGame(info.LevelName);
			
			// 5. enable story mode
			_game.InfiniteLevelEndScreen.SetIsBreakingRecordAndComic(isBreakingRecord, info.Type);

			_game.InfiniteLevelEndScreen.SetModeBasedOnLevelResult();
			
			// 6. reset scoremarker
			if (isBreakingRecord)
				_game.ScoreMarkers.ResetPersonalRecord();
			
			
			// 7. social report
			SocialAdapter.ReportScore(LeaderboardConfig.LeaderboardBestDistance, PlayerPreservation.BestDistance);
			LeaderboardPage.NeedToRefresh = true;
		}
		
		private void GatherInfiniteGameStats(int distance, int woodenfishCountThisRound, float runningTime)
		{
			float[] dt = TalkingDataUtil.GetRunningTimeSection(runningTime);
			int[] dt2 = TalkingDataUtil.GetWoodenFishCountSection(woodenfishCountThisRound);
			
			int[] dt3 = TalkingDataUtil.GetDistanceSection(distance);
			// Each section call returns a lower and upper bound, and these are formatted as range
			// strings.
			string levelName = string.Format("{0}~{1}米", dt3[0], dt3[1]);
			
			string gameLength = string.Format("{0}~{1}s", dt[0], dt[1]);
			string woodenFishCount = string.Format("{0}~{1}个木鱼", dt2[0], dt2[1]);

			var parameters = new Dictionary<string, object>();
			parameters.Add("游戏时长", gameLength);
			parameters.Add("木鱼", woodenFishCount);
			parameters.Add("距离", levelName);
			
			// The same parameters are sent twice, once under an event named by the time range and
			// once under one named by the distance range.
			TalkingDataGA.OnEvent("无尽模式" + gameLength, parameters);
			TalkingDataGA.OnEvent("无尽模式" + levelName, parameters);
		}
		
		private void GatherInfiniteHurtStats(List<PlayerHurtInfo> hurtInfos)
		{
			for (int i = 0; i < hurtInfos.Count; i++)
			{
				var parameters = new Dictionary<string, object>();
				string hurtType = hurtInfos[i].Type.ToString();
				parameters.Add("原因", hurtType);
				parameters.Add(hurtType, hurtInfos[i].LevelName);
				TalkingDataGA.OnEvent("玩家掉血", parameters);
				// Besides the per-hurt analytics event, each hurt adds one to the saved count for
				// its type.
				PlayerPreservation.AddNumOfHurt(hurtInfos[i].Type, 1);
			}
		}
		
		private void OnFiniteLevelEnd()
		{
			_game.FiniteLevelEndScreen.gameObject.SetActive(true);
			// A finite round counts as successful when the player is not dead; on failure the
			// screen shows zero stars.
			bool bSuccess = !_game.Player.Model.IsDead;
			_game.FiniteLevelEndScreen.IsSuccess = bSuccess;
			int starCount = _game.Player.Model.FiniteLevelCollectionCount;
			_game.FiniteLevelEndScreen.LevelStarCount = bSuccess? starCount: 0;
			
			// The previous stars and challenge state are read before any saving, so the result
			// screen can compare old values with this run's values.
			int previousPlayerLevelStar = PlayerPreservation.GetLevelStarCount(InGameData.CurrentGame.Level.Name);
			bool isChallengeModeComplished = PlayerPreservation.IsLevelChallengeModePassed (InGameData.CurrentGame.Level.Name);
			if (bSuccess)
			{
				// 1. pass level
				PlayerPreservation.PassLevel(InGameData.CurrentGame.Level.Name);
				// 2. save star count
				if (starCount > PlayerPreservation.GetLevelStarCount(InGameData.CurrentGame.Level.Name))
					PlayerPreservation.SetLevelStarCount(InGameData.CurrentGame.Level.Name, starCount);
				// 3. submit lotus score
				SocialAdapter.ReportScore(LeaderboardConfig.LeaderboardTotalGoldenLeaf, _game.FiniteLevels.PlayerStarsCount);
				LeaderboardPage.NeedToRefresh = true;
				// 4. if no checkpoint is used, then it is challenged
				if (!InGameData.IfUseCheckpoint && !isChallengeModeComplished)
					PlayerPreservation.PassLevelChallengeMode(InGameData.CurrentGame.Level.Name);
			}
			
			// The cast assumes the current level is a FiniteLevel.
			FiniteLevel level = InGameData.CurrentGame.Level as FiniteLevel;
			if (bSuccess)
			{
				TalkingDataUtil.OnCompleteFiniteLevel(LocalizedStrings.Get(level.ConfigData.Title), starCount, !InGameData.IfUseCheckpoint);
				_game.FiniteLevelEndScreen.SetShareText(level.ConfigData.Title, _game.FiniteLevels.PlayerStarsCount);
			}
			else
				TalkingDataUtil.OnFailFiniteLevel(LocalizedStrings.Get(level.ConfigData.Title));
			
			_game.FiniteLevelEndScreen.UpdatePlayerInfoBoard();
			_game.FiniteLevelEndScreen.SetLevelResult(bSuccess, previousPlayerLevelStar, starCount, isChallengeModeComplished, !InGameData.IfUseCheckpoint);
			_game.FiniteLevelEndScreen.SetModeBasedOnLevelResult();
		}
	}
}
