/*
 * Extends an item definition with an equipment type, a character-or-shared target, a flag allowing
 * several of one type at once, and a list of characters that may use it.
 */
using System.Collections.Generic;

[System.Serializable]
public class EquipmentDefinition : ItemDefinition {
    public EquipmentType equipmentType;
    public EquipmentTarget equipmentTarget;
    public bool canEquipMultipleOfSameType;
    public List<CharacterId> compatibleCharacters = new List<CharacterId>();

    public EquipmentDefinition() { }

    public EquipmentDefinition(string id, EquipmentType equipmentType) {
        this.id = id;
        this.equipmentType = equipmentType;
        itemType = ItemType.Equipment;
    }

    public bool IsCompatible(CharacterId characterId) {
        // A null list means no character is compatible.
        if(compatibleCharacters == null) {
            return false;
        }

        return compatibleCharacters.Contains(characterId);
    }
}
