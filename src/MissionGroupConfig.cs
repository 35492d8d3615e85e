/*
 * Groups missions sharing one gem reward and counts, from each mission's saved state, whether all
 * are done and how many remain.
 */
using System.Collections.Generic;

[System.Serializable]
public class MissionGroupConfig
{
	public List<MissionConfig> Missions;
	public int NumOfGemReward;
	
	/// <summary>
	/// An empty Missions list counts as completed.
	/// </summary>
	public bool IsCompleted
	{
		get
		{
			for (int i = 0; i < Missions.Count; ++i)
			{
				MissionConfig mission = Missions[i];
				if (!mission.IsCompleted)
				{
					return false;
				}
			}
			return true;
		}
	}
	
	public int NumOfUncompletedMissions
	{
		get
		{
			int count = 0;
			for (int i = 0; i < Missions.Count; ++i)
			{
				MissionConfig mission = Missions[i];
				if (!mission.IsCompleted)
				{
					++count;
				}
			}
			return count; 
		}
	}
}
