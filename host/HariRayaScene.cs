using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Hari Raya level, plainly and art blank: a game manager with the level scenes' camera, HUD and
/// characters, the Raya level manager and its green packet counter, and a road along x with green
/// packets to collect, LEDs across it that light as a character passes, and at its end the trigger of the
/// ending event (the dialog, the camera turned orthographic over the road, the fog plane gone, the
/// lens flare over the level, the ending panel, the reward and back to level selection).
/// </summary>
public static partial class LevelScene
{
	public const float RayaRoadEnd = 22f, RayaEndingX = 20f;
	/// <summary>The green packets, in Ali's row.</summary>
	public static readonly Vector3[] GreenPackets = { new Vector3(3f, 0.5f, 0f), new Vector3(6f, 0.5f, 0f), new Vector3(9f, 0.5f, 0f) };
	public static readonly float[] RayaLedXs = { 4.5f, 7.5f };
	/// <summary>The rewards: the Raya costume for all the packets, crons for all again, or for not all.</summary>
	public const string GreenPacketReward = "costume_raya";
	public const int AlternativeGreenPacketReward = 300, StandardReward = 100;

	public const int HariRayaTargetLevel = 10;

	/// <summary>The Title's Hari Raya special button, locked until its target level is cleared, that loads the level.</summary>
	public static void BuildHariRayaModeButton(Transform gameModes)
	{
		var hariRaya = ScriptableObject.CreateInstance<GameModeData_HariRayaSpecial>();
		hariRaya.gameMode = GameMode.Custom;
		hariRaya.targetLevelToUnlock = HariRayaTargetLevel;
		hariRaya.lockMessage = "Clear level " + HariRayaTargetLevel + " to unlock the Hari Raya special.";
		Scenes.GameModeButton<GameModeButton_HariRayaSpecial>(gameModes, "ButtonHariRaya", hariRaya);
	}

	public static void BuildHariRayaLevel()
	{
		var gameManager = BuildGame<GameManager>();
		// The scene is not a level's (it is out of the build list), so the revival's cost is flat.
		gameManager.revivalCostUpgradeInfo = new UpgradeInfo { baseCost = 100, nearestRoundNumber = 50 };
		var camera = BuildCamera();
		var canvas = BuildHud(camera);

		var counter = Scenes.Inactive("RayaGreenPacketPanel", canvas).AddComponent<RayaGreenPacketPanelController>();
		counter.textGreenPacketCount = Scenes.Text(counter.transform, "TextGreenPacketCount", "");
		counter.gameObject.SetActive(true);
		var ui = canvas.GetComponent<GameUIManager>();
		((PauseMenuController)ui.pauseMenu).textLevelObjective.text = "Collect the green packets.";
		var endingPanel = Scenes.BuildView<UIViewController>(canvas, "EndingPanel", (panel, view) => Scenes.Text(view, "TextEnding", "Selamat Hari Raya"));

		Scenes.Inactive("RayaLevelManager").AddComponent<RayaLevelManager>().gameObject.SetActive(true);

		var level = new GameObject("Level");
		var road = Scenes.Child(level.transform, "Road");
		road.AddComponent<BoxCollider>().size = new Vector3(RayaRoadEnd - FloorStart, 1f, 8f);
		road.transform.position = new Vector3((RayaRoadEnd + FloorStart) / 2f, -0.5f, 0f);
		foreach (var position in GreenPackets)
		{
			var packetObject = Trigger("RayaGreenPacket", position, Vector3.one * 0.6f);
			packetObject.transform.SetParent(level.transform, true);
			var packet = packetObject.AddComponent<RayaGreenPacket>();
			packet.rendererVisibilityEventRelay = packetObject.AddComponent<VisibilityEventRelay>();
			packet.rotator = packetObject.AddComponent<AutoRotate>();
			packet.effects = Scenes.Child(packetObject.transform, "Effects");
			packetObject.SetActive(true);
		}
		foreach (float x in RayaLedXs)
		{
			var ledObject = Trigger("RayaLED", new Vector3(x, 1f, 0f), new Vector3(0.5f, 2f, 8f));
			ledObject.transform.SetParent(level.transform, true);
			var led = ledObject.AddComponent<RayaLED>();
			led.lights = Scenes.Child(ledObject.transform, "Lights").AddComponent<MeshRenderer>();
			led.deco = Scenes.Child(ledObject.transform, "Deco").AddComponent<MeshRenderer>();
			led.lightsMaterial_On = new Material((Shader)null) { name = "LightsOn" };
			led.lightsMaterial_off = new Material((Shader)null) { name = "LightsOff" };
			led.decoMaterial_On = new Material((Shader)null) { name = "DecoOn" };
			led.decoMaterial_off = new Material((Shader)null) { name = "DecoOff" };
			led.glows = new[] { Scenes.Inactive("Glow", ledObject.transform) };
			ledObject.SetActive(true);
		}
		foreach (var character in Characters) BuildCharacter(character);

		var fog = new GameObject("FakeFogPlane");
		fog.transform.position = new Vector3(8f, -2f, 0f);
		var flare = Scenes.Inactive("LensFlare");
		var ending = Scenes.Inactive("HariRayaLevelEndingEvent").AddComponent<HariRayaLevelEndingEvent>();
		ending.cameraTransitionPoint = Scenes.Child(ending.transform, "CameraTransitionPoint").transform;
		ending.cameraTransitionPoint.position = new Vector3(8f, 12f, -6f);
		ending.cameraTransitionPoint.eulerAngles = new Vector3(60f, 0f, 0f);
		ending.level = level;
		ending.lensflare = flare.AddComponent<LensFlare>();
		ending.doorTimers = new List<DoorOnOffCycleTimer>();
		ending.fakeFogPlane = fog;
		ending.objectsToBeActivated = new[] { Scenes.Inactive("Fireworks") };
		ending.endingPanelController = endingPanel;
		ending.greenPacketReward = new Reward { type = RewardType.Equipment, id = GreenPacketReward, amount = 1 };
		ending.alternativeGreenPacketReward = new Reward { type = RewardType.Currency, amount = AlternativeGreenPacketReward };
		ending.standardReward = new Reward { type = RewardType.Currency, amount = StandardReward };
		ending.cameraTransitionDuration = 2f;
		ending.lensflareTransitionDuration = 1f;
		ending.endingPanelTransitionDelay = 1f;
		ending.gameObject.SetActive(true);

		var trigger = Trigger("EndingTrigger", new Vector3(RayaEndingX, 1f, 0f), new Vector3(1f, 2f, 8f));
		trigger.AddComponent<GameEventTrigger>().eventObject = ending;
		trigger.SetActive(true);
	}
}
