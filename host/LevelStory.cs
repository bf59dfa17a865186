using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story's part of the scenes: the dialog and tutorial panels, the countdown timer the intros
/// start, the warning and the achievement banner on the levels' HUD; the game events, mission
/// objects and achievement objects the game loads from Resources; the last level's final escape and
/// ending; the missions' manager and the achievements screen in the title.
/// </summary>
public static partial class LevelScene
{
	/// <summary>The scenes whose LevelIntro_ class the game has.</summary>
	public static readonly string[] IntroScenes = { "NavTut1", "NavTut2", "NavTut3", "CbtTut1", "GadgetLevel_DashBoots", "Level_1", "Level_2", "Level_3", "Level_5", "Sp_4", "Sp_5", "Level_37" };

	/// <summary>The achievements the game has a class for, with the gadget a gadget achievement masters.</summary>
	static readonly (AchievementId id, Type type, GadgetId gadget)[] Achievements = {
		(AchievementId.Upgrade_First, typeof(Achievement_FirstUpgrade), GadgetId.Undefined),
		(AchievementId.PlayerRevival_First, typeof(Achievement_PlayerRevival), GadgetId.Undefined),
		(AchievementId.MasterYoyoBlast, typeof(Achievement_MasterYoyoBlast), GadgetId.Undefined),
		(AchievementId.MasterPawStrike, typeof(Achievement_MasterPawStrike), GadgetId.Undefined),
		(AchievementId.MasterBakarPunch, typeof(Achievement_MasterBakarPunch), GadgetId.Undefined),
		(AchievementId.MasterAeroBoots, typeof(Achievement_MasterAeroBoots), GadgetId.DashBoots),
		(AchievementId.MasterIRIS, typeof(Achievement_MasterIRIS), GadgetId.IRIS),
		(AchievementId.MasterYoyoBounce, typeof(Achievement_MasterYoyoBounce), GadgetId.BounceBall),
		(AchievementId.MasterYoyoShield, typeof(Achievement_MasterYoyoShield), GadgetId.YoyoShield),
		(AchievementId.MasterPawSprint, typeof(Achievement_MasterPawSprint), GadgetId.DashPaws),
		(AchievementId.MasterCamofur, typeof(Achievement_MasterCamofur), GadgetId.InvisibleFur),
		(AchievementId.MasterArmorCharge, typeof(Achievement_MasterArmorCharge), GadgetId.DashGear),
		(AchievementId.MasterPlasmaShield, typeof(Achievement_MasterPlasmaShield), GadgetId.ForceBarrier),
	};

	static void RegisterStoryPrefabs()
	{
		Prefab("GameEvents/DialogEvent", go => go.AddComponent<DialogEvent>());
		Prefab("GameEvents/TutorialEvent", go => go.AddComponent<TutorialEvent>());
		Prefab("GameEvents/Tutorial_GadgetMenu", go => go.AddComponent<Tutorial_GadgetMenu>().tutorialName = "Tutorial_GadgetMenu");
		Prefab("GameEvents/GadgetUnlockEvent", go => go.AddComponent<GadgetUnlockEvent>());
		Prefab("GameEvents/GameOverEvent", go => go.AddComponent<GameOverEvent>());
		Prefab("GameEvents/GameWinEvent", go => go.AddComponent<GameWinEvent>());
		foreach (var scene in IntroScenes)
		{
			var type = typeof(LevelIntroEvent).Assembly.GetType("LevelIntro_" + scene);
			Prefab("GameEvents/LevelIntro_" + scene, go => go.AddComponent(type));
		}
		Prefab("Mission/MissionObjects/" + nameof(Mission_DestroyEnemy), go => go.AddComponent<Mission_DestroyEnemy>());
		Prefab("Mission/MissionObjects/" + nameof(Mission_CompleteLevelInTime), go => go.AddComponent<Mission_CompleteLevelInTime>());
		foreach (var (id, type, gadget) in Achievements)
		{
			Prefab("Achievement/AchievementObjects/" + id, go => {
				var achievement = go.AddComponent(type);
				if (achievement is Achievement_Gadget gadgetAchievement) gadgetAchievement.gadgetId = gadget;
			});
		}
	}

	/// <summary>
	/// The dialog panel (its page's text, ButtonNext to turn the page, ButtonSkip), the tutorial
	/// panel (its image, named by its caption, ButtonClose), the gadget unlock view (ButtonOk), the
	/// countdown timer and the achievement banner.
	/// </summary>
	static void BuildStoryViews(GameUIManager ui, Transform canvas)
	{
		ui.dialogPanelController = Scenes.BuildView<DialogPanelController>(canvas, "DialogPanel", (dialog, view) => {
			dialog.autoProceed = false;
			dialog.iconCharacter = Scenes.Child(view, "IconCharacter").AddComponent<Image>();
			dialog.dialogImage = Scenes.Child(view, "DialogImage").AddComponent<Image>();
			dialog.dialogImage.gameObject.SetActive(false);
			dialog.textSpeech = Scenes.Text(view, "TextSpeech", "");
			Scenes.ButtonGroup(view, "Buttons", ("ButtonNext", dialog.ProceedNextDialogSpeech), ("ButtonSkip", dialog.Skip));
		});
		ui.tutorialPanelController = Scenes.BuildView<TutorialPanelController>(canvas, "TutorialPanel", (tutorial, view) => {
			tutorial.imageTutorial = Scenes.Child(view, "ImageTutorial").AddComponent<Image>();
			Scenes.Text(view, "TextTutorial", "").gameObject.AddComponent<ImageCaption>().image = tutorial.imageTutorial;
			Scenes.Child(view, "ButtonClose").AddComponent<Button>().onClick.AddListener(tutorial.Close);
		});
		ui.gadgetUnlockViewController = Scenes.BuildView<GadgetUnlockViewController>(canvas, "GadgetUnlockView", (unlock, view) => {
			Scenes.Text(view, "TextTitle", "Gadget unlocked");
			unlock.textGadgetName = Scenes.Text(view, "TextGadgetName", "");
			unlock.imageGadgetIcon = Scenes.Child(view, "IconGadget").AddComponent<Image>();
			Scenes.Child(view, "ButtonOk").AddComponent<Button>().onClick.AddListener(unlock.Close);
		});
		ui.countdownTimer = Scenes.BuildView<CountdownTimer>(canvas, "CountdownTimer", (timer, view) => {
			timer.background = Scenes.Child(view, "Background").AddComponent<Image>();
			timer.textTimer = Scenes.Text(view, "TextTimer", "");
		});
		var banners = Scenes.Inactive("AchievementUI", canvas);
		banners.AddComponent<AchievementUIManager>().achievementBannerController = Scenes.BuildView<AchievementBannerController>(banners.transform, "AchievementBanner", (banner, view) => {
			banner.autoClose = true;
			banner.autoCloseDelay = 3f;
			banner.autoCloseDelayInRealtime = true;
			banner.imageIcon = Scenes.Child(view, "Icon").AddComponent<Image>();
			Scenes.Text(view, "TextTitle", "Achievement unlocked");
			banner.textName = Scenes.Text(view, "TextName", "");
		});
		banners.SetActive(true);
		ui.warningViewController = Scenes.BuildView<WarningViewController>(canvas, "WarningView", (warning, view) => {
			warning.background = Scenes.Child(view, "Background").AddComponent<Image>();
			Scenes.Text(view, "TextWarning", "Hurry!");
		});
	}

	/// <summary>A caption that stands for an image: the name of the image shown, set as it shows.</summary>
	sealed class ImageCaption : MonoBehaviour
	{
		public Image image;
		void OnEnable() { GetComponent<Text>().text = image.sprite != null ? image.sprite.name : ""; }
	}

	public const float HackTerminalX = 0f, FinalEscapeTriggerX = 1.5f, EscapeCheckpointX = 8f, ComotWaitingX = 11f, RushDoorX = 16f,
		BakarCatchUpX = 18f, BakarSpawnX = 17f, AliWaitingX = 19f, DestinationX = 22f;

	/// <summary>
	/// The last level's final escape and the game's ending: Bakar starts on the terminal he hacks
	/// (x 0, his row); a trigger in Ali's row at x 1.5 starts the escape, whose stages are Ali's run
	/// to a checkpoint at x 8, then carrying Comot (waiting at x 11) through the rush
	/// corridor's door (x 16) to a checkpoint at x 18, then Bakar's run from x 17 to the destination
	/// at x 22 in his row, which plays the ending: its view, its dialog, the result, thanks and the
	/// closing splash.
	/// </summary>
	static void BuildFinalEscape()
	{
		if (LevelInfoManager.GetCurrentLevel() != LevelInfoManager.GetLevelTotal()) return;
		var canvas = UnityEngine.Object.FindObjectOfType<GameUIManager>().transform;
		// Ali carries Comot out.
		UnityEngine.Object.FindObjectsOfType<PlayerEntity>().First(p => p.characterId == CharacterId.Comot).gameObject.AddComponent<GrabbableObject>();
		var ending = Scenes.Inactive("EndingEvent").AddComponent<EndingEvent>();
		ending.endingMusic = new AudioClip { name = "EndingMusic", length = 60 };
		ending.endingViewController = Scenes.BuildView<EndingViewController>(canvas, "EndingView", (view, root) => {
			Scenes.Text(root, "TextEnding", "The end");
			view.thanksPanel = Scenes.Inactive("ThanksPanel", root).AddComponent<CanvasGroup>();
			Scenes.Text(view.thanksPanel.transform, "TextThanks", "Thanks for playing!");
			view.splashImagePanel = Scenes.Inactive("SplashImagePanel", root).AddComponent<CanvasGroup>();
			view.splashImagePanel.gameObject.AddComponent<Image>().sprite = Scenes.BlankSprite("Splash");
			Scenes.Text(view.splashImagePanel.transform, "TextSplash", "Splash");
		});
		ending.gameObject.SetActive(true);

		var escape = Scenes.Inactive("FinalEscapeEvent").AddComponent<FinalEscapeEvent>();
		escape.endingEvent = ending;
		escape.escapeMusic = new AudioClip { name = "EscapeMusic", length = 60 };
		escape.backgroundMusicController = UnityEngine.Object.FindObjectOfType<BackgroundMusicController>();
		escape.hackTerminal = BuildStaySwitch(new Vector3(HackTerminalX, 0f, BakarRow), 2f);
		Transform Point(string name, float x, float z)
		{
			var point = Scenes.Child(escape.transform, name).transform;
			point.position = new Vector3(x, 0f, z);
			return point;
		}
		escape.escapeStartPointPart1_Ali = Point("EscapeStartAli1", FinalEscapeTriggerX + 0.5f, AliRow);
		escape.escapeStartPointPart2_Ali = Point("EscapeStartAli2", EscapeCheckpointX, AliRow);
		escape.escapeStartPointPart2_Comot = Point("EscapeStartComot2", ComotWaitingX, AliRow);
		escape.bakarCatchUpSpawnPoint = Point("BakarCatchUpSpawn", BakarSpawnX, BakarRow);
		escape.aliWaitingPoint = Point("AliWaiting", AliWaitingX, AliRow);
		CollisionMessageRelay Checkpoint(string name, float x, float z)
		{
			return Zone<CollisionMessageRelay>(name, new Vector3(x, 0f, z), 1f);
		}
		escape.escapePart2CheckPoint = Checkpoint("EscapePart2Checkpoint", EscapeCheckpointX, AliRow);
		escape.bakarCatchUpCheckpoint = Checkpoint("BakarCatchUpCheckpoint", BakarCatchUpX, AliRow);
		escape.destinationCheckpoint = Checkpoint("Destination", DestinationX, BakarRow);
		escape.rushCorridor = new GameObject("RushCorridor").transform;
		BuildDoor("RushCorridorDoor", new Vector3(RushDoorX, 0f, AliRow), null, false).transform.SetParent(escape.rushCorridor, true);
		escape.rushCorridorEntrance = BuildDoor("RushCorridorEntrance", new Vector3(6f, 0f, BakarRow), null, false);
		escape.blockDoor = BuildDoor("BlockDoor", new Vector3(6f, 0f, ComotRow), null, false);
		escape.gameObject.SetActive(true);

		var trigger = Zone<GameEventTrigger>("FinalEscapeTrigger", new Vector3(FinalEscapeTriggerX, 0f, AliRow), 0.5f);
		trigger.eventObject = escape;
	}

	/// <summary>
	/// The title's part: the missions' manager, kept from the title on, and the title's mark that a
	/// mission is completed and its reward waits; ButtonAchievements, which opens the achievements
	/// screen (AchievementsPanel).
	/// </summary>
	public static void BuildTitleStory(Transform canvas)
	{
		var manager = Scenes.Inactive("MissionManager");
		var missions = manager.AddComponent<MissionManager>();
		missions.missionObjectContainer = manager.transform;
		missions.shouldNotifyNewMission = true;
		manager.SetActive(true);

		var notification = Scenes.Inactive("IconNotificationMission", canvas);
		notification.AddComponent<IconNotificationMission>().icon = Scenes.Text(notification.transform, "IconMissionCompleted", "Mission completed!").gameObject;
		notification.SetActive(true);

		Scenes.Child(canvas, "ButtonAchievements").AddComponent<Button>().onClick.AddListener(() => BuildAchievementsPanel(canvas));
	}

	/// <summary>
	/// The achievements screen, made anew each time it opens: the Facebook login (ButtonLogin), the
	/// loading view, the list (each item a button labelled with its name, its description, its
	/// progress or its completed or claimed mark; a hidden one shows "?"), the selected one's details
	/// with ButtonClaim, and ButtonClose.
	/// </summary>
	static void BuildAchievementsPanel(Transform canvas)
	{
		var root = Scenes.Inactive("AchievementsPanel", canvas);
		var panel = root.AddComponent<AchievementPanelController>();
		panel.facebookLoginPanelController = Scenes.BuildLoginPanel(root.transform, "Log in with Facebook to see your achievements.");
		panel.loadingViewController = Scenes.BuildLoadingView(root.transform, "Loading...", "Could not load the achievements.");
		var list = Scenes.Child(root.transform, "AchievementList").AddComponent<AchievementItemListController>();
		list.scroller = list.gameObject.AddComponent<ScrollRect>();
		list.itemContainer = Scenes.Child(list.transform, "Items").transform;
		list.listItemPrefab = Scenes.Prefab(item => {
			item.name = "AchievementListItem";
			var listItem = item.AddComponent<AchievementListItem>();
			listItem.canvasGroup = item.AddComponent<CanvasGroup>();
			listItem.selectionHighlight = Scenes.Child(item.transform, "Selection").AddComponent<Image>();
			listItem.normalContent = Scenes.Child(item.transform, "Normal");
			listItem.textName = Scenes.Text(listItem.normalContent.transform, "TextName", "");
			listItem.textDescription = Scenes.Text(listItem.normalContent.transform, "TextDescription", "");
			listItem.textProgress = Scenes.Text(listItem.normalContent.transform, "TextProgress", "");
			listItem.iconCompleted = Scenes.Text(listItem.normalContent.transform, "IconCompleted", "Completed").gameObject;
			listItem.iconClaimed = Scenes.Text(listItem.normalContent.transform, "IconClaimed", "Claimed").gameObject;
			listItem.hiddenContent = Scenes.Text(item.transform, "Hidden", "?").gameObject;
		}).GetComponent<AchievementListItem>();
		panel.achievementItemListController = list;
		var details = Scenes.Inactive("AchievementDetails", root.transform).AddComponent<AchievementDetailsPanelController>();
		details.textName = Scenes.Text(details.transform, "TextName", "");
		details.iconBadge = Scenes.Child(details.transform, "Badge").AddComponent<Image>();
		details.iconBadgeGlow = Scenes.Child(details.transform, "BadgeGlow").AddComponent<Image>();
		details.iconBadgeSpriteNormal = Scenes.BlankSprite("Badge");
		details.iconBadgeSpriteCompleted = Scenes.BlankSprite("BadgeCompleted");
		details.iconBadgeGlowTweenCurve = AnimationCurve.Linear(0, 0, 1, 1);
		details.buttonShare = Scenes.Child(details.transform, "ButtonShare").AddComponent<Button>();
		details.buttonShare.onClick.AddListener(details.Share);
		details.buttonClaim = Scenes.Child(details.transform, "ButtonClaim").AddComponent<Button>();
		details.buttonClaim.onClick.AddListener(details.ClaimReward);
		details.gameObject.SetActive(true);
		panel.achievementDetailsPanelController = details;
		Scenes.Child(root.transform, "ButtonClose").AddComponent<Button>().onClick.AddListener(() => UnityEngine.Object.Destroy(root));
		root.SetActive(true);
	}
}
