/*
 * Trial reward entry whose number text is "time:" followed by rewardNumber. GetDescription throws
 * NotSupportedException, so callers can only ask it for number text.
 */
using UnityEngine;

public class CharacterTrialItem : IRewardDelegate 
{
    #region Constructor
    public CharacterTrialItem()
    {

    }
    #endregion

    #region Public Methods
    public string GetNumberText(RewardConfig config, int rewardNumber)
    {
        return "time:"+rewardNumber;
    }

    public string GetDescription(RewardConfig config, int rewardNumber)
    {
        throw new System.NotSupportedException();
    }


    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
    }
    #endregion
}
