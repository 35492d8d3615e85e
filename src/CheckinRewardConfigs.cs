/*
 * Asset that lists check-in rewards and indexes them by day when it is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using UnityEngine;

public class CheckinRewardConfigs : ScriptableObject
{	
	[SerializeField]
	public List<CheckinRewardConfig> Checkins;

	private Dictionary<int, CheckinRewardConfig> _dayToRewards;

	/// <summary>
	/// Returns the dictionary itself rather than a copy; it is null until OnEnable has run.
	/// </summary>
	public System.Collections.Generic.IDictionary<int, CheckinRewardConfig> Items { get { return _dayToRewards; } }
	
	private void OnEnable()
	{
		_dayToRewards = new Dictionary<int, CheckinRewardConfig>();
		foreach (var checkin in Checkins)
		{
			// Add throws on a duplicate Day, so each day may appear only once in the list.
			_dayToRewards.Add(checkin.Day, checkin);
		}
	}
} 
