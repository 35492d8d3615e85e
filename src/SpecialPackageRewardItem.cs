/*
 * Special IAP package reward. Subtype is parsed as a SpecialIapPackageType, and the description is
 * that package config's Name from ItemManager, used without localization. Granting marks the
 * package purchased and saves. There is no count text, and rewardNumber is not read.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class SpecialPackageRewardItem : IRewardDelegate
{
    #region Constructor
    public SpecialPackageRewardItem()
    {

    }
    #endregion

    #region Public Methods
    public string GetNumberText(RewardConfig config, int rewardNumber)
    {
        return string.Empty;
    }

    public string GetDescription(RewardConfig config, int rewardNumber)
    {
        SpecialIapPackageType type = (SpecialIapPackageType)System.Enum.Parse(typeof(SpecialIapPackageType), config.Subtype);
        return ItemManager.Instance.GetSpecialPackageConfig(type).Name;
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        SpecialIapPackageType type = (SpecialIapPackageType)System.Enum.Parse(typeof(SpecialIapPackageType), config.Subtype);
        PlayerPreservation.SetSpecialIapPurchased(type);
        PlayerPreservation.Save();
    }
    #endregion
}
