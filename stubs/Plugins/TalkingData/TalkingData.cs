// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAVirtualCurrency, TDGAItem): there is no analytics service here, so each call prints one line with its arguments through Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AccountType
{
	Anonymous,
	REGISTERED,
	UserIdAssigned,
	GAME_CENTER
}

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId)
	{
		Debug.Log("TalkingDataGA.OnStart " + appId + " " + channelId);
	}

	public static void OnEnd()
	{
		Debug.Log("TalkingDataGA.OnEnd");
	}

	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		Debug.Log("TalkingDataGA.OnEvent " + actionId + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}

	// this device's id: the machine's name, as the game's own device id
	public static string GetDeviceId()
	{
		return System.Environment.MachineName;
	}
}

public class TDGAAccount
{
	private TDGAAccount() { }

	public static TDGAAccount SetAccount(string accountId)
	{
		Debug.Log("TDGAAccount.SetAccount " + accountId);
		return new TDGAAccount();
	}

	public void SetAccountType(AccountType type)
	{
		Debug.Log("TDGAAccount.SetAccountType " + type);
	}

	public void SetLevel(int level)
	{
		Debug.Log("TDGAAccount.SetLevel " + level);
	}
}

public static class TDGAMission
{
	public static void OnBegin(string missionId)
	{
		Debug.Log("TDGAMission.OnBegin " + missionId);
	}

	public static void OnCompleted(string missionId)
	{
		Debug.Log("TDGAMission.OnCompleted " + missionId);
	}

	public static void OnFailed(string missionId, string cause)
	{
		Debug.Log("TDGAMission.OnFailed " + missionId + " " + cause);
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		Debug.Log("TDGAVirtualCurrency.OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
	}

	public static void OnChargeSuccess(string orderId)
	{
		Debug.Log("TDGAVirtualCurrency.OnChargeSuccess " + orderId);
	}

	public static void OnReward(double virtualCurrencyAmount, string reason)
	{
		Debug.Log("TDGAVirtualCurrency.OnReward " + virtualCurrencyAmount + " " + reason);
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		Debug.Log("TDGAItem.OnPurchase " + item + " " + itemNumber + " " + priceInVirtualCurrency);
	}
}
