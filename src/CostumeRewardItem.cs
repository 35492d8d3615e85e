/*
 * Costume reward. Subtype is parsed as a CostumeType and looked up through
 * CharacterManager.TryGetCostume. When found, the description is the costume's localized name and
 * granting marks it purchased and saves. A type with no costume config gives an empty description
 * and grants nothing.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class CostumeRewardItem : IRewardDelegate
{
    #region Constructor
    public CostumeRewardItem()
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
        CostumeType costumeType = (CostumeType)System.Enum.Parse(typeof(CostumeType), config.Subtype);
        CostumeConfig costumeConfig;
        // A missing costume falls back to an empty string instead of throwing, and RewardPlayer
        // below applies the same check.
        if (CharacterManager.Instance.TryGetCostume(costumeType, out costumeConfig))
        {
            return LocalizedStrings.Get(costumeConfig.Name);
        }
        else
        {
            return string.Empty;
        }
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        CostumeType costumeType = (CostumeType)System.Enum.Parse(typeof(CostumeType), config.Subtype);
        CostumeConfig costumeConfig;
        if (CharacterManager.Instance.TryGetCostume(costumeType, out costumeConfig))
        {
            PlayerPreservation.SetCostumePurchased(costumeType);
            PlayerPreservation.Save();
        }
    }
    #endregion
}
