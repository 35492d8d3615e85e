using Garlalor.Utils;
using System;
using System.Collections.Generic;
using U3DXT.iOS.GameKit;

public static class CheckinStub {
	// Checkin() - Makes a checkin or opening call from the client into the server, for statistical purposes	
	// userID - ID of user 
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user found with supplied user ID
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: checkin?appKey=<appKey>&userID=f34d464acb1c11e2b3d73cfdfe870a86
	public static void Checkin (string userID, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/checkin?" + uriParams, onSucceed, onFail);
	} // End Checkin
} // End class
