using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One arena of the arena mode, a row of Data/ArenaData: its name, the fee paid to enter it and
/// the characters that may fight in it.
/// </summary>
[System.Serializable]
public class ArenaInfo
{
    public ArenaId arenaId;
    public string name;
    public int entranceFee;

    public List<CharacterId> selectableCharacterIds = new List<CharacterId>();

    /// <summary>
    /// True when the player has the crons for the entrance fee.
    /// </summary>
    public bool CanEnter()
    {
        return GameDataManager.gameData.currency >= entranceFee;
    }

    /// <summary>
    /// The selectable characters the player has already met in the story. Never empty: with none
    /// met yet, all the selectable characters are returned.
    /// </summary>
    public List<CharacterId> GetSelectableAndAvailableCharacterIds()
    {
        var characterIds = selectableCharacterIds.FindAll(id => GameDataManager.gameData.IsCharacterDebuted(id));
        if (characterIds.Count <= 0)
            characterIds = new List<CharacterId>(selectableCharacterIds);

        return characterIds;
    }
}
