using Garlalor.Utils;
using System;
using System.Collections.Generic;
using U3DXT.iOS.GameKit;

public static class FriendsStub {
	// RetrieveFriends() - Get list of user's friend(s) and their weibo link (if any)
	// userID - ID of user 
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user found with supplied user ID
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: friends/list?appKey=<appKey>&userID=f34d464acb1c11e2b3d73cfdfe870a86
	public static void RetrieveFriends (string userID, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/friends/list?" + uriParams, onSucceed, onFail);
	} // End RetrieveFriends
	
	// AddFriend() - Add a friend to a user's friend list
	// userID - ID of user 
	// newFriendName - Name of friend who is being added
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user found with supplied user ID
	// 2, "General"  : User is already friends with the supplied user
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: friends/add?appKey=<appKey>&userID=f34d464acb1c11e2b3d73cfdfe870a86
	//             &newFriendName=Spacey
	public static void AddFriend (string userID, string newFriendName, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("newFriendName", newFriendName);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/friends/add?" + uriParams, onSucceed, onFail);
	} // End AddFriend
	
	// AddWeiboFriends() - Embeds weibo friend ids in user's friend list
	// userID - ID of user 
	// friendsUids - Stringified JSON array of weibo uids
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user found with supplied user ID
	// 2, "General"  : User is already friends with the supplied user
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: friends/add/weibo?appKey=<appKey>&userID=f34d464acb1c11e2b3d73cfdfe870a86
	//             &friendsUids="[1000000001,1000000002,1000000003,1000000004]"
	public static void AddWeiboFriends (string userID, string jsonFriendsUids, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("friendsUids", jsonFriendsUids);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/friends/add/weibo?" + uriParams, onSucceed, onFail);
	} // End AddWeiboFriends	
} // End class
