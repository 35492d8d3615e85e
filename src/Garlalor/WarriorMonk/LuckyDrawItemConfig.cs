/*
 * One prize in the lucky draw: its weight, its reward and the amount given.
 */
using System;
using UnityEngine;

namespace Garlalor.WarriorMonk
{
    [Serializable]
	public class LuckyDrawItemConfig
    {
        // 这个是概率权重，Probability才是真正的概率
    	[Range(1, 10)]
    	public float ProbabilityWeight;
    	
    	/// <summary>
    	/// An auto-property, so Unity does not serialize it; it must be set at runtime from the
    	/// weights.
    	/// </summary>
    	public float Probability
    	{
    		get;
    		set;
    	}
    	
    	public RewardConfig Reward;
		public int RewardNumber;
		public string Description;
		
		/// <summary>
		/// Both methods pass the reward and RewardNumber to the reward's own delegate.
		/// </summary>
		public string GetBoxText()
		{
			return Reward.Delegate.GetNumberText(Reward, RewardNumber);
		}

		public void RewardPlayer()
		{
			Reward.Delegate.RewardPlayer(Reward, RewardNumber);
		}
    }
}
