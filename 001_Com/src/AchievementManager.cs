using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the achievements: their data from Resources/Achievement/Data/AchievementDataList and one
/// AchievementObject each, made from the prefabs in Resources/Achievement/AchievementObjects (named
/// after their AchievementId) on first use. The objects survive scene loads and are told of each one,
/// as mission objects are; an achievement whose prefab is missing makes no progress.
/// </summary>
public static class AchievementManager
{
	private const string AchievementDataListPathInResources = "Achievement/Data/AchievementDataList";
	private const string AchievementObjectPrefabDirectoryInResources = "Achievement/AchievementObjects";
	private const string AchievementIconDirectoryInResources = "Achievement/Icons";

	/// <summary>
	/// The PlayerPrefs key prefix under which each achievement's facebookId is kept.
	/// </summary>
	private const string FacebookIdKeyPrefix = "AchievementFacebookId_";

	/// <summary>
	/// Raised once for each achievement, when its progress first reaches the target.
	/// </summary>
	public static event Action<AchievementId> AchievementCompletedEvent;

	private static List<AchievementData> _achievementDataList;
	private static Dictionary<AchievementId, AchievementObject> achievementObjectLookup;

	public static IList<AchievementData> achievementDataList {
		get {
			if (_achievementDataList == null) {
				LoadAchievementDataList();
			}
			return _achievementDataList;
		}
	}

	static AchievementManager()
	{
		CreateAchievementObjects();
		InvokeAchievementObjectOnSceneLoaded();
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		InvokeAchievementObjectOnSceneLoaded();
	}

	private static void InvokeAchievementObjectOnSceneLoaded()
	{
		foreach (var achievementObject in achievementObjectLookup.Values) {
			achievementObject.OnSceneLoaded();
		}
	}

	private static void CreateAchievementObjects()
	{
		achievementObjectLookup = new Dictionary<AchievementId, AchievementObject>();
		var container = new GameObject("AchievementObjects");
		UnityEngine.Object.DontDestroyOnLoad(container);

		foreach (var prefab in Resources.LoadAll<GameObject>(AchievementObjectPrefabDirectoryInResources)) {
			AchievementId id;
			var achievementData = Enum.TryParse(prefab.name, out id) ? GetAchievementData(id) : null;
			if (achievementData == null || prefab.GetComponent<AchievementObject>() == null) {
				Debug.LogError("No achievement for the achievement object " + prefab.name);
				continue;
			}

			var achievementObject = UnityEngine.Object.Instantiate(prefab, container.transform).GetComponent<AchievementObject>();
			achievementObject.id = id;
			achievementObject.achievementData = achievementData;
			achievementObjectLookup[id] = achievementObject;
		}
	}

	/// <summary>
	/// Reads the list from Resources, with the facebookIds saved by SaveAchievementDataList.
	/// </summary>
	public static void LoadAchievementDataList()
	{
		_achievementDataList = DataSerializer.DeserializeXmlInResources<List<AchievementData>>(AchievementDataListPathInResources);
		if (_achievementDataList == null) {
			Debug.LogError("Failed to load " + AchievementDataListPathInResources);
			_achievementDataList = new List<AchievementData>();
		}

		foreach (var achievementData in _achievementDataList) {
			string key = FacebookIdKeyPrefix + achievementData.id;
			if (PlayerPrefs.HasKey(key)) {
				achievementData.facebookId = PlayerPrefs.GetString(key);
			}
		}
	}

	/// <summary>
	/// The list itself is read-only in Resources, so only the facebookIds are saved.
	/// </summary>
	public static void SaveAchievementDataList()
	{
		foreach (var achievementData in achievementDataList) {
			if (achievementData.facebookId != null) {
				PlayerPrefs.SetString(FacebookIdKeyPrefix + achievementData.id, achievementData.facebookId);
			}
		}
		PlayerPrefs.Save();
	}

	public static AchievementData GetAchievementData(AchievementId id)
	{
		foreach (var achievementData in achievementDataList) {
			if (achievementData.id == id) {
				return achievementData;
			}
		}
		return null;
	}

	public static AchievementObject GetAchievementObject(AchievementId id)
	{
		AchievementObject achievementObject;
		achievementObjectLookup.TryGetValue(id, out achievementObject);
		return achievementObject;
	}

	/// <summary>
	/// Null when Achievement/Icons has no sprite for the id.
	/// </summary>
	public static Sprite LoadAchievementIcon(AchievementId id)
	{
		return Resources.Load<Sprite>(AchievementIconDirectoryInResources + "/" + id);
	}

	/// <summary>
	/// An achievement without an object is shown hidden.
	/// </summary>
	public static bool IsAchievementRevealed(AchievementId id)
	{
		var achievementObject = GetAchievementObject(id);
		return achievementObject != null && achievementObject.IsRevealed();
	}

	public static bool IsAchievementCompleted(AchievementId id)
	{
		var achievementObject = GetAchievementObject(id);
		return achievementObject != null && achievementObject.GetCurrentProgressPercent() >= 1.0f;
	}

	public static void OnAchievementCompleted(AchievementId id)
	{
		if (AchievementCompletedEvent != null) {
			AchievementCompletedEvent(id);
		}
	}
}
