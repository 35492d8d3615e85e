using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using U3DXT.Core;
using U3DXT.iOS.GameKit;
using U3DXT.iOS.Native.Foundation;
using U3DXT.iOS.Native.GameKit;

// This class is an experimental attempt to create a platform-independent GameKit implementation
public static class GameKitPlatform {
	public static Action OnScoreReported {get; set;}
	
	static GameKitPlatform() {
#if UNITY_IPHONE
		SubscribeEvents();
#else
#endif		
	}

	public static void SubscribeEvents() {
#if UNITY_IPHONE
		GameKitXT.LocalPlayerAuthenticated += AuthenticateSucceeded;
		GameKitXT.LocalPlayerAuthenticationFailed += AuthenticateFailed;
		GameKitXT.ScoreReported += ScoreReportSucceeded;
		GameKitXT.ScoreReportFailed += ScoreReportFailed;
#else
#endif		
	}
	
	public static void UnsubscribeEvents() {
#if UNITY_IPHONE
		GameKitXT.LocalPlayerAuthenticated -= AuthenticateSucceeded;
		GameKitXT.LocalPlayerAuthenticationFailed -= AuthenticateFailed;
		GameKitXT.ScoreReported -= ScoreReportSucceeded;
		GameKitXT.ScoreReportFailed -= ScoreReportFailed;
#else
#endif		
	}
	
	public static int NumOfFriends {
		get {
#if UNITY_IPHONE
			if (IsAuthenticated()) {
				return GameKitXT.localPlayer.friends.Length;
			} 
#endif
			return 0;
		}
	}
	
	public static string UserName {
		get {
#if UNITY_IPHONE
			if (IsAuthenticated()) {
				return GameKitXT.localPlayer.alias;
			}
#endif
			return string.Empty;
		}
	}
	
	public static string UserID {
		get {
#if UNITY_IPHONE			
			if (IsAuthenticated()) {
				return GameKitXT.localPlayer.ID;
			}
#endif
			return string.Empty;
		}
	}

	// To check if current game center user has been logon or not	
	public static bool IsAuthenticated() {
#if UNITY_IPHONE
		return (GameKitXT.localPlayer != null);		
#else
		return false;
#endif		
	}

	// To force game center logon
	private static bool _authRequest;
	public static void Authenticate() {
#if UNITY_IPHONE		
		if(_authRequest || IsAuthenticated()) {
			return;
		}
		_authRequest = true;
		
		GameKitXT.AuthenticateLocalPlayer();
#else
#endif		
	}		
	
	public static string WrapNameSpace(string leaderboardID) {
		return LeaderboardConfig.GamecenterNamespace + "." + leaderboardID;
	}
	
	public static void ShowLeaderboardUI() {
		ShowLeaderboardUI(LeaderboardConfig.LeaderboardBestDistance);
	}

	public static void ShowLeaderboardUI(string leaderboardID) {
#if UNITY_IPHONE
		if (IsAuthenticated()) {
			GameKitXT.ShowLeaderboard(WrapNameSpace(leaderboardID));
		} else {
		}
#else
#endif		
	}

	public static void ShowAchievementUI() {
#if UNITY_IPHONE
		if (IsAuthenticated()) {
			// Unity's built-in API supports old GKAchievementViewController
			Social.ShowAchievementsUI();
		}
		else {
			MonoSingleton<AlertManager>.Instance.AlertOk(LocalizedStrings.POPUP_NOT_LOGON_GAMECENTER, LocalizedStrings.OK);
		}
#else
#endif		
	}
	
	public static Player[] GetFriendsInfo() {
#if UNITY_IPHONE
		if (IsAuthenticated()) {
			return GameKitXT.localPlayer.friends;
		}
		return null;
#else
		return null;
#endif		
	}

	public static void RetrieveScores(string leaderboardID, int start, int end,
									  bool friendScoreOnly, GKLeaderboardTimeScope timeScope,
									  Action<List<ScoreInfo>, bool> onRetrieveSucceeded,
									  Action<string> onRetrieveFailed) {
#if UNITY_IPHONE
		// Create leaderboard for query
		var requestLeaderboard = new GKLeaderboard();
		if (requestLeaderboard != null) {
			requestLeaderboard.category = WrapNameSpace(leaderboardID);
			if (friendScoreOnly) {
				requestLeaderboard.playerScope = GKLeaderboardPlayerScope.FriendsOnly;
			} else {
				requestLeaderboard.playerScope = GKLeaderboardPlayerScope.Global;
			}
			requestLeaderboard.timeScope = timeScope;
			requestLeaderboard.range = new NSRange((uint)start, (uint)(end - start + 1));
		
			requestLeaderboard.LoadScores((scores, error) => {
				if (error != null) {
					Debug.Log("Error retrieving scores: " + error.LocalizedDescription());
					if (onRetrieveFailed != null) {
						onRetrieveFailed(error.LocalizedDescription());	
					}
				} else {
					if (scores != null) {
						var list = new List<ScoreInfo>();
						
						string[] ids = scores.Cast<GKScore>().Select(x => x.playerID).ToArray();
						Player.LoadPlayersByIDs(ids, players => {
							for (int i = 0; i < scores.Length; i++) {
								var entry = scores[i] as GKScore;
								var player = players[i];
								
								// wrapper entry to client stream object
								var ldr = new ScoreInfo();
								ldr.name = player.alias;
								ldr.formattedScore = entry.formattedValue;
								ldr.rank = entry.rank;
								ldr.score = (int)entry.value;
								list.Add(ldr);
							}
							
							if (onRetrieveSucceeded != null) {
								onRetrieveSucceeded(list, friendScoreOnly);	
							}
						});
					} else if (onRetrieveSucceeded != null) {
						onRetrieveSucceeded(new List<ScoreInfo>(), friendScoreOnly);
					}
				}
			});
		}
#else
#endif				
	}
	
	// report a new score of active gamer to a specific leaderboard
	// leaderboardID - not gamecenter namespace but less part as "bestDistance" only
	public static void ReportScore(string leaderboardID, int score) {
#if UNITY_IPHONE
		GameKitXT.ReportScore(WrapNameSpace(leaderboardID), score);
#endif		
	}
	
	private static void AuthenticateSucceeded(object sender, EventArgs e) {
#if UNITY_IPHONE
		_authRequest = false;
		TalkingDataUtil.InitAccount(AccountType.GAME_CENTER);
#endif		
	} // End AuthenticateSucceeded

	public static void AuthenticateFailed(object sender, U3DXTErrorEventArgs e) {
#if UNITY_IPHONE
		_authRequest = false;
#endif		
	} // End AuthenticateFailed

	// Score Report
	public static void ScoreReportSucceeded (object sender, EventArgs e) {
#if UNITY_IPHONE
		if (OnScoreReported != null) {
			OnScoreReported();	
		}
#endif		
	} // End ScoreReportSucceeded	
	
	private static void ScoreReportFailed (object sender, U3DXTErrorEventArgs e) {
	} 
	 
} // End class
