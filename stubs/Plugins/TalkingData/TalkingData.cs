// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, TDGAMission, TDGAVirtualCurrency, TDGAItem): there is no analytics service here, so every call records nothing.
using System.Collections.Generic;

public enum AccountType
{
	Anonymous,
	REGISTERED,
	UserIdAssigned,
	GAME_CENTER
}

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId) { }

	public static void OnEnd() { }

	public static void OnEvent(string actionId, Dictionary<string, object> parameters) { }

	public static string GetDeviceId()
	{
		return string.Empty;
	}
}

public class TDGAAccount
{
	private TDGAAccount() { }

	public static TDGAAccount SetAccount(string accountId)
	{
		return new TDGAAccount();
	}

	public void SetAccountType(AccountType type) { }

	public void SetLevel(int level) { }
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { }

	public static void OnCompleted(string missionId) { }

	public static void OnFailed(string missionId, string cause) { }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType) { }

	public static void OnChargeSuccess(string orderId) { }

	public static void OnReward(double virtualCurrencyAmount, string reason) { }
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { }
}
