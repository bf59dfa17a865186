/*
 * Serializable leaderboard entry holding a user, a score and a rank.
 */
using UnityEngine;

[System.Serializable]
public class ScoreInfo
{
    public string userId;
    public string userName;
    public int score;
    public int rank;
}
