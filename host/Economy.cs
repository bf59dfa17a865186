using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The economy's screens as the game shows them: Title's daily reward panel (its three rewards, a
/// button each), the Advertisement scene with its no-ads offer, the in-app purchases' and the ads'
/// managers that Preloading keeps, and the prefabs the game loads by path: the reward panel
/// (UI/RewardPanel), which any scene opens when a reward is granted, the daily reward event
/// (GameEvents/DailyRewardEvent) and the store event (GameEvents/ProceedStoreEvent, played once),
/// whose panel Title and LevelSelection hold.
/// </summary>
public static class Economy
{
	public static void Register()
	{
		EngineHost.sceneBuilders["Advertisement"] = BuildAdvertisement;
		EngineHost.prefabs["GameEvents/DailyRewardEvent"] = Scenes.Prefab(go => {
			go.name = "DailyRewardEvent";
			go.AddComponent<DailyRewardEvent>();
		});
		EngineHost.prefabs["GameEvents/ProceedStoreEvent"] = Scenes.Prefab(go => {
			go.name = "ProceedStoreEvent";
			go.AddComponent<ProceedStoreEvent>().playOneTimeOnly = true;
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

	/// <summary>The managers kept from Preloading on: in-app purchases and ads (Unity Ads).</summary>
	public static void BuildServices()
	{
		new GameObject("IAPManager").AddComponent<IAPManager>();
		new GameObject("MobileAdsManager").AddComponent<MobileAdsManager>();
	}

	/// <summary>The scene between two scenes: an interstitial ad, then the no-ads offer in a message box.</summary>
	static void BuildAdvertisement()
	{
		Scenes.BuildMessageBox(new GameObject("Canvas").transform);
		var scene = new GameObject("AdvertisementScene").AddComponent<AdvertisementSceneController>();
		scene.messageProcessingPurchase = "Processing the purchase...";
		scene.messagePurchaseSucceeded = "The ads are removed. Thank you!";
		scene.messagePurchaseFailed = "The purchase did not go through.";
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

	/// <summary>The panel that the store event shows: its text, the button to the Store scene and ButtonLater.</summary>
	public static void BuildProceedStorePanel(Transform canvas)
	{
		Scenes.BuildView<UIViewController>(canvas, "ProceedStorePanel", (panel, view) => {
			Scenes.Text(view, "Text", "New items and costumes are in the store.");
			Scenes.Child(view, "ButtonStore").AddComponent<Button>().onClick.AddListener(() => GameSceneManager.GoToScene("Store", sync: false));
			Scenes.Child(view, "ButtonLater").AddComponent<Button>().onClick.AddListener(panel.Close);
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
