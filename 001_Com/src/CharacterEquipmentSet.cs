/*
 * An equipment set tagged with its character id, which PlayerEquipments matches when it looks a
 * set up.
 */
using System.Xml.Serialization;

[System.Serializable]
public class CharacterEquipmentSet : EquipmentSet {
    public CharacterId characterId;
}
