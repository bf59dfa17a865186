using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The level scenes' characters as their prefabs hold them (Ali with his yoyo, Bakar with his combat
/// glove and its three-hit combo, Comot with his cat scratch), and the prefabs the game loads by
/// path: each gadget with its stats for levels 1 to 3, the status effects and the in-game items.
/// Art is blank.
/// </summary>
public static partial class LevelScene
{
	/// <summary>The weapons' damage at levels 1, 2 and 3.</summary>
	public static readonly int[] WeaponDamage = { 1, 2, 3 };
	public const float TargetX = -1.8f;

	static void BuildCharacter(CharacterId character)
	{
		var go = Scenes.Inactive(character.ToString());
		go.transform.position = new Vector3(0f, 0f, ((int)character - 1) * 1.2f);
		var player = go.AddComponent<PlayerEntity>();
		player.characterId = character;
		player.entityTag = EntityTag.Player;
		player.destroyOnKilled = false;
		var mover = go.AddComponent<CharacterController>();
		mover.center = new Vector3(0f, 0.8f, 0f);
		mover.radius = 0.3f;
		mover.height = 1.6f;
		player.mainCollider = mover;
		player.statusEffectController = go.AddComponent<StatusEffectController>();
		player.statusEffectController.owner = player;
		go.AddComponent<TimeScaleController>();

		var movement = go.AddComponent<PlayerCharacterController>();
		var actions = go.AddComponent<PlayerActionController>();
		PlayerAnimatorController animator = character == CharacterId.Ali ? go.AddComponent<PlayerAnimatorController_Ali>()
			: character == CharacterId.Bakar ? go.AddComponent<PlayerAnimatorController_Bakar>()
			: go.AddComponent<PlayerAnimatorController>();
		animator.animator = go.AddComponent<Animator>();
		player.playerCharacterController = movement;
		player.playerActionController = actions;
		player.playerAnimatorController = animator;

		movement.mover = mover;
		movement.attachedRigidbody = go.AddComponent<Rigidbody>();
		movement.attachedRigidbody.isKinematic = true;
		movement.physicsCollider = go.AddComponent<CapsuleCollider>();
		movement.physicsCollider.enabled = false;
		movement.playerActionController = actions;
		movement.playerAnimatorController = animator;
		movement.groundCheckOrigin = Scenes.Child(go.transform, "GroundCheckOrigin").transform;
		movement.groundCheckOrigin.localPosition = new Vector3(0f, 0.05f, 0f);

		actions.playerEntity = player;
		actions.playerCharacterController = movement;
		actions.interactionTrigger = Trigger("InteractionTrigger", Vector3.zero, Vector3.one).AddComponent<CollisionMessageRelay>();
		actions.interactionTrigger.transform.SetParent(go.transform, false);
		actions.interactionTrigger.gameObject.SetActive(true);
		actions.interactableObjectHandlers = InteractionHandlers(player, animator.animator);
		actions.interactionIconController = Scenes.Child(go.transform, "InteractionIcon").AddComponent<InteractionIconController>();
		actions.gadgetContainer = Scenes.Child(go.transform, "Gadgets").transform;

		var weapon = Scenes.Child(go.transform, "Weapon");
		weapon.transform.localPosition = new Vector3(0f, 0.8f, 0f);
		if (character == CharacterId.Ali)
		{
			var yoyo = weapon.AddComponent<YoyoWeapon>();
			yoyo.playerAnimatorController = (PlayerAnimatorController_Ali)animator;
			yoyo.statsList = WeaponDamage.Select(damage => new YoyoWeaponLevelStats { yoyoBallPrefab = Projectile<YoyoBall>("YoyoBall", damage) }).ToArray();
			actions.equippedWeapon = yoyo;
		}
		else if (character == CharacterId.Bakar)
		{
			actions.equippedWeapon = CombatGlove(weapon, movement, (PlayerAnimatorController_Bakar)animator);
		}
		else
		{
			var cat = weapon.AddComponent<CatWeapon>();
			cat.scratchPositionOffset = new Vector3(0f, 0.8f, 0.8f);
			cat.statsList = WeaponDamage.Select(damage => new CatWeaponLevelStats { scratchPrefab = Scenes.Prefab(prefab => {
				prefab.name = "CatScratch";
				prefab.AddComponent<BoxCollider>().isTrigger = true;
				var scratch = prefab.AddComponent<CatScratch>();
				scratch.hitShaker = prefab.AddComponent<CameraShakeBehaviour>();
			}).GetComponent<CatScratch>() }).ToArray();
			actions.equippedWeapon = cat;
		}
		actions.equippedWeapon.ownerEntity = player;
		actions.equippedWeapon.targetLayers = ~0;
		go.SetActive(true);
	}

	/// <summary>
	/// Bakar's glove: a hit box group in front of him, switched on while an attack state plays (as
	/// the attack clips would), and the animator's three hits chained by continueNextHit.
	/// </summary>
	static CombatGlove CombatGlove(GameObject weapon, PlayerCharacterController movement, PlayerAnimatorController_Bakar animator)
	{
		var glove = weapon.AddComponent<CombatGlove>();
		glove.playerCharacterController = movement;
		glove.animatorController = animator;
		animator.playerCharacterController = movement;
		var group = Scenes.Child(weapon.transform, "HitBoxes");
		group.transform.localPosition = new Vector3(0f, 0f, 0.8f);
		group.SetActive(false);
		var hitBox = group.AddComponent<HitBox>();
		var reach = group.AddComponent<BoxCollider>();
		reach.isTrigger = true;
		reach.size = new Vector3(1.2f, 1.6f, 1.6f);
		glove.hitBoxGroups = new[] { group.transform };
		glove.hitBoxes = new[] { hitBox };
		glove.statsList = WeaponDamage.Select(damage => new CombatGloveLevelStats { maxHitCount = 3, damageMultiplier = damage }).ToArray();

		for (int hit = 1; hit <= 3; hit++)
		{
			string state = "Hit" + hit;
			animator.animator.SetStateLength(state, 0.4f);
			animator.animator.SetStateTag(state, "Attack");
			animator.animator.AddStateBehaviour(state, new BakarAttackAnimationStateMachine { hitCount = hit });
			animator.animator.AddStateBehaviour(state, new HitBoxClip { glove = glove });
			if (hit < 3) animator.animator.AddTransition(state, "Hit" + (hit + 1), 1f, "continueNextHit", true);
			animator.animator.AddTransition(state, "Idle");
		}
		return glove;
	}

	/// <summary>What Bakar's attack clips do to his glove: its hit boxes are on while the clip plays.</summary>
	sealed class HitBoxClip : StateMachineBehaviour
	{
		public CombatGlove glove;
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { glove.ToggleHitBoxGroups(true); }
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { glove.ToggleHitBoxGroups(false); }
	}

	static T Projectile<T>(string name, int damage) where T : Projectile
	{
		return Scenes.Prefab(prefab => {
			prefab.name = name;
			prefab.AddComponent<BoxCollider>().isTrigger = true;
			prefab.AddComponent<T>().damage = damage;
		}).GetComponent<T>();
	}

	/// <summary>
	/// A target left of the start, across Bakar's and Comot's rows (Ali's stays free), to attack: it
	/// can be hit and locked on to, and stunned.
	/// </summary>
	static void BuildTarget()
	{
		var go = Scenes.Inactive("Target");
		go.transform.position = new Vector3(TargetX, 0f, 1.8f);
		var target = go.AddComponent<Entity>();
		target.entityTag = EntityTag.Enemy;
		target.destroyOnKilled = false;
		var box = go.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 1f, 0f);
		box.size = new Vector3(1f, 2f, 2.2f);
		target.mainCollider = box;
		go.AddComponent<Rigidbody>().isKinematic = true;
		go.AddComponent<HitableObject>().canHit = true;
		target.statusEffectController = go.AddComponent<StatusEffectController>();
		target.statusEffectController.owner = target;
		go.SetActive(true);
	}

	/// <summary>The prefabs the game loads from Resources by path.</summary>
	public static void RegisterPrefabs()
	{
		Gadget<DashBootsGadget>(GadgetId.DashBoots, g => g.statsList = DashStats());
		Gadget<DashPawsGadget>(GadgetId.DashPaws, g => g.statsList = DashStats());
		Gadget<DashGearGadget>(GadgetId.DashGear, g => {
			g.statsList = DashStats();
			var breaker = Scenes.Child(g.transform, "ObjectBreaker");
			breaker.AddComponent<BoxCollider>().isTrigger = true;
			g.objectBreaker = breaker.AddComponent<ObjectBreaker>();
		});
		Gadget<IrisGadget>(GadgetId.IRIS, g => g.statsList = Rates(r => new IrisGadgetLevelStats { energyConsumptionRate = r }));
		Gadget<InvisibleGadget>(GadgetId.InvisibleFur, g => g.statsList = Rates(r => new InvisibleGadgetLevelStats { energyConsumptionRate = r }));
		Gadget<YoyoShieldGadget>(GadgetId.YoyoShield, g => {
			g.yoyoShield = Scenes.Child(g.transform, "YoyoShield").transform;
			g.yoyoShield.gameObject.SetActive(false);
			g.statsList = Rates(r => new YoyoShieldGadgetLevelStats { energyConsumptionRate = r });
		});
		Gadget<ForceBarrierGadget>(GadgetId.ForceBarrier, g => {
			g.barrier = Scenes.Child(g.transform, "Barrier").AddComponent<Barrier>();
			g.barrier.mainRenderer = g.barrier.gameObject.AddComponent<MeshRenderer>();
			// It blocks the enemies' attacks.
			g.invulnerableObjectLayers = 1 << LayerMask.NameToLayer("Enemy");
			g.statsList = Rates(r => new ForceBarrierGadgetLevelStats { energyConsumptionRate = r });
		});
		Gadget<HoverGadget>(GadgetId.HoverSuit, g => { });
		Gadget<BounceBallGadget>(GadgetId.BounceBall, g => {
			g.trajectoryLine = Scenes.Child(g.transform, "TrajectoryLine").AddComponent<TrajectoryLine>();
			g.firingPoint = Scenes.Child(g.transform, "FiringPoint").transform;
			g.chargeEffect = Scenes.Child(g.transform, "ChargeEffect");
			g.statsList = new[] { 5f, 4f, 3f }.Select(cost => new BounceBallGadgetLevelStats { bounceBallPrefab = Projectile<BounceBall>("BounceBall", 2) }).ToArray();
			for (int i = 0; i < g.statsList.Length; i++) g.statsList[i].bounceBallPrefab.energyCost = 5 - i;
		});

		Prefab("StatusEffects/StunStatusEffect", go => go.AddComponent<StunStatusEffect>());
		Prefab("StatusEffects/StatusEffect_AttackBoost", go => go.AddComponent<StatusEffect_AttackBoost>().duration = 10f);
		Prefab("StatusEffects/StatusEffect_DefenseBoost", go => go.AddComponent<StatusEffect_DefenseBoost>().duration = 10f);
		Prefab("StatusEffects/StatusEffect_SpeedBoost", go => go.AddComponent<StatusEffect_SpeedBoost>().duration = 10f);
		Prefab("Items/Objects/InGameItem_HPRecovery", go => {
			var item = go.AddComponent<InGameItem_HPRecovery>();
			item.recoveryAmountType = InGameItem_HPRecovery.AmountType.Absolute;
			item.recoveryAmount = 2;
		});
		Prefab(DoorOpenEventPrefab, go => go.AddComponent<GenericDoorOpenEvent>());
		RegisterStoryPrefabs();
		Prefab("Items/Objects/InGameItem_PowerBoost", go => go.AddComponent<InGameItem_PowerBoost>().powerBoostType = PowerBoostType.AttackBoost);
	}

	/// <summary>Dashes: longer and cheaper at each level.</summary>
	static DashGadgetLevelStats[] DashStats()
	{
		return new[] { 5f, 4f, 3f }.Select((cost, i) => new DashGadgetLevelStats { dashDuration = 0.3f + 0.05f * i, energyCost = cost }).ToArray();
	}

	/// <summary>Energy drawn per second while on, lower at each level.</summary>
	static T[] Rates<T>(Func<float, T> stats)
	{
		return new[] { 2f, 1.5f, 1f }.Select(stats).ToArray();
	}

	static void Gadget<T>(GadgetId id, Action<T> setup) where T : Gadget
	{
		Prefab("Gadgets/Prefabs/" + id, go => {
			var gadget = go.AddComponent<T>();
			gadget.gadgetId = id;
			setup(gadget);
		});
	}

	static void Prefab(string path, Action<GameObject> setup)
	{
		EngineHost.prefabs[path] = Scenes.Prefab(go => {
			go.name = path.Substring(path.LastIndexOf('/') + 1);
			setup(go);
		});
	}
}
