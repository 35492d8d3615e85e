using Garlalor.Utils;
using System;
using System.Collections.Generic;
using U3DXT.iOS.GameKit;

public static class LeaderboardStub {
	// ReportScore() - Report the score of the user on the specified leaderboard
	// userID - ID of user 
	// leaderboardName - Name of leaderboard 
	// score - Score to report
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user found with supplied user ID
	// 2, "General"  : No leaderboard found
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: score/report?appKey=<appKey>&userID=f34d464acb1c11e2b3d73cfdfe870a86
	//                      &leaderboardName=scores&score=40873
	public static void ReportScore (string userID, string leaderboardName, int score, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("leaderboardName", leaderboardName);
		dict.Add("score", score);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/score/report?" + uriParams, onSucceed, onFail);
	} // End ReportScore
	
	// RetrieveScores() - Retrieve the scores on the specified leaderboard from rank range 
	// leaderboardName - Name of leaderboard 
	// rangeStart: start of rank range
	// rangeEnd: end of rank range
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No leaderboard found
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: score/retrieve?appKey=<appKey>
	//                        &leaderboardName=scores&rangeStart=1&rangeEnd=100
	public static void RetrieveScores (string leaderboardName, int rangeStart, int rangeEnd, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("leaderboardName", leaderboardName);
		dict.Add("rangeStart", rangeStart);
		dict.Add("rangeEnd", rangeEnd);
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/score/retrieve?" + uriParams, onSucceed, onFail);
	} // End RetrieveScores
	
	// RetrieveScoresOfFriends() - Retrieve the friends' rank list to compose a classment
	// userID - ID of user 	
	// leaderboardName - Name of leaderboard 	
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No user found with supplied user ID
	// 2, "General"  : No leaderboard found
	// 3, "General"  : No friends for user exists
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: score/retrieve/friends?appKey=<appKey>
	//                        &leaderboardName=scores&userID=f34d464acb1c11e2b3d73cfdfe870a86
	public static void RetrieveScoresOfFriends (string userID, string leaderboardName, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("leaderboardName", leaderboardName);		
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/score/retrieve/friends?" + uriParams, onSucceed, onFail);
	} // End RetrieveScoresOfFriends	
	
	public static void RetrieveScoresAroundUser (string userID, string leaderboardName, int count, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("userID", userID);
		dict.Add("leaderboardName", leaderboardName);		
		dict.Add("count", count);		
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/score/retrieve/around?" + uriParams, onSucceed, onFail);
	} // End RetrieveScoresAroundUser
	
	// RetrieveScoresOfWeiboFriends() - Retrieve the weibo friends' rank list to compose a classment-weibo
	// leaderboardName - Name of leaderboard 
	// friendsUids - UIDs of all the user's weibo friends
	// Returns Success or Fail
	//
	// Error Code    : Description
	// 0, ""         : Success (no error)
	// 1, "General"  : No leaderboard found
	// 2, "General"  : No friends for user exists
	// 10, "General" : General error (Valid input key not supplied)
	// 
	// Example: score/retrieve/weibo?appKey=<appKey>
	//                        &leaderboardName=scores
	//                        &friendsUids="[1000000001,1000000002,1000000003,1000000004]"
	public static void RetrieveScoresOfWeiboFriends (string leaderboardName, string jsonFriendsUids, Action<string> onSucceed, Action<string> onFail = null) {
		Dictionary<string, object> dict = new Dictionary<string, object>();		
		dict.Add("appKey", WebServiceUtil.AppKey);
		dict.Add("leaderboardName", leaderboardName);		
		dict.Add("friendsUids", jsonFriendsUids);		
		string uriParams = WebServiceUtil.EncodeUriParams(dict);
		HttpRequestUnity.Get(WebServiceUtil.UrlBase + "/score/retrieve/weibo?" + uriParams, onSucceed, onFail);
	} // End RetrieveScoresOfWeiboFriends	
} // End class
