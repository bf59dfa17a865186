using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The Arena scene, plainly and art blank: the arena mode's game manager, the level scenes' camera
/// and HUD with the arena's game over and result views and the round intro panel, a square floor with crons on it and a dead zone below,
/// the character the entrance chose at its centre, and the round waves of walking drones that the
/// arena level manager brings in round after round.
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
		levelManager.roundWaves = ArenaRoundDrones.Select((positions, i) => {
			var wave = Scenes.Child(rounds.transform, "Round" + (i + 1)).AddComponent<EnemyActivationWave>();
			wave.enemies = positions.Select(p => {
				var drone = Drone<EnemyCodeDrone>(Scenes.Inactive("CodeDrone"), EnemyId.CodeDrone, p, 180f, true);
				drone.gameObject.SetActive(true);
				return (Enemy)drone;
			}).ToArray();
			wave.spawnEffectPrefab = effectPrefab;
			return (EnemyWave)wave;
		}).ToArray();
		levelManager.roundIntroPanelController = Object.FindObjectOfType<ArenaRoundIntroPanelController>();
		rounds.SetActive(true);
	}

	/// <summary>The game manager of the kind the scene uses, with the scene's events, input, lock-on and players.</summary>
	static T BuildGame<T>() where T : GameManager
	{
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
		cameraObject.transform.position = new Vector3(0f, 2f, -10f);
		cameraObject.SetActive(true);
		return camera;
	}

	/// <summary>
	/// The arena's views on the HUD: the round intro, and the arena game over in place of the
	/// level's, offering the HUD's revival before the result.
	/// </summary>
	static void BuildArenaViews(Transform canvas)
	{
		Scenes.BuildView<ArenaRoundIntroPanelController>(canvas, "RoundIntroPanel", (intro, view) => {
			intro.textRound = Text(view, "TextRound", "");
			intro.autoClose = true;
			intro.autoCloseDelay = 1.5f;
		});

		var ui = canvas.GetComponent<GameUIManager>();
		Object.Destroy(ui.gameLoseView.gameObject);
		ui.gameLoseView = Scenes.BuildView<ArenaGameOverViewController>(canvas, "ArenaGameOverView", (over, view) => {
			over.revivalViewController = Object.FindObjectOfType<RevivalViewController>();
			over.music = new AudioClip { name = "GameOverMusic", length = 3 };
			Text(view, "TextGameOver", "Game over");
			over.buttons = Scenes.Child(view, "Buttons");
		});
	}
}
