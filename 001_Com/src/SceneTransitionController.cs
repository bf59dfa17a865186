using UnityEngine;

/// <summary>
/// A view shown while something loads; GameSceneManager shows it during a scene change and reports
/// the loading progress (0..1) to it.
/// </summary>
public class SceneTransitionController : UIViewController
{
	public virtual void UpdateLoadingProgress(float progress)
	{
	}
}
