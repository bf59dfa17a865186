using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The level scenes' enemies, one builder per kind, as the scenes and their prefabs hold them (art
/// blank): in every level a code droid patrolling past the goal, out of sight of the course (only
/// Ali ends the level, so Bakar or Comot can walk on to it); in one level each, on the course, the
/// walking drones (2, brought in by an activation trigger), the killer drones (3, dropped by a drop
/// zone), the flying drones (4, in two waves), the turret (5), the code boss (7) and the spinner (8).
/// A loot manager drops crons from each killed enemy. Every enemy stands on the floor at its Start,
/// its body kinematic (it moves itself; the engine's physics would drop a flying one), a square
/// sight trigger around it on the "Ignore Raycast" layer, as are the spawners' triggers, so that
/// lasers pass through them. The characters weigh 1 here, so the enemies' pushes are small: a push
/// of 10 moves one about a unit.
/// </summary>
public static partial class LevelScene
{
	public const int WalkingDroneLevel = 2, KillerDroneLevel = 3, FlyingDroneLevel = 4, TurretLevel = 5, BossLevel = 7, SpinnerLevel = 8;
	public const float DroidAreaStart = 28f, DroidAreaEnd = 46f;
	public static readonly Vector3[] DroidWaypoints = { new Vector3(34f, StepHeight, 1.2f), new Vector3(40f, StepHeight, 1.2f) };
	public static readonly int[] CronPrefabValues = { 1, 5, 10 };
	const int IgnoreRaycastLayer = 2, DefaultLayers = 1 << 0;

	static Projectile bulletPrefab;
	static Grenade grenadePrefab;
	static Transform effectPrefab, throwIndicatorPrefab;
	static Cron[] cronPrefabs;
	static EnemyCodeDroneKiller killerDronePrefab;

	static void BuildEnemies()
	{
		BuildLootManager();
		BuildDroid();
		switch (LevelInfoManager.GetCurrentLevel())
		{
			case WalkingDroneLevel: BuildWalkingDrones(); break;
			case KillerDroneLevel: BuildKillerDroneDropZone(); break;
			case FlyingDroneLevel: BuildFlyingDroneWaves(); break;
			case TurretLevel: BuildTurret(); break;
			case BossLevel: BuildBoss(); break;
			case SpinnerLevel: BuildSpinner(); break;
		}
	}

	/// <summary>The loot manager, dropping crons from the killed enemies (and the enemies' prefabs, made once).</summary>
	static void BuildLootManager()
	{
		if (bulletPrefab == null) BuildEnemyPrefabs();
		var loot = Scenes.Inactive("LootManager");
		var lootManager = loot.AddComponent<LootManager>();
		lootManager.cronPrefabs = cronPrefabs;
		// Crons weigh 1 here, so a small push pops them up beside the enemy.
		lootManager.spawnForceMin = 2f;
		lootManager.spawnForceMax = 4f;
		loot.SetActive(true);
	}

	/// <summary>What the enemies spawn, made once and kept across scenes (again after a reset).</summary>
	static void BuildEnemyPrefabs()
	{
		effectPrefab = Effect("Explosion", 1f);
		throwIndicatorPrefab = Effect("ThrowTargetIndicator", 3f);
		bulletPrefab = Scenes.Prefab(go => {
			go.name = "EnemyBullet";
			var box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = Vector3.one * 0.3f;
			var bullet = go.AddComponent<Projectile>();
			bullet.autoMove = true;
			bullet.velocity = new Vector3(0f, 0f, 12f);
			bullet.life = 1.5f;
			bullet.damageForce = new Vector3(0f, 0f, 5f);
		}).GetComponent<Projectile>();
		grenadePrefab = Scenes.Prefab(go => {
			go.name = "Grenade";
			go.AddComponent<Rigidbody>();
			// Its pivot at its bottom: grown on its countdown, it does not sink into the floor it lies on.
			var box = go.AddComponent<BoxCollider>();
			box.size = Vector3.one * 0.4f;
			box.center = new Vector3(0f, 0.2f, 0f);
			var grenade = go.AddComponent<Grenade>();
			grenade.mainCollider = box;
			grenade.flashRenderer = go.AddComponent<MeshRenderer>();
			grenade.glow = Scenes.Child(go.transform, "Glow").transform;
			grenade.explosionTargetLayers = DefaultLayers;
			grenade.explosionDelay = 2f;
			grenade.explosionRadius = 2.5f;
			grenade.explosionDamage = 2;
			grenade.explosionForce = 10f;
			grenade.destructionEffectPrefab = effectPrefab;
		}).GetComponent<Grenade>();
		// A pickup trigger, and a small solid body to land on the floor when thrown out.
		cronPrefabs = CronPrefabValues.Select(value => Scenes.Prefab(go => {
			go.name = "Cron" + value;
			go.AddComponent<Rigidbody>();
			var pickup = go.AddComponent<BoxCollider>();
			pickup.isTrigger = true;
			pickup.size = Vector3.one * 0.6f;
			Scenes.Child(go.transform, "Body").AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
			var cron = go.AddComponent<Cron>();
			cron.value = value;
			cron.life = 8f;
			cron.shrinkDuration = 1f;
		}).GetComponent<Cron>()).ToArray();
		killerDronePrefab = (EnemyCodeDroneKiller)Drone<EnemyCodeDroneKiller>(Scenes.Prefab(go => { }), EnemyId.CodeDroneKiller, Vector3.zero, 0f, false);
	}

	/// <summary>An effect that goes after its duration.</summary>
	static Transform Effect(string name, float duration)
	{
		return Scenes.Prefab(go => {
			go.name = name;
			go.AddComponent<ParticleSystem>().duration = duration;
			go.AddComponent<AutoDestroyParticleSystem>();
		}).transform;
	}

	/// <summary>
	/// What every enemy has: the Enemy layer, a kinematic body, a solid box as its main collider, a
	/// square sight trigger around it (height 2 × sightHalfHeight, centred on it) that turns with it,
	/// a model as its main renderer, the ground check origin, an alert mark, a status effect
	/// controller and a cron dropper.
	/// </summary>
	static T Enemy<T>(GameObject go, string name, EnemyId id, Vector3 position, float yaw, Vector3 body, float sight, float sightHalfHeight, int hp, int crons) where T : GenericEnemy
	{
		go.name = name;
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		go.AddComponent<Rigidbody>().isKinematic = true;
		var box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, body.y / 2f, 0f);
		box.size = body;
		var enemy = go.AddComponent<T>();
		enemy.enemyId = id;
		enemy.entityTag = EntityTag.Enemy;
		enemy.hpMax = hp;
		enemy.mainCollider = box;
		enemy.contactDamageForce = 10f;
		// The course's floors are on the default layer; it has no walls.
		enemy.obstacleLayers = 0;
		enemy.platformLayers = DefaultLayers;

		var sightTrigger = Scenes.Child(go.transform, "Sight");
		sightTrigger.layer = IgnoreRaycastLayer;
		var sightBox = sightTrigger.AddComponent<BoxCollider>();
		sightBox.isTrigger = true;
		sightBox.size = new Vector3(sight, 2f * sightHalfHeight, sight);

		var model = Scenes.Child(go.transform, "Model");
		model.layer = go.layer;
		enemy.mainRenderer = model.AddComponent<MeshRenderer>();
		enemy.groundCheckOrigin = Scenes.Child(go.transform, "GroundCheckOrigin").transform;
		enemy.groundCheckOrigin.localPosition = new Vector3(0f, 0.05f, 0f);
		enemy.alertIcon = Scenes.Child(go.transform, "AlertIcon").AddComponent<AlertIconController>();
		enemy.alertIcon.transform.localPosition = new Vector3(0f, body.y + 0.5f, 0f);
		enemy.alertIcon.content = Scenes.Child(enemy.alertIcon.transform, "Mark");
		enemy.statusEffectController = go.AddComponent<StatusEffectController>();
		enemy.statusEffectController.owner = enemy;
		enemy.cronDropper = go.AddComponent<CronDropper>();
		enemy.cronDropper.valueMin = crons;
		enemy.cronDropper.valueMax = crons + 2;
		return enemy;
	}

	/// <summary>A gun: a projectile weapon firing the enemy bullet from a point along its forward.</summary>
	static ProjectileWeapon Gun(Entity owner, Transform parent, string name, Vector3 localPosition, float yaw = 0f)
	{
		var gun = Scenes.Child(parent, name).AddComponent<ProjectileWeapon>();
		gun.transform.localPosition = localPosition;
		gun.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
		gun.ownerEntity = owner;
		gun.projectilePrefab = bulletPrefab;
		gun.firingPoint = Scenes.Child(gun.transform, "FiringPoint").transform;
		gun.firingPoint.localPosition = new Vector3(0f, 0f, 0.4f);
		return gun;
	}

	/// <summary>A laser weapon with its charge effect and its beam (off until fired), which passes
	/// through the "Ignore Raycast" layer.</summary>
	static LaserWeapon LaserWeapon(Transform parent, string name, Vector3 localPosition, float yaw, float maxDistance)
	{
		var weapon = Scenes.Child(parent, name).AddComponent<LaserWeapon>();
		weapon.transform.localPosition = localPosition;
		weapon.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
		weapon.chargeEffect = Scenes.Child(weapon.transform, "ChargeEffect").AddComponent<ParticleSystem>();
		weapon.chargeDuration = 0.5f;
		var beam = Scenes.Child(weapon.transform, "Laser");
		beam.SetActive(false);
		var laser = beam.AddComponent<Laser>();
		laser.line = beam.AddComponent<LineRenderer>();
		laser.line.SetVertexCount(2);
		laser.sparkStart = Scenes.Child(beam.transform, "SparkStart").transform;
		laser.sparkEnd = Scenes.Child(beam.transform, "SparkEnd").transform;
		laser.hitableObjectLayers = ~(1 << IgnoreRaycastLayer);
		laser.maxDistance = maxDistance;
		laser.damageInterval = 0.5f;
		laser.damageForce = 10f;
		weapon.laser = laser;
		return weapon;
	}

	/// <summary>An animator on the model whose states (name, length, state it goes on to at its end)
	/// are those of the enemy's controller asset.</summary>
	static Animator EnemyAnimator(GameObject model, params (string state, float length, string next)[] states)
	{
		var animator = model.AddComponent<Animator>();
		foreach (var (state, length, next) in states)
		{
			animator.SetStateLength(state, length);
			if (next != null) animator.AddTransition(state, next);
		}
		return animator;
	}

	/// <summary>
	/// The code droid, in every level: past the goal, patrolling between two waypoints on a floor that
	/// carries on from the step; it seeks a player it sees, shoots from a gun at its head's height and
	/// throws grenades.
	/// </summary>
	static void BuildDroid()
	{
		var area = new GameObject("DroidArea");
		var areaBox = area.AddComponent<BoxCollider>();
		areaBox.size = new Vector3(DroidAreaEnd - DroidAreaStart, StepHeight, 8f);
		area.transform.position = new Vector3((DroidAreaStart + DroidAreaEnd) / 2f, StepHeight / 2f, 0f);

		var pathObject = Scenes.Inactive("DroidPatrolPath");
		var path = pathObject.AddComponent<WaypointPath>();
		path.closed = false;
		for (int i = 0; i < DroidWaypoints.Length; i++) Scenes.Child(pathObject.transform, "Waypoint" + (i + 1)).transform.position = DroidWaypoints[i];
		pathObject.SetActive(true);

		Vector3 start = (DroidWaypoints[0] + DroidWaypoints[1]) / 2f;
		var droid = Enemy<EnemyCodeDroid>(Scenes.Inactive("CodeDroid"), "CodeDroid", EnemyId.CodeDroid, start, -90f, new Vector3(0.8f, 1.6f, 0.8f), 9f, 3f, 6, 3);
		droid.walkSpeed = 2f;
		droid.walkAccel = 10f;
		droid.runSpeed = 4f;
		droid.runAccel = 20f;
		droid.shootRange = 5f;
		droid.extraShootRange = 3f;
		droid.throwGrenadeRange = 8f;
		droid.defaultThrowDistance = 6f;
		droid.firingInterval = 1f;
		droid.patrolMover = droid.gameObject.AddComponent<WaypointMover>();
		droid.patrolMover.path = path;
		droid.gameObject.AddComponent<Pathfinding.Seeker>();
		droid.pathfinderMover = droid.gameObject.AddComponent<AstarPathMover>();
		droid.projectileWeapon = Gun(droid, droid.transform, "Gun", new Vector3(0.35f, 1.5f, 0.3f));
		droid.grenadePrefab = grenadePrefab;
		droid.grenadePositioner = Scenes.Child(droid.transform, "GrenadePositioner").transform;
		droid.grenadePositioner.localPosition = new Vector3(-0.55f, 1.7f, 0f);
		droid.throwTargetPositionIndicatorPrefab = throwIndicatorPrefab;

		var model = droid.mainRenderer.gameObject;
		var animator = EnemyAnimator(model, ("Locomotion", 1f, null), ("Hurt", 0.4f, "Locomotion"), ("ThrowGrenade", 1.2f, "Locomotion"),
			("Shoot_End", 0.2f, "UpperBody_Empty"));
		animator.AddStateBehaviour("ThrowGrenade", ScriptableObject.CreateInstance<EnemyCodeDroidAnimationStateMachine>());
		animator.AddStateBehaviour("ThrowGrenade", new ThrowOutGrenadeClipEvent { normalizedTime = 0.5f });
		// The upper body's layer (1): the shot begins, loops while shooting, then ends.
		animator.SetStateLength("Shoot_Begin", 0.2f);
		animator.AddTransition("Shoot_Begin", "Shoot_Loop", 1f, "shooting", true);
		animator.AddTransition("Shoot_Begin", "Shoot_End", 1f, "shooting", false);
		animator.SetStateLength("Shoot_Loop", 0.4f);
		animator.AddTransition("Shoot_Loop", "Shoot_End", 0f, "shooting", false);
		droid.animationController = model.AddComponent<EnemyCodeDroidAnimationController>();
		droid.animationController.target = droid;
		droid.animationController.animator = animator;
		droid.gameObject.SetActive(true);
	}

	/// <summary>The throw clip's animation event: the droid lets the grenade go partway through it.</summary>
	sealed class ThrowOutGrenadeClipEvent : StateMachineBehaviour
	{
		public float normalizedTime;
		readonly HashSet<Animator> thrown = new HashSet<Animator>();

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { thrown.Remove(animator); }
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { thrown.Remove(animator); }
		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if (stateInfo.normalizedTime >= normalizedTime && thrown.Add(animator))
				animator.GetComponent<EnemyCodeDroidAnimationController>().RaiseThrowOutGrenadeAnimationEvent();
		}
	}

	/// <summary>
	/// A drone (walking, flying or killer): its animator's states, and a gun at its front (none for
	/// the killer, which runs at its target, shows its warning circles and explodes).
	/// </summary>
	static EnemyCodeDrone Drone<T>(GameObject go, EnemyId id, Vector3 position, float yaw, bool withGun) where T : EnemyCodeDrone
	{
		bool flying = typeof(T) == typeof(EnemyCodeDroneAir);
		var drone = Enemy<T>(go, typeof(T).Name.Replace("EnemyCode", "Code"), id, position, yaw, new Vector3(0.8f, 0.8f, 0.8f), flying ? 12f : 8f, flying ? 5f : 3f, 3, 2);
		drone.accel = 8f;
		drone.maxSpeed = 3f;
		drone.drag = 5f;
		drone.attackRange = flying ? 6f : 4f;
		drone.firingInterval = 1.5f;
		if (withGun) drone.weapon = Gun(drone, drone.transform, "Gun", new Vector3(0f, flying ? 0.2f : 0.6f, 0.3f));
		var states = new List<(string, float, string)> { ("Idle", 1f, null), ("Walk", 1f, null), ("Hurt", 0.3f, "Idle"), ("Shoot", 0.3f, "Idle") };
		if (drone is EnemyCodeDroneKiller killer)
		{
			states.Add(("Suicide", 1f, null));
			killer.selfDestructDistance = 1.2f;
			killer.selfDestructDelay = 1f;
			killer.explosionRadius = 2.5f;
			killer.explosionDamage = 2;
			killer.explosionForce = 10f;
			killer.explosionTargetLayers = DefaultLayers;
			killer.explosionEffectPrefab = effectPrefab;
			killer.warningCircles = Scenes.Child(drone.transform, "WarningCircles").transform;
			killer.warningCircles.gameObject.SetActive(false);
			drone.maxSpeed = 4f;
		}
		if (drone is EnemyCodeDroneAir air)
		{
			air.canFly = true;
			air.hoverHeight = 3f;
			air.damping = 20f;
		}
		drone.animator = EnemyAnimator(drone.mainRenderer.gameObject, states.ToArray());
		drone.animator.AddTransition("Idle", "Walk", 0f, "walking", true);
		drone.animator.AddTransition("Walk", "Idle", 0f, "walking", false);
		return drone;
	}

	/// <summary>Level 2: two walking drones beside the course, brought in as a player passes x 6.</summary>
	static void BuildWalkingDrones()
	{
		var drones = new[] { new Vector3(14f, 0f, -2f), new Vector3(15f, 0f, 3f) }
			.Select(p => Drone<EnemyCodeDrone>(Scenes.Inactive("CodeDrone"), EnemyId.CodeDrone, p, -90f, true).gameObject).ToArray();
		foreach (var drone in drones) drone.SetActive(true);
		var trigger = Trigger("EnemyActivationTrigger", new Vector3(6f, 1.5f, 0f), new Vector3(1f, 3f, 8f));
		trigger.layer = IgnoreRaycastLayer;
		var activation = trigger.AddComponent<EnemyActivationTrigger>();
		activation.enemies = drones;
		activation.spawnEffectPrefab = effectPrefab;
		trigger.SetActive(true);
	}

	/// <summary>Level 3: a drop zone over the course from x 8 to 20 that drops three killer drones
	/// around a player inside it, then lights its warning lights.</summary>
	static void BuildKillerDroneDropZone()
	{
		var lights = new GameObject("WarningLights");
		lights.transform.position = new Vector3(14f, 3f, 4f);
		var area = Trigger("EnemyDropZone", new Vector3(14f, 0f, 0f), new Vector3(12f, 3f, 8f));
		area.layer = IgnoreRaycastLayer;
		var zone = area.AddComponent<EnemyDropZone>();
		zone.areaCollider = area.GetComponent<BoxCollider>();
		zone.enemyPrefab = killerDronePrefab;
		zone.maxEnemyCount = 3;
		zone.keepSpawning = false;
		zone.spawnRadius = 4f;
		zone.landedPositionY = 0f;
		zone.descendHeight = 6f;
		zone.gameObjects = new[] { lights };
		zone.triggerActive = true;
		area.SetActive(true);
	}

	/// <summary>Level 4: flying drones in two waves (one, then two) that a spawner at x 8 brings in;
	/// crons appear once both are cleared.</summary>
	static void BuildFlyingDroneWaves()
	{
		Enemy[] Wave(params Vector3[] positions)
		{
			return positions.Select(p => {
				var drone = Drone<EnemyCodeDroneAir>(Scenes.Inactive("CodeDroneAir"), EnemyId.CodeDroneAir, p, -90f, true);
				drone.gameObject.SetActive(true);
				return (Enemy)drone;
			}).ToArray();
		}
		var waves = new[] { Wave(new Vector3(13f, 0f, -2f)), Wave(new Vector3(14f, 0f, -2.5f), new Vector3(15f, 0f, 3f)) };
		var reward = new[] { 14f, 15f, 16f }.Select(x => {
			var cron = Trigger("Cron", new Vector3(x, 0.5f, 0f), Vector3.one * 0.5f).AddComponent<Cron>();
			cron.autoDestroy = false;
			cron.gameObject.SetActive(true);
			return cron.gameObject;
		}).ToArray();

		var trigger = Trigger("EnemyWavesSpawner", new Vector3(8f, 1.5f, 0f), new Vector3(1f, 3f, 8f));
		trigger.layer = IgnoreRaycastLayer;
		var spawner = trigger.AddComponent<EnemyWavesSpawner>();
		spawner.waves = waves.Select((enemies, i) => {
			var wave = Scenes.Child(trigger.transform, "Wave" + (i + 1)).AddComponent<EnemyActivationWave>();
			wave.enemies = enemies;
			wave.spawnEffectPrefab = effectPrefab;
			return (EnemyWave)wave;
		}).ToArray();
		spawner.objectsToActivateOnCleared = reward;
		trigger.SetActive(true);
	}

	/// <summary>Level 5: a turret beside the course at x 10, its head turning to a player in sight,
	/// with two guns and a laser.</summary>
	static void BuildTurret()
	{
		var turret = Enemy<EnemyCodeTurret>(Scenes.Inactive("CodeTurret"), "CodeTurret", EnemyId.CodeTwinLaserTurret, new Vector3(10f, 0f, -2.6f), -90f, new Vector3(1f, 1.6f, 1f), 14f, 3f, 8, 5);
		turret.firingDistance = 8f;
		turret.firingInterval = 0.5f;
		turret.freezeRotationY = true;
		turret.laserActivationDuration = 2f;
		turret.laserCoolDownDuration = 2f;
		turret.rotator = Scenes.Child(turret.transform, "Rotator").transform;
		turret.rotator.localPosition = new Vector3(0f, 1.2f, 0f);
		turret.weapons = new[] { -0.5f, 0.5f }.Select(x => Gun(turret, turret.rotator, "Gun", new Vector3(x, 0f, 0.3f))).ToArray();
		turret.lasers = new[] { LaserWeapon(turret.rotator, "LaserWeapon", new Vector3(0f, 0f, 0.6f), 0f, 20f) };
		turret.animator = EnemyAnimator(turret.mainRenderer.gameObject, ("Idle", 1f, null), ("Shoot", 1f, null));
		turret.animator.AddTransition("Idle", "Shoot", 0f, "shooting", true);
		turret.animator.AddTransition("Shoot", "Idle", 0f, "shooting", false);
		turret.animator.Play("Idle");
		turret.gameObject.SetActive(true);
	}

	/// <summary>Level 7: the code boss beside the course at x 11, with four lasers around it.</summary>
	static void BuildBoss()
	{
		var boss = Enemy<EnemyCodeBoss>(Scenes.Inactive("CodeBoss"), "CodeBoss", EnemyId.Undefined, new Vector3(11f, 0f, -2.4f), -90f, new Vector3(1.6f, 2.4f, 1.6f), 16f, 3f, 30, 20);
		boss.objLasers = Scenes.Child(boss.transform, "Lasers");
		boss.objLasers.transform.localPosition = new Vector3(0f, 1.2f, 0f);
		boss.lasers = new[] { 0f, 90f, 180f, 270f }.Select(yaw => LaserWeapon(boss.objLasers.transform, "LaserWeapon", Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, 0f, 1f), yaw, 8f)).ToArray();
		boss.gameObject.SetActive(true);
	}

	/// <summary>Level 8: a spinner beside the course at x 10 that rolls at a player it sees and now
	/// and then fires four guns as it spins; only defence-breaking hits hurt it while it spins.</summary>
	static void BuildSpinner()
	{
		var spinner = Enemy<EnemyCodeSpinner>(Scenes.Inactive("CodeSpinner"), "CodeSpinner", EnemyId.CodeSpinnerGun, new Vector3(10f, 0f, -2f), -90f, new Vector3(1f, 1f, 1f), 12f, 3f, 6, 3);
		spinner.tiltTarget = Scenes.Child(spinner.transform, "Tilt").transform;
		spinner.selfSpinningTarget = Scenes.Child(spinner.tiltTarget, "Spin").transform;
		spinner.mainRenderer.transform.SetParent(spinner.selfSpinningTarget, false);
		spinner.accel = 6f;
		spinner.maxSpeed = 3f;
		spinner.drag = 3f;
		spinner.repulsionForce = 8f;
		spinner.canFire = true;
		spinner.weaponsActivationIntervalMin = 2f;
		spinner.weaponsActivationIntervalMax = 3f;
		spinner.weaponsActivationDuration = 2f;
		spinner.weapons = new[] { 0f, 90f, 180f, 270f }.Select(yaw => {
			var gun = Gun(spinner, spinner.selfSpinningTarget, "Gun", Quaternion.Euler(0f, yaw, 0f) * new Vector3(0f, 0.6f, 0.3f), yaw);
			gun.autoFire = true;
			gun.firingInterval = 0.4f;
			gun.gameObject.SetActive(false);
			return gun;
		}).ToArray();
		spinner.gameObject.SetActive(true);
	}
}
