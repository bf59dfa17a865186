using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The Arena scene, plainly and art blank: the arena mode's game manager, the level scenes' camera
/// and HUD with the arena's game over and result views and the round intro panel, a square floor
/// with crons on it and a dead zone below, the character the entrance chose at its centre, and the
/// round waves of walking drones that the arena level manager brings in round after round; and the
/// Title's arena view.
/// </summary>
public static partial class LevelScene
{
	public const float ArenaHalfSize = 8f;
	/// <summary>Crons on the floor left of the centre, on the way to its edge.</summary>
	public static readonly float[] ArenaCronXs = { -3f, -4f, -5f };
	/// <summary>Where each round's drones stand: one in round 1, two in round 2.</summary>
	public static readonly Vector3[][] ArenaRoundDrones = {
		new[] { new Vector3(5f, 0f, 5f) },
		new[] { new Vector3(-5f, 0f, 5f), new Vector3(5f, 0f, -5f) },
	};

	/// <summary>The scenes the game modes load: the Arena and the Hari Raya level.</summary>
	public static void RegisterModeScenes()
	{
		EngineHost.sceneBuilders["Arena"] = BuildArena;
		EngineHost.sceneBuilders["HariRayaLevel"] = BuildHariRayaLevel;
	}

	public static void BuildArena()
	{
		BuildGame<ArenaModeGameManager>();
		var camera = BuildCamera();
		var canvas = BuildHud(camera);
		BuildArenaViews(canvas);

		var floor = new GameObject("ArenaFloor");
		floor.AddComponent<BoxCollider>().size = new Vector3(2f * ArenaHalfSize, 1f, 2f * ArenaHalfSize);
		floor.transform.position = new Vector3(0f, -0.5f, 0f);
		Trigger("DeadZone", new Vector3(0f, -10f, 0f), new Vector3(200f, 2f, 200f)).AddComponent<DeadTrigger>().gameObject.SetActive(true);
		foreach (float x in ArenaCronXs)
		{
			var cron = Trigger("Cron", new Vector3(x, 0.5f, 0f), Vector3.one * 0.5f).AddComponent<Cron>();
			cron.autoDestroy = false;
			cron.gameObject.SetActive(true);
		}

		var character = ArenaLevelDataManager.instance != null ? ArenaLevelDataManager.instance.characterId : CharacterId.Ali;
		BuildCharacter(character);
		GameObject.Find(character.ToString()).transform.position = Vector3.zero;

		BuildLootManager();
		var rounds = Scenes.Inactive("ArenaLevelManager");
		var levelManager = rounds.AddComponent<ArenaLevelManager>();
		// Each round's wave, kept inactive with its drones under it, that the rounds copy.
		levelManager.roundWaves = ArenaRoundDrones.Select((positions, i) => {
			var wave = Scenes.Inactive("Round" + (i + 1), rounds.transform).AddComponent<EnemyActivationWave>();
			wave.enemies = positions.Select(p => (Enemy)Drone<EnemyCodeDrone>(Scenes.Inactive("CodeDrone", wave.transform), EnemyId.CodeDrone, p, 180f, true)).ToArray();
			wave.spawnEffectPrefab = effectPrefab;
			return (EnemyWave)wave;
		}).ToArray();
		levelManager.roundIntroPanelController = Object.FindObjectOfType<ArenaRoundIntroPanelController>();
		rounds.SetActive(true);
	}

	/// <summary>
	/// The arena's views on the HUD: the round intro, and the arena game over in place of the
	/// level's, offering the HUD's revival before the result.
	/// </summary>
	static void BuildArenaViews(Transform canvas)
	{
		Scenes.BuildView<ArenaRoundIntroPanelController>(canvas, "RoundIntroPanel", (intro, view) => {
			intro.textRound = Scenes.Text(view, "TextRound", "");
			intro.autoClose = true;
			intro.autoCloseDelay = 1.5f;
		});

		var ui = canvas.GetComponent<GameUIManager>();
		((PauseMenuController)ui.pauseMenu).textLevelObjective.text = "Clear as many rounds as you can.";
		var entrance = BuildArenaEntranceDialog(canvas, ui.playerCronPanel);
		var levelUp = Scenes.BuildView<UIViewController>(canvas, "LevelUpPanel", (panel, view) => {
			panel.autoClose = true;
			Scenes.Text(view, "TextLevelUp", "Level up!");
		});
		var result = Scenes.BuildView<ArenaResultViewController>(canvas, "ArenaResultView", (view, root) => {
			view.arenaEntranceDialogController = entrance;
			view.levelUpPanelController = levelUp;
			view.textClearedRound = Labelled(root, "Rounds");
			view.textTimeUsed = Labelled(root, "Time");
			view.textScore = Labelled(root, "Score");
			view.textLevel = Labelled(root, "Level");
			view.expBar = Scenes.Child(root, "ExpBar").AddComponent<Image>();
			view.playerPortrait = Scenes.Child(root, "Portrait").AddComponent<Image>();
			view.playerPortraitShadow = Scenes.Child(root, "PortraitShadow").AddComponent<Image>();
			view.music = new AudioClip { name = "ArenaResultJingle", length = 2 };
			view.backgroundMusic = new AudioClip { name = "ResultMusic", length = 60 };
			var buttons = Scenes.ButtonGroup(root, "Buttons", ("ButtonReplay", view.Replay), ("ButtonQuit", view.Quit));
			view.buttonReplay = buttons.transform.Find("ButtonReplay").GetComponent<Button>();
		});
		Object.Destroy(ui.gameLoseView.gameObject);
		ui.gameLoseView = Scenes.BuildView<ArenaGameOverViewController>(canvas, "ArenaGameOverView", (over, view) => {
			over.revivalViewController = Object.FindObjectOfType<RevivalViewController>();
			over.music = new AudioClip { name = "GameOverMusic", length = 3 };
			Scenes.Text(view, "TextGameOver", "Game over");
			over.buttons = Scenes.Child(view, "Buttons");
			over.resultViewController = result;
		});
	}

	/// <summary>
	/// The Title's arena mode view: the arena (its name and preview), the character choice, the
	/// arena's tabs (its record, its ranking) and the entrance dialog that takes the fee.
	/// </summary>
	public static GameModeViewController BuildArenaModeView(Transform canvas, PlayerCronPanelController cronPanel)
	{
		var entrance = BuildArenaEntranceDialog(canvas, cronPanel);
		var arena = Scenes.BuildView<ArenaModePanelController>(canvas, "ArenaModeView", (mode, view) => {
			// The panel is its own view, hidden until it shows: it starts then, with its tabs active.
			view.gameObject.SetActive(true);
			mode.view = mode.transform;
			mode.gameMode = GameMode.ArenaMode;
			mode.arenaEntranceDialogController = entrance;
			mode.arenaSelectionPanelController = Scenes.Child(view, "ArenaSelection").AddComponent<ArenaSelectionPanelController>();
			mode.arenaSelectionPanelController.textArenaName = Scenes.Text(mode.arenaSelectionPanelController.transform, "TextArenaName", "");
			mode.arenaSelectionPanelController.imageArenaPreview = Scenes.Child(mode.arenaSelectionPanelController.transform, "Preview").AddComponent<Image>();

			var characters = Scenes.Child(view, "CharacterSelection").AddComponent<ArenaCharacterSelectionPanelController>();
			characters.imageSelection = Scenes.Child(characters.transform, "Character").AddComponent<Image>();
			characters.buttonPrevious = Scenes.Child(characters.transform, "ButtonPreviousCharacter").AddComponent<Button>();
			characters.buttonPrevious.onClick.AddListener(characters.SelectPreviousCharacter);
			characters.buttonNext = Scenes.Child(characters.transform, "ButtonNextCharacter").AddComponent<Button>();
			characters.buttonNext.onClick.AddListener(characters.SelectNextCharacter);
			mode.arenaCharacterSelectionPanelController = characters;

			var menu = Scenes.Child(view, "ArenaMenu").AddComponent<ArenaMenuPanelController>();
			menu.arenaInfoPanelController = Scenes.BuildView<ArenaInfoPanelController>(menu.transform, "ArenaInfoPanel", (info, root) => {
				info.textClearedRound = Labelled(root, "Rounds");
				info.textTimeUsed = Labelled(root, "Time");
				info.textScore = Labelled(root, "Score");
				info.textLevel = Labelled(root, "Level");
				info.expBar = Scenes.Child(root, "ExpBar").AddComponent<Image>();
			});
			menu.arenaRankingPanelController = BuildArenaRankingPanel(menu.transform);
			menu.viewControllers = new UIViewController[] { menu.arenaInfoPanelController, menu.arenaRankingPanelController };
			var tabs = Scenes.Child(menu.transform, "Tabs").AddComponent<ToggleGroup>();
			foreach (var target in menu.viewControllers)
			{
				var toggle = Scenes.Child(tabs.transform, "Toggle" + target.name.Replace("Arena", "").Replace("Panel", "")).AddComponent<Toggle>();
				toggle.group = tabs;
				toggle.gameObject.AddComponent<ArenaMenuToggleTag>().targetViewController = target;
				// The first tab (the record) is on.
				if (menu.initialSelectedToggle == null) menu.initialSelectedToggle = toggle;
				toggle.isOn = toggle == menu.initialSelectedToggle;
				toggle.onValueChanged.AddListener(on => menu.OnMenuToggle(toggle));
			}
			mode.arenaMenuPanelController = menu;

			Scenes.Child(view, "ButtonEnter").AddComponent<Button>().onClick.AddListener(mode.PromptEnterArena);
			Scenes.Child(view, "ButtonBack").AddComponent<Button>().onClick.AddListener(mode.Back);
		});
		arena.gameObject.SetActive(false);
		return arena;
	}

	static ArenaEntranceDialogController BuildArenaEntranceDialog(Transform canvas, PlayerCronPanelController cronPanel)
	{
		return Scenes.BuildView<ArenaEntranceDialogController>(canvas, "ArenaEntranceDialog", (dialog, view) => {
			dialog.playerCronPanelController = cronPanel;
			dialog.textEntranceFee = Labelled(view, "EntranceFee");
			dialog.buttonStart = Scenes.Child(view, "ButtonStart").AddComponent<Button>();
			dialog.buttonStart.onClick.AddListener(dialog.EnterArena);
			Scenes.Child(view, "ButtonClose").AddComponent<Button>().onClick.AddListener(dialog.Close);
		});
	}

	/// <summary>A label and the text beside it that the code fills.</summary>
	static Text Labelled(Transform parent, string label)
	{
		Scenes.Text(parent, "Label" + label, label);
		return Scenes.Text(parent, "Text" + label, "");
	}

	/// <summary>The arena's ranking tab: the Facebook login it waits for, its loading view and the ranking list.</summary>
	static ArenaRankingPanelController BuildArenaRankingPanel(Transform parent)
	{
		return Scenes.BuildView<ArenaRankingPanelController>(parent, "ArenaRankingPanel", (ranking, view) => {
			ranking.facebookLoginPanelController = Scenes.BuildLoginPanel(view, "Log in to Facebook to see the arena's ranking.");
			ranking.loadingViewController = Scenes.BuildLoadingView(view, "Loading...", "The ranking could not be loaded.");
			ranking.rankingItemListController = OnlineScenes.BuildRankingList(view);
		});
	}
}
