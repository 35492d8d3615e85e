// Stand-in for the China Mobile billing SDKs (SMS billing, MM billing, the carrier's Android glue) and the Rock payment agent: no payment can be made here, so Purchase answers at once with the failure event. Only tests set the Paid switches, which make Purchase answer with the success event instead; the game's code never sets them.
using System;
using UnityEngine;

public static class ChinaMobilePayManager
{
	// set by tests only
	public static bool Paid;

	public static event Action OnSMSPurchaseSucceeded;
	public static event Action OnSMSPurchaseFailed;
#pragma warning disable 0067 // never raised: the stand-in has no user to cancel
	public static event Action OnSMSPurchaseCancelled;
#pragma warning restore 0067

	public static void Purchase(string billCode)
	{
		Action handler = Paid ? OnSMSPurchaseSucceeded : OnSMSPurchaseFailed;
		if (handler != null)
		{
			handler();
		}
	}
}

public static class ChinaMobileMMPayManager
{
	// set by tests only
	public static bool Paid;

	public static event Action OnPurchaseSucceeded;
	public static event Action OnPurchaseFailed;

	public static void Purchase(string billingCode)
	{
		Action handler = Paid ? OnPurchaseSucceeded : OnPurchaseFailed;
		if (handler != null)
		{
			handler();
		}
	}
}

public static class ChinaMoblieMMPayUtils
{
	public static bool isInitSucceeded()
	{
		return true;
	}
}

public class CmBillingAndroid
{
	private static readonly CmBillingAndroid _instance = new CmBillingAndroid();

	public static CmBillingAndroid Instance
	{
		get { return _instance; }
	}

	public bool IsMusicEnabled()
	{
		return true;
	}

	public void ExitWithUI()
	{
		Debug.Log("CmBillingAndroid.ExitWithUI");
	}
}

// the game starts no purchase through this agent, so its events are never raised
public static class RockPayManager
{
#pragma warning disable 0067
	public static event Action<string> OnAgentPurchaseSucceeded;
	public static event Action<string> OnSMSPurchaseSucceeded;
	public static event Action<string> OnAgentPurchaseFailed;
	public static event Action<string> OnAgentPurchaseCancelled;
#pragma warning restore 0067
}
