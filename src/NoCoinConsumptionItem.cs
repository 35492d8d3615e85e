/*
 * Reward that grants a time window. The number text is rewardNumber plus the localized minute
 * unit, and the description is a fixed literal. Granting stores now plus rewardNumber minutes as
 * the no-woodenfish-consumption expiry, notifies ExpirableContentManager and saves.
 */
using System;
using Garlalor.WarriorMonk;

public class NoCoinConsumptionItem : IRewardDelegate
{
    #region Constructor
    public NoCoinConsumptionItem()
    {

    }
    #endregion

    #region Public Methods
    public string GetNumberText(RewardConfig config, int rewardNumber)
    {
        return rewardNumber + LocalizedStrings.TIME_MINUTE;
    }

    public string GetDescription(RewardConfig config, int rewardNumber)
    {
        return "闯关不用木鱼";
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        // Uses the same local-time string format as ContinuousPowerupUseItem; for example,
        // rewardNumber 60 sets the expiry one hour ahead.
        string time = DateTime.Now.AddMinutes(rewardNumber).ToString();

        PlayerPreservation.SetNoWoodenfishConsumptionExpirationTime(time);
        ExpirableContentManager.UpdateNoWoodenfishConsumptionExpirationTime();
        PlayerPreservation.Save();
    }
    #endregion
}
