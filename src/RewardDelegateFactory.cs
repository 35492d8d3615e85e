/// <summary>
/// Maps each RewardItemType to the IRewardDelegate that formats and grants it. The twelve handled
/// values are coin, gem, turquoise, bamboo, consumable, character trial, costume trial,
/// no-coin-consumption window, continuous powerup, character, costume and special package. A new
/// instance is built on every call, and none of these classes has fields. Any other value returns
/// null, so callers must check the result, unlike RequestDelegateFactory, which substitutes a
/// handler that does nothing.
/// </summary>
public static class RewardDelegateFactory
{
    #region Public Static Methods
    public static IRewardDelegate Create(RewardItemType type)
    {
        switch (type)
        {
            case RewardItemType.RewardCoin:
                return new CoinRewardItem();
            case RewardItemType.RewardGem:
                return new GemRewardItem();
            case RewardItemType.RewardTurquoise:
                return new TurquoiseRewardItem();
            case RewardItemType.RewardBamboo:
                return new BambooRewardItem();
            case RewardItemType.RewardConsumable:
                return new ConsumableRewardItem();
            case RewardItemType.RewardCharacterTrial:
                return new CharacterTrialItem();
            case RewardItemType.RewardCostumeTrial:
                return new CostumeTrialItem();
            case RewardItemType.RewardNoCoinConsumptionInLevel:
                return new NoCoinConsumptionItem();
            case RewardItemType.RewardContinuousPowerup:
                return new ContinuousPowerupUseItem();
            case RewardItemType.RewardCharacter:
                return new CharacterRewardItem();
            case RewardItemType.RewardCostume:
                return new CostumeRewardItem();
            case RewardItemType.RewardSpecialPackage:
                return new SpecialPackageRewardItem();
            default:
                return null;
        }
    }
    #endregion
}
