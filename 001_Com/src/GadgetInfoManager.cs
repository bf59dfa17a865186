/*
 * Loads the gadget table from an XML resource once, in the static constructor on first use of the
 * class, and serves it as a list and as a lookup by GadgetId. Icons and prefabs are loaded from
 * Resources by path, using the GadgetId's enum name as the file name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class GadgetInfoManager
{
	// Private Variables
	private const string GadgetDataFileInResources = "Data/GadgetData";
	private const string GadgetIconDirectoryInResources = "Gadgets/Icons";
	private const string GadgetPrefabDirectoryInResources = "Gadgets/Prefabs";
	
	private static List<GadgetInfo> gadgetInfoList;
	private static Dictionary<GadgetId, GadgetInfo> gadgetInfoLookup;
	
	// Static Constructor
	static GadgetInfoManager ()
	{
		Initialize();
	}
	
	// Initialization Method
	private static void Initialize ()
	{
		gadgetInfoList = DataSerializer.DeserializeXmlInResources<List<GadgetInfo>>(GadgetDataFileInResources);
		// On a failed load the lookup is never built, so gadgetInfoLookup stays null and
		// GetAllGadgetInfo and GetPlayerGadgetInfo return null.
		if (gadgetInfoList == null)
		{
			Debug.LogError("Failed to load gadget data in Resources/" + GadgetDataFileInResources);
			return;
		}
		
		gadgetInfoLookup = new Dictionary<GadgetId, GadgetInfo>();
		foreach (var gadgetInfo in gadgetInfoList)
		{
			// Indexer assignment lets a repeated id overwrite the earlier entry in the lookup,
			// while the list keeps both.
			gadgetInfoLookup[gadgetInfo.id] = gadgetInfo;
		}
	}
	
	// Methods
	public static List<GadgetInfo> GetAllGadgetInfo()
	{
		return gadgetInfoList;
	}
	
	public static GadgetInfo GetGadgetInfo(GadgetId gadgetId)
	{
		GadgetInfo info = null;
		// An unknown id leaves info null, so callers get null rather than an exception.
		gadgetInfoLookup.TryGetValue(gadgetId, out info);
		return info;
	}
	
	public static List<GadgetInfo> GetPlayerGadgetInfo(CharacterId characterId)
	{
		if (gadgetInfoList == null)
			return null;
		
		// Builds a new list on each call, in file order; a character with no gadgets gets an empty
		// list.
		return gadgetInfoList.Where(i => i.characterId == characterId).ToList();
	}
	
	public static Sprite LoadGadgetIcon (GadgetId gadgetId)
	{
		// The path is the icon directory plus the id's enum name; Resources.Load returns null when
		// no sprite is there.
		var iconPath = string.Format("{0}/{1}", GadgetIconDirectoryInResources, gadgetId.ToString());
		return Resources.Load<Sprite>(iconPath);
	}
	
	public static GameObject LoadGadgetPrefab (GadgetId gadgetId)
	{
		var prefabPath = string.Format("{0}/{1}", GadgetPrefabDirectoryInResources, gadgetId.ToString());
		return Resources.Load<GameObject>(prefabPath);
	}
}
