/*
 * Wraps the ShareSDK Unity plugin for Weibo and QZone login and for sharing. The Weibo token and
 * user ID come straight from the SDK's SinaWeibo authorization, which LoginController reads after
 * a login. The register and unregister methods add and remove caller delegates on the manager's
 * static login events, so each registration needs a matching removal with the same delegates, or
 * the handlers fire again on later logins.
 */
using System.Collections;
using cn.sharesdk.unity3d;

public static class ShareAdapter {
	public static void Init () {
		ShareSdkManager.InitShareSDK ("ShareManager");
	}
	public static void Destroy () {
		ShareSdkManager.StopShareSDK ();	
	}
	public static void LoginWeibo () {
		ShareSdkManager.LoginWithWeibo ();
	}
	public static void LogoutWeibo () {
		ShareSdkManager.LogoutWeibo ();	
	}
	public static bool IsWeiboLoggedIn {
		get {
			// Reads the SDK's authorization state rather than anything kept in this class.
			return ShareSDK.hasAuthorized (PlatformType.SinaWeibo);
		}	
	}
	public static string GetWeiboToken () {
		return ShareSDK.getToken (PlatformType.SinaWeibo);
	}
	public static string GetWeiboUserID () {
		return ShareSDK.getUserId (PlatformType.SinaWeibo);	
	}
	public static void RegisterWeiboLoginEvents (System.Action<string> onLoginSucceeded, System.Action<string> onLoginFailed, System.Action onLoginCancelled) {
		ShareSdkManager.OnWeiboLoginSucceeded += onLoginSucceeded;
		ShareSdkManager.OnWeiboLoginFailed += onLoginFailed;
		ShareSdkManager.OnWeiboLoginCanceled += onLoginCancelled;
	}
	public static void RegisterQQLoginEvents (System.Action<string> onLoginSucceeded, System.Action<string> onLoginFailed, System.Action onLoginCancelled) {
		ShareSdkManager.OnQZoneLoginSucceeded += onLoginSucceeded;
		ShareSdkManager.OnQZoneLoginFailed += onLoginFailed;
		ShareSdkManager.OnQZoneLoginCanceled += onLoginCancelled;
	}
	public static void UnregisterWeiboLoginEvents (System.Action<string> onLoginSucceeded, System.Action<string> onLoginFailed, System.Action onLoginCancelled) {
		ShareSdkManager.OnWeiboLoginSucceeded -= onLoginSucceeded;
		ShareSdkManager.OnWeiboLoginFailed -= onLoginFailed;
		ShareSdkManager.OnWeiboLoginCanceled -= onLoginCancelled;
	}
	public static void UnregisterQQLoginEvents (System.Action<string> onLoginSucceeded, System.Action<string> onLoginFailed, System.Action onLoginCancelled) {
		ShareSdkManager.OnQZoneLoginSucceeded -= onLoginSucceeded;
		ShareSdkManager.OnQZoneLoginFailed -= onLoginFailed;
		ShareSdkManager.OnQZoneLoginCanceled -= onLoginCancelled;		
	}
	/// <summary>
	/// Shares text and an image URL to Weibo, with a fixed link attached under the url key.
	/// </summary>
	public static void ShareWeibo (string text, string imageUrl) {
		var hy = new Hashtable();
		hy ["content"] = text;
		hy ["image"] = imageUrl;
		hy ["url"] = "http://www.studio.example/";
		ShareSdkManager.ShareToWeibo(hy);
	}
	/// <summary>
	/// Passes a table with only title and image entries to the WeChat share.
	/// </summary>
	public static void ShareWeixin (string title, string text, string imageUrl, string appUrl) {
		var hy = new Hashtable();
		hy ["title"] = text;
		hy ["image"] = imageUrl;
		ShareSdkManager.ShareToWeixin(hy);	
	}
}
