/*
 * Tracks two kinds of lives. Explicit lives regenerate over time: a stored LifeChargeStartTime
 * string, a one-second countdown coroutine and ChargeRemainingSeconds add a life every
 * NumOfSecondsToChargeLife until Player_MaxExplicitLives is reached. Implicit lives come from
 * friend gifts, kept as JSON in PlayerPreservation.GiftedFriends with a date and a friends list
 * that is dropped once the calendar day changes. The CanSendGift queries read the in-memory list
 * that RefreshImplicitCharge rebuilds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Garlalor.WarriorMonk;

public static class PlayerLivesManager {
	/// <summary>
	/// Each start of the countdown goes through StopCountdown first.
	/// </summary>
	private static Garlalor.Utils.Job _countdownJob;
	
	private static readonly int NumOfSecondsToChargeLife = 60 * GameConfig.Player_NumOfMinutesToChargeLife;
	
	private static List<string> _friendsAlreadySentGifts;
	
    static PlayerLivesManager() {
        _friendsAlreadySentGifts = new List<string>();
    }
    
	public static int ChargeRemainingSeconds { get; private set; }
	
	public static void RefreshCharge() {
		RefreshExplicitCharge();
		RefreshImplicitCharge();
	}
	
	public static long GetRemainingSecondsOfFullExplicitLive() {
		// Adds 8*60 seconds for each life beyond the one now charging; e.g. max 5, 3 lives and 100
		// s left give 100 + (5-3-1)*480 = 580.
		return ChargeRemainingSeconds + (GameConfig.Player_MaxExplicitLives - PlayerPreservation.NumOfLives - 1) * 8 * 60;
	}
						
    public static void RefreshExplicitCharge() {
		if (PlayerPreservation.NumOfLives < GameConfig.Player_MaxExplicitLives) {
			var ds = PlayerPreservation.LifeChargeStartTime;
            var d = string.IsNullOrEmpty(ds) ? DateTime.MinValue : DateTime.Parse(ds);
			
			// An empty stored time becomes DateTime.MinValue, so the elapsed time is huge;
			// clamping to int.MaxValue keeps the cast from overflowing.
			var secondsPassed = (int) Math.Min(int.MaxValue, (DateTime.Now - d).TotalSeconds);
			var generatedLives = secondsPassed / NumOfSecondsToChargeLife;
			if (generatedLives > 0) {
				PlayerPreservation.NumOfLives = Math.Min(GameConfig.Player_MaxExplicitLives, PlayerPreservation.NumOfLives + generatedLives);
				// Moves the start time forward by whole charge periods only, keeping the leftover
				// seconds; e.g. 300 s periods and 700 s passed add 2 lives and move the start 600
				// s, so ChargeRemainingSeconds becomes 200.
				PlayerPreservation.LifeChargeStartTime = d.AddSeconds(generatedLives * NumOfSecondsToChargeLife).ToString();
			}
			
			if (PlayerPreservation.NumOfLives < GameConfig.Player_MaxExplicitLives) {
				ChargeRemainingSeconds = 60 * GameConfig.Player_NumOfMinutesToChargeLife - (secondsPassed % NumOfSecondsToChargeLife);
				StopCountdown();
				_countdownJob = new Garlalor.Utils.Job(CountdownChargeTime());
			} else {
                PlayerPreservation.LifeChargeStartTime = DateTime.Now.ToString();
            }
			
			PlayerPreservation.Save();
		} 
    }
	
	public static void RefreshImplicitCharge() {
		Dictionary<string, object> gift;
		
		var giftedFriendsStr = PlayerPreservation.GiftedFriends;
		_friendsAlreadySentGifts.Clear();
		
		if (!string.Equals(giftedFriendsStr, string.Empty)) {
			gift = Json.Deserialize(giftedFriendsStr) as Dictionary<string, object>;
			if (gift.ContainsKey("date")) {
				var date = DateTime.Parse(gift["date"] as string);
				// A new calendar day drops the friends list, so every friend can gift again; on
				// the same day the stored names are loaded into the in-memory list.
				if (DateTime.Now.Date > date.Date) {
					gift["date"] = DateTime.Now.ToString();
					
			        if (gift.ContainsKey("friends")) {
			            gift.Remove("friends");
			        }
				} else {
			        if (gift.ContainsKey("friends")) {
			            var friends = gift["friends"] as List<object>;
						foreach (var friend in friends) {
							_friendsAlreadySentGifts.Add(friend.ToString());
						}
			        }
				}
			}
		} else {
			// With no stored record, a fresh one dated now is written.
			gift = new Dictionary<string, object>();
			gift.Add("date", DateTime.Now.ToString());
		}
		
		var newGiftedFriendsStr = Json.Serialize(gift);
		PlayerPreservation.GiftedFriends = newGiftedFriendsStr;
		PlayerPreservation.Save();
	}
    
    public static bool CanSendGiftToFriend(string friendName) {
        return !_friendsAlreadySentGifts.Contains(friendName);
    }
    
    public static bool CanSendGiftToFriends() {
        // True while fewer friends than Player_MaxImplicitLives have been recorded for today.
        return GameConfig.Player_MaxImplicitLives - _friendsAlreadySentGifts.Count > 0;
    }

    public static void ConsumeImplicitLife(string friendName) {
        if (!_friendsAlreadySentGifts.Contains(friendName)) {
            _friendsAlreadySentGifts.Add(friendName);
            
            Dictionary<string, object> gift = new Dictionary<string, object>();
            gift.Add("date", DateTime.Now);
            gift.Add("friends", _friendsAlreadySentGifts);
            var newGisedFriendsStr = Json.Serialize(gift);
            PlayerPreservation.GiftedFriends = newGisedFriendsStr;
            PlayerPreservation.Save(); 
        }
    }
    
	public static void ConsumeExplicitLife() {
		if(PlayerPreservation.NumOfLives > 0) {
			// Spending a life from full starts a fresh full-period countdown.
			if (PlayerPreservation.NumOfLives >= GameConfig.Player_MaxExplicitLives) {
				ChargeRemainingSeconds = 60 * GameConfig.Player_NumOfMinutesToChargeLife;
				PlayerPreservation.LifeChargeStartTime = DateTime.Now.ToString();
				StopCountdown();
				_countdownJob = new Garlalor.Utils.Job(CountdownChargeTime());
			}
			
			--PlayerPreservation.NumOfLives; 
			PlayerPreservation.Save();
		}
	}
			    
    public static void ChargeExplicitLife() {
		if (PlayerPreservation.NumOfLives < GameConfig.Player_MaxExplicitLives) {
	        ++PlayerPreservation.NumOfLives;
	        PlayerPreservation.Save();
		}
		if (PlayerPreservation.NumOfLives >= GameConfig.Player_MaxExplicitLives) {
			StopCountdown();
		}
    }
	
	public static void FullChargeExplicitLife() {
		PlayerPreservation.NumOfLives = GameConfig.Player_MaxExplicitLives;
		PlayerPreservation.Save();
		StopCountdown();
	}
	
	private static void StopCountdown() {
		if (_countdownJob != null) {
			_countdownJob.Kill();
		}
	}
	
	private static IEnumerator CountdownChargeTime() {
		while (ChargeRemainingSeconds > 0) {
			yield return new WaitForSeconds(1);
			--ChargeRemainingSeconds;
			// When the count reaches zero below the maximum, a life is added and the period
			// restarts; otherwise the loop ends.
			if (ChargeRemainingSeconds <= 0 && PlayerPreservation.NumOfLives < GameConfig.Player_MaxExplicitLives) {
				ChargeExplicitLife();
				ChargeRemainingSeconds = 60 * GameConfig.Player_NumOfMinutesToChargeLife;
				PlayerPreservation.LifeChargeStartTime = DateTime.Now.ToString();
			}
		}
	}
}
