/*
 * Connects the level chain in FiniteLevelConfigs to the map marks shown in the scene, tracking the
 * first level the player has not yet passed and the mark for it.
 */
using Garlalor.WarriorMonk;
using System.Collections.Generic;
using UnityEngine;

public class FiniteLevelPath : MonoBehaviour
{
    [SerializeField]
    public List<FiniteLevelMark> AllMarks;

    [SerializeField]
    public BezierCurve PathCurve;

    [SerializeField]
    public Transform PathDotsContainer;

    [SerializeField]
    public FiniteLevelConfigs FiniteLevels;

    [SerializeField]
    public UIScreenConfig LevelScreenConfig;

    public FiniteLevel LastAvailableLevel
    {
        get;
        private set;
    }

    public FiniteLevelMark LastAvailableLevelMark
    {
        get;
        private set;
    }

    /// <summary>
    /// When every level is passed, LastAvailableLevel becomes null while LastAvailableLevelMark
    /// keeps its previous value.
    /// </summary>
    public void UpdateLastAvailableLevel()
    {
        LastAvailableLevel = FiniteLevels.GetLastAvailableLevel();
        if(LastAvailableLevel != null)
        {
            LastAvailableLevelMark = GetMarkByLevel(LastAvailableLevel);
        }
    }

    /// <summary>
    /// Matches by reference between a mark's Level and the level's ConfigData; returns null when no
    /// mark uses that config.
    /// </summary>
    public FiniteLevelMark GetMarkByLevel(FiniteLevel level)
    {
        for(int i = 0; i < AllMarks.Count; i++)
        {
            if(AllMarks[i].Level == level.ConfigData)
            {
                return AllMarks[i];
            }
        }
        return null;
    }
}
