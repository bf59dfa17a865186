using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public static class LevelInfoManager
{
	/// <summary>
	/// Level scenes start after this many build entries, so level 1 is build index 5.
	/// </summary>
	private const int LevelSceneIndexOffset = 4;
	
	private const string LevelInfoDirectoryInResources = "LevelInfo";
	private const string PrefixLevelInfo = "LevelInfo_";
	
	private const string LevelResultBenchmarkListInResources = "Data/LevelResultBenchmarkList";
	
	private static List<LevelResultBenchmark> levelResultBenchmarkList;
	
	static LevelInfoManager ()
	{
		Initialize();
	}
	
	private static void Initialize ()
	{
		levelResultBenchmarkList = DataSerializer.DeserializeXmlInResources<List<LevelResultBenchmark>>(LevelResultBenchmarkListInResources);
		if (levelResultBenchmarkList == null)
		{
			Debug.LogError("Failed to load level result benchmark list in Resources/" + LevelResultBenchmarkListInResources);
		}
	}

	/// <summary>
	/// Example: level 3 maps to build index 7.
	/// </summary>
	public static int GetLevelSceneIndex (int level)
	{
		return level + LevelInfoManager.LevelSceneIndexOffset;
	}
	
	/// <summary>
	/// Subtracts the leading scenes plus one more from all the scenes, those that come in bundles
	/// (not in the build settings) too; with 12 scenes this gives 7 levels.
	/// </summary>
	public static int GetLevelTotal ()
	{
		return ProjectConstants.Scenes.AllScenes.Length - LevelInfoManager.LevelSceneIndexOffset - 1;
	}
	
	/// <summary>
	/// A level is in the build when its scene index is within the build settings.
	/// </summary>
	public static bool IsLevelEnabledInBuild (int level)
	{
		return GetLevelSceneIndex(level) < SceneManager.sceneCountInBuildSettings;
	}

	public static string GetLevelSceneName (int level)
	{
		return ProjectConstants.Scenes.AllScenes[GetLevelSceneIndex(level)];
	}

	public static int GetCurrentLevel ()
	{
		// Returns zero or negative when the active scene is not a level scene. A scene from a bundle
		// has no build index, so its place in AllScenes is taken.
		return System.Array.IndexOf(ProjectConstants.Scenes.AllScenes, SceneManager.GetActiveScene().name) - LevelInfoManager.LevelSceneIndexOffset;
	}
	
	/// <summary>
	/// Builds a path like "LevelInfo/LevelInfo_3"; the result is null when that file is absent.
	/// </summary>
	public static LevelInfo LoadLevelInfo (int level)
	{
		var filePath = string.Format("{0}/{1}{2}", LevelInfoDirectoryInResources, PrefixLevelInfo, level.ToString());
		return DataSerializer.DeserializeXmlInResources<LevelInfo>(filePath);
	}
	
	/// <summary>
	/// Linear scan returning the first matching level, or null if none matches or the list failed
	/// to load.
	/// </summary>
	public static LevelResultBenchmark GetLevelResultBenchmark (int level)
	{
		if (levelResultBenchmarkList != null)
		{
			for (int i = 0; i < levelResultBenchmarkList.Count; ++i)
			{
				if (levelResultBenchmarkList[i].level == level)
					return levelResultBenchmarkList[i];
			}
		}
		return null;
	}
}

[System.Serializable]
public class LevelInfo
{
	public int level;
	public string briefing;
	public string objective;
}

[System.Serializable]
public class LevelResultBenchmark
{
	public int level;
	public float clearTime;
}
