/*
 * Kinds of reward item: currencies, consumables, trials and full unlocks of characters or
 * costumes, and special packages.
 */
using UnityEngine;

public enum RewardItemType
{
    RewardCoin,
    RewardConsumable,
    RewardCharacterTrial,
    RewardCostumeTrial,
    RewardNoCoinConsumptionInLevel,
    RewardContinuousPowerup,
    RewardGem,
    RewardCharacter,
    RewardCostume,
    RewardSpecialPackage,
    RewardTurquoise,
    RewardBamboo
}
