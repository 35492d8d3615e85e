/*
 * Costume trial entry. The number text is always the fixed literal "costume name", and
 * GetDescription throws NotSupportedException.
 */
using UnityEngine;

public class CostumeTrialItem : IRewardDelegate 
{
    #region Constructor
    public CostumeTrialItem()
    {

    }
    #endregion

    #region Public Methods
    public string GetNumberText(RewardConfig config, int rewardNumber)
    {
        return "costume name";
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
