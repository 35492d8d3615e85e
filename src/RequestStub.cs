/*
 * Wraps the server's request and message endpoints: listing a user's requests, sending one with an
 * attached data payload, sending a plain message, deleting one, and marking several as read. Each
 * method builds a parameter table that always includes the app key and the user ID, encodes it as
 * a query string and issues a GET under the shared base URL. The raw response text goes to
 * onSucceed, and onFail may be left null.
 */
using System;
using Garlalor.Utils;

public static class RequestStub {
	public static void RetrieveRequests (string userID, Action<string> onSucceed, Action<string> onFail = null) {
		var dict = new System.Collections.Generic.Dictionary<string, object>() 
		{
			{"appKey", WebServiceUtil.AppKey},
			{"userID", userID},
		};
		var qs = WebServiceUtil.EncodeUriParams (dict);
		HttpRequestUnity.Get (WebServiceUtil.UrlBase + "/requests/list?" + qs, onSucceed, onFail);
	}
	
	/// <summary>
	/// Besides the recipient and message, this carries a data payload and a deleteOnRead flag;
	/// SendMessage sends the same first fields without them to its own endpoint.
	/// </summary>
	public static void SendReqeust (string userID, string recipientName, string message, string data, bool deleteOnRead, Action<string> onSucceed, Action<string> onFail = null) {
		var dict = new System.Collections.Generic.Dictionary<string, object>() 
		{
			{"appKey", WebServiceUtil.AppKey},
			{"userID", userID},
			{"recipientName", recipientName},
			{"message", message},
			{"data", data},
			{"deleteOnRead", deleteOnRead},
		};
		var qs = WebServiceUtil.EncodeUriParams (dict);
		HttpRequestUnity.Get (WebServiceUtil.UrlBase + "/requests/send?" + qs, onSucceed, onFail);
	}
	
	public static void SendMessage (string userID, string recipientName, string message, Action<string> onSucceed, Action<string> onFail = null) {
		var dict = new System.Collections.Generic.Dictionary<string, object>() 
		{
			{"appKey", WebServiceUtil.AppKey},
			{"userID", userID},
			{"recipientName", recipientName},
			{"message", message},
		};
		var qs = WebServiceUtil.EncodeUriParams (dict);
		HttpRequestUnity.Get (WebServiceUtil.UrlBase + "/requests/sendMessage?" + qs, onSucceed, onFail);  
	}
	
	public static void DeleteRequest (string userID, string requestID, Action<string> onSucceed, Action<string> onFail = null) {
		var dict = new System.Collections.Generic.Dictionary<string, object>() 
		{
			{"appKey", WebServiceUtil.AppKey},
			{"userID", userID},
			{"requestID", requestID},
		};
		var qs = WebServiceUtil.EncodeUriParams (dict);
		HttpRequestUnity.Get (WebServiceUtil.UrlBase + "/requests/delete?" + qs, onSucceed, onFail);
	}
	
	/// <summary>
	/// requestIDs is a single string, so several IDs must already be joined into the one value the
	/// server reads.
	/// </summary>
	public static void MarkRequestsAsRead (string userID, string requestIDs, Action<string> onSucceed, Action<string> onFail = null) {
		var dict = new System.Collections.Generic.Dictionary<string, object>() 
		{
			{"appKey", WebServiceUtil.AppKey},
			{"userID", userID},
			{"requestIDs", requestIDs},
		};
		var qs = WebServiceUtil.EncodeUriParams (dict);
		HttpRequestUnity.Get (WebServiceUtil.UrlBase + "/requests/markAsRead?" + qs, onSucceed, onFail);
	}
}
