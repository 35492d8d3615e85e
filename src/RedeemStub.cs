/*
 * Sends a user's redeem code with the app key to the server's redeem endpoint as a GET query; the
 * raw response goes to onSucceed.
 */
using System;
using Garlalor.Utils;

public static class RedeemStub {
	
	public static void Redeem (string userID, string redeemCode, Action<string> onSucceed, Action<string> onFail = null) {
		var dict = new System.Collections.Generic.Dictionary<string, object>() 
		{
			{"appKey", WebServiceUtil.AppKey},
			{"userID", userID},
			{"redeemCode", redeemCode},
		};
		var qs = WebServiceUtil.EncodeUriParams (dict);
		HttpRequestUnity.Get (WebServiceUtil.UrlBase + "/redeem?" + qs, onSucceed, onFail);
	}
}
