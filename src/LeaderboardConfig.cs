/*
 * String identifiers for the leaderboards and a namespace string, kept in one place.
 */
using UnityEngine;

public static class LeaderboardConfig
{
    public static readonly string LeaderboardBestDistance = "best_distance";
    public static readonly string LeaderboardTotalDistance = "total_distance";
    public static readonly string LeaderboardBestWoodenfish = "best_woodenfish";
    public static readonly string LeaderboardTotalGoldenLeaf = "total_golden_leaf";

    public static readonly string GamecenterNamespace = "quaratro";
}
