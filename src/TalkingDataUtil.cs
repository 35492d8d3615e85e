/*
 * Wraps the TalkingData Game Analytics calls the game makes: session start and end, an account
 * tied to the device, charge requests and successes, virtual currency rewards, item purchases, and
 * mission begin, complete and fail events for the tutorial, the endless mode and each finite
 * level. Both channel IDs are read from the Android settings in the Preload singleton's
 * PlatformSetting. The three Get...Section helpers turn a raw statistic into a [lower, upper]
 * bucket so reports can group values.
 */
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;

public static class TalkingDataUtil
{
	public static readonly string AppID = "YOUR_TALKINGDATA_APP_ID";

	/// <summary>
	/// Null until InitAccount runs, so SetAccountType does nothing before that.
	/// </summary>
	public static TDGAAccount Account { get; private set; }
	
	public static string GetAppChannelID()
	{
		return MonoSingleton<Preload>.Instance.PlatformSetting.AndroidAppChannel.ToString();
	}

	public static string GetPaymentChannelID()
	{
		return MonoSingleton<Preload>.Instance.PlatformSetting.AndroidPaymentChannel.ToString();
	}

	public static void StartSession()
	{
		TalkingDataGA.OnStart(AppID, GetAppChannelID());
	}

	public static void StopSession()
	{
		TalkingDataGA.OnEnd();
	}

	public static void InitAccount(AccountType type)
	{
		// The account ID is the TalkingData device ID, so each device is reported as one account.
		Account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
		Account.SetAccountType(type);
	}

	public static void SetAccountType(AccountType type)
	{
		if (Account != null)
		{
			Account.SetAccountType(type);
		}
	}

	// Called when a player tries to purchase an item
	public static void BeginCharge(string orderId, string productIdentifier, double price, string currencyType, int virtualCurrencyAmount)
	{
		// Reports the request with the payment channel; EndCharge later reports success for the
		// same orderId.
		TDGAVirtualCurrency.OnChargeRequest(orderId, productIdentifier, price, currencyType, virtualCurrencyAmount, GetPaymentChannelID());
	}

	// Called when a player successfully purchases and receives the item
	public static void EndCharge(string orderId)
	{
		TDGAVirtualCurrency.OnChargeSuccess(orderId);
	}

	// gift virtual currency in game
	public static void RewardVirtualCurrency(int virtualCurrencyAmount, string rewardType)
	{
		TDGAVirtualCurrency.OnReward(Convert.ToDouble(virtualCurrencyAmount), rewardType);
	}

	public static void OnBeginTutorial()
	{
		TDGAMission.OnBegin("新手引导");
	}

	public static void OnBeginTutorialSegment(string segmentName)
	{
		// The event is named after the segment and always carries one fixed entry.
		var segmentNameToParameters = new Dictionary<string, object>();
		segmentNameToParameters.Add("Placeholder", "Placeholder");
		TalkingDataGA.OnEvent(segmentName, segmentNameToParameters);
	}

	public static void OnFinishTutorial()
	{
		var parameters = new Dictionary<string, object>();
		parameters.Add("Placeholder", "Placeholder");
		// Sends a completion event before closing the tutorial mission that OnBeginTutorial opened
		// under the same name.
		TalkingDataGA.OnEvent("完成新手引导", parameters);
		TDGAMission.OnCompleted("新手引导");
	}

	public static void OnBeginInfiniteGame()
	{
		TDGAMission.OnBegin("无尽模式");		
	}

	// called when chunk infinite game ended
	public static void OnEndInfiniteGame(string chunkNamePlayerKilledIn)
	{
		// The endless run is always closed as failed, with the chunk name as the cause.
		TDGAMission.OnFailed("无尽模式", chunkNamePlayerKilledIn);		
	}

	public static void OnBeginFiniteLevel(string levelName)
	{
		TDGAMission.OnBegin(levelName);
	}

	public static void OnCompleteFiniteLevel(string levelName, int stars, bool withHeroBadge)
	{
		var parameters = new Dictionary<string, object>();
		// Values are sent as strings, so 3 stars with a badge gives "3" and "True".
		parameters.Add("Stars", stars.ToString());
		parameters.Add("HeroBadge", withHeroBadge.ToString());
		TalkingDataGA.OnEvent(levelName, parameters);
		TDGAMission.OnCompleted(levelName);
	}

	public static void OnFailFiniteLevel(string levelName)
	{
		TDGAMission.OnFailed(levelName, "Hurt");
	}


	// called when user use gems in game
	public static void ConsumeGem(string productType, int count, int price)
	{
		TDGAItem.OnPurchase(productType, count, Convert.ToDouble(price));
	}

	// called when user use coins in game
	public static void ConsumeCoin(string productType, int count, int price)
	{
		TDGAItem.OnPurchase(productType, count, Convert.ToDouble(price));
	}

	// divide in-game running time into 13 intervals. Returns the interval where runningTime belongs to.
	public static float[] GetRunningTimeSection(float runningTime)
	{
		var intervals = new float[] { 0, 15, 30, 60, 120, 180, 300, 600, 900, 1800, 2700, 3600 };
		var interval = new float[2];

		// Zero gets [0, 0]; a negative value passes no bound in the loop below and also ends with
		// [0, 0].
		if (runningTime == 0)
		{
			interval[0] = 0;
			interval[1] = 0;
			return interval;
		}

		// Scans down for the highest bound below the value, then up for the first bound at or
		// above it, so buckets are open below and closed above: 45 gives [30, 60], and exactly 30
		// gives [15, 30].
		for (var i = intervals.Length - 1; i >= 0; i--)
		{
			if (runningTime > intervals[i])
			{
				interval[0] = intervals[i];
				for (var j = 0; j < intervals.Length; j++)
				{
					if (runningTime <= intervals[j])
					{
						interval[1] = intervals[j];
						return interval;
					}
				}
				// Above the last bound the upper end is -1, so 5000 seconds gives [3600, -1].
				interval[1] = -1;
				return interval;
			}
		}
		return interval;
	}

	/// <summary>
	/// Same bucketing over wooden fish counts: 300 gives [250, 500] and 150000 gives [100000, -1].
	/// </summary>
	public static int[] GetWoodenFishCountSection(int woodenfishCount)
	{
		var intervals = new int[] { 0, 50, 250, 500, 1000, 2500, 5000, 10000, 15000, 20000, 25000, 40000, 60000, 80000, 100000 };
		var interval = new int[2];
		if (woodenfishCount == 0)
		{
			interval[0] = 0;
			interval[1] = 0;
			return interval;
		}
		for (var i = intervals.Length - 1; i >= 0; i--)
		{
			if (woodenfishCount > intervals[i])
			{
				interval[0] = intervals[i];
				for (var j = 0; j < intervals.Length; j++)
				{
					if (woodenfishCount <= intervals[j])
					{
						interval[1] = intervals[j];
						return interval;
					}
				}
				interval[1] = -1;
				return interval;
			}
		}
		return interval;
	}

	/// <summary>
	/// Same bucketing over distance: 500 gives [0, 500], 12000 gives [10000, 15000], and anything
	/// above 30000 gets an upper end of -1.
	/// </summary>
	public static int[] GetDistanceSection(int distance)
	{
		var intervals = new int[] { 0, 500, 1000, 2000, 3000, 5000, 8000, 10000, 15000, 20000, 25000, 30000 };
		var interval = new int[2];
		if (distance == 0)
		{
			interval[0] = 0;
			interval[1] = 0;
			return interval;
		}
		for (var i = intervals.Length - 1; i >= 0; i--)
		{
			if (distance > intervals[i])
			{
				interval[0] = intervals[i];
				for (var j = 0; j < intervals.Length; j++)
				{
					if (distance <= intervals[j])
					{
						interval[1] = intervals[j];
						return interval;
					}
				}
				interval[1] = -1;
				return interval;
			}
		}
		return interval;
	}
}
