/*
 * Supplies the rules for a finite level: one health point, a fixed ground speed, items allowed,
 * and no rush, skill or chaser, with parallax and path-dot settings read from the assigned level's
 * config. While checkpoints are in use, it records the positions of collected golden leaves and
 * reached checkpoints. It later matches queried positions against those lists within 0.1 units on
 * x and y. Level must be set to a FiniteLevel before the level-dependent members run, since they
 * dereference it directly. Each round start trims the leaf list to leaves left of the spawn point,
 * and RestartLevel empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    public class FiniteGameMode : IGameMode
    {
        FiniteLevel _level;

        /// <summary>
        /// Filled only while InGameData.IfUseCheckpoint is set; both lists are emptied by
        /// RestartLevel, and the leaf list is also filtered at every round start.
        /// </summary>
        List<Vector3> _collectedGoldenLeafPositions, _checkedPointPositions;

        public FiniteGameMode()
        {
            _collectedGoldenLeafPositions = new List<Vector3>();
            _checkedPointPositions = new List<Vector3>();
        }

        #region Levels
        public int MaxHealth { get { return 1; } }

        public bool IsEnforcingFixedGroundSpeed { get { return true; } }

        public float FixedGroundSpeedVaration { get { return GameConfig.Player_HorizontalSpeedIncrease3; } }

        public bool HasParallaxBackground { get { return _level.ConfigData.HasParallaxBackground; } }

        public bool IsImmotalMode { get { return false; } }

        public bool ShowPathDot { get { return _level.ConfigData.ShowPathDot; } }

        public bool CanUseItem { get { return true; } }

        public bool CanRush { get { return false; } }

        public bool CanTriggerSkill { get { return false; } }

        public bool HasChaser { get { return false; } }

        public ILevel Level { get { return _level; } set {
            // The as cast gives null for any other ILevel type; the error is logged, but null is
            // still stored in that case.
            _level = value as FiniteLevel;
            if(_level == null)
                Debug.LogError("Couldn't parse value to FiniteLevel");
            } }

        #endregion

        #region Gold leaves
        public void AddGoldenLeafPosition(Vector3 position)
        {
            if(InGameData.IfUseCheckpoint)
                _collectedGoldenLeafPositions.Add(position);
        }
        public void AddCheckpointPosition(Vector3 position)
        {
            if(InGameData.IfUseCheckpoint)
                _checkedPointPositions.Add(position);
        }
        #endregion

        public void RestartLevel(InGame ingame)
        {
            _collectedGoldenLeafPositions.Clear();
            _checkedPointPositions.Clear();
            // With both lists already empty, returning the spawn point to the level's own start
            // makes the next round begin from scratch.
            ingame.Player.SpawnPoint.position = _level.PlayerSpawnPoint;
        }

        public bool IsGoldenLeafCollected(Vector3 leafPosition)
        {
            foreach(Vector3 goldenLeafPosition in _collectedGoldenLeafPositions)
            {
                // Matches within 0.1 on x and y and ignores z; a stored (5.05, 2, 0) matches a
                // query of (5.0, 2.0, 3) because 0.05 < 0.1.
                if(Mathf.Abs(goldenLeafPosition.x - leafPosition.x) < 0.1f && Mathf.Abs(goldenLeafPosition.y - leafPosition.y) < 0.1f)
                    return true;
            }
            return false;
        }
        public bool IsPointChecked(Vector3 checkpointPosition)
        {
            foreach(Vector3 checkpointPositions in _checkedPointPositions)
            {
                if(Mathf.Abs(checkpointPositions.x - checkpointPosition.x) < 0.1f && Mathf.Abs(checkpointPositions.y - checkpointPosition.y) < 0.1f)
                    return true;
            }
            return false;
        }

        public string GetSegmentNameAtPosition(Vector3 position)
        {
            // Returns the level name for any position, or the text "null" when no level is set.
            return _level == null ? "null" : _level.Name;
        }

        public void Init(InGame ingame)
        {
        }

        public void OnStartGameRound(InGame ingame)
        {
            ingame.UI.SetFiniteMode(_level);
            ingame.PauseMenu.SetFiniteMode(_level);
            ingame.FiniteLevelEndScreen.SetCurrentFiniteLevel(_level);
            ingame.ScoreMarkers.Hide();
            MonoSingleton<AudioManager>.Instance.StopAll();

            // Range over ints gives 0 to 99, of which 50 are even, so each of the two start
            // offsets (0 or 30.487) is picked with equal odds.
            ingame.Audios.PlayBgm(UnityEngine.Random.Range(0, 100) % 2 == 0 ? 0 : 30.487f);
            PlayerPreservation.PlayLevel(_level.Name);
            // Must run before the count is copied to the model on the next line, so leaves ahead
            // of the spawn point count as uncollected again.
            RemoveGoldenLeavesOnTheRightOfSpawnPoint(ingame.Player);
            ingame.Player.Model.FiniteLevelCollectionCount = _collectedGoldenLeafPositions.Count;
            ingame.PlayerChaser.Hide();
            ingame.Player.Model.IsWithGoldenBellMantle = PlayerPreservation.GetConsumableCount(ConsumableType.GoldenBellMantle) > 0;
        }

        public void OnPlayerStartRunning(Player player)
        {
        }

        public bool TryPopupDialogue(Player player)
        {
            // Pops the dialogue keyed by the level name only while the recorded play count for the
            // level is at most 1, and returns true so the caller knows it showed.
            if(Level != null && PlayerPreservation.GetNumOfLevelPlayed(Level.Name) <= 1)
            {
                MonoSingleton<AlertManager>.Instance.PopupDialogue(Level.Name, null);
                return true;
            }
            return false;
        }

        public bool CanPopupEquipWindowWhenStandby(InGame ingame)
        {
            // Blocks the equip window when the previous state was touch-to-restart, and also when
            // ingame is null.
            return ingame != null && !(ingame.LastState is InGameTouchToRestartState);
        }

        void RemoveGoldenLeavesOnTheRightOfSpawnPoint(Player player)
        {
            // Copies first because the list is cleared and refilled in the loop; with spawn x at
            // 10, a leaf at x 3 stays, while leaves at x 12 or exactly 10 are dropped.
            Vector3[] goldenLeafPositions = _collectedGoldenLeafPositions.ToArray();
            _collectedGoldenLeafPositions.Clear();
            foreach(Vector3 leafPosition in goldenLeafPositions)
            {
                if(leafPosition.x < player.SpawnPoint.position.x)
                    _collectedGoldenLeafPositions.Add(leafPosition);
            }
        }
    }
}
