using Garlalor.Utils;
using System;
using System.Collections.Generic;
using U3DXT.iOS.GameKit;

public static class AdminStub {
	// CreateRedeemCode() - Creates a code that can be redeemed for a set reward. Code would
	// identify the who was granted the referral. Each code is good once for an arbitrary number of 
	// redemptions. Code is granted a time validity in days
	// userID - ID of admin user
	// quantity - Number of codes to generate
	// message - Text which accompanies the code (grade, product name, etc.)
	// data - Additional data which identifies the G, InAppProduct, etc. to be granted to the user
	// daysOfValidation - Number of days the code is valid
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: admin/createRedeemCode?appKey=<appKey>&token=<token>&
	//                  adminID=5a90cbb0f9af4733bc7f660350904928&
	//                  quantity=1000&message=10%20Welcome%20Chests&data=777a8456c03c11e290e63cfdfe870a86&
	//                  effectiveDays=30
	public static void CreateRedeemCode (string userID, int quantity, string message, string data, int daysOfValidation, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("token", "1234567890");
		dict.Add("adminID", userID);
		dict.Add("quantity", quantity);
		dict.Add("message", message);
		dict.Add("effectiveDays", daysOfValidation);
		dict.Add("data", data);		
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/admin/createRedeemCode?" + uriParams, onSucceed, onFail);
	} // End CreateRedeemCode
	
	// SendNotificationToAll() - Sends a message to all users, which appear in their push notifications 
	// userID - ID of admin user
	// message - Message which is displayed in their push notification window
	// data - identifies the G, InAppProduct, etc. to be granted, should they accept the offer
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 10, "General" : General error (Valid input key not supplied)
	public static void SendNotificationToAll (string userID, string message, string data, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("token", "1234567890");
		dict.Add("adminID", userID);
		dict.Add("scope", "all");
		dict.Add("message", message);
		dict.Add("data", data);		
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/admin/notify?" + uriParams, onSucceed, onFail);		
	} // End SendNotificationToAll
	
	// SendNotificationToUser() - Sends a message to a single user, which appears in their push notifications 
	// userID - ID of admin user
	// recipientName - Name of the user who receives the message
	// message - Message which is displayed in their push notification window
	// data - identifies the G, InAppProduct, etc. to be granted, should they accept the offer
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 10, "General" : General error (Valid input key not supplied)
	public static void SendNotificationToUser (string userID, string recipientName, string message, string data, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("token", "1234567890");
		dict.Add("adminID", userID);
		dict.Add("scope", "user");
		dict.Add("recipientName", recipientName);
		dict.Add("message", message);
		dict.Add("data", data);		
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/admin/notify?" + uriParams, onSucceed, onFail);		
	} // End SendNotificationToUser
} // End class
