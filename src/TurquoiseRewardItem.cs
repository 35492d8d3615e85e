/*
 * Turquoise reward entry. The number text is "x" plus the count, and the description is the
 * localized turquoise name followed by "x" and the count. Granting adds the count to saved
 * turquoises and saves.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class TurquoiseRewardItem : IRewardDelegate 
{
    #region Constructor
    public TurquoiseRewardItem()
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
        return string.Format("{0}x{1}", LocalizedStrings.TURQUOISE, rewardNumber);
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        // For example, 10 held plus a reward of 5 stores 15 before saving.
        PlayerPreservation.CurrentNumOfTurquoises += rewardNumber;
        PlayerPreservation.Save();
    }
    #endregion
}
