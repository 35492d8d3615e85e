/*
 * Pairs a reward asset with an amount and forwards text and granting to that reward's delegate,
 * passing both the asset and the amount.
 */
using System;

[System.Serializable]
public class RewardItem
{
	public RewardConfig Config;
	public int RewardNumber;
		
	public string GetBoxText()
	{
		return Config.Delegate.GetNumberText(Config, RewardNumber);
	}

	public string GetDescription()
	{
		return Config.Delegate.GetDescription(Config, RewardNumber);
	}
	
	public void RewardPlayer()
	{
		Config.Delegate.RewardPlayer(Config, RewardNumber);
	}
}
