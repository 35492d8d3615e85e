/*
 * Maps the saved player level to one mission group and finds which of that group's missions the
 * player has just met.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Garlalor.WarriorMonk;

public class MissionConfigs : ScriptableObject {
	[SerializeField]
	public List<MissionGroupConfig> MissionGroups;
	public MissionGroupConfig CurrentMissionGroup { get; private set;}
	
	/// <summary>
	/// Refreshes the current group first, then returns the missions not yet saved as completed
	/// whose delegate now reports success. It does not call Complete on them, and it returns an
	/// empty list when no group matches.
	/// </summary>
	public List<MissionConfig> CheckCompleteOfCurrentMissionGroup(Player player)
	{		
		UpdateCurrentMissionGroup();
		List<MissionConfig> completedMissions = new List<MissionConfig>();
		
		if (CurrentMissionGroup != null)
		{
			for (int i = 0; i < CurrentMissionGroup.Missions.Count; ++i)
			{
				MissionConfig mission = CurrentMissionGroup.Missions[i];
				if (!mission.IsCompleted && mission.CheckIfCompleted(player))
				{
					completedMissions.Add(mission);
				}
			}
		}
	
		return completedMissions;
	}
	
	public void UpdateCurrentMissionGroup()
	{
		int level = PlayerPreservation.PlayerLevel;

		// Levels are 1-based: level 3 picks MissionGroups[2], while level 0 or any level above the
		// group count leaves no current group.
		if (level >= 1 && level <= MissionGroups.Count)
		{
			CurrentMissionGroup = MissionGroups[level-1];
		}
		else
		{
			CurrentMissionGroup = null;
		}
	}

	public bool IsMaxLevel
	{
		get
		{
			return PlayerPreservation.PlayerLevel > MissionGroups.Count; 
		}
	}
}
