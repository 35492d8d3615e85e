/*
 * Names a set of reward items that are granted together and described as one line.
 */
using System;
using System.Collections.Generic;
using System.Text;

[Serializable]
public class RewardPack
{
	private const string Comma = ", ";
	public string ID;
	public List<RewardItem> Rewards;

	public RewardPack(string id)
	{
		ID = id;
		Rewards = new List<RewardItem>();
	}

	public void RewardPlayer()
	{
		for (int i = 0; i < Rewards.Count; ++i)
		{
			Rewards[i].RewardPlayer();
		}
	}

	/// <summary>
	/// Joins item descriptions with a comma and space: three items give "a, b, c", and an empty
	/// pack gives an empty string.
	/// </summary>
	public string GetDescripition()
	{
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < Rewards.Count; ++i)
		{
			builder.Append(Rewards[i].GetDescription());
			if (i < Rewards.Count - 1)
			{
				builder.Append(Comma);
			}
		}
		return builder.ToString();
	}
}
