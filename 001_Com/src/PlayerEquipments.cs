/*
 * Holds one equipment set per character plus one shared set. GetCharacterEquipmentSet creates and
 * stores a set for any character that lacks one, so lookups never return null but can grow the
 * list. Both collections are recreated lazily if null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class PlayerEquipments {
    private List<CharacterEquipmentSet> _characterEquipmentSets = new List<CharacterEquipmentSet>();
    private EquipmentSet _sharedEquipmentSets = new EquipmentSet();

    public List<CharacterEquipmentSet> characterEquipmentSets {
        get {
            if(_characterEquipmentSets == null) {
                _characterEquipmentSets = new List<CharacterEquipmentSet>();
            }

            return _characterEquipmentSets;
        }

        set {
            _characterEquipmentSets = value;
        }
    }

    /// <summary>
    /// XmlIgnore excludes the shared set from XML serialization.
    /// </summary>
    [XmlIgnore]
    public EquipmentSet sharedEquipmentSets {
        get {
            if(_sharedEquipmentSets == null) {
                _sharedEquipmentSets = new EquipmentSet();
            }

            return _sharedEquipmentSets;
        }

        private set {
            _sharedEquipmentSets = value;
        }
    }

    public CharacterEquipmentSet GetCharacterEquipmentSet(CharacterId characterId) {
        // Linear search; e.g. asking for a character with no set appends an empty set for it and
        // returns that set.
        CharacterEquipmentSet characterEquipmentSet = null;
        for(int i = 0; i < characterEquipmentSets.Count; i++) {
            if(characterEquipmentSets[i].characterId == characterId) {
                characterEquipmentSet = characterEquipmentSets[i];
                break;
            }
        }

        if(characterEquipmentSet == null) {
            characterEquipmentSet = new CharacterEquipmentSet();
            characterEquipmentSet.characterId = characterId;
            characterEquipmentSets.Add(characterEquipmentSet);
        }

        return characterEquipmentSet;
    }

    public bool IsEquip(CharacterId characterId, string equipmentId) {
        // This lookup can add a set, so even a read-only check can change the list.
        CharacterEquipmentSet equipmentSet = GetCharacterEquipmentSet(characterId);

        if(equipmentSet != null) {
            return equipmentSet.IsEquip(equipmentId);
        }

        return false;
    }

    /// <summary>
    /// Checks every character's set, then the shared set; true if any of them holds the id.
    /// </summary>
    public bool IsEquip(string equipmentId) {
        for(int i = 0; i < characterEquipmentSets.Count; i++) {
            if(characterEquipmentSets[i].IsEquip(equipmentId)) {
                return true;
            }
        }

        if(sharedEquipmentSets.IsEquip(equipmentId)) {
            return true;
        }

        return false;
    }
}
