/// <summary>
/// Equipment kinds and targets, and a slot that is empty when its id is null or empty.
/// </summary>
public enum EquipmentType {
    Costume
}

public enum EquipmentTarget{
    Character,
    Shared
}

[System.Serializable]
public class EquipmentSlot {
    public string equipmentId;

    public bool isEmpty { get { return string.IsNullOrEmpty(equipmentId); } }
}
