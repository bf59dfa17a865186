/*
 * Loads the enemy list from an XML resource when the static class is first used, and indexes it by
 * enemy id for lookups. Icons are loaded separately, by id, from a resource folder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EnemyInfo
{
	public EnemyId id;
	public string name;
}

public static class EnemyInfoManager
{
	private const string EnemyDataFileInResources = "Data/EnemyData";
	private const string EnemyIconDirectoryInResources = "Enemy/Icons";

	private static List<EnemyInfo> enemyInfoList;
	private static Dictionary<EnemyId, EnemyInfo> enemyInfoLookup;

	static EnemyInfoManager()
	{
		Initialize();
	}

	private static void Initialize()
	{
		enemyInfoList = DataSerializer.DeserializeXmlInResources<List<EnemyInfo>>(EnemyDataFileInResources);

		// If the load fails, both the list and the lookup stay null.
		if (enemyInfoList == null) {
			Debug.LogError("Failed to load enemy data in Resources/" + EnemyDataFileInResources);
			return;
		}

		enemyInfoLookup = new Dictionary<EnemyId, EnemyInfo> ();
		foreach (var enemyInfo in enemyInfoList) {
			// Indexer assignment means a later entry with a duplicate id replaces the earlier one
			// instead of throwing.
			enemyInfoLookup [enemyInfo.id] = enemyInfo;
		}
	}

	public static List<EnemyInfo> GetAllEnemyInfo()
	{
		return enemyInfoList;
	}

	public static EnemyInfo GetEnemyInfo(EnemyId enemyId)
	{
		EnemyInfo enemyInfo = null;
		// An id that is not in the lookup gives null rather than an exception.
		enemyInfoLookup.TryGetValue (enemyId, out enemyInfo);
		return enemyInfo;
	}

	public static Sprite LoadEnemyIcon(EnemyId enemyId)
	{
		// The sprite path is the icon folder plus the enum name, for example Enemy/Icons/ followed
		// by the id's name.
		var path = string.Format("{0}/{1}", EnemyIconDirectoryInResources, enemyId.ToString());
		return Resources.Load<Sprite> (path);
	}
}
