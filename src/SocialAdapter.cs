/*
 * Reports scores and fetches leaderboards for the logged-in player through LeaderboardStub. Login
 * state, user name and ID are read from PlayerPreservation. ReportScore first stores a score as
 * unsent, then SendUnsentScores tries to deliver it, and a successful reply clears the stored
 * value, so a score that cannot be sent stays stored until a later send succeeds. Retrieval hands
 * the raw JSON reply to OnRetrieveScoreSucceeded, which turns it into a ranked ScoreInfo list for
 * the caller's callback.
 */
using System;
using System.Collections.Generic;
using Garlalor.WarriorMonk;
using MiniJSON;
using UnityEngine;

public static class SocialAdapter
{
	////////////////////////////////////////////////////////////////////////
	#region Public Interface

	public static string UserName { get { return PlayerPreservation.UserName; } }
	public static string UserID { get { return PlayerPreservation.UserNetworkID; } }
	
	public static void Authenticate()
	{
        // do nothing here, because we can't detect if player log in has succeeded.
        // Call IsAuthenticated to check after player log in.
	}

    public static bool IsAuthenticated()
    {
        return PlayerPreservation.IsPlayerLoggedIn;
    }

    public static bool IsOnline()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void ShowLeaderboardUI() { }

    public static void ReportScore(string leaderboardID, int score)
    {
        // Scores from a player who is not logged in are dropped, not stored.
        if(IsAuthenticated())
        {
            PlayerPreservation.SetUnsentScore(leaderboardID, score);

            SendUnsentScores(leaderboardID);
        }
    }
    
	public static void RetrieveScores(string userID, string leaderboardID, string suffix, int start, int end, bool friendScoreOnly,
                                      Action<List<ScoreInfo>, bool> onRetrieveSucceeded, Action<string> onRetrieveFailed = null)
	{
        // Friend results are always ranked from 1, since that request takes no start; global
        // results are ranked from start.
        if (friendScoreOnly)
        {
            LeaderboardStub.RetrieveScoresOfFriends(userID, leaderboardID,
                                                    (res) => { OnRetrieveScoreSucceeded(1, res, suffix, true, onRetrieveSucceeded); }, onRetrieveFailed);
        }
        else
        {
            LeaderboardStub.RetrieveScores(leaderboardID, start, end,
                                           (res) => { OnRetrieveScoreSucceeded(start, res, suffix, false, onRetrieveSucceeded); }, onRetrieveFailed);
        }
    }

    #endregion Public Interface
    ////////////////////////////////////////////////////////////////////////
    #region Privates

    private static string _curLeaderboardID = null;

    private static void SendUnsentScores(string leaderboardID)
    {
        // When offline or logged out nothing is sent, and the stored score waits for a later call.
        if(IsAuthenticated() && IsOnline())
        {
            int unsentScore = PlayerPreservation.GetUnsentScore(leaderboardID);

            // A stored value of zero or less is never sent; it is cleared instead.
            if (unsentScore > 0)
            {
                // Each reply sets the held leaderboard ID to its own board before
                // OnReportScoreSucceeded clears it. No failure callback is passed, so a failed send
                // leaves the score stored.
                _curLeaderboardID = leaderboardID;

                LeaderboardStub.ReportScore(PlayerPreservation.UserNetworkID, leaderboardID, unsentScore,
                    (res) => { _curLeaderboardID = leaderboardID; OnReportScoreSucceeded(); }, null);
            }
            else
            {
                PlayerPreservation.ClearUnsentScore(leaderboardID);
            }
        }
    }

    private static void OnReportScoreSucceeded()
    {
        if(_curLeaderboardID != null)
        {
            PlayerPreservation.ClearUnsentScore(_curLeaderboardID);
        }
    }

    private static void OnRetrieveScoreSucceeded(int startRank, string scoreData, string suffix, bool friendScoreOnly, Action<List<ScoreInfo>, bool> onRetrieveSucceeded)
    {
        // Expects a JSON array of objects with "name" and "score". Anything else deserializes to
        // null, and then neither callback is called.
        List<object> userData = Json.Deserialize(scoreData) as List<object>;

        if(userData != null)
        {
            List<ScoreInfo> scoreList = new List<ScoreInfo>();
            for (int i = 0; i < userData.Count; ++i)
			{
				Dictionary<string, object> score = userData[i] as Dictionary<string, object>;

                // Ranks follow array order: with start 11, the third entry (i = 2) gets rank 13.
                int rank = startRank + i;
                string name = score["name"].ToString();
                string scoreStr = score["score"].ToString();

				var leaderboardEntry = new ScoreInfo();
				leaderboardEntry.name = name;
				leaderboardEntry.rank = rank;
				// The display string keeps the server's text and appends the suffix, while score
				// is that same text parsed as an int.
				leaderboardEntry.formattedScore = scoreStr + suffix;
				leaderboardEntry.score = int.Parse(scoreStr);
				scoreList.Add(leaderboardEntry);
			}

            if(onRetrieveSucceeded != null)
            {
                onRetrieveSucceeded(scoreList, friendScoreOnly);
            }
        }
    }

    #endregion Privates
}
