/*
 * Bamboo reward entry. The number text is "x" plus the count, and the description is the localized
 * bamboo name followed by "x" and the count. Granting adds the count to the saved bamboo total and
 * then saves.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class BambooRewardItem : IRewardDelegate 
{
    #region Constructor
    public BambooRewardItem()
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
        return string.Format("{0}x{1}", LocalizedStrings.BAMBOO, rewardNumber);
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        // There is no floor or cap here, so whatever rewardNumber holds is added as is. For
        // example, 12 held plus a reward of 3 stores 15.
        PlayerPreservation.CurrentNumOfBamboos += rewardNumber;
        PlayerPreservation.Save();
    }
    #endregion
}
