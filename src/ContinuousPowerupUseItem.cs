/*
 * Timed powerup reward. The number text is rewardNumber followed by the localized minute unit, and
 * the description puts the powerup's localized name before it. Granting stores an expiration of
 * now plus rewardNumber minutes for CoinMultiplier or CoinMagnet, passes it to
 * ExpirableContentManager and saves.
 */
using System;
using Garlalor.WarriorMonk;

public class ContinuousPowerupUseItem : IRewardDelegate
{
    #region Constructor
    public ContinuousPowerupUseItem()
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
        PowerupType type = (PowerupType)System.Enum.Parse(typeof(PowerupType), config.Subtype);

        return LocalizedStrings.Get(ItemManager.Instance.GetPowerupConfig(type).Name) + GetNumberText(config, rewardNumber);
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        // Local time turned into text with the current culture's default format, so anything
        // reading this string back must parse it in that format. For example, 30 gives a time half
        // an hour ahead.
        string time = DateTime.Now.AddMinutes(rewardNumber).ToString();

        // Only the coin related continuous powerups are available: CoinMultiplier and CoinMagnet
        PowerupType type = (PowerupType)System.Enum.Parse(typeof(PowerupType), config.Subtype);
        // Other powerup subtypes are parsed but nothing is stored or saved for them.
        if (type == PowerupType.CoinMultiplier || type == PowerupType.CoinMagnet)
        {
            PlayerPreservation.SetContinuousPowerupExpirationTime(type, time);
            // The manager is notified only after the new time has been written to
            // PlayerPreservation.
            ExpirableContentManager.UpdateContinuousPowerupUseExpirationTime(type);
            PlayerPreservation.Save();
        }
    }
    #endregion
}
