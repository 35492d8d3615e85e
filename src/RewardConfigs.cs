/*
 * Loads the reward catalog once from Resources and indexes its rewards by asset name.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardConfigs : ScriptableObject {
	
	[SerializeField]
	public List<RewardConfig> All;
	
	private Dictionary<string, RewardConfig> _idToReward;

	private static RewardConfigs _instance;
	
	public bool TryGetByName(string rewardName, out RewardConfig rewardConfig)
	{
		return _idToReward.TryGetValue(rewardName, out rewardConfig);
	}
	
	public static RewardConfigs Instance
	{
		get
		{
			if (_instance == null)
			{
				// Loaded on first access; later calls reuse the same instance.
				_instance = Resources.Load<RewardConfigs>("Rewards/RewardConfigs");
			}

			return _instance;
		}
	}
	
	private void OnEnable ()
	{
		_idToReward = new Dictionary<string, RewardConfig>();
		for (int i = 0; i < All.Count; ++i)
		{
			// Two rewards with the same asset name make Add throw.
			_idToReward.Add(All[i].name, All[i]);
		}
	}
}
