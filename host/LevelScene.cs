/*
 * Lays out a level scene from code. Build makes the game manager first, then the camera, because
 * the HUD canvas takes the camera's reference. After that come the course, posters, target, each
 * character in Characters order, enemies, level objects and the final escape. Inside the HUD, each
 * view is built before the view or button that holds it. Command drives the built scene through
 * the virtual pad singleton, setting touches and pointer events one frame() call at a time and
 * stopping once frame() returns false.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// What every level scene holds, plainly and art blank: the level's game manager and events, the
/// camera, the HUD with its views and the virtual pad, the characters at the start point, and a
/// course along x: a floor from the start to the goal with crons, cron blocks and a checkpoint on
/// the way and a step up before the goal, a target beside the start, and a dead zone below the
/// floor's left edge.
/// </summary>
public static partial class LevelScene
{
	/// <summary>
	/// The playable characters, in the order they are built and given stats panel positioners.
	/// </summary>
	public static readonly CharacterId[] Characters = { CharacterId.Ali, CharacterId.Bakar, CharacterId.Comot };
	/// <summary>
	/// The floor runs from x -6 past the goal to x 28, and the checkpoint sits halfway from the
	/// origin to the goal.
	/// </summary>
	public const float FloorStart = -6f, GoalX = 24f, CheckpointX = 12f;
	/// <summary>
	/// Five crons, one unit apart, between the start and the first cron block at x 9.
	/// </summary>
	public static readonly float[] CronXs = { 3f, 4f, 5f, 6f, 7f };
	public static readonly float[] CronBlockXs = { 9f, 15f, 18f };
	public const int CronBlockValue = 5;
	/// <summary>
	/// The step begins at x 20 and rises 0.5 above the floor's top.
	/// </summary>
	public const float StepX = 20f, StepHeight = 0.5f;

	public static void Build()
	{
		var gameManager = BuildGame<LevelModeGameManager>();
		gameManager.revivalCostUpgradeInfo = new UpgradeInfo { baseCost = 100, levelCoefficient = 50, levelExponent = 1, nearestRoundNumber = 50 };
		BuildHud(BuildCamera());
		BuildCourse();
		OnlineScenes.BuildPosters();
		BuildTarget();
		foreach (var character in Characters) BuildCharacter(character);
		BuildEnemies();
		BuildLevelObjects();
		BuildFinalEscape();
	}

	/// <summary>The game manager of the kind the scene uses, with the scene's events, input, lock-on and players.</summary>
	static T BuildGame<T>() where T : GameManager
	{
		// Components are added while the object is inactive and it is switched on last, so each
		// component's fields are set before it is enabled.
		var gameObject = Scenes.Inactive("GameManager");
		var gameManager = gameObject.AddComponent<T>();
		gameObject.AddComponent<BackgroundMusicController>().musicClip = new AudioClip { name = "LevelMusic", length = 60 };
		gameObject.AddComponent<GameEventManager>();
		gameObject.AddComponent<GameInput>();
		gameObject.AddComponent<LockOnController>().lockOnIndicator = Scenes.Child(gameObject.transform, "LockOnIndicator").transform;
		gameObject.AddComponent<PlayerCharactersManager>();
		gameObject.SetActive(true);
		return gameManager;
	}

	static Camera BuildCamera()
	{
		var cameraObject = Scenes.Inactive("MainCamera");
		cameraObject.tag = "MainCamera";
		var camera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<TimeScaleController>();
		cameraObject.AddComponent<MainCameraController>();
		// The camera starts 10 units back and 2 up.
		cameraObject.transform.position = new Vector3(0f, 2f, -10f);
		cameraObject.SetActive(true);
		return camera;
	}

	static Transform BuildHud(Camera camera)
	{
		var canvasObject = Scenes.Inactive("Canvas");
		canvasObject.AddComponent<Canvas>().worldCamera = camera;
		var ui = canvasObject.AddComponent<GameUIManager>();
		var canvas = canvasObject.transform;
		// The HUD alone (the pad, the pause button, the stats panels) is what the game locks; the
		// panels it shows over a locked HUD stay on the canvas.
		ui.hudCanvasGroup = Scenes.Child(canvas, "HUD").AddComponent<CanvasGroup>();
		var hud = ui.hudCanvasGroup.transform;
		Scenes.BuildMessageBox(canvas);

		// playerCronPanel sits on the canvas, outside the lockable HUD, while cronPanelController
		// sits under the HUD.
		ui.playerCronPanel = Scenes.BuildPlayerCronPanel(canvas);
		ui.cronPanelController = Scenes.Child(hud, "CronPanel").AddComponent<CronPanelController>();
		ui.cronPanelController.textCronCount = Scenes.Child(ui.cronPanelController.transform, "TextCronCount").AddComponent<Text>();
		ui.cronPanelController.textCronCountTweenCurve = AnimationCurve.Linear(0, 0, 1, 1);

		var pause = Scenes.Child(hud, "ButtonPause").AddComponent<ButtonPauseMenu>();
		// A click on the pause button calls ShowMenu on its ButtonPauseMenu.
		pause.gameObject.AddComponent<Button>().onClick.AddListener(pause.ShowMenu);
		ui.pauseMenu = Scenes.BuildView<PauseMenuController>(canvas, "PauseMenu", (menu, view) => {
			menu.textLevelObjective = Scenes.Text(view, "TextLevelObjective", "Reach the goal.");
			Scenes.ButtonGroup(view, "Buttons", ("ButtonContinue", menu.Continue), ("ButtonRetry", menu.Retry), ("ButtonQuit", menu.Quit));
		});
		ui.gameReadyView = Scenes.BuildView<UIViewController>(canvas, "GameReadyView", (ready, view) => {
			ready.autoClose = true;
			Scenes.Text(view, "TextReady", "Ready?");
		});

		// The result view is built before the win view, which keeps it as
		// levelResultViewController.
		var result = Scenes.BuildView<LevelResultViewController>(canvas, "LevelResultView", (view, root) => {
			view.textLevel = Scenes.Text(root, "TextLevel", "");
			// Each star is a child named Star1 to Star3 with a Text child showing "*". The Image
			// goes on the Star object itself, reached through the text's parent.
			view.stars = new[] { 1, 2, 3 }.Select(i => Scenes.Text(Scenes.Child(root, "Star" + i).transform, "Text", "*").transform.parent.gameObject.AddComponent<Image>()).ToArray();
			view.starTweenCurve = AnimationCurve.Linear(0, 0, 1, 1);
			view.scorePanel = Scenes.Child(root, "ScorePanel").transform;
			view.textScore = Scenes.Text(view.scorePanel, "TextScore", "");
			view.labelNewHighscore = Scenes.Text(view.scorePanel, "LabelNewHighscore", "New highscore!").transform;
			view.cronPanel = Scenes.Child(root, "CronPanel").transform;
			view.textCollectedCronCount = Scenes.Text(view.cronPanel, "TextCollectedCronCount", "");
			view.scoreCountAudio = root.gameObject.AddComponent<AudioSource>();
			Scenes.ButtonGroup(root, "Buttons", ("ButtonReplay", view.Replay), ("ButtonContinue", view.Continue), ("ButtonQuit", view.Quit));
		});
		OnlineScenes.BuildShareScore(result);
		ui.gameWinView = Scenes.BuildView<GameWinViewController>(canvas, "GameWinView", (win, view) => {
			win.levelResultViewController = result;
			win.music = new AudioClip { name = "WinJingle", length = 2 };
			win.backgroundMusic = new AudioClip { name = "ResultMusic", length = 60 };
			Scenes.Text(view, "TextWin", "Mission completed!");
		});

		// The revival view is built before the game over view that keeps it. Its two buttons call
		// MakeDecision with true or false.
		var revival = Scenes.BuildView<RevivalViewController>(canvas, "RevivalView", (view, root) => {
			view.decisionTimerDuration = 5f;
			view.textRevivalCost = Scenes.Text(root, "TextRevivalCost", "");
			view.timer = Scenes.Child(root, "Timer").AddComponent<Slider>();
			Scenes.ButtonGroup(root, "Buttons", ("ButtonRevive", () => view.MakeDecision(true)), ("ButtonGiveUp", () => view.MakeDecision(false)));
		});
		ui.gameLoseView = Scenes.BuildView<GameOverViewController>(canvas, "GameOverView", (over, view) => {
			over.revivalViewController = revival;
			over.music = new AudioClip { name = "GameOverMusic", length = 3 };
			Scenes.Text(view, "TextGameOver", "Game over");
			over.buttons = Scenes.ButtonGroup(view, "Buttons", ("ButtonRetry", over.Retry), ("ButtonQuit", over.Quit));
		});

		// The player panel is made inactive under the HUD and is enabled only after its content,
		// positioners and prefab are set.
		var players = Scenes.Inactive("PlayerPanel", hud).AddComponent<PlayerPanelController>();
		players.content = Scenes.Child(players.transform, "Content");
		// Makes one positioner per character, in Characters order, each named Positioner plus the
		// character, such as PositionerAli.
		players.playerStatsPanelPositioner = Characters.Select(c => Scenes.Child(players.transform, "Positioner" + c).transform).ToArray();
		// Each stats panel prefab holds a button, an icon, an HP meter whose slots swap between a
		// filled and an empty sprite, and an energy slider with an image for insufficient energy.
		players.playerStatsPanelPrefab = Scenes.Prefab(prefab => {
			prefab.name = "PlayerStats";
			var stats = prefab.AddComponent<PlayerStatsPanelController>();
			stats.button = prefab.AddComponent<Button>();
			stats.iconPlayer = Scenes.Child(prefab.transform, "Icon").AddComponent<Image>();
			stats.hpMeter = Scenes.Child(prefab.transform, "HP").AddComponent<ValueMeter>();
			stats.hpMeter.slotPrefab = Scenes.Prefab(slot => {
				slot.name = "HPSlot";
				var hpSlot = slot.AddComponent<ValueMeterSlot>();
				hpSlot.image = slot.AddComponent<Image>();
				hpSlot.spriteFilled = Scenes.BlankSprite("HPFilled");
				hpSlot.spriteEmpty = Scenes.BlankSprite("HPEmpty");
			}).GetComponent<ValueMeterSlot>();
			stats.sliderEnergy = Scenes.Child(prefab.transform, "Energy").AddComponent<EnergySlider>();
			stats.sliderEnergy.slider = stats.sliderEnergy.gameObject.AddComponent<Slider>();
			stats.sliderEnergy.energyInsufficientIndicator = Scenes.Child(stats.sliderEnergy.transform, "Insufficient").AddComponent<Image>();
		}).GetComponent<PlayerStatsPanelController>();
		players.gameObject.SetActive(true);

		// The pad and the story views are built before the canvas is switched on.
		BuildVirtualPad(canvas, hud);
		BuildStoryViews(ui, canvas);
		canvasObject.SetActive(true);
		return canvas;
	}

	/// <summary>The pad: a joystick on the screen's left half, the action button and three gadget buttons.</summary>
	static void BuildVirtualPad(Transform canvas, Transform hud)
	{
		// The pad object starts inactive under the HUD, so it is locked along with the HUD, and it
		// is switched on once its buttons are set.
		var padObject = Scenes.Inactive("VirtualPad", hud);
		var pad = padObject.AddComponent<VirtualPadController>();
		pad.content = Scenes.Child(padObject.transform, "Content");
		// The joystick object is made with a RectTransform from the start and parented without
		// keeping its world position.
		var joystickObject = new GameObject("Joystick", typeof(RectTransform));
		joystickObject.transform.SetParent(pad.content.transform, false);
		pad.movementJoystick = joystickObject.AddComponent<VirtualJoystick>();
		pad.movementJoystick.canvas = canvas.GetComponent<Canvas>();
		pad.movementJoystick.origin = Scenes.Child(joystickObject.transform, "Origin").transform;
		pad.movementJoystick.thumb = Scenes.Child(joystickObject.transform, "Thumb").transform;
		// The joystick's bounds cover the left half of the viewport, x 0 to 0.5, over its full
		// height. Command's drags start inside this area.
		pad.movementJoystick.boundsInViewport = new Rect(0f, 0f, 0.5f, 1f);

		var primary = Scenes.Child(pad.content.transform, "ButtonAction").AddComponent<PrimaryActionButton>();
		primary.imageIcon = Scenes.Child(primary.transform, "Icon").AddComponent<Image>();
		primary.interactionIcon = Scenes.Child(primary.transform, "InteractionIcon").AddComponent<Image>();
		pad.primaryActionButton = primary;
		// Three gadget buttons, ButtonGadget1 to ButtonGadget3, with gadgetIndex 0 to 2.
		pad.gadgetButtons = new[] { 0, 1, 2 }.Select(i => {
			var gadget = Scenes.Child(pad.content.transform, "ButtonGadget" + (i + 1)).AddComponent<GadgetButton>();
			gadget.gadgetIndex = i;
			gadget.imageIcon = Scenes.Child(gadget.transform, "Icon").AddComponent<Image>();
			return gadget;
		}).ToArray();
		// The action button comes first, so buttonName is Action1 for it and Action2 to Action4
		// for the gadget buttons.
		pad.buttons = new VirtualButton[] { primary }.Concat(pad.gadgetButtons).ToArray();
		for (int i = 0; i < pad.buttons.Length; i++)
		{
			pad.buttons[i].buttonName = "Action" + (i + 1);
			pad.buttons[i].button = pad.buttons[i].gameObject.AddComponent<Button>();
		}
		pad.gadgetMenuButton = Scenes.Child(pad.content.transform, "ButtonGadgetMenu");
		pad.itemMenuButton = Scenes.Child(pad.content.transform, "ButtonItemMenu");
		padObject.SetActive(true);

		// The gadget menu is built after the pad because it takes the pad's gadgetMenuButton. The
		// button's click listener is added only once the menu exists.
		var gadgetMenu = Scenes.BuildView<GadgetMenuController>(canvas, "GadgetMenu", (menu, view) => {
			// A GameObject made with typeof(RectTransform) has that as its transform, so the cast
			// holds.
			menu.panel = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
			menu.panel.SetParent(view, false);
			menu.gadgetMenuButton = pad.gadgetMenuButton;
			menu.menuItemContainer = Scenes.Child(view, "Items").transform;
			menu.menuItemPrefab = Scenes.Prefab(prefab => {
				prefab.name = "GadgetMenuItem";
				var item = prefab.AddComponent<GadgetMenuItem>();
				item.imageIcon = Scenes.Child(prefab.transform, "Icon").AddComponent<Image>();
				item.selectionIndicator = Scenes.Child(prefab.transform, "Selection");
				item.equippedIndicator = Scenes.Child(prefab.transform, "Equipped");
				item.lockIndicator = Scenes.Child(prefab.transform, "Lock");
			}).GetComponent<GadgetMenuItem>();
			var dragIcon = Scenes.Child(view, "DragIcon");
			// The drag icon starts hidden.
			dragIcon.SetActive(false);
			menu.gadgetMenuDragIcon = dragIcon.AddComponent<GadgetMenuDragIcon>();
			menu.gadgetMenuDragIcon.imageIcon = Scenes.Child(dragIcon.transform, "Icon").AddComponent<Image>();
			// Three slots, GadgetSlot1 to GadgetSlot3, with gadgetIndex 0 to 2, matching the pad's
			// gadget buttons.
			menu.gadgetSlots = new[] { 0, 1, 2 }.Select(i => {
				var slot = Scenes.Child(view, "GadgetSlot" + (i + 1)).AddComponent<GadgetSlot>();
				slot.gadgetIndex = i;
				slot.imageIcon = Scenes.Child(slot.transform, "Icon").AddComponent<Image>();
				return slot;
			}).ToArray();
			Scenes.Child(view, "ButtonClose").AddComponent<Button>().onClick.AddListener(menu.Close);
		});
		pad.gadgetMenuButton.AddComponent<Button>().onClick.AddListener(gadgetMenu.Show);

		var itemMenu = Scenes.BuildView<InGameItemMenuController>(canvas, "ItemMenu", (menu, view) => {
			var list = Scenes.Child(view, "ItemList").AddComponent<InGameItemMenuListController>();
			list.scroller = list.gameObject.AddComponent<ScrollRect>();
			list.itemContainer = Scenes.Child(list.transform, "Items").transform;
			list.listItemPrefab = Scenes.Prefab(prefab => {
				prefab.name = "Item";
				var item = prefab.AddComponent<InGameItemMenuListItem>();
				item.textName = Scenes.Text(prefab.transform, "TextName", "");
				item.textInventoryQuantity = Scenes.Text(prefab.transform, "TextQuantity", "");
				item.icon = Scenes.Child(prefab.transform, "Icon").AddComponent<Image>();
				item.glow = Scenes.Child(prefab.transform, "Glow").AddComponent<Image>();
			}).GetComponent<InGameItemMenuListItem>();
			menu.itemListController = list;
			Scenes.Child(view, "ButtonClose").AddComponent<Button>().onClick.AddListener(menu.Close);
		});
		// As with the gadget menu, the button's listener is added after the menu it opens exists.
		pad.itemMenuButton.AddComponent<Button>().onClick.AddListener(itemMenu.Show);
	}

	/// <summary>The course: the floor, crons and cron blocks along it, a checkpoint, the goal and a dead zone.</summary>
	static void BuildCourse()
	{
		// The floor is made active at once, with only a solid collider and nothing to configure
		// first.
		var floor = new GameObject("Floor");
		var floorBox = floor.AddComponent<BoxCollider>();
		// The width is 24 + 4 - (-6) = 34 and the centre is (28 - 6) / 2 = 11, so the floor spans
		// x -6 to 28. Centred at y -0.5 with a height of 1, its top lies at y 0.
		floorBox.size = new Vector3(GoalX + 4f - FloorStart, 1f, 8f);
		floor.transform.position = new Vector3((GoalX + 4f + FloorStart) / 2f, -0.5f, 0f);

		// A step up before the goal, that the characters hop onto.
		var step = new GameObject("Step");
		var stepBox = step.AddComponent<BoxCollider>();
		// The width is 28 - 20 = 8, centred at 24, so the step spans x 20 to 28 and ends with the
		// floor. Centred at half its height, it rises from y 0 to 0.5.
		stepBox.size = new Vector3(GoalX + 4f - StepX, StepHeight, 8f);
		step.transform.position = new Vector3((GoalX + 4f + StepX) / 2f, StepHeight / 2f, 0f);

		foreach (float x in CronXs)
		{
			// Crons float at y 0.5 in half-unit trigger boxes and are not destroyed automatically.
			var cron = Trigger("Cron", new Vector3(x, 0.5f, 0f), Vector3.one * 0.5f).AddComponent<Cron>();
			cron.autoDestroy = false;
			cron.gameObject.SetActive(true);
		}
		foreach (float x in CronBlockXs)
		{
			// Cron blocks are 0.8-unit triggers at x 9, 15 and 18, each worth CronBlockValue.
			var blockObject = Trigger("CronBlock", new Vector3(x, 0.5f, 0f), Vector3.one * 0.8f);
			var block = blockObject.AddComponent<CronBlock>();
			block.autoDestroy = false;
			block.value = CronBlockValue;
			block.rendererVisibilityEventRelay = blockObject.AddComponent<VisibilityEventRelay>();
			block.rotator = blockObject.AddComponent<AutoRotate>();
			block.effects = Scenes.Child(blockObject.transform, "Effects");
			// The block is activated last, after all its components and references are set.
			blockObject.SetActive(true);
		}

		// The checkpoint and goal triggers are 2 tall, standing on the floor, and 4 deep around z
		// 0.
		var checkpoint = Trigger("Checkpoint", new Vector3(CheckpointX, 1f, 0f), new Vector3(1f, 2f, 4f)).AddComponent<Checkpoint>();
		checkpoint.spawnPoint = Scenes.Child(checkpoint.transform, "SpawnPoint").transform;
		checkpoint.gameObject.SetActive(true);

		Trigger("Goal", new Vector3(GoalX, 1f, 0f), new Vector3(1f, 2f, 4f)).AddComponent<LevelGoalTrigger>().gameObject.SetActive(true);
		// The dead zone is 200 wide around x 0, 2 high at y -10 and 20 deep. It lies far below the
		// floor and is wider than the whole course.
		Trigger("DeadZone", new Vector3(0f, -10f, 0f), new Vector3(200f, 2f, 20f)).AddComponent<DeadTrigger>().gameObject.SetActive(true);
	}

	/// <summary>
	/// The virtual pad's commands, in a level: "left N", "right N", "up N" or "down N" drag the
	/// joystick for N frames, "attack N" taps the action button N times (TapFrames apart), "gadget
	/// N" the Nth gadget button, "press" and "release" hold the action button down and let it go
	/// ("press gadget N" and "release gadget N" the Nth gadget button), "switch" taps the next
	/// character's stats panel. A button that is not active or not interactable is not tapped: the
	/// host says so. False for any other line.
	/// </summary>
	public static bool Command(string[] words, int count, Func<bool> frame)
	{
		// With no pad singleton every command returns false, just as an unknown line does.
		var pad = Singleton<VirtualPadController>.instance;
		if (pad == null) return false;
		string command = words[0];
		// count picks the gadget button, clamped to the buttons that exist. With three buttons, a
		// count of 0 or less picks the first and 5 picks the third. It is worked out for every
		// command but used only by gadget, press gadget and release gadget.
		var gadget = pad.gadgetButtons[Mathf.Clamp(count, 1, pad.gadgetButtons.Length) - 1];
		// press and release act on the gadget button only when the second word is gadget, and on
		// the action button otherwise.
		VirtualButton button = words.Length > 1 && words[1] == "gadget" ? gadget : pad.primaryActionButton;
		switch (command)
		{
			case "left":
			case "right":
			case "up":
			case "down":
				// Drags start at a quarter of the screen width and half its height, inside the
				// joystick's left-half bounds. They hold 3 cm away from there in the chosen
				// direction.
				var start = new Vector2(Screen.width * 0.25f, Screen.height * 0.5f);
				var way = command == "left" ? Vector2.left : command == "right" ? Vector2.right : command == "up" ? Vector2.up : Vector2.down;
				var held = start + way * 3f * UnitConverter.ScreenPixelsPerCm;
				// A drag runs Began for one frame, Moved for up to count frames, and Ended for one
				// more frame, then clears the touches. For example, "right 3" takes 5 frames. Once
				// frame() returns false, no further frames run.
				Input.SetTouches(new Touch { fingerId = 1, position = start, phase = TouchPhase.Began });
				bool running = frame();
				for (int i = 0; i < count && running; i++)
				{
					Input.SetTouches(new Touch { fingerId = 1, position = held, phase = TouchPhase.Moved });
					running = frame();
				}
				Input.SetTouches(new Touch { fingerId = 1, position = held, phase = TouchPhase.Ended });
				if (running) frame();
				Input.SetTouches();
				return true;
			case "attack":
				// Each tap takes one frame, and TapFrames - 1 waiting frames follow every tap
				// except the last, so taps start TapFrames apart. For example, "attack 3" runs 1 +
				// 9 + 1 + 9 + 1 = 21 frames. An unusable button or a false frame() stops the taps.
				for (int i = 0; i < count && Tap(pad.primaryActionButton, frame); i++)
					for (int f = 1; f < TapFrames && i < count - 1; f++) frame();
				return true;
			case "press":
				// press runs a frame only when the button is usable, while release always lifts
				// the button and runs a frame.
				if (Usable(button.button)) { button.OnPointerDown(); frame(); }
				return true;
			case "release":
				button.OnPointerUp();
				frame();
				return true;
			case "gadget":
				Tap(gadget, frame);
				return true;
			case "switch":
				var manager = Singleton<PlayerCharactersManager>.instance;
				// The next player wraps around, so the first follows the last. A selected player
				// missing from the list gives index -1, and the first player is then chosen.
				// players must not be empty, because the modulo would divide by zero.
				var next = manager.players[(manager.players.IndexOf(manager.selectedPlayer) + 1) % manager.players.Count];
				var panel = Object.FindObjectsOfType<PlayerStatsPanelController>().FirstOrDefault(p => p.playerEntity == next);
				// Switching is a click on that player's stats panel button. If there is no panel
				// or its button is unusable, nothing is clicked.
				if (panel != null && Usable(panel.button)) panel.button.OnPointerClick(null);
				return true;
		}
		// Any other first word is not a pad command.
		return false;
	}

	/// <summary>Frames from one tap of "attack N" to the next, quick enough for Bakar's combo.</summary>
	public const int TapFrames = 10;

	/// <summary>A tap, if the button is usable; false when it was not or the input ended.</summary>
	static bool Tap(VirtualButton button, Func<bool> frame)
	{
		// An unusable button gets no frame at all.
		if (!Usable(button.button)) return false;
		button.OnPointerDown();
		bool running = frame();
		// After one frame held down, the pointer is lifted only if input goes on.
		if (running) button.OnPointerUp();
		return running;
	}

	/// <summary>Whether the button is active and interactable; the host says so when it is not.</summary>
	static bool Usable(Button button)
	{
		if (button.gameObject.activeInHierarchy && button.IsInteractable()) return true;
		// Unity appends (Clone) to the names of instantiated objects, so it is stripped before the
		// name is reported.
		Program.NoButton(button.name.Replace("(Clone)", ""));
		return false;
	}

	/// <summary>
	/// Makes an inactive object at the given position with a box of the given size at its centre.
	/// Callers add their components and then activate it themselves.
	/// </summary>
	static GameObject Trigger(string name, Vector3 position, Vector3 size)
	{
		var go = Scenes.Inactive(name);
		go.transform.position = position;
		Box(go, Vector3.zero, size, true);
		return go;
	}
}
