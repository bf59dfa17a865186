using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scenes by name. Unless sync is set the scene loads asynchronously behind the current
/// scene's SceneTransitionController, if it has one, which shows the progress. One change at a
/// time: a request made while another is under way is ignored.
/// </summary>
public static class GameSceneManager
{
	private class Runner : MonoBehaviour {}

	private static bool isTransitioning;

	public static bool IsTransitioning()
	{
		return isTransitioning;
	}

	public static void GoToScene(string sceneName, bool sync = false)
	{
		if (isTransitioning) return;

		if (sync)
		{
			SceneManager.LoadScene(sceneName);
			return;
		}

		isTransitioning = true;
		var runner = new GameObject("GameSceneManager").AddComponent<Runner>();
		Object.DontDestroyOnLoad(runner.gameObject);
		runner.StartCoroutine(LoadingScene(sceneName, runner.gameObject));
	}

	public static void ReloadCurrentScene()
	{
		GoToScene(SceneManager.GetActiveScene().name);
	}

	private static IEnumerator LoadingScene(string sceneName, GameObject runner)
	{
		var transition = Object.FindObjectOfType<SceneTransitionController>();
		if (transition != null)
		{
			transition.Show();
			yield return transition.WaitForReady();
		}

		AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
		while (operation != null && !operation.isDone)
		{
			if (transition != null) transition.UpdateLoadingProgress(operation.progress);
			yield return null;
		}

		isTransitioning = false;
		Object.Destroy(runner);
	}
}
