using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online services as the scenes hold them: the app's Facebook manager in Preloading (kept
/// across scenes), Title's ranking screen (Facebook log-in, the friends' scores, the player's
/// details and share) and the server's pop-up message, the levels' posters and result's share
/// button, and the Resources prefabs the game loads (the pop-up message event, the rewarded-ad and
/// rate-app panels). The Store scene has no classes in this code: it loads empty.
/// </summary>
public static class OnlineScenes
{
	public static void Register()
	{
		EngineHost.prefabs["GameEvents/PopUpMessageEvent"] = Scenes.Prefab(go => {
			go.name = "PopUpMessageEvent";
			go.AddComponent<PopUpMessageEvent>();
		});
		EngineHost.prefabs["UI/RewardedAdPanel"] = Scenes.Prefab(go => {
			go.name = "RewardedAdPanel";
			Scenes.Text(PanelView(go.AddComponent<RewardedAdPanelController>()), "TextLoading", "Loading the video...");
		});
		EngineHost.prefabs["UI/RateAppPanel"] = Scenes.Prefab(go => {
			go.name = "RateAppPanel";
			var panel = go.AddComponent<RateAppPanelController>();
			var view = PanelView(panel);
			Scenes.Text(view, "TextRate", "Enjoying the game? Rate it!");
			panel.messageRequestFeedback = "Would you tell us how to make it better?";
			panel.stars = new Toggle[5];
			for (int i = 0; i < panel.stars.Length; i++)
			{
				panel.stars[i] = Scenes.Child(view, "Star" + (i + 1)).AddComponent<Toggle>();
			}
			Scenes.Child(view, "ButtonRate").AddComponent<Button>().onClick.AddListener(panel.Rate);
			Scenes.Child(view, "ButtonSkip").AddComponent<Button>().onClick.AddListener(panel.Skip);
		});
	}

	/// <summary>A prefab's panel: the controller on its root, its hidden view.</summary>
	static Transform PanelView(ViewController panel)
	{
		var view = Scenes.Inactive("View", panel.transform);
		panel.view = view.transform;
		return view.transform;
	}

	/// <summary>The app's Facebook SDK start and manager, in the first scene.</summary>
	public static void BuildServices()
	{
		new GameObject("MainApplication").AddComponent<MainApplicationController>();
		new GameObject("FacebookGameServicesManager").AddComponent<FacebookGameServicesManager>();
	}

	/// <summary>
	/// Title's ranking screen (opened by ButtonRanking) and the pop-up message view that the pop-up
	/// message event shows.
	/// </summary>
	public static void BuildTitle(Transform canvas, PlayerCronPanelController cronPanel)
	{
		var ranking = Scenes.Inactive("RankingPanel", canvas);
		Scenes.Child(canvas, "ButtonRanking").AddComponent<Button>().onClick.AddListener(() => ranking.SetActive(true));
		Scenes.Child(ranking.transform, "ButtonClose").AddComponent<Button>().onClick.AddListener(() => ranking.SetActive(false));
		var controller = ranking.AddComponent<RankingPanelController>();
		controller.facebookLoginPanelController = Scenes.BuildLoginPanel(ranking.transform, "Log in to Facebook to see your friends' scores.");
		controller.loadingViewController = Scenes.BuildLoadingView(ranking.transform, "Loading...", "The ranking could not be loaded.");
		controller.rankingDetailsPanelController = Scenes.BuildView<RankingDetailsPanelController>(ranking.transform, "RankingDetailsPanel", (details, view) => {
			details.textRank = Scenes.Child(view, "TextRank").AddComponent<Text>();
			details.textName = Scenes.Child(view, "TextName").AddComponent<Text>();
			details.textScore = Scenes.Child(view, "TextScore").AddComponent<Text>();
			var share = Scenes.Inactive("ButtonShare", view);
			details.buttonShare = share.AddComponent<Button>();
			var shareScore = share.AddComponent<ShareScoreButton>();
			shareScore.messageFormat = "I scored {0}. Can you beat it?";
			shareScore.title = "Beat my score";
			shareScore.rankingDetailsPanelController = details;
			share.SetActive(true);
		});

		controller.rankingItemListController = BuildRankingList(ranking.transform);

		Scenes.BuildView<PopUpMessageViewController>(canvas, "PopUpMessageView", (popUp, view) => {
			popUp.cronPanelController = cronPanel;
			popUp.messageImage = Scenes.Child(view, "Image").AddComponent<RawImage>();
			popUp.messageImageAspectRatioFitter = popUp.messageImage.gameObject.AddComponent<AspectRatioFitter>();
			var button = Scenes.Child(view, "ButtonPopUp");
			popUp.textButton = Scenes.Child(button.transform, "Text").AddComponent<Text>();
			button.AddComponent<Button>().onClick.AddListener(popUp.OnButtinClick);
		});
	}

	/// <summary>
	/// A level's posters over the course (x 6 and 16), which show the server's poster for the level.
	/// </summary>
	public static void BuildPosters()
	{
		var manager = Scenes.Inactive("Posters");
		var posters = manager.AddComponent<PosterObjectManager>();
		posters.posterObjects = new[] { 6f, 16f }.Select(x => {
			var poster = Scenes.Child(manager.transform, "Poster");
			poster.transform.position = new Vector3(x, 3f, 4f);
			poster.AddComponent<MeshRenderer>();
			return poster.AddComponent<PosterObject>();
		}).ToArray();
		manager.SetActive(true);
	}

	/// <summary>The level result's share button, which shares the score through the Facebook SDK's feed.</summary>
	public static void BuildShareScore(LevelResultViewController result)
	{
		var button = Scenes.Inactive("ButtonShare", result.view);
		var share = result.facebookShareScore = button.AddComponent<FacebookShareScore>();
		share.useFacebookSdkFeedShare = true;
		share.Link = share.Picture = "http://game-server.example/";
		share.Name = "A new score";
		share.Caption = "Scored {0} on level {1}";
		share.Description = "Can you beat it?";
		button.AddComponent<Button>().onClick.AddListener(result.Share);
		button.SetActive(true);
	}

	/// <summary>A ranking list: a row a score, with its rank, name, score and picture, the top three and the player's own marked.</summary>
	public static RankingItemListController BuildRankingList(Transform parent)
	{
		var list = Scenes.Child(parent, "RankingList").AddComponent<RankingItemListController>();
		list.scroller = list.gameObject.AddComponent<ScrollRect>();
		list.itemContainer = Scenes.Child(list.transform, "Items").transform;
		list.listItemPrefab = Scenes.Prefab(go => {
			go.name = "RankingItem";
			var item = go.AddComponent<RankingListItem>();
			item.textRank = Scenes.Child(go.transform, "TextRank").AddComponent<Text>();
			item.textName = Scenes.Child(go.transform, "TextName").AddComponent<Text>();
			item.textScore = Scenes.Child(go.transform, "TextScore").AddComponent<Text>();
			item.imagePicture = Scenes.Child(go.transform, "Picture").AddComponent<RawImage>();
			item.topRankGradient = Scenes.Child(go.transform, "TopRankGradient").AddComponent<Image>();
			item.currentUserScoreOutline = Scenes.Child(go.transform, "CurrentUserOutline").AddComponent<Image>();
			item.selectionHighlight = Scenes.Child(go.transform, "SelectionHighlight").AddComponent<Image>();
			item.canvasGroup = go.AddComponent<CanvasGroup>();
			item.template_rank1 = item.template_rank2 = item.template_rank3 = new RankingListItem.ItemTemplate_Rank { showTopRankGradient = true };
			item.template_rankDefault = new RankingListItem.ItemTemplate_Rank();
			item.template_currentUser = new RankingListItem.ItemTemplate_User { showCurrentUserScoreOutline = true };
			item.template_userDefault = new RankingListItem.ItemTemplate_User();
		}).GetComponent<RankingListItem>();
		return list;
	}
}
