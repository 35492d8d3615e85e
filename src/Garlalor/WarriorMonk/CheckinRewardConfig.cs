/*
 * One day's check-in reward; the box text and the granting of the reward are passed through to the
 * reward item.
 */
using System;
using Garlalor.WarriorMonk;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
	[Serializable]
	public class CheckinRewardConfig
	{	
		public int Day;
		public RewardItem Reward;
		
		public string GetBoxText()
		{
			return Reward.GetBoxText();
		}
		
		public void RewardPlayer()
		{
			Reward.RewardPlayer();
		}
	}
}
