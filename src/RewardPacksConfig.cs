/*
 * Loads the reward pack table once from Resources and looks packs up by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardPacksConfig : ScriptableObject {
	
	[SerializeField]
	public List<RewardPack> RewardPacks;
	
	private Dictionary<string,RewardPack> _idToPacks;

	private static RewardPacksConfig _instance;
	
	public static RewardPacksConfig Instance
	{
		get
		{
			if (_instance == null)
			{
				// The cast yields null if the loaded asset is of another type.
				_instance = Resources.Load("Rewards/RewardPacksConfig") as RewardPacksConfig;
			}
			return _instance;
		}
	}
	
	public RewardPack GetPack(string name)
	{
		// Throws KeyNotFoundException for an unknown ID; TryGetPack returns false instead.
		return _idToPacks[name];
	}

	public bool TryGetPack(string name, out RewardPack pack)
	{
		return _idToPacks.TryGetValue(name, out pack);
	}
	
	private void OnEnable()
	{
		_idToPacks = new Dictionary<string, RewardPack>();
		for (int i = 0; i < RewardPacks.Count; ++i)
		{
			// Duplicate IDs make Add throw.
			_idToPacks.Add(RewardPacks[i].ID, RewardPacks[i]);
		}
	}
}
