using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The level objects, one builder per kind, wired as the scenes wire them (art blank), each kind in
/// one of levels 9 to 16 (by build order) on the course that every level holds. The characters walk
/// along their rows (Ali z 0, Bakar z 1.2, Comot z 2.4), so an object meant for one character is in
/// that character's row, and a door or gate across one row is 1.2 wide and leaves the others free:
///   9  doors: a floor switch in Bakar's row (an arrow over it for Bakar) opens a door across Ali's
///      row with the door-open camera event; a door trigger opens and closes a door across Comot's
///      row, past which a floor switch turns off a laser gate across Ali's row; a laser door across
///      Ali's row opens and closes on a timer.
///   10 lasers and gates: a shot switch opens a laser gate across Ali's row, a second one an electric
///      gate further on; an electric floor across Bakar's row; a laser across Comot's row.
///   11 a terminal in Comot's row opens a door across Ali's row for a while; a stay switch in
///      Bakar's row opens a laser door across it; a door across Ali's row opens once its two guarding
///      drones are destroyed.
///   12 a crushing-wall pair across all rows, and a conveyor belt along Ali's row.
///   13 a moving platform in Bakar's row, one in Comot's that its floor switch sends, and a floating
///      platform past the left edge of Ali's row, over the dead zone.
///   14 a pushable box in Bakar's row and a grabbable crate in Comot's.
///   15 zones: a second checkpoint, an energy-recovery zone and an activation trigger that brings
///      out bonus crons in Ali's row; a recovery zone and spikes (a damage trigger) in Bakar's; a dead
///      zone in Comot's.
///   16 breakable crates in each row.
/// Each gadget level also holds its gadget's portal in its owner's row, and the portal's exit door.
/// The characters carry a handler for each kind of interactable (InteractionHandlers). Pushes are
/// small here (the characters weigh 1, see LevelEnemies.cs), so the objects' damage forces are 10.
/// Lasers pass through the "Ignore Raycast" layer, as the enemies' do.
/// </summary>
public static partial class LevelScene
{
	public const int DoorLevel = 9, LaserLevel = 10, TerminalLevel = 11, CrusherLevel = 12, PlatformLevel = 13, ZoneLevel = 14, PushCarryLevel = 15, CrateLevel = 16;
	public const float AliRow = 0f, BakarRow = 1.2f, ComotRow = 2.4f, RowWidth = 1.2f;
	public const string DoorOpenEventPrefab = "GameEvents/GenericDoorOpenEvent";
	/// <summary>A gadget level's scene name: the prefix, then its gadget's id.</summary>
	public const string GadgetLevelPrefix = "GadgetLevel_";
	public const float GadgetPortalX = 2f, GadgetPortalDoorX = 22f;
	const float ObjectDamageForce = 10f;

	static void BuildLevelObjects()
	{
		string scene = SceneManager.GetActiveScene().name;
		if (scene.StartsWith(GadgetLevelPrefix)) BuildGadgetPortal((GadgetId)Enum.Parse(typeof(GadgetId), scene.Substring(GadgetLevelPrefix.Length)));
		switch (LevelInfoManager.GetCurrentLevel())
		{
			case DoorLevel: BuildDoorLevel(); break;
			case LaserLevel: BuildLaserLevel(); break;
			case TerminalLevel: BuildTerminalLevel(); break;
			case CrusherLevel: BuildCrusherLevel(); break;
			case PlatformLevel: BuildPlatformLevel(); break;
			case PushCarryLevel: BuildPushCarryLevel(); break;
			case ZoneLevel: BuildZoneLevel(); break;
			case CrateLevel: BuildCrateLevel(); break;
		}
	}

	/// <summary>
	/// What the player sees in a level, for the host's screen: each character where it is, with its
	/// HP meter (filled slots of all) and energy as its stats panel shows them; each level object that
	/// moves or opens, with its x and whether it is open (a floating platform whether it is gone).
	/// Empty outside a level.
	/// </summary>
	public static string Shown()
	{
		string Number(float value) { return value.ToString("0.0#", CultureInfo.InvariantCulture); }
		var characters = Object.FindObjectsOfType<PlayerStatsPanelController>().Where(panel => panel.playerEntity != null).Select(panel => {
			var slots = panel.hpMeter.GetComponentsInChildren<ValueMeterSlot>();
			return panel.playerEntity.characterId + " " + panel.playerEntity.transform.position + " HP " + slots.Count(s => s.filled) + "/" + slots.Length
				+ " energy " + Number(panel.sliderEnergy.slider.value);
		}).ToList();
		var objects = Object.FindObjectsOfType<Door>().Select(door => (door.transform, door.isOpened ? " open" : " shut"))
			.Concat(Object.FindObjectsOfType<FloatingPlatform>().Select(floating => (floating.transform, floating.platform.activeSelf ? "" : " gone")))
			.Concat(new[] { typeof(MovingPlatform), typeof(PushableObject), typeof(GrabbableObject) }.SelectMany(type => Object.FindObjectsOfType(type)).Select(o => (((Component)o).transform, "")))
			.Select(o => o.Item1.name + " " + Number(o.Item1.position.x) + o.Item2).ToList();
		return (characters.Any() ? " characters: " + string.Join(", ", characters) : "") + (objects.Any() ? " objects: " + string.Join(", ", objects) : "");
	}

	// ---- the levels ----

	static void BuildDoorLevel()
	{
		var floorSwitch = BuildFloorSwitch("FloorSwitch", new Vector3(3f, 0f, BakarRow));
		BuildArrowIndicator(new Vector3(3f, 2.5f, BakarRow), CharacterId.Bakar);
		BuildDoor("SwitchDoor", new Vector3(8f, 0f, AliRow), new Switch[] { floorSwitch }, true);
		BuildTriggeredDoor(new Vector3(6f, 0f, ComotRow), 4f);
		var gateSwitch = BuildFloorSwitch("GateFloorSwitch", new Vector3(11f, 0f, ComotRow));
		BuildLaserGate("SwitchLaserGate", new Vector3(17f, 0f, AliRow), new Switch[] { gateSwitch });
		BuildLaserDoor("TimedLaserDoor", new Vector3(14f, 0f, AliRow), null, false, door => {
			var timer = door.gameObject.AddComponent<DoorOnOffCycleTimer>();
			timer.door = door;
			timer.openDuration = 2f;
			timer.closeDuration = 2f;
		});
	}

	static void BuildLaserLevel()
	{
		var gateSwitch = BuildShotSwitch<LaserGateSwitch>("LaserGateSwitch", new Vector3(4f, 0f, AliRow), (s, trigger, renderer, off, on) => {
			s.switchTrigger = trigger; s.switchRenderer = renderer; s.switchMaterialOff = off; s.switchMaterialOn = on;
		});
		BuildLaserGate("LaserGate", new Vector3(8f, 0f, AliRow), new Switch[] { gateSwitch });
		var electricSwitch = BuildShotSwitch<ElectricGateSwitch>("ElectricGateSwitch", new Vector3(11f, 0f, AliRow), (s, trigger, renderer, off, on) => {
			s.switchTrigger = trigger; s.switchRenderer = renderer; s.switchMaterialOff = off; s.switchMaterialOn = on;
		});
		BuildElectricGate("ElectricGate", new Vector3(13.5f, 0f, AliRow), new Switch[] { electricSwitch });
		BuildElectricFloor(new Vector3(6f, 0f, BakarRow), 2f);
		var laser = BuildLaser(null, "Laser", new Vector3(5f, 1f, ComotRow - 0.55f), new Vector3(5f, 1f, ComotRow + 1.1f));
		laser.gameObject.SetActive(true);
	}

	static void BuildTerminalLevel()
	{
		var terminal = BuildDoorTerminal(new Vector3(4f, 0f, ComotRow));
		BuildDoor("TerminalDoor", new Vector3(8f, 0f, AliRow), new Switch[] { terminal.doorSwitch }, false);
		var staySwitch = BuildStaySwitch(new Vector3(3f, 0f, BakarRow), 2f);
		BuildLaserDoor("HackedLaserDoor", new Vector3(6f, 0f, BakarRow), new Switch[] { staySwitch }, false);
		BuildGuardedDoor(new Vector3(17f, 0f, AliRow), new Vector3(14f, 0f, -2f), new Vector3(15.5f, 0f, -2.8f));
	}

	static void BuildCrusherLevel()
	{
		BuildCrushingWalls(new Vector3(8f, 0f, AliRow), 8, 0.2f);
		BuildConveyorBelt(new Vector3(15f, 0f, AliRow), 4, 2f);
	}

	static void BuildPlatformLevel()
	{
		BuildMovingPlatform("MovingPlatform", new Vector3(4f, 0.4f, BakarRow), new Vector3(10f, 0.4f, BakarRow), true).gameObject.SetActive(true);
		BuildSwitchedPlatform(new Vector3(4f, 0.4f, ComotRow), new Vector3(10f, 0.4f, ComotRow));
		BuildFloatingPlatform(new Vector3(FloorStart - 1.5f, 0f, AliRow), 3f);
	}

	static void BuildPushCarryLevel()
	{
		BuildPushableBox(new Vector3(4f, 0f, BakarRow), 1.2f);
		BuildGrabbable(new Vector3(3f, 0f, ComotRow));
	}

	static void BuildZoneLevel()
	{
		var checkpoint = Trigger("Checkpoint", new Vector3(5f, 1f, AliRow), new Vector3(1f, 2f, RowWidth)).AddComponent<Checkpoint>();
		checkpoint.spawnPoint = Scenes.Child(checkpoint.transform, "SpawnPoint").transform;
		checkpoint.gameObject.SetActive(true);
		Zone<EnergyRecovery>("EnergyRecovery", new Vector3(2.5f, 0f, AliRow), 2f, zone => zone.multiplier = 4f);
		var bonus = new[] { 21f, 22f, 23f }.Select(x => {
			var cron = Trigger("BonusCron", new Vector3(x, StepHeight + 0.5f, AliRow), Vector3.one * 0.5f).AddComponent<Cron>();
			cron.autoDestroy = false;
			return cron.gameObject;
		}).ToArray();
		Zone<ActivateOnTrigger>("ActivateOnTrigger", new Vector3(16.5f, 0f, AliRow), 1f, zone => zone.objects = bonus);

		Zone<RecoveryZone>("RecoveryZone", new Vector3(2.5f, 0f, BakarRow), 2f, zone => {
			zone.hpRecoverRate = 2f;
			zone.energyRecoverRate = 2f;
			zone.recoveryEffect = Scenes.Child(zone.transform, "RecoveryEffect").AddComponent<ParticleSystem>();
		});
		Zone<DamageTrigger>("Spikes", new Vector3(6f, 0f, BakarRow), 1f, zone => zone.damageForce = ObjectDamageForce, 0.5f);
		Zone<DeadTrigger>("DeadPit", new Vector3(7f, 0f, ComotRow), 1f);
	}

	static void BuildCrateLevel()
	{
		BuildBreakableCrate(new Vector3(10f, 0f, AliRow));
		BuildBreakableCrate(new Vector3(4f, 0f, BakarRow));
		BuildBreakableCrate(new Vector3(4f, 0f, ComotRow));
	}

	// ---- the builders ----

	/// <summary>
	/// A door across one row, standing at its x: a solid panel, and an animator whose "Closed" and
	/// "Opened" states follow isOpened; entering "Opened" turns the panel's collider off, leaving it
	/// turns it on. Opened by its switches; with playDoorOpenEvent it opens through the camera event.
	/// </summary>
	static GenericDoor BuildDoor(string name, Vector3 position, Switch[] switches, bool playDoorOpenEvent)
	{
		var go = Scenes.Inactive(name);
		go.transform.position = position;
		var door = go.AddComponent<GenericDoor>();
		door.switches = switches;
		door.playDoorOpenEvent = playDoorOpenEvent;
		var panel = Scenes.Child(go.transform, "Panel");
		panel.AddComponent<MeshRenderer>();
		var panelCollider = Box(panel, new Vector3(0f, 1f, 0f), new Vector3(0.3f, 2f, RowWidth));
		door.animator = go.AddComponent<Animator>();
		door.animator.AddTransition("Closed", "Opened", 0f, "isOpened", true);
		door.animator.AddTransition("Opened", "Closed", 0f, "isOpened", false);
		door.animator.AddStateBehaviour("Opened", new DoorPanelClip { panel = panelCollider });
		door.animator.Play("Closed");
		go.SetActive(true);
		return door;
	}

	/// <summary>What a door's opening clip does to its panel: no collider while it is open.</summary>
	sealed class DoorPanelClip : StateMachineBehaviour
	{
		public Collider panel;
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { panel.enabled = false; }
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { panel.enabled = true; }
	}

	/// <summary>A door across Comot's row that a trigger around it opens as a character comes in and
	/// closes as it leaves.</summary>
	static void BuildTriggeredDoor(Vector3 position, float triggerLength)
	{
		var door = BuildDoor("AutoDoor", position, null, false);
		var trigger = Trigger("DoorTrigger", position + new Vector3(0f, 1f, 0f), new Vector3(triggerLength, 2f, RowWidth));
		trigger.layer = IgnoreRaycastLayer;
		var doorTrigger = trigger.AddComponent<DoorTrigger>();
		doorTrigger.door = door;
		doorTrigger.openOnEnter = true;
		doorTrigger.openOnExit = false;
		trigger.SetActive(true);
	}

	/// <summary>
	/// A floor switch: a plate whose renderer shows its state, and a trigger above it (one row wide)
	/// that a character standing in turns on, and that goes off when left.
	/// </summary>
	static FloorSwitch BuildFloorSwitch(string name, Vector3 position, Transform parent = null, float length = 1f)
	{
		var go = Scenes.Inactive(name, parent);
		if (parent != null) go.transform.localPosition = position; else go.transform.position = position;
		var floorSwitch = go.AddComponent<FloorSwitch>();
		floorSwitch.switchRenderer = go.AddComponent<MeshRenderer>();
		floorSwitch.switchMaterialOff = SwitchMaterial("SwitchOff");
		floorSwitch.switchMaterialOn = SwitchMaterial("SwitchOn");
		floorSwitch.switchRenderer.material = floorSwitch.switchMaterialOff;
		floorSwitch.turnOffIfNothingAbove = true;
		var trigger = Scenes.Child(go.transform, "SwitchTrigger");
		trigger.layer = IgnoreRaycastLayer;
		Box(trigger, new Vector3(0f, 0.25f, 0f), new Vector3(length, 0.5f, 1f), true);
		floorSwitch.switchTrigger = trigger.AddComponent<CollisionMessageRelay>();
		go.SetActive(true);
		return floorSwitch;
	}

	static Material SwitchMaterial(string name)
	{
		return new Material((Shader)null) { name = name };
	}

	/// <summary>
	/// A switch turned on by a shot (LaserGateSwitch, ElectricGateSwitch): its renderer, and a target
	/// at the weapons' height: a trigger with a kinematic body, hitable (so it is locked on to) and
	/// relaying its messages. It stays on.
	/// </summary>
	static T BuildShotSwitch<T>(string name, Vector3 position, Action<T, GameObject, Renderer, Material, Material> assign) where T : Switch
	{
		var go = Scenes.Inactive(name);
		go.transform.position = position;
		var shotSwitch = go.AddComponent<T>();
		var renderer = go.AddComponent<MeshRenderer>();
		var off = SwitchMaterial("SwitchOff");
		renderer.material = off;
		var trigger = Scenes.Child(go.transform, "SwitchTrigger");
		trigger.transform.localPosition = new Vector3(0f, 0.8f, 0f);
		Box(trigger, Vector3.zero, Vector3.one * 0.6f, true);
		trigger.AddComponent<Rigidbody>().isKinematic = true;
		trigger.AddComponent<HitableObject>().canHit = true;
		trigger.AddComponent<CollisionMessageRelay>();
		assign(shotSwitch, trigger, renderer, off, SwitchMaterial("SwitchOn"));
		go.SetActive(true);
		return shotSwitch;
	}

	/// <summary>
	/// A laser from start to end (world points): its start and end points, its line and sparks. It
	/// hurts what it meets (on the layers other than "Ignore Raycast") every half second. Left
	/// inactive.
	/// </summary>
	static Laser BuildLaser(Transform parent, string name, Vector3 start, Vector3 end)
	{
		var go = Scenes.Inactive(name, parent);
		go.transform.position = start;
		go.transform.rotation = Quaternion.LookRotation(end - start);
		var laser = go.AddComponent<Laser>();
		laser.startPoint = Scenes.Child(go.transform, "StartPoint").transform;
		laser.endPoint = Scenes.Child(go.transform, "EndPoint").transform;
		laser.endPoint.position = end;
		laser.line = go.AddComponent<LineRenderer>();
		laser.sparkStart = Scenes.Child(go.transform, "SparkStart").transform;
		laser.sparkEnd = Scenes.Child(go.transform, "SparkEnd").transform;
		laser.hitableObjectLayers = ~(1 << IgnoreRaycastLayer);
		laser.damageInterval = 0.5f;
		laser.damageForce = ObjectDamageForce;
		return laser;
	}

	/// <summary>A laser gate across one row: two lasers across it at body height, off while it is open.</summary>
	static LaserGate BuildLaserGate(string name, Vector3 position, Switch[] switches)
	{
		var go = Scenes.Inactive(name);
		go.transform.position = position;
		var gate = go.AddComponent<LaserGate>();
		gate.switches = switches;
		gate.playDoorOpenEvent = false;
		gate.animator = go.AddComponent<Animator>();
		// The lasers reach the row's edges, not the rows beside it.
		float half = RowWidth / 2f;
		gate.lasers = new[] { 0.9f, 1.3f }.Select((y, i) => {
			var laser = BuildLaser(go.transform, "Laser" + (i + 1), position + new Vector3(0f, y, -half), position + new Vector3(0f, y, half));
			laser.gameObject.SetActive(true);
			return laser;
		}).ToArray();
		go.SetActive(true);
		return gate;
	}

	/// <summary>A laser door across one row: three bars, each solid with its laser line, gone while
	/// it is open.</summary>
	static LaserDoor BuildLaserDoor(string name, Vector3 position, Switch[] switches, bool playDoorOpenEvent, Action<LaserDoor> setup = null)
	{
		var go = Scenes.Inactive(name);
		go.transform.position = position;
		var door = go.AddComponent<LaserDoor>();
		door.switches = switches;
		door.playDoorOpenEvent = playDoorOpenEvent;
		door.animator = go.AddComponent<Animator>();
		door.bars = new[] { 0.3f, 0.8f, 1.3f }.Select((y, i) => {
			var barObject = Scenes.Child(go.transform, "Bar" + (i + 1));
			barObject.transform.localPosition = new Vector3(0f, y, 0f);
			var bar = barObject.AddComponent<LaserDoorBar>();
			bar.barCollider = Box(barObject, Vector3.zero, new Vector3(0.2f, 0.4f, RowWidth));
			bar.laserLine = Scenes.Child(barObject.transform, "LaserLine");
			bar.laserLine.AddComponent<LineRenderer>();
			return bar;
		}).ToArray();
		setup?.Invoke(door);
		go.SetActive(true);
		return door;
	}

	/// <summary>
	/// An electric gate across one row: its two panels at the row's edges, three lightning lines
	/// between them, and a damage area between them (a trigger with a DamageTrigger), all off while it
	/// is open. Turned so that its x axis runs across the row, as the gate lays itself out.
	/// </summary>
	static ElectricGate BuildElectricGate(string name, Vector3 position, Switch[] switches)
	{
		var go = Scenes.Inactive(name);
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		var gate = go.AddComponent<ElectricGate>();
		gate.switches = switches;
		gate.playDoorOpenEvent = false;
		gate.animator = go.AddComponent<Animator>();
		float half = RowWidth / 2f + 0.05f;
		gate.panel1 = Scenes.Child(go.transform, "Panel1").transform;
		gate.panel1.localPosition = new Vector3(-half, 0f, 0f);
		gate.panel2 = Scenes.Child(go.transform, "Panel2").transform;
		gate.panel2.localPosition = new Vector3(half, 0f, 0f);
		gate.lightningLines = new[] { 0.5f, 1f, 1.5f }.Select((y, i) => {
			var lineObject = Scenes.Child(go.transform, "LightningLine" + (i + 1));
			lineObject.transform.localPosition = new Vector3(-half, y, 0f);
			var line = lineObject.AddComponent<LightningLine>();
			line.lightningLine = lineObject.AddComponent<LineRenderer>();
			line.lightningGlow = Scenes.Child(lineObject.transform, "Glow").AddComponent<LineRenderer>();
			line.endPoint = Scenes.Child(gate.panel2, "LineEnd" + (i + 1)).transform;
			line.endPoint.localPosition = new Vector3(0f, y, 0f);
			return line;
		}).ToArray();
		var area = Scenes.Child(go.transform, "DamageArea");
		area.layer = IgnoreRaycastLayer;
		gate.damageAreaCollider = Box(area, new Vector3(0f, 1f, 0f), new Vector3(2f * half - 0.1f, 2f, 0.4f), true);
		var damage = area.AddComponent<DamageTrigger>();
		damage.damageForce = ObjectDamageForce;
		go.SetActive(true);
		return gate;
	}

	/// <summary>An electric floor across one row, as long as given: a thin trigger that hurts and pushes
	/// back what steps on it.</summary>
	static void BuildElectricFloor(Vector3 position, float length)
	{
		var go = Trigger("ElectricFloor", position + new Vector3(0f, 0.1f, 0f), new Vector3(length, 0.2f, RowWidth - 0.2f));
		go.AddComponent<MeshRenderer>();
		go.AddComponent<ElectricFloor>().damageForce = ObjectDamageForce;
		go.SetActive(true);
	}

	/// <summary>
	/// A terminal: a solid console (too tall to hop onto) that is the interactable, with its switch,
	/// and its screens for on and off. It turns itself off again after a while.
	/// </summary>
	static DoorTerminal BuildDoorTerminal(Vector3 position)
	{
		var go = Scenes.Inactive("DoorTerminal");
		go.transform.position = position;
		Box(go, new Vector3(0f, 0.7f, 0f), new Vector3(0.6f, 1.4f, 0.8f));
		go.AddComponent<MeshRenderer>();
		var terminal = go.AddComponent<DoorTerminal>();
		terminal.doorSwitch = Scenes.Child(go.transform, "DoorSwitch").AddComponent<Switch>();
		terminal.screenOn = Scenes.Child(go.transform, "ScreenOn");
		terminal.screenOn.SetActive(false);
		terminal.screenOff = Scenes.Child(go.transform, "ScreenOff");
		terminal.autoTurnOff = true;
		terminal.autoTurnOffTime = 15f;
		go.SetActive(true);
		return terminal;
	}

	/// <summary>A switch that a character hacks by standing on it for the duration; it stays on.</summary>
	static StayTriggerSwitch BuildStaySwitch(Vector3 position, float duration)
	{
		var go = Scenes.Inactive("StayTriggerSwitch");
		go.transform.position = position;
		go.AddComponent<MeshRenderer>();
		var staySwitch = go.AddComponent<StayTriggerSwitch>();
		staySwitch.stayDuration = duration;
		var trigger = Scenes.Child(go.transform, "SwitchTrigger");
		trigger.layer = IgnoreRaycastLayer;
		Box(trigger, new Vector3(0f, 0.25f, 0f), new Vector3(1f, 0.5f, 1f), true);
		staySwitch.switchTrigger = trigger.AddComponent<CollisionMessageRelay>();
		go.SetActive(true);
		return staySwitch;
	}

	/// <summary>A door across one row kept by two walking drones beside it: it opens once both are
	/// destroyed.</summary>
	static void BuildGuardedDoor(Vector3 position, params Vector3[] guards)
	{
		var door = BuildDoor("GuardedDoor", position, null, false);
		var enemies = guards.Select(p => {
			var drone = Drone<EnemyCodeDrone>(Scenes.Inactive("CodeDrone"), EnemyId.CodeDrone, p, -90f, true);
			drone.name = "GuardDrone";
			drone.gameObject.SetActive(true);
			return (Enemy)drone;
		}).ToArray();
		var go = Scenes.Inactive("EnemyDoorKeeper");
		go.transform.position = position;
		var keeper = go.AddComponent<EnemyDoorKeeper>();
		keeper.door = door;
		keeper.enemies = enemies;
		go.SetActive(true);
	}

	/// <summary>
	/// A crushing-wall pair across the rows, its x axis along z: the walls at ±width/2, their heads
	/// closing on a character that comes between them and stopping gap apart.
	/// </summary>
	static CrushingWallsPair BuildCrushingWalls(Vector3 position, int width, float gap)
	{
		var go = Scenes.Inactive("CrushingWallsPair");
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		var pair = go.AddComponent<CrushingWallsPair>();
		pair.width = width;
		pair.gapBetweenWalls = gap;
		float headPositionMax = width / 2f - gap / 2f;
		pair.wallLeft = BuildCrushingWall(go.transform, "WallLeft", -width / 2f, 0f, headPositionMax);
		pair.wallRight = BuildCrushingWall(go.transform, "WallRight", width / 2f, 180f, headPositionMax);
		go.SetActive(true);
		return pair;
	}

	/// <summary>
	/// One wall, heading along its x axis: the heading pivot, the head (a body on the anchor's
	/// joint, its front face on its origin, just above the floor), the body stretching from the wall
	/// to the head, the target detector over the head's travel and a camera shake for its hits. Its
	/// force moves the head across in about half a second (the head weighs 1 here).
	/// </summary>
	static CrushingWall BuildCrushingWall(Transform pair, string name, float x, float yaw, float headPositionMax)
	{
		const float thickness = 0.4f, height = 2f, depth = 1f, clearance = 0.02f;
		var go = Scenes.Child(pair, name);
		go.transform.localPosition = new Vector3(x, 0f, 0f);
		go.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
		var wall = go.AddComponent<CrushingWall>();
		wall.headPositionMin = 1f;
		wall.headPositionMax = headPositionMax;
		wall.movementForce = 20f;
		wall.damageForce = ObjectDamageForce;
		wall.delayToOpenAfterClosed = 3f;
		float y = height / 2f + clearance;

		wall.headingPivot = Scenes.Child(go.transform, "HeadingPivot").transform;
		wall.headingPivot.localRotation = Quaternion.Euler(0f, 90f, 0f);

		var head = Scenes.Child(go.transform, "Head");
		head.transform.localPosition = new Vector3(wall.headPositionMin, y, 0f);
		wall.head = head.AddComponent<Rigidbody>();
		wall.headCollider = Box(head, new Vector3(-thickness / 2f, 0f, 0f), new Vector3(thickness, height, depth));
		wall.headCollisionRelay = head.AddComponent<CollisionMessageRelay>();
		head.AddComponent<MeshRenderer>();

		var body = Scenes.Child(go.transform, "Body");
		body.transform.localPosition = new Vector3(0f, y, 0f);
		wall.bodyCollider = Box(body, new Vector3(0.5f, 0f, 0f), new Vector3(1f, height, depth));
		wall.body = body.transform;
		wall.bodyLenghtOffset = -thickness;
		body.transform.localScale = new Vector3(wall.headPositionMin + wall.bodyLenghtOffset, 1f, 1f);
		body.AddComponent<MeshRenderer>();

		var anchor = Scenes.Child(go.transform, "Anchor");
		anchor.transform.localPosition = new Vector3(0f, y, 0f);
		wall.joint = anchor.AddComponent<ConfigurableJoint>();
		wall.joint.connectedBody = wall.head;
		wall.anchor = anchor.transform;

		var detector = Scenes.Child(go.transform, "TargetDetector");
		detector.layer = IgnoreRaycastLayer;
		Box(detector, new Vector3(0f, y, 0f), new Vector3(1f, height, depth), true);
		wall.targetDetector = detector.transform;
		wall.targetDetectorCollisionRelay = detector.AddComponent<CollisionMessageRelay>();

		wall.collisionShaker = go.AddComponent<CameraShakeBehaviour>();
		return wall;
	}

	/// <summary>
	/// A conveyor belt along Ali's row, turned so its forward is the way it carries: the belt and its
	/// renderer, the walking surface (flush with the floor) and the trigger above it whose characters
	/// ride it.
	/// </summary>
	static ConveyorBelt BuildConveyorBelt(Vector3 position, int length, float speed)
	{
		var go = Scenes.Inactive("ConveyorBelt");
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		var belt = go.AddComponent<ConveyorBelt>();
		belt.length = length;
		belt.speed = speed;
		belt.belt = Scenes.Child(go.transform, "Belt").transform;
		belt.belt.localScale = new Vector3(1f, 1f, length);
		belt.beltRenderer = belt.belt.gameObject.AddComponent<MeshRenderer>();
		Box(Scenes.Child(go.transform, "Surface"), new Vector3(0f, -0.125f, 0f), new Vector3(RowWidth, 0.25f, length));
		var trigger = Scenes.Child(go.transform, "BeltTrigger");
		trigger.layer = IgnoreRaycastLayer;
		belt.beltTriggerCollider = Box(trigger, new Vector3(0f, 0.25f, belt.extendedBeltTriggerLenght / 2f), new Vector3(RowWidth - 0.2f, 0.5f, length + belt.extendedBeltTriggerLenght), true);
		belt.platformTriggers = new[] { trigger.AddComponent<CollisionMessageRelay>() };
		go.SetActive(true);
		return belt;
	}

	/// <summary>
	/// A platform low enough to hop onto (its top at from's height) going back and forth between two
	/// waypoints at from and to: its solid top, the trigger above it whose riders it carries, its
	/// waypoint mover on the path. Left inactive.
	/// </summary>
	static MovingPlatform BuildMovingPlatform(string name, Vector3 from, Vector3 to, bool canMove)
	{
		var pathObject = Scenes.Inactive(name + "Path");
		var path = pathObject.AddComponent<WaypointPath>();
		path.closed = false;
		Scenes.Child(pathObject.transform, "Waypoint1").transform.position = from;
		Scenes.Child(pathObject.transform, "Waypoint2").transform.position = to;
		pathObject.SetActive(true);

		var go = Scenes.Inactive(name);
		go.transform.position = from;
		Box(go, new Vector3(0f, -from.y / 2f, 0f), new Vector3(2f, from.y, RowWidth));
		// Narrower than the top, so a character beside the platform is not taken for a rider.
		Box(go, new Vector3(0f, 0.25f, 0f), new Vector3(1.8f, 0.5f, RowWidth - 0.2f), true);
		go.AddComponent<MeshRenderer>();
		var mover = go.AddComponent<WaypointMover>();
		mover.path = path;
		mover.reachedWaypointDistance = 0.1f;
		var platform = go.AddComponent<MovingPlatform>();
		platform.speed = 1.5f;
		platform.canMove = canMove;
		return platform;
	}

	/// <summary>A moving platform with a floor switch on it that sends it to its other waypoint,
	/// where it stops until the switch is stepped on again.</summary>
	static void BuildSwitchedPlatform(Vector3 from, Vector3 to)
	{
		var platform = BuildMovingPlatform("SwitchedPlatform", from, to, false);
		var floorSwitch = BuildFloorSwitch("PlatformSwitch", Vector3.zero, platform.transform, 1.8f);
		platform.gameObject.SetActive(true);
		var go = Scenes.Inactive("PlatformSwitchController");
		go.transform.position = from;
		var controller = go.AddComponent<MovingPlatformSwitchController>();
		controller.playDoorOpenEvent = false;
		controller.movingPlatform = platform;
		controller.switches = new Switch[] { floorSwitch };
		controller.turnOffWhenReachedWaypoint = true;
		go.SetActive(true);
	}

	/// <summary>A platform that flashes and goes when a character steps on it, and comes back a while
	/// later: a trigger over it, the solid platform (top at position's height) and its renderer.</summary>
	static void BuildFloatingPlatform(Vector3 position, float length)
	{
		var go = Scenes.Inactive("FloatingPlatform");
		go.transform.position = position;
		Box(go, new Vector3(0f, 0.25f, 0f), new Vector3(length - 0.2f, 0.5f, RowWidth - 0.2f), true);
		var floating = go.AddComponent<FloatingPlatform>();
		floating.platform = Scenes.Child(go.transform, "Platform");
		Box(floating.platform, new Vector3(0f, -0.25f, 0f), new Vector3(length, 0.5f, RowWidth));
		floating.platformRenderer = floating.platform.AddComponent<MeshRenderer>();
		floating.deactivateDuration = 0.5f;
		floating.rendererFlashLoops = 4;
		floating.reactivateDuration = 3f;
		floating.reactivateFadeDuration = 0.3f;
		go.SetActive(true);
	}

	/// <summary>
	/// A box to push and pull, resting on the ground at position: solid, too tall to hop onto, on a
	/// kinematic body, with a handle at the middle of each side facing out.
	/// </summary>
	static PushableObject BuildPushableBox(Vector3 position, float size)
	{
		var go = Scenes.Inactive("PushableBox");
		go.transform.position = position;
		Box(go, new Vector3(0f, size / 2f, 0f), Vector3.one * size);
		go.AddComponent<MeshRenderer>();
		var body = go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		var box = go.AddComponent<PushableObject>();
		box.attachedRigidbody = body;
		box.handles = new[] { Vector3.right, Vector3.left, Vector3.forward, Vector3.back }.Select(normal => {
			var handle = Scenes.Child(go.transform, "Handle").transform;
			handle.localPosition = new Vector3(0f, size / 2f, 0f) + normal * size / 2f;
			handle.localRotation = Quaternion.LookRotation(normal);
			return handle;
		}).ToArray();
		go.SetActive(true);
		return box;
	}

	/// <summary>A crate to pick up and carry, drop or throw: a trigger on the ground (it is carried
	/// held up, so it is not solid).</summary>
	static GrabbableObject BuildGrabbable(Vector3 position)
	{
		var go = Scenes.Inactive("GrabbableCrate");
		go.transform.position = position;
		Box(go, new Vector3(0f, 0.3f, 0f), Vector3.one * 0.6f, true);
		go.AddComponent<MeshRenderer>();
		var grabbable = go.AddComponent<GrabbableObject>();
		go.SetActive(true);
		return grabbable;
	}

	/// <summary>
	/// The portal of a gadget level's gadget, in the row of the character that owns it: a trigger on
	/// the floor with its animator and hologram, used with the action button, and its exit door across
	/// that row further on, which the unlock opens.
	/// </summary>
	static void BuildGadgetPortal(GadgetId gadget)
	{
		// The owner's row, as BuildCharacter places it.
		float row = ((int)GadgetInfoManager.GetGadgetInfo(gadget).characterId - 1) * RowWidth;
		var go = Trigger("GadgetPortal", new Vector3(GadgetPortalX, 0.5f, row), new Vector3(1f, 1f, RowWidth));
		var portal = go.AddComponent<GadgetPortal>();
		portal.gadgetId = gadget;
		portal.animator = go.AddComponent<Animator>();
		portal.gadgetHologramRenderer = Scenes.Child(go.transform, "Hologram").AddComponent<MeshRenderer>();
		portal.unlockEffect = Scenes.Child(go.transform, "UnlockEffect");
		portal.unlockEffect.SetActive(false);
		portal.doorExit = BuildDoor("PortalExitDoor", new Vector3(GadgetPortalDoorX, 0f, row), null, false);
		go.SetActive(true);
	}

	/// <summary>A zone across one row on the floor, length long: a trigger with the component, its
	/// fields set by setup.</summary>
	static T Zone<T>(string name, Vector3 position, float length, Action<T> setup = null, float height = 2f) where T : Component
	{
		var go = Trigger(name, position + new Vector3(0f, height / 2f, 0f), new Vector3(length, height, RowWidth));
		go.layer = IgnoreRaycastLayer;
		var zone = go.AddComponent<T>();
		setup?.Invoke(zone);
		go.SetActive(true);
		return zone;
	}

	/// <summary>An arrow over a place, shown while one of the target characters is selected.</summary>
	static ArrowIndicator BuildArrowIndicator(Vector3 position, params CharacterId[] targets)
	{
		var go = Scenes.Inactive("ArrowIndicator");
		go.transform.position = position;
		var arrow = go.AddComponent<ArrowIndicator>();
		arrow.animator = go.AddComponent<Animator>();
		arrow.indicator = Scenes.Child(go.transform, "Arrow");
		arrow.indicator.AddComponent<MeshRenderer>();
		arrow.targetCharacters = targets.ToList();
		go.SetActive(true);
		return arrow;
	}

	/// <summary>A crate that breaks when its hp runs out or a breaker (the armor charge's dash) meets
	/// it: solid and too tall to hop onto, narrower than its row (so a hit in the next row misses it),
	/// on a kinematic body (so the weapons' triggers meet it), hitable.</summary>
	static BreakableEntity BuildBreakableCrate(Vector3 position)
	{
		var go = Scenes.Inactive("BreakableCrate");
		go.transform.position = position;
		var crate = go.AddComponent<BreakableEntity>();
		crate.hpMax = 2;
		crate.mainCollider = Box(go, new Vector3(0f, 0.6f, 0f), new Vector3(1.2f, 1.2f, RowWidth - 0.2f));
		crate.mainRenderer = go.AddComponent<MeshRenderer>();
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<HitableObject>().canHit = true;
		go.SetActive(true);
		return crate;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	// ---- the characters' side ----

	/// <summary>
	/// The handlers a character carries for the interactables (pushing, carrying, and the plain one
	/// for terminals), on a child; the pushing handler's substitute (an inactive child standing in for
	/// the character); and the carrier's animator states: PickUp, Drop and Throw (the throw letting go
	/// halfway), each telling the controller when it ends, then Idle.
	/// </summary>
	static InteractableObjectHandler[] InteractionHandlers(PlayerEntity player, Animator animator)
	{
		var holder = Scenes.Child(player.transform, "InteractionHandlers");
		var push = holder.AddComponent<PushableObjectHandler>();
		push.targetType = typeof(PushableObject).ToString();
		var substitute = Scenes.Child(player.transform, "EntitySubstitute");
		substitute.SetActive(false);
		var stand = substitute.AddComponent<EntitySubstitute>();
		stand.originalEntity = player;
		stand.entityTag = player.entityTag;
		stand.destroyOnKilled = false;
		push.entitySubstituteWhilePushing = stand;

		var carry = holder.AddComponent<GrabbableObjectHandler>();
		carry.targetType = typeof(GrabbableObject).ToString();
		foreach (var state in new[] { "PickUp", "Drop", "Throw" })
		{
			animator.SetStateLength(state, 0.5f);
			animator.AddStateBehaviour(state, ScriptableObject.CreateInstance<PlayerAnimationStateMachine>());
			animator.AddTransition(state, "Idle");
		}
		animator.AddStateBehaviour("Throw", new ThrowOutClipEvent { normalizedTime = 0.5f });

		var use = holder.AddComponent<InteractableObjectHandler>();
		use.targetType = typeof(GenericInterctableObject).ToString();
		return new[] { push, carry, use };
	}

	/// <summary>The throw clip's animation event: the carried object is let go partway through.</summary>
	sealed class ThrowOutClipEvent : StateMachineBehaviour
	{
		public float normalizedTime;
		readonly HashSet<Animator> thrown = new HashSet<Animator>();

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { thrown.Remove(animator); }
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { thrown.Remove(animator); }
		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (stateInfo.normalizedTime >= normalizedTime && thrown.Add(animator))
				animator.GetComponent<PlayerAnimatorController>().RaiseThrowOutAnimationEvent();
		}
	}
}
