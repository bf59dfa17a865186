/*
 * Loads item data from Resources. Raw XML definitions are indexed by asset name at startup and
 * parsed on demand, and parsed definitions and per-language descriptions are cached in
 * dictionaries. Icons, preview images, item prefabs and the default inventory are loaded on each
 * call without caching. The filtering helpers call LoadAllItemDefinitions, then narrow by item
 * type, by equipment type and character, or by purchasability. Failed loads log an error and
 * return null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ItemDataManager {
    
    /// <summary>
    /// All paths are relative to a Resources folder and carry no file extension.
    /// </summary>
    const string DefaultInventoryInfoInResources = "Items/Data/DefaultInventoryInfo";
    const string ItemDefinitionDirectoryInResources = "Items/Data/ItemDefinitions";
    const string ItemDescriptionDirectoryInResources = "Items/Data/ItemDescriptions";
    const string ItemDescriptionPrefix = "Description_";
    const string ItemIconDirectoryInResources = "Items/Images/Icons";
    const string ItemObjectDirectoryInResources = "Items/Objects";
    const string CostumePreviewImageDirectoryInResources = "Items/Images/Costumes";
	
    static Dictionary<string, TextAsset> itemDefinitionTextsLookup;
    /// <summary>
    /// Parsed definitions keyed by id; callers receive these shared instances, so changing one
    /// changes it for every caller.
    /// </summary>
    static Dictionary<string, ItemDefinition> itemDefinitionsLookup;
    /// <summary>
    /// Language, then item id, to description.
    /// </summary>
    static Dictionary<string, Dictionary<string, ItemDescription>> itemDescriptionsLookup;

    /// <summary>
    /// Runs once before first use, so the caches exist before Initialize fills the text lookup.
    /// </summary>
    static ItemDataManager() {
        itemDefinitionsLookup = new Dictionary<string, ItemDefinition>();
        itemDescriptionsLookup = new Dictionary<string, Dictionary<string, ItemDescription>>();
        Initialize();
    }

    /// <summary>
    /// Rebuilds only the raw-text lookup; definitions already parsed stay cached. Dictionary.Add
    /// throws if two definition assets share a name.
    /// </summary>
    public static void Initialize() {
        itemDefinitionTextsLookup = new Dictionary<string, TextAsset>();

        TextAsset[] itemDefinitions = Resources.LoadAll<TextAsset>(ItemDefinitionDirectoryInResources);
        foreach(TextAsset itemDefinition in itemDefinitions) {
            itemDefinitionTextsLookup.Add(itemDefinition.name, itemDefinition);
        }
    }

    /// <summary>
    /// Parses every known definition; entries that fail to load are left out.
    /// </summary>
    public static List<ItemDefinition> LoadAllItemDefinitions() {
        List<ItemDefinition> itemDefinitions = new List<ItemDefinition>();

        // Each parsed definition also loads its description for the current language.
        foreach(KeyValuePair<string, TextAsset> pair in itemDefinitionTextsLookup) {
            ItemDefinition itemDefinition = LoadItemDefinition(pair.Key);
            if(itemDefinition != null) {
                itemDefinitions.Add(itemDefinition);
            }
        }

        return itemDefinitions;
    }

    public static List<ItemDefinition> LoadItemDefinitions(ItemType itemType) {
        List<ItemDefinition> allItemDefinitions = LoadAllItemDefinitions();
        List<ItemDefinition> specifiedItemDefinitions = new List<ItemDefinition>();
        foreach(ItemDefinition itemDefinition in allItemDefinitions) {
            if(itemDefinition.itemType == itemType) {
                specifiedItemDefinitions.Add(itemDefinition);
            }
        }
        return specifiedItemDefinitions;
    }

    public static List<EquipmentDefinition> LoadEquipmentDefinitions(EquipmentType equipmentType, CharacterId characterId) {
        List<ItemDefinition> allEquipmentDefintions = LoadItemDefinitions(ItemType.Equipment);
        List<EquipmentDefinition> equipmentDefinitions = new List<EquipmentDefinition>();

        // The cast assumes every Equipment-type definition was deserialized as an
        // EquipmentDefinition; any other type there throws InvalidCastException.
        foreach(EquipmentDefinition def in allEquipmentDefintions) {
            if(def.equipmentType == equipmentType && def.IsCompatible(characterId)) {
                equipmentDefinitions.Add(def);
            }
        }

        return equipmentDefinitions;
    }

    /// <summary>
    /// Checks the parsed cache first, then parses the raw text. On success it also loads the
    /// description for the current language; on failure it logs an error and returns null. A null
    /// id makes TryGetValue throw ArgumentNullException.
    /// </summary>
    public static ItemDefinition LoadItemDefinition(string itemDefinitionId) {
        ItemDefinition itemDefinition = null;
        if(itemDefinitionsLookup.TryGetValue(itemDefinitionId, out itemDefinition) == false) {
            TextAsset itemDefinitionText = null;
            itemDefinitionTextsLookup.TryGetValue(itemDefinitionId, out itemDefinitionText);

            if(itemDefinitionText != null) {
                itemDefinition = DataSerializer.DeserializeXml<ItemDefinition>(itemDefinitionText.text.Trim());
                if(itemDefinition != null) {
                    // The asset name becomes the id, overriding any id in the XML.
                    itemDefinition.id = itemDefinitionId;
                    itemDefinitionsLookup.Add(itemDefinitionId, itemDefinition);
                }
            }
        }

        if(itemDefinition == null) {
            Debug.LogError("Failed to load item definition with id " + itemDefinitionId);
        }

        if(itemDefinition != null) {
            LoadItemDescription(itemDefinitionId);
        }

        return itemDefinition;
    }

    /// <summary>
    /// Cached per language, so switching language loads fresh descriptions; failed loads are not
    /// cached and are retried on the next call.
    /// </summary>
    public static ItemDescription LoadItemDescription(string itemId) {
        ItemDescription itemDescription = null;

        string currentLanguage = LocalizationManager.currentLanguage;

        if(itemDescriptionsLookup.ContainsKey(currentLanguage) == false) {
            itemDescriptionsLookup.Add(currentLanguage, new Dictionary<string, ItemDescription>());
        }

        if(itemDescriptionsLookup[currentLanguage].TryGetValue(itemId, out itemDescription) == false) {
            // e.g. language "en" and id "Hat" give Items/Data/ItemDescriptions/en/Description_Hat.
            string descriptionPath = string.Format("{0}/{1}/{2}{3}", ItemDescriptionDirectoryInResources, currentLanguage, ItemDescriptionPrefix, itemId);
            itemDescription = DataSerializer.DeserializeXmlInResources<ItemDescription>(descriptionPath);
            if(itemDescription != null) {
                itemDescriptionsLookup[currentLanguage].Add(itemId, itemDescription);
            }
        }

        if(itemDescription == null) {
            Debug.LogError("Failed to load item description with id " + itemId);
        }

        return itemDescription;
    }

    public static DefaultInventoryInfo LoadDefaultInventoryInfo() {
        return DataSerializer.DeserializeXmlInResources<DefaultInventoryInfo>(DefaultInventoryInfoInResources);
    }

    public static Sprite LoadItemIcon(ItemDefinition itemDefinition) {
        // Icons are looked up by item id alone, e.g. Items/Images/Icons/Hat.
        string iconPath = ItemIconDirectoryInResources + "/" + itemDefinition.id;
        Sprite itemIcon = Resources.Load<Sprite>(iconPath);
        if(itemIcon == null) {
            Debug.LogError("Failed to load item icon at Resources/" + iconPath);
        }

        return itemIcon;
    }

    public static Sprite LoadCostumePreviewImage(string itemId) {
        string costumePreviewPath = string.Format("{0}/{1}", CostumePreviewImageDirectoryInResources, itemId);
        Sprite image = Resources.Load<Sprite>(costumePreviewPath);
        if(image == null) {
            Debug.LogError("Failed to load costume preview image at Resources/" + costumePreviewPath);
        }

        return image;
    }

    public static InGameItemObject LoadItemObject(string itemId) {
        string itemObjectPath = ItemObjectDirectoryInResources + "/" + itemId;
        GameObject itemObject = Resources.Load<GameObject>(itemObjectPath);
        if(itemObject == null) {
            Debug.LogError("Failed to load item object at Resources/" + itemObjectPath);
            return null;
        }

        // Returns the component on the prefab asset itself, not on a scene instance; null if the
        // prefab lacks it.
        return itemObject.GetComponent<InGameItemObject>();
    }

    public static List<ItemDefinition> LoadPurchasableItems() {
        var items = LoadAllItemDefinitions();

        // Purchasability depends on the current player inventory, so results change as the
        // inventory does.
        return items.Where(i => i.isPurchasable).ToList();
    }

    public static string GetItemAssetSubDirectory(ItemDefinition itemDefinition) {
        // e.g. a Costume equipment gives Equipment/Costume, and GetItemAssetPath appends the id to
        // give Equipment/Costume/Hat; a Consumable gives just Consumable.
        string subDirectoryPath = itemDefinition.itemType.ToString();

        if(itemDefinition.isEquipable) {
            EquipmentDefinition equipmentDefinition = (EquipmentDefinition)itemDefinition;
            subDirectoryPath = subDirectoryPath + "/" + equipmentDefinition.equipmentType.ToString();
        }

        return subDirectoryPath;
    }

    public static string GetItemAssetPath(ItemDefinition itemDefinition) {
        return string.Format("{0}/{1}", GetItemAssetSubDirectory(itemDefinition), itemDefinition.id);
    }
    
    public static List<T> SortItemDefinitionsForStoreDisplay<T>(List<T> itemDefinitions) where T : ItemDefinition {
        // Sorts ascending by storeSortOrder, then by price; e.g. items with order/price 1/200,
        // 0/300 and 1/100 sort to 0/300, 1/100, 1/200. OrderBy is stable, so full ties keep their
        // input order.
        return itemDefinitions.OrderBy(i => i.storeSortOrder).ThenBy(i => i.purchasePrice).ToList();
    }
}
