/*
 * Consumable reward. Subtype is parsed as a ConsumableType, and the description uses the localized
 * name from that type's ItemManager config. Granting reads the saved count, adds rewardNumber,
 * writes the sum back and saves.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class ConsumableRewardItem : IRewardDelegate
{
    #region Constructor
    public ConsumableRewardItem()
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
        ConsumableType type = (ConsumableType)System.Enum.Parse(typeof(ConsumableType), config.Subtype);
        return string.Format("{0}x{1}", LocalizedStrings.Get(ItemManager.Instance.GetConsumableConfig(type).Name), rewardNumber);
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        ConsumableType type = (ConsumableType)System.Enum.Parse(typeof(ConsumableType), config.Subtype);
        // Read, add, write: a saved count of 2 with rewardNumber 3 stores 5.
        PlayerPreservation.SetConsumableCount(type, PlayerPreservation.GetConsumableCount(type) + rewardNumber);
        PlayerPreservation.Save();
    }
    #endregion
}
