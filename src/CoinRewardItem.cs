/*
 * Coin reward entry. config.Subtype names a CoinType, which serves as a localization key suffix
 * for the description. When granting, it also sets how many woodenfish each unit is worth: Small
 * is 1, Medium is 5, and Big scales with the player's MegaCoin powerup level.
 */
using UnityEngine;
using Garlalor.WarriorMonk;

public class CoinRewardItem : IRewardDelegate 
{
    #region Constructor
    public CoinRewardItem()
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
        // Builds the key "COIN_TYPE_NAME_" plus Subtype. For example, Subtype "Medium" with 3
        // gives the localized text for COIN_TYPE_NAME_Medium followed by "x3".
        return string.Format("{0}x{1}", LocalizedStrings.Get(string.Format("COIN_TYPE_NAME_{0}", config.Subtype)), rewardNumber);
    }

    public void RewardPlayer(RewardConfig config, int rewardNumber)
    {
        // Stays 0 for any CoinType not handled below, so such a subtype still saves but adds
        // nothing.
        int rewardCoin = 0;
        CoinType type = (CoinType)System.Enum.Parse(typeof(CoinType), config.Subtype);
        switch (type)
        {
            case CoinType.Small:
                rewardCoin = rewardNumber;
                break;
            case CoinType.Medium:
                // Example: 4 medium coins add 20 woodenfish.
                rewardCoin = rewardNumber * 5;
                break;
            case CoinType.Big:
                int megaCoinValueLevel = PlayerPreservation.GetPowerupLevel(PowerupType.MegaCoin);
                int megaCoinValue = PowerupUtil.GetMegaCoinValue(megaCoinValueLevel);
                // The value of each big coin comes from PowerupUtil for the current MegaCoin
                // level, so the same reward grants more as that powerup is upgraded.
                rewardCoin = rewardNumber * megaCoinValue;
                break;
        }
        PlayerPreservation.CurrentNumOfWoodenfish += rewardCoin;
        PlayerPreservation.Save();
    }
    #endregion
}
