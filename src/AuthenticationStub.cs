using Garlalor.Utils;
using System;
using System.Collections.Generic;
using U3DXT.iOS.GameKit;

public static class AuthenticationStub {

	// SetUserName() - Sets the user name on the current user
	// userID - ID of user
	// name - Desired new name
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user found with supplied user ID
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: user/setName?appKey=<appKey>&userID=f34d464acb1c11e2b3d73cfdfe870a86&name=George%20Jetson
	public static void SetUserName (string userID, string name, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("name", name);		
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/user/setName?" + uriParams, onSucceed, onFail);
	} // End SetUserName
	
	// AuthenticateWithDevice() - Connects the current user with this mobile device
	// deviceID - Unique string identifying this mobile device
	// name - Initial name to assign user
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error, new user created)
	// 1, "General"  : Authentication success (user already exists)
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: auth/device?appKey=<appKey>&deviceID=95d34690c03c11e2b3d73cfdfe870a86&name=Fred
	public static void AuthenticateWithDevice (string deviceID, string name, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("deviceID", deviceID);
		dict.Add("name", name);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/auth/device?" + uriParams, onSucceed, onFail);		
	} // End AuthenticateWithDevice
	
	// ConnectDevice() - Connects this device with the user		
	// userID - ID of user
	// deviceID - Unique string identifying this mobile device
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user exists for supplied user ID
	// 2, "General"  : One or more empty input strings
	// 3, "General"  : Device ID supplied is already connected to another user
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example:	connect/device?appKey=<appKey>&userID=f34d464acb1c11e2b3d73cfdfe870a86&deviceID=95d34690c03c11e2b3d73cfdfe870a86
	public static void ConnectDevice (string userID, string deviceID, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("deviceID", deviceID);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/connect/device?" + uriParams, onSucceed, onFail);		
	} // End ConnectDevice
	
	// AuthenticateWithGameCenter() - Connects the current user with a game center
	// gamecenterID - Unique string identifying this user's game center account
	// gamecenterName - Associated name with this user's game center account
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error, new user created)
	// 1, "General"  : Authentication success (user already exists)
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: auth/gamecenter?appKey=<appKey>&gamecenterID=player.01&gamecenterName=player
	public static void AuthenticateWithGameCenter (string gamecenterID, string gamecenterName, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("gamecenterID", gamecenterID);
		dict.Add("gamecenterName", gamecenterName);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/auth/gamecenter?" + uriParams, onSucceed, onFail);		
	} // End AuthenticateWithGameCenter
	
	// ConnectGameCenter() - Connects this game center with the current user, along with approptiate user name
	// userID - ID of user
	// gamecenterID - Unique string identifying this game center account
	// gamecenterName - Associated name with this game center account
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user exists for supplied user ID
	// 2, "General"  : One or more empty input strings
	// 3, "General"  : Game center ID supplied is already connected to another user
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example:	connect/gamecenter?appKey=<appKey>&userID=f34d464acb1c11e2b3d73cfdfe870a86
	//                                 &gamecenterID=player.01&gamecenterName=player
	public static void ConnectGameCenter (string userID, string gamecenterID, string gamecenterName, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("gamecenterID", gamecenterID);
		dict.Add("gamecenterName", gamecenterName);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/connect/gamecenter?" + uriParams, onSucceed, onFail);		
	} // End ConnectGameCenter
	
	// AuthenticateWithWeibo() - Connects the current user with a weibo user
	// token - Token from Weibo login to ensure it's a trusted Weibo user
	// weiboID -  Weibo uid
	// weiboName - Weibo user nickname
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error, new user created)
	// 1, "General"  : Authentication success (user already exists)
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: auth/weibo?appKey=<appKey>
	//                     &token=<token>
	//                     &weiboID=1000000001
	//                     &weiboName=weiboNameFred
	public static void AuthenticateWithWeibo (string token, string weiboID, string weiboName, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("token", token);
		dict.Add("weiboID", weiboID);
		dict.Add("weiboName", weiboName);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/auth/weibo?" + uriParams, onSucceed, onFail);
	} // End AuthenticateWithWeibo
	
	// ConnectWeibo() - Connects the current user with a Weibo user
	// userID - ID of user
	// token - Token from Weibo login to ensure it's a trusted Weibo user
	// weiboID -  Weibo uid
	// weiboName - Weibo user nickname
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user exists for supplied user ID
	// 2, "General"  : One or more empty input strings (app key not specified, or user ID not specified, or weibo id/token not specified)
	// 3, "General"  : Weibo ID supplied is already connected to another user
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example:	connect/weibo?appKey=<appKey>
	//                                 &userID=f34d464acb1c11e2b3d73cfdfe870a86&token=<token>
	//                                 &weiboID=1000000001&weiboName=playerName
	public static void ConnectWeibo (string userID, string token, string weiboID, string weiboName, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("token", token);
		dict.Add("weiboID", weiboID);
		dict.Add("weiboName", weiboName);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/connect/weibo?" + uriParams, onSucceed, onFail);		
	} // End ConnectWeibo
	
	// DisconnectWeibo() - Disconnects this Weibo with the current user
	// userID - ID of user
	// Returns Success or Fail		
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user exists for supplied user ID
	// 2, "General"  : User has no Weibo registered with its account
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: disconnect/weibo?appKey=<appKey>
	//                           &userID=f34d464acb1c11e2b3d73cfdfe870a86
	public static void DisconnectWeibo (string userID, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/disconnect/weibo?" + uriParams, onSucceed, onFail);				
	} // End DisconnectWeibo
	
	// AuthenticateWithQQ() - Connects the current user with a qq user
	// qqID -  qq openID
	// qqName - qq user nickname
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error, new user created)
	// 1, "General"  : Authentication success (user already exists)
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: auth/qq?appKey=<appKey>
	//                     &qqID=1000000001
	//                     &qqName=qqNameFred
	public static void AuthenticateWithQQ (string qqID, string qqName, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("qqID", qqID);
		dict.Add("qqName", qqName);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/auth/qq?" + uriParams, onSucceed, onFail);
	} // End AuthenticateWithQQ
	
	// ConnectQQ() - Connects the current user with a qq user
	// userID - ID of user
	// qqID -  qq openID
	// qqName - qq user nickname
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user exists for supplied user ID
	// 2, "General"  : One or more empty input strings (app key not specified, or user ID not specified, or qq id not specified)
	// 3, "General"  : qq ID supplied is already connected to another user
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example:	connect/qq?appKey=<appKey>
	//                   &userID=f34d464acb1c11e2b3d73cfdfe870a86
	//                   &qqID=1000000001&qqName=playerName
	public static void ConnectQQ (string userID, string qqID, string qqName, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("qqID", qqID);
		dict.Add("qqName", qqName);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/connect/qq?" + uriParams, onSucceed, onFail);		
	} // End ConnectQQ
	
} // End class
