/*
 * Builds GET requests against the microblogging service's REST API and hands the raw response text
 * to the caller's callbacks through HttpRequestUnity. The two user queries share one parameter
 * set: the app key as "source", the access token and "uid", encoded by
 * WebServiceUtil.EncodeUriParams. Logout revokes the access token.
 */
using System.Collections.Generic;
using Garlalor.Utils;
using System;
using MiniJSON;

public static class WeiboStub
{
    public static readonly string WeiboAppKey = "YOUR_WEIBO_APP_KEY";
    public static readonly string WeiboAppSecret = "YOUR_WEIBO_APP_SECRET";
    public static readonly string WeiboCallbackUrl = "https://api.weibo.com/oauth2/default.html";
    public static string UrlBase = "https://api.weibo.com/2";
    /// <summary>
    /// The token revocation endpoint sits under the host root rather than the versioned "/2" path,
    /// so it uses this base.
    /// </summary>
    public static string UrlBaseOld = "https://api.weibo.com";

    public static void GetUserInfo(string accessToken, string userId, Action<string> onSucceed, Action<string> onFail = null)
    {
        var reqParams = new Dictionary<string, object>();

        reqParams.Add("source", WeiboAppKey);
        reqParams.Add("access_token", accessToken);
        reqParams.Add("uid", userId);

        string encodedParams = WebServiceUtil.EncodeUriParams(reqParams);

        // onFail may stay null; it is passed on as given.
        HttpRequestUnity.Get(UrlBase + "/users/show.json?" + encodedParams, onSucceed, onFail);
    }

    public static void GetUserFriendsIds(string accessToken, string userId, Action<string> onSucceed, Action<string> onFail = null) {
        var reqParams = new Dictionary<string, object>();
		
        reqParams.Add("source", WeiboAppKey);
        reqParams.Add("access_token", accessToken);
        reqParams.Add("uid", userId);
		
        string encodedParams = WebServiceUtil.EncodeUriParams(reqParams);
		
        HttpRequestUnity.Get(UrlBase + "/friendships/friends/ids.json?" + encodedParams, onSucceed, onFail);
	}

    public static void Logout(string accessToken, Action<string> onSucceed, Action<string> onFail = null) {
        // The token is appended directly as the only query parameter, with no app key.
        HttpRequestUnity.Get(UrlBaseOld + "/oauth2/revokeoauth2?access_token=" + accessToken, onSucceed, onFail);
	}
}
