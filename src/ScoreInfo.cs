/*
 * One leaderboard entry: player name, raw and display score, and rank.
 */
using UnityEngine;

public struct ScoreInfo
{
    public string name;
    public int score;
    public string formattedScore;
    public int rank;
}
