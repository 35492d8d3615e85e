/*
 * Keeps score markers along the track. Awake builds a pool of 20 markers and places the
 * personal-record marker. If the player is signed in, it also requests leaderboard scores and adds
 * one marker for each other player returned. Every marker is drawn from the pool through
 * CreateMarker.
 */
using Garlalor.Utils;
using Garlalor.WarriorMonk;
using System.Collections.Generic;
using UnityEngine;

public class ScoreMarkers : MonoBehaviour {

    [SerializeField]
    ScoreMarker _markerPrefab = null;

    ObjectRecycler _markerPool;
    ScoreMarker _personalRecordMarker;

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void ResetPersonalRecord()
    {
        // No marker appears while the best distance is 0. The record marker is created once and
        // then reused and moved on later resets.
        if (PlayerPreservation.BestDistance > 0) {
            if (_personalRecordMarker == null) {
                _personalRecordMarker = CreateMarker();
            }
            _personalRecordMarker.SetNameAndDistance(LocalizedStrings.RECORD, PlayerPreservation.BestDistance);
        }
    }

    void Awake() {
        _markerPool = new ObjectRecycler(_markerPrefab.gameObject, 20, gameObject);
        ResetPersonalRecord();
        InitFriendsScoreMarkers();
    }

    void AddMarker(string name, int distance) {
        ScoreMarker marker = CreateMarker();
        marker.SetNameAndDistance(name, distance);
    }

    ScoreMarker CreateMarker() {
        GameObject obj = _markerPool.GetNextFree();
        ScoreMarker marker = obj.GetComponent<ScoreMarker>();
        return marker;
    }

    void InitFriendsScoreMarkers() {
        if (SocialAdapter.IsAuthenticated()) {
            // Asks for entries 1 to 100 of the best-distance board; the results are handled by
            // OnRetrieveScoreSucceeded.
            SocialAdapter.RetrieveScores(PlayerPreservation.UserNetworkID, LeaderboardConfig.LeaderboardBestDistance, "米", 1, 100, true, OnRetrieveScoreSucceeded);
        }
    }
    void OnRetrieveScoreSucceeded(List<ScoreInfo> friendsInfo, bool friendScoreOnly) {
        if (friendsInfo != null) {
            for (int i = 0; i < friendsInfo.Count; i++) {
                // Skips any entry whose name equals the local user name, since the personal record
                // already has its own marker.
                if (!friendsInfo[i].name.Equals(PlayerPreservation.UserName)) {
                    ScoreInfo info = friendsInfo[i];
                    AddMarker(info.name, info.score);
                }
            }
        }
    }
}
