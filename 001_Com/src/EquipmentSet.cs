/*
 * Keeps a list of equipped item ids and enforces per-type rules when equipping. Unless the
 * definition allows several of a type, Equip drops other items of that type before adding.
 * Unequip(type) and GetEquipment resolve each stored id through ItemDataManager to learn its type.
 * The list is created lazily, so the property never returns null.
 */
using System.Collections.Generic;

[System.Serializable]
public class EquipmentSet {
    
    protected List<string> _equipments;
    public List<string> equipments {
        get {
            if(_equipments == null) {
                _equipments = new List<string>();
            }
            return _equipments;
        }

        protected set {
            _equipments = value;
        }
    }

    public void Equip(EquipmentDefinition equipmentDefinition) {
        // Equip never adds the same id twice.
        if(IsEquip(equipmentDefinition.id)) {
            return;
        }

        // If equipment can only have one of the same type equipped,
        // then unequip all the equipment of the same type first.
        // That means there should be only one equipped item per type.
        // e.g. Only one costume, weapon, etc.
        if(equipmentDefinition.canEquipMultipleOfSameType == false) {
            // e.g. with costume A equipped, equipping costume B removes A first, leaving [B].
            Unequip(equipmentDefinition.equipmentType);
        }

        equipments.Add(equipmentDefinition.id);
    }

    public void Unequip(EquipmentType equipmentType) {
        // Ids are collected first and removed afterward, since removing from the list while
        // indexing through it would skip elements.
        List<string> equipmentIdsToUnequip = new List<string>();

        for(int i = 0; i < equipments.Count; i++) {
            string id = equipments[i];
            // An id with no loadable definition logs an error in ItemDataManager and stays
            // equipped.
            EquipmentDefinition equipmentDefinition = ItemDataManager.LoadItemDefinition(id) as EquipmentDefinition;

            if(equipmentDefinition != null && equipmentDefinition.equipmentType == equipmentType) {
                equipmentIdsToUnequip.Add(id);
            }
        }

        for(int i = 0; i < equipmentIdsToUnequip.Count; i++) {
            Unequip(equipmentIdsToUnequip[i]);
        }
    }

    public void Unequip(string equipmentId) {
        equipments.Remove(equipmentId);
    }

    public bool IsEquip(string equipmentId) {
        if(string.IsNullOrEmpty(equipmentId)) {
            return false;
        }
        
        return equipments.Contains(equipmentId);
    }

    public string GetEquipment(EquipmentType equipmentType) {
        if(equipments == null) {
            return null;
        }

        for(int i = 0; i < equipments.Count; i++) {
            // Returns the first matching id in list order, or null if none matches.
            EquipmentDefinition equipmentDefinition = ItemDataManager.LoadItemDefinition(equipments[i]) as EquipmentDefinition;
            if(equipmentDefinition != null) {
                if(equipmentDefinition.equipmentType == equipmentType) {
                    return equipments[i];
                }
            }
        }

        return null;
    }
}
