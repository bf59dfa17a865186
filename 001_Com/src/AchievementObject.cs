using UnityEngine;

/// <summary>
/// Base class for the objects that track one achievement each. AchievementManager creates them from
/// the prefabs in Resources/Achievement/AchievementObjects, named after their AchievementId, and
/// calls OnSceneLoaded after every scene load, where subclasses listen to the messages that raise
/// their progress. Progress is read back from the saved statistics by GetCurrentProgress.
/// </summary>
public class AchievementObject : MonoBehaviour
{
	public AchievementId id { get; set; }
	public AchievementData achievementData { get; set; }

	/// <summary>
	/// Set when the progress reaches the target, so completion is announced once.
	/// </summary>
	public bool isCompleted { get; private set; }

	public virtual void OnSceneLoaded()
	{
		isCompleted = GetCurrentProgressPercent() >= 1.0f;
	}

	/// <summary>
	/// Subclasses call this when their progress may have risen.
	/// </summary>
	public void OnProgressUpdated()
	{
		if (!isCompleted && GetCurrentProgressPercent() >= 1.0f) {
			isCompleted = true;
			AchievementManager.OnAchievementCompleted(id);
		}
	}

	/// <summary>
	/// Hidden achievements show in the list without their name and description.
	/// </summary>
	public virtual bool IsRevealed()
	{
		return true;
	}

	public virtual float GetCurrentProgress()
	{
		return 0;
	}

	/// <summary>
	/// From 0 to 1; progress 3 of target 5 gives 0.6.
	/// </summary>
	public float GetCurrentProgressPercent()
	{
		if (achievementData == null || achievementData.targetProgress <= 0) {
			return 0;
		}
		return Mathf.Clamp01(GetCurrentProgress() / achievementData.targetProgress);
	}
}
