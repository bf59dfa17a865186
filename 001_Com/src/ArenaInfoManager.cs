using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static lookup over the arenas loaded once from Resources when the class is first touched, and
/// the loaders of the arena mode's images.
/// </summary>
public static class ArenaInfoManager
{
	// Private Variables
	private const string ArenaDataFileInResources = "Data/ArenaData";
	private const string CharacterSelectionImageDirectoryInResources = "Arena/CharacterSelection";
	private const string ArenaPreviewImageDirectoryInResources = "Arena/Previews";
	private const string PlayerPortraitDirectoryInResources = "Arena/Portraits";

	public static List<ArenaInfo> arenaInfoList { get; private set; }
	private static Dictionary<ArenaId, ArenaInfo> arenaInfoLookup;

	// Static Constructor
	static ArenaInfoManager ()
	{
		Initialize();
	}

	// Initialization Method
	private static void Initialize ()
	{
		arenaInfoList = DataSerializer.DeserializeXmlInResources<List<ArenaInfo>>(ArenaDataFileInResources);
		if (arenaInfoList == null)
		{
			Debug.LogError("Failed to load arena data in Resources/" + ArenaDataFileInResources);
			arenaInfoList = new List<ArenaInfo>();
		}

		arenaInfoLookup = new Dictionary<ArenaId, ArenaInfo>();
		foreach (var arenaInfo in arenaInfoList)
		{
			arenaInfoLookup[arenaInfo.arenaId] = arenaInfo;
		}
	}

	// Methods
	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public static ArenaInfo GetArenaInfo(ArenaId arenaId)
	{
		ArenaInfo info = null;
		arenaInfoLookup.TryGetValue(arenaId, out info);
		return info;
	}

	// The image file names must match the enum member names exactly.
	public static Sprite LoadCharacterSelectionImage (CharacterId characterId)
	{
		return Resources.Load<Sprite>(string.Format("{0}/{1}", CharacterSelectionImageDirectoryInResources, characterId.ToString()));
	}

	public static Sprite LoadArenaPreviewImage (ArenaId arenaId)
	{
		return Resources.Load<Sprite>(string.Format("{0}/{1}", ArenaPreviewImageDirectoryInResources, arenaId.ToString()));
	}

	public static Sprite LoadPlayerPortrait (CharacterId characterId)
	{
		return Resources.Load<Sprite>(string.Format("{0}/{1}", PlayerPortraitDirectoryInResources, characterId.ToString()));
	}
}
