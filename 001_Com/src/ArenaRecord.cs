using System;

/// <summary>
/// The player's best run in an arena, kept in the save data.
/// </summary>
[Serializable]
public class ArenaRecord
{
    public ArenaId arenaId;
    public int clearedRound;
    public float timeUsed;
    public int score;

    /// <summary>
    /// The character and the player level of the run, posted with the score to the ranking.
    /// </summary>
    public CharacterId characterId;
    public int playerLevel;
}
