using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The economy's screens as the game shows them: Title's daily reward panel (its three rewards, a
/// button each), and the prefabs the game loads by path: the reward panel (UI/RewardPanel), which
/// any scene opens when a reward is granted, and the daily reward event (GameEvents/DailyRewardEvent).
/// </summary>
public static class Economy
{
	public static void RegisterPrefabs()
	{
		EngineHost.prefabs["GameEvents/DailyRewardEvent"] = Scenes.Prefab(go => {
			go.name = "DailyRewardEvent";
			go.AddComponent<DailyRewardEvent>();
		});
		EngineHost.prefabs["UI/RewardPanel"] = Scenes.Prefab(go => {
			go.name = "RewardPanel";
			var panel = go.AddComponent<RewardPanelController>();
			var view = Scenes.Child(go.transform, "View");
			view.SetActive(false);
			panel.view = panel.panel = view.transform;
			panel.textReward = Scenes.Child(view.transform, "TextReward").AddComponent<Text>();
			Scenes.Child(view.transform, "ButtonOk").AddComponent<Button>();
			go.AddComponent<CloseOnClick>();
		});
	}

	public static void BuildDailyRewardPanel(Transform canvas)
	{
		Scenes.BuildView<DailyRewardPanelController>(canvas, "DailyRewardPanel", (panel, view) => {
			panel.textRewards = new[] { 0, 1, 2 }.Select(i => {
				var button = Scenes.Child(view, "ButtonReward" + (i + 1)).AddComponent<Button>();
				button.onClick.AddListener(() => panel.OnRewardButtonClicked(i));
				return Scenes.Child(button.transform, "Text").AddComponent<Text>();
			}).ToArray();
		});
	}

	/// <summary>
	/// What the prefab's button is wired to in the editor (a copy starts with no listeners): its
	/// ButtonOk closes the view.
	/// </summary>
	sealed class CloseOnClick : MonoBehaviour
	{
		void Awake()
		{
			var view = GetComponent<ViewController>();
			GetComponentsInChildren<Button>(true).First(b => b.name == "ButtonOk").onClick.AddListener(view.Close);
		}
	}
}
