/*
 * Logic for one reward type, applied to a config and an amount: the number text, the description,
 * and granting the reward.
 */
using UnityEngine;

public interface IRewardDelegate
{
    string GetNumberText( RewardConfig config, int rewardNumber );
    string GetDescription( RewardConfig config, int rewardNumber );
    void RewardPlayer( RewardConfig config, int rewardNumber );
}
