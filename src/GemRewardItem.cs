/*
 * Gem reward entry with "x"-count number text and the localized gem name in its description.
 * Granting adds the count to saved gems and saves, then reports the amount to TalkingDataUtil
 * under the same fixed label as GemRequestDelegate.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class GemRewardItem : IRewardDelegate 
{
    #region Constructor
    public GemRewardItem()
    {

    }
    #endregion
	
    #region Public Methods
    public string GetNumberText(RewardConfig config, int rewardNumber)
    {
        return string.Format("x{0}", rewardNumber);
    }

    public string GetDescription(RewardConfig config, int rewardNumber)
    {
        return string.Format("{0}x{1}", LocalizedStrings.GEM, rewardNumber);
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        PlayerPreservation.CurrentNumOfGem += rewardNumber;
        // Saving comes before the analytics call, so the new balance is already stored if that
        // call throws.
        PlayerPreservation.Save();
        // TalkingData - Reward VirtualCurrency
        TalkingDataUtil.RewardVirtualCurrency(rewardNumber, "系统奖励");
    }
    #endregion
}
