/*
 * Drives player sign-in to the game server by device ID, Weibo or QZone, then finishes the session
 * by storing the returned account data and settling the player's display name. Device login calls
 * the server directly, while Weibo and QZone logins start in the share SDK and report back through
 * events that OnEnable subscribes to, so an enabled instance is needed for those results to
 * arrive. Server replies go to OnLoginServerSucceeded or OnLoginServerFailed, which hide the
 * loading indicator shown when the login began. Account state lives in PlayerPreservation, and the
 * name prompt, name check and SetUserName call each other until the server accepts a name.
 */
using UnityEngine;
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using MiniJSON;
public class LoginController : MonoBehaviour {
	/// <summary>
	/// Optional hook that runs after a server login reply carries no error and the account ID and
	/// name have been stored, before the name prompt or welcome banner appears.
	/// </summary>
	public static System.Action OnLoginSucceeded { get; set; } 
	public static void LoginWithDevice () {
		var deviceID = GetDeviceID ();
		// An empty device ID skips the login entirely, so no indicator is shown and no callback
		// fires.
		if (!string.IsNullOrEmpty (deviceID)) {
			Debug.Log ("log in with device: " + deviceID);
			MonoSingleton<AlertManager>.Instance.ShowLoadingIndicator (LocalizedStrings.MESSAGE_LOGGING_SERVER);
			// Both the success and failure handlers hide the loading indicator shown just above.
			AuthenticationStub.AuthenticateWithDevice (GetDeviceID (), GetDeviceID (), OnLoginServerSucceeded, OnLoginServerFailed);
		}		
	}
	public static void ConnectDevice () {
		var deviceID = GetDeviceID ();
		if (!string.IsNullOrEmpty (deviceID)) {
			Debug.Log ("connect device: " + deviceID);
			// Links this device to the account in PlayerPreservation.UserNetworkID; a successful
			// reply goes through the same handler as a full login.
			AuthenticationStub.ConnectDevice (PlayerPreservation.UserNetworkID, deviceID, OnLoginServerSucceeded, null);
		}
	}
	public static void LoginWithWandoujia () {
		LoginWithDevice ();
	}
	static System.Collections.IEnumerator DelayedLoginWithDevice () {
		yield return new WaitForSeconds (1f);
		LoginWithDevice ();
	}
	public static void LoginWithWeibo () {
		// Reachability is checked first, so an offline player gets an alert instead of an SDK
		// login and a spinner that nothing would hide.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			ShareAdapter.LoginWeibo ();
			// The indicator is hidden later by the SDK events wired in OnEnable: on failure, on
			// cancel, or by the Weibo name lookup and server calls that follow a success.
			MonoSingleton<AlertManager>.Instance.ShowLoadingIndicator (LocalizedStrings.MESSAGE_LOGGING_SERVER);
		} else {
			AlertUtil.AlertNetworkNotAvailable ();
		}
	}
	public static void LoginWithQZone () {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			ShareSdkManager.LoginWithQZone ();			
			MonoSingleton<AlertManager>.Instance.ShowLoadingIndicator (LocalizedStrings.MESSAGE_LOGGING_SERVER);
		} else {
			AlertUtil.AlertNetworkNotAvailable ();
		}
	}
	public static void ImportWeiboFriends (System.Action onFinish) {
		MonoSingleton<AlertManager>.Instance.ShowLoadingIndicator (LocalizedStrings.IMPORT_WEIBO_FRIENDS);
		var weiboToken = ShareAdapter.GetWeiboToken ();
		var weiboUID = ShareAdapter.GetWeiboUserID ();
		// Two chained requests: Weibo's friend ID list, then the server call that stores those IDs
		// for this user. onFinish runs only after both succeed; a failure at either step hides the
		// indicator and shows a network error instead.
		WeiboStub.GetUserFriendsIds (weiboToken, weiboUID, (string res) => {
			Debug.Log ("Got user friends ids: " + res);
			System.Collections.Generic.Dictionary<string, object> dict = Json.Deserialize (res) as System.Collections.Generic.Dictionary<string, object>;
			// Only the ids value is serialised back to JSON text, so the server receives the ID
			// array as one string rather than Weibo's whole reply.
			string weiboIDs = Json.Serialize (dict["ids"]);
			FriendsStub.AddWeiboFriends (PlayerPreservation.UserNetworkID, weiboIDs, (string result) => {
				MonoSingleton<AlertManager>.Instance.HideLoadingIndicator ();
				Debug.Log (result);
				if (onFinish != null) {
					onFinish ();
				}
			}, (string error) => {
				AlertUtil.HideLoadingAndAlertNetworkError (error);
			});
		}, (string error) => {
			AlertUtil.HideLoadingAndAlertNetworkError (error);
		});
	}
	private void OnEnable () {
		// Cancel events are wired straight to hiding the indicator, since a cancelled login needs
		// no other handling.
		ShareAdapter.RegisterWeiboLoginEvents (OnWeiboLoginSucceeded, OnLoginFailed, MonoSingleton<AlertManager>.Instance.HideLoadingIndicator);
		ShareAdapter.RegisterQQLoginEvents (OnQQLoginSucceeded, OnLoginFailed, MonoSingleton<AlertManager>.Instance.HideLoadingIndicator);
	}
	private void OnDisable () {
		// Unity sometimes call OnDisable after OnDestroy, hopefully this should fix it
		if (!MonoSingleton<AlertManager>.IsQuiting) {
			// Removal needs delegates equal to the registered ones; the handlers are static
			// methods and the indicator method belongs to the singleton instance, so they match
			// those added in OnEnable.
			ShareAdapter.UnregisterWeiboLoginEvents (OnWeiboLoginSucceeded, OnLoginFailed, MonoSingleton<AlertManager>.Instance.HideLoadingIndicator);
			ShareAdapter.UnregisterQQLoginEvents (OnQQLoginSucceeded, OnLoginFailed, MonoSingleton<AlertManager>.Instance.HideLoadingIndicator);
		}
	}
	static void OnLoginFailed (string error) {
		Debug.Log ("Failed to login with error: " + error);
		MonoSingleton<AlertManager>.Instance.HideLoadingIndicator ();
	}
	static void OnWeiboLoginSucceeded (string message) {
		Debug.Log ("Logged into Weibo: " + message);
		WeiboStub.GetUserInfo (ShareAdapter.GetWeiboToken (), ShareAdapter.GetWeiboUserID (), (string res) => {
			Debug.Log ("get result from weibo service");
			System.Collections.Generic.Dictionary<string, object> dict = Json.Deserialize (res) as System.Collections.Generic.Dictionary<string, object>;
			// A reply without a name is handled the same way as a failed request.
			if (dict.ContainsKey ("name")) {
				Debug.Log ("Get user name from weibo: " + dict ["name"]);
				OnGetNameFromWeiboSucceeded (dict ["name"] as string);
			} else {
				OnGetUserNameFromWeiboFailed ();
			}
		},(string error) => {
			OnGetUserNameFromWeiboFailed ();
		});
	}
	static void OnQQLoginSucceeded (string message) {
		Debug.Log ("Logged into QQ: " + message);
	}
	static void OnGetUserNameFromWeiboFailed () {
		Debug.Log ("Get user name from weibo failed");
		MonoSingleton<AlertManager>.Instance.HideLoadingIndicator ();
		AlertUtil.AlertNetworkError ();
	}
	static void OnGetNameFromWeiboSucceeded (string weiboUserName) {
		Debug.Log ("Get weibo user name: " + weiboUserName);
		// The Weibo name is stored locally before the server call; a later successful login
		// overwrites it with the name the server returns.
		PlayerPreservation.UserName = weiboUserName;
		// A player who is already logged in gets Weibo linked to the existing account, and that
		// reply goes to OnConnectSucceeded; otherwise a new Weibo login runs through
		// OnLoginServerSucceeded.
		if (PlayerPreservation.IsPlayerLoggedIn) {
			ConncectWeibo (ShareAdapter.GetWeiboToken (), ShareAdapter.GetWeiboUserID (), weiboUserName);
		} else {
			AuthWithWeibo (ShareAdapter.GetWeiboToken (), ShareAdapter.GetWeiboUserID (), weiboUserName);
		}
	}
	static void AuthWithWeibo (string weiboToken, string uid, string weiboName) {
		AuthenticationStub.AuthenticateWithWeibo (weiboToken, uid, weiboName, OnLoginServerSucceeded, OnLoginServerFailed);
	}
	static void ConncectWeibo (string weiboToken, string uid, string weiboName) {
		AuthenticationStub.ConnectWeibo (PlayerPreservation.UserNetworkID, weiboToken, uid, weiboName, OnConnectSucceeded, OnLoginServerFailed);
	}
	static void AuthWithQQ (string qqID, string qqName) {
		AuthenticationStub.AuthenticateWithQQ (qqID, qqName, OnLoginServerSucceeded, OnLoginServerFailed);
	}
	static void OnLoginServerSucceeded (string res) {
		MonoSingleton<AlertManager>.Instance.HideLoadingIndicator ();
		Debug.Log (res);
		System.Collections.Generic.Dictionary<string, object> dict = Json.Deserialize (res) as System.Collections.Generic.Dictionary<string, object>;
		var errorCode = WebServiceUtil.GetErrorCode (dict);
		// A reply that carries an error code leaves the stored account untouched, and nothing
		// happens beyond hiding the indicator.
		if (errorCode == WebServiceErrorCode.None) {
			PlayerPreservation.UserNetworkID = dict["_id"] as string;
			PlayerPreservation.UserName = dict["name"] as string;
			PlayerProfileWindow.RequestRefresh ();
			TalkingDataUtil.SetAccountType (AccountType.REGISTERED);
			if (OnLoginSucceeded != null) {
				OnLoginSucceeded ();
			}
			// An account whose name equals the device ID is asked for a proper name; any other
			// name gets the welcome banner.
			if (PlayerPreservation.UserName.Equals (GetDeviceID ())) {
				PromptUserToEnterName ();
			} else {
				PopupBannerToWelcomeUser ();
			}
		}
	}
	static bool NameCanBeUsed (string playerName) {
		// Each non-empty line of the sensitiveword text resource is trimmed and tested as a
		// substring, so a list entry "bad" rejects both "bad" and "xbadx".
		var text = (Resources.Load("sensitiveword") as TextAsset).text;
		using (var sr = new System.IO.StringReader(text)) {
			string line;
			while ((line = sr.ReadLine()) != null) {
				if (string.IsNullOrEmpty(line)) continue;
				if (playerName.Contains(line.Trim())) {
					return false;
				}
			}
			return true;
		}
	}
	static void PromptUserToEnterName () {
		var header = "敢问师兄，如何称呼（最长8个字哟）";
		// The input dialog caps the entry at 8 characters. Empty or blank input, and names that
		// fail NameCanBeUsed, show an alert whose OK button reopens this prompt, so it repeats
		// until an acceptable name reaches SetUserName.
		MonoSingleton<AlertManager>.Instance.AlertSingleInput (header, 8, LocalizedStrings.OK, 
		                                                       (string name) => {
			// have a name
			if (string.IsNullOrEmpty(name) || name.Trim().Length == 0) {
				MonoSingleton<AlertManager>.Instance.AlertOk("名字不能为空", LocalizedStrings.OK, () => {
					PromptUserToEnterName();
				});
			}
			else if (!NameCanBeUsed(name)) {
				MonoSingleton<AlertManager>.Instance.AlertOk("这个称呼太敏感了……", LocalizedStrings.OK, () => {
					PromptUserToEnterName();		
				});
			} else {
				SetUserName(name.Trim());
			}
		});
	}
	
	static void SetUserName (string name) {
		AuthenticationStub.SetUserName (PlayerPreservation.UserNetworkID, name, (res) => {
			// The server answers with the literal text true on success; any other reply is parsed
			// as JSON for an error code. Every failure path, a taken name included, ends by
			// reopening the name prompt.
			if (res.Equals("true")) {
				// The local name changes only after the server accepts it, so the welcome banner
				// shows the confirmed name.
				PlayerPreservation.UserName = name;
				PopupBannerToWelcomeUser();
			} else {
				var errorCode = WebServiceUtil.GetErrorCodeFromJson(res);
				if (errorCode == WebServiceErrorCode.NameAlreadyTaken) {
					MonoSingleton<AlertManager>.Instance.AlertOk("名字已被人使用，请重新输入", LocalizedStrings.OK, () => {
						PromptUserToEnterName();		
					});
				} else {
					MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.MESSAGE_NETWORK_ERROR, LocalizedStrings.OK, () => {
						PromptUserToEnterName();		
					});
				}
			}
		},(error) => {
			MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.MESSAGE_NETWORK_ERROR, LocalizedStrings.OK, () => {
				PromptUserToEnterName();		
			});
		});
	}
	
	static void PopupBannerToWelcomeUser () {
		MonoSingleton<AlertManager>.Instance.PopupAchievement("欢迎师兄: " + PlayerPreservation.UserName, 1f, null);
	}
	static void OnLoginServerFailed (string error) {
		Debug.Log ("Authenticate Error: " + error);
		MonoSingleton<AlertManager>.Instance.HideLoadingIndicator ();
		AlertUtil.AlertNetworkError ();
	}
	static void OnConnectSucceeded (string res) {
		var errorCode = WebServiceUtil.GetErrorCodeFromJson(res);
		// Clearing the stored ID drops the link to the account the server no longer has; the
		// indicator is hidden on both paths.
		if (errorCode == WebServiceErrorCode.UserNotExisting) {
			// The user is not existing any more, create a new one
			PlayerPreservation.UserNetworkID = string.Empty;
			MonoSingleton<AlertManager>.Instance.HideLoadingIndicator ();
		} else {
			MonoSingleton<AlertManager>.Instance.HideLoadingIndicator ();
			// do nothing to the existing user			
		}
	}

	/// <summary>
	/// The Android device ID is the login identity and is also compared with the account name in
	/// OnLoginServerSucceeded.
	/// </summary>
	static string GetDeviceID () {
		return AndroidUtils.getDeviceId();
	}
}
