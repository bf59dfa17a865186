/*
 * Localized item name and description text, deserialized per language by ItemDataManager.
 */
using System;

[Serializable]
public class ItemDescription {
    public string name;
    public string description;
}
