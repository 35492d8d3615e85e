/*
 * Builds the finite-level catalogue from serialized nodes and answers progress questions about it.
 * When the asset is enabled, it pairs each node's config with level data of the same name, groups
 * the levels by difficulty and links each level to the one named as its next. The star, badge and
 * play totals add up per-level values read from PlayerPreservation. The unlock and availability
 * queries walk that linked chain from StartingLevel.
 */
using Garlalor.WarriorMonk;
using System.Collections.Generic;
using UnityEngine;

public class FiniteLevelConfigs : ScriptableObject
{
    [SerializeField]
    public FiniteLevelDataGroup LevelDataGroup;

    [SerializeField]
    public List<FiniteLevelNode> AllLevelNodes;

    [SerializeField]
    public string StartingLevelNodeName;

    /// <summary>
    /// Keyed by the config's LevelName; filled once in OnEnable.
    /// </summary>
    private Dictionary<string, FiniteLevel> _allLevels;
    /// <summary>
    /// Levels with difficulty None are left out of this map.
    /// </summary>
    private Dictionary<LevelDifficulty, List<FiniteLevel>> _difficultyToLevelMap;

    /// <summary>
    /// Stays null when StartingLevelNodeName is empty, and every chain walk then returns null.
    /// </summary>
    public FiniteLevel StartingLevel
    {
        get;
        private set;
    }

    public IEnumerable<FiniteLevel> AllLevels
    {
        get
        {
            return _allLevels.Values;
        }
    }

    public int PlayerStarsCount
    {
        get
        {
            int count = 0;
            foreach(FiniteLevel level in _allLevels.Values)
            {
                count += PlayerPreservation.GetLevelStarCount(level.Name);
            }
            return count;
        }
    }

    /// <summary>
    /// Each level is worth three stars, so 10 levels give 30.
    /// </summary>
    public int TotalStarsCount
    {
        get
        {
            return 3 * _allLevels.Count;
        }
    }

    public int PlayerBadgesCount
    {
        get
        {
            int count = 0;
            foreach(FiniteLevel level in _allLevels.Values)
            {
                if(PlayerPreservation.IsLevelChallengeModePassed(level.Name))
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// One badge per level, earned by passing its challenge mode.
    /// </summary>
    public int TotalBadgesCount
    {
        get
        {
            return _allLevels.Count;
        }
    }

    public int TotalNumOfPlays
    {
        get
        {
            int count = 0;
            foreach(FiniteLevel level in _allLevels.Values)
            {
                count += PlayerPreservation.GetNumOfLevelPlayed(level.Name);
            }
            return count;
        }
    }

    /// <summary>
    /// On a miss this logs an error and returns null instead of throwing.
    /// </summary>
    public FiniteLevel GetLevel(string levelName)
    {
        if(_allLevels.ContainsKey(levelName))
        {
            return _allLevels[levelName];
        }
        Debug.LogError("Couldn't find level called [" + levelName + "]");
        return null;
    }

    /// <summary>
    /// Returns the map's own list, so changes made by the caller show up in later calls; a
    /// difficulty with no levels, and None, give null.
    /// </summary>
    public List<FiniteLevel> GetLevelsOfDifficulty(LevelDifficulty difficulty)
    {
        if(_difficultyToLevelMap.ContainsKey(difficulty))
        {
            return _difficultyToLevelMap[difficulty];
        }
        return null;
    }

    /// <summary>
    /// Skips passed levels along the chain from StartingLevel and offers the first unpassed one,
    /// but only if it is still locked and distance has reached its DistanceToUnlock. Example: A
    /// passed, B locked with DistanceToUnlock 500; a distance of 600 returns B and 400 returns
    /// null.
    /// </summary>
    public FiniteLevel GetNewUnlockableLevel(int distance)
    {
        FiniteLevel newUnlockable = null;

        FiniteLevel nextLevelToUnlock = StartingLevel;
        while(nextLevelToUnlock != null && PlayerPreservation.IsLevelPassed(nextLevelToUnlock.Name))
        {
            nextLevelToUnlock = nextLevelToUnlock.NextLevel;
        }

        if(nextLevelToUnlock != null && PlayerPreservation.IsLevelLocked(nextLevelToUnlock.Name))
        {
            if(distance >= nextLevelToUnlock.ConfigData.DistanceToUnlock)
            {
                newUnlockable = nextLevelToUnlock;
            }
        }

        return newUnlockable;
    }

    /// <summary>
    /// Returns the first unpassed level on the chain, or null once every level on it is passed; the
    /// chain must end in null for this walk to stop.
    /// </summary>
    public FiniteLevel GetLastAvailableLevel()
    {
        FiniteLevel level = StartingLevel;
        while(level != null && PlayerPreservation.IsLevelPassed(level.Name))
        {
            level = level.NextLevel;
        }
        return level;
    }

    public void UnlockAllLevels()
    {
        foreach(FiniteLevel level in _allLevels.Values)
        {
            PlayerPreservation.UnlockLevel(level.Name);
        }
    }

    #region Private methods

    /// <summary>
    /// The order matters: the other two steps read _allLevels, so InitAllLevels must run first.
    /// </summary>
    private void OnEnable()
    {
        InitAllLevels();
        InitDifficultyToLevelInfoMap();
        InitLevelPath();
    }

    private void InitAllLevels()
    {
        _allLevels = new Dictionary<string, FiniteLevel>();
        foreach(FiniteLevelNode node in AllLevelNodes)
        {
            if(node != null && node.Level != null)
            {
                // A repeated LevelName makes Add throw; the matching level data comes from
                // LevelDataGroup by the same name.
                _allLevels.Add(node.Level.LevelName, new FiniteLevel(LevelDataGroup.GetLevelByName(node.Level.LevelName), node.Level));
            }
        }
    }

    private void InitDifficultyToLevelInfoMap()
    {
        _difficultyToLevelMap = new Dictionary<LevelDifficulty, List<FiniteLevel>>();

        foreach(FiniteLevel level in _allLevels.Values)
        {
            if(level.LevelData.Difficulty != LevelDifficulty.None)
            {
                if(!_difficultyToLevelMap.ContainsKey(level.LevelData.Difficulty))
                {
                    _difficultyToLevelMap[level.LevelData.Difficulty] = new List<FiniteLevel>();
                }
                _difficultyToLevelMap[level.LevelData.Difficulty].Add(level);
            }
        }
    }

    /// <summary>
    /// Runs after _allLevels is filled, since both StartingLevel and each NextLevel are resolved
    /// through GetLevel.
    /// </summary>
    private void InitLevelPath()
    {
        if(!string.IsNullOrEmpty(StartingLevelNodeName))
        {
            StartingLevel = GetLevel(StartingLevelNodeName);
        }

        foreach(FiniteLevelNode node in AllLevelNodes)
        {
            if(node == null || node.Level == null)
            {
                continue;
            }

            FiniteLevel level = GetLevel(node.Level.LevelName);
            if(level != null && !string.IsNullOrEmpty(node.NextNodeName))
            {
                // An unknown next name logs an error and sets NextLevel to null, which ends the
                // chain at this level.
                level.NextLevel = GetLevel(node.NextNodeName);
            }
        }
    }

    #endregion
}
