/*
 * Leaderboard score entry that also records arena, character and player level.
 */
using UnityEngine;

[System.Serializable]
public class ArenaScoreInfo : ScoreInfo
{
    public ArenaId arenaId;
    public CharacterId characterId;
    public int playerLevel;
}
