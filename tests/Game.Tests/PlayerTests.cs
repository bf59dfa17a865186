/*
 * Drives whole levels from scripted pad input. Each test calls Play with input lines, usually
 * joined by Lines from a level-entry script and its own steps. Type then feeds further lines into
 * the same running game, and the asserts read live entities, saved game data and Time.timeScale
 * between steps. A second Play in one test starts over, so it checks what survives a restart. The
 * Engine collection keeps these tests from running in parallel with the others that share the
 * engine.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The characters in level 1, played through the host's virtual pad: moving and hopping, each
/// weapon, switching, dying and respawning, the gadgets and the gadget menu, the item menu and the
/// status effects.
/// </summary>
[Collection("Engine")]
public class PlayerTests : HostTest
{
	/// <summary>
	/// Looks the target up by its scene name on every call, so it always returns the entity of the
	/// current run.
	/// </summary>
	static Entity Target()
	{
		return GameObject.Find("Target").GetComponent<Entity>();
	}

	[Fact]
	public void TheJoystickMovesTheActiveCharacterWhichHopsOntoTheStepAndLands()
	{
		// The 45-frame wait lets the level start before the stick is held right. Only the active
		// character moves, so Bakar stays at x 0.
		Play(Lines(ToLevel1, new[] { "wait 45", "right 30" }));
		PlayerEntity ali = Player(CharacterId.Ali);
		Assert.InRange(ali.transform.position.x, 2f, 6f);
		Assert.Equal(0f, Player(CharacterId.Bakar).transform.position.x);

		// Ninety more frames carry Ali onto the step. A y equal to StepHeight to two places,
		// together with isGrounded, shows he hopped up and landed rather than still being in the
		// air.
		Type("right 90");
		Assert.InRange(ali.transform.position.x, LevelScene.StepX, LevelScene.GoalX);
		Assert.Equal(LevelScene.StepHeight, ali.transform.position.y, 2);
		Assert.True(ali.playerCharacterController.isGrounded);
	}

	[Fact]
	public void EachWeaponHitsTheTargetAtItsSavedLevel()
	{
		Play(ToLevel(PlainLevel));
		// The saved level is changed before the retry so the restarted level reads it. Level 2
		// maps to WeaponDamage[1], one below the level, taken from the target's 10 hp.
		GameDataManager.gameData.GetPlayerStatsData(CharacterId.Ali).weaponLevel = 2;
		Type("ButtonPause", "ButtonRetry", "wait 45", "attack", "wait 30");
		Assert.Equal(10 - LevelScene.WeaponDamage[1], Target().hp);

		// Beside Bakar (72 degrees off his facing, outside his glove's 120 degree cone) it is not
		// locked on until he turns to it.
		Type("switch", "attack", "wait 30");
		Assert.Equal(10 - LevelScene.WeaponDamage[1], Target().hp);
		// After one frame of left to face the target, three attacks five frames apart each land,
		// taking 3 × WeaponDamage[0] on top of Ali's hit. The camera now follows Bakar.
		Type("left 1", "attack", "wait 5", "attack", "wait 5", "attack", "wait 30");
		Assert.Same(Player(CharacterId.Bakar).transform, Singleton<MainCameraController>.instance.target);
		Assert.Equal(10 - LevelScene.WeaponDamage[1] - 3 * LevelScene.WeaponDamage[0], Target().hp);

		// Back on Ali and facing left, his attack leaves a StunStatusEffect on the target.
		Type("switch", "left 3", "attack");
		Assert.True(Target().statusEffectController.HasEffect<StunStatusEffect>());
	}

	[Fact]
	public void BakarsThreeQuickPunchesAreHisComboAndEachOneHits()
	{
		Play(Lines(ToLevel(PlainLevel), new[] { "switch", "left 1", "attack 3" }));
		// A hit count of 3 shows the three presses chained into one combo, and the hp check shows
		// that all three connected.
		Assert.Equal(3, ((PlayerAnimatorController_Bakar)Player(CharacterId.Bakar).playerAnimatorController).currentHitCount);
		Assert.Equal(10 - 3 * LevelScene.WeaponDamage[0], Target().hp);
	}

	[Fact]
	public void ACharacterAtZeroHpDiesAndIsRevivedAtTheCheckpointItTouched()
	{
		// Running right for 75 frames takes Ali past CheckpointX, so he touches the checkpoint
		// before he dies.
		Play(Lines(new[] { "ButtonUnlock" }, ToLevel1, new[] { "wait 45", "right 75" }));
		PlayerEntity ali = Player(CharacterId.Ali);
		Assert.True(ali.transform.position.x > LevelScene.CheckpointX);

		// A 1-point hit checks that damage lowers hp without killing. The lethal hit of all
		// remaining hp comes on a later frame.
		ali.ApplyDamage(1, ali.transform.position, null, true, 0f);
		Assert.Equal(ali.hpMax - 1, ali.hp);
		Type("wait 10");
		ali.ApplyDamage(ali.hp, ali.transform.position, null, true, 0f);
		// A dead character is deactivated rather than destroyed, so the same reference is still
		// valid for the checks after the revive.
		Assert.False(ali.gameObject.activeSelf);

		Type("ButtonRevive", "wait 30");
		Assert.True(ali.gameObject.activeSelf);
		Assert.Equal(ali.hpMax, ali.hp);
		// The revive restores full hp and places him at CheckpointX to one decimal, not where he
		// died.
		Assert.Equal(LevelScene.CheckpointX, ali.transform.position.x, 1);
	}

	[Fact]
	public void AGadgetPutInASlotWorksAtItsLevelsRateRefusesWithoutEnergyAndIsKeptAfterARestart()
	{
		// Two drags place IRIS in the first slot and DashBoots in the second. The printed menu
		// line lists the owned gadgets and the three slots.
		string printed = Play(Lines(ToLevel(PlainLevel), new[] { "ButtonGadgetMenu", "drag IRIS GadgetSlot1", "drag DashBoots GadgetSlot2", "ButtonClose" }));
		Assert.Contains("gadgets: DashBoots, IRIS, BounceBall, YoyoShield; GadgetSlot1 , GadgetSlot2 , GadgetSlot3", printed);
		PlayerEntity ali = Player(CharacterId.Ali);
		int irisLevel = GameDataManager.gameData.GetGadgetStatsData(GadgetId.IRIS).level;
		// IRIS draws 2, 1.5 or 1 energy a second at levels 1 to 3. The level is 1-based, hence the
		// -1, so level 2 reads index 1 and gives 1.5.
		float rate = new[] { 2f, 1.5f, 1f }[irisLevel - 1];

		// Once IRIS is on, time runs at 0.3. Thirty frames are one second at the host's 30 frames
		// a second.
		Type("gadget 1", "wait 30");
		float energy = ali.energy;
		Assert.Equal(0.3f, Time.timeScale, 2);
		EngineHost.RunFrames(30);
		// A second of drawing at the level's rate, while the energy refills as always.
		Assert.Equal(energy - rate + ali.energyRefillRate, ali.energy, 1);
		// Using the same slot again turns IRIS off, and time returns to 1.
		Type("gadget 1", "wait 1");
		Assert.Equal(1f, Time.timeScale);

		// With energy cut to 1, the dash is refused: Ali doesn't dash and no energy is spent.
		ali.energy = 1f;
		Type("gadget 2", "wait 1");
		Assert.False(ali.playerCharacterController.isDashing);
		Assert.True(ali.energy >= 1f);

		// The fresh Play re-enters level 1. Slot index 0 still holding IRIS shows the equipped
		// gadgets were kept across the restart.
		Play(Lines(ToLevel1, new[] { "wait 45", "ButtonGadgetMenu" }));
		Assert.Equal(GadgetId.IRIS, Player(CharacterId.Ali).playerActionController.GetEquippedGadget(0).gadgetId);
	}

	[Fact]
	public void AGadgetButtonHeldKeepsTheYoyoShieldUpTillItIsLetGoAndADashHeldRunsItsWholeDuration()
	{
		Play(Lines(ToLevel(PlainLevel), new[] { "ButtonGadgetMenu", "drag YoyoShield GadgetSlot1", "drag DashBoots GadgetSlot2", "ButtonClose", "right 5" }));
		PlayerEntity ali = Player(CharacterId.Ali);
		// The shield object belongs to the gadget in slot index 0. It is active only while the
		// button is held, and energy falls while it is up.
		var shield = ((YoyoShieldGadget)ali.playerActionController.GetEquippedGadget(0)).yoyoShield.gameObject;
		float energy = ali.energy;
		Type("press gadget 1");
		Assert.True(shield.activeSelf);
		Assert.True(ali.energy < energy);
		Type("release gadget 1");
		Assert.False(shield.activeSelf);

		// A tap lets the dash go after a frame; held, it runs on farther.
		float x = ali.transform.position.x;
		Type("gadget 2");
		float tapped = ali.transform.position.x - x;
		x = ali.transform.position.x;
		// Press and release are separate input lines, so the button stays down between them. The
		// held dash must cover more than one and a half times the tapped distance.
		Type("press gadget 2", "release gadget 2");
		Assert.True(ali.transform.position.x - x > 1.5f * tapped);
	}

	[Fact]
	public void AnHpRecoveryHealsUpToTheMaximumAndAPowerBoostWearsOffAfterItsDuration()
	{
		Play(Lines(ToLevel1, new[] { "wait 45" }));
		PlayerEntity ali = Player(CharacterId.Ali);
		// Ali is left at 1 hp, so the two recoveries below must bring him back to hpMax and no
		// higher.
		ali.ApplyDamage(ali.hpMax - 1, ali.transform.position, null, true, 0f);

		string printed = Type("ButtonItemMenu", "Item HP Recovery", "Item HP Recovery");
		// Both items start at 3. After two uses HP Recovery reads 1, while Power Boost is still 3.
		Assert.Contains("[view] ItemMenu: HP Recovery | 3 | Power Boost | 3", printed);
		Assert.Contains("HP Recovery | 1 | Power Boost | 3", printed);
		Assert.Equal(ali.hpMax, ali.hp);

		// Power Boost doubles attackMultiplier for the other characters as well as the active one.
		// It is back to 1 after 300 frames.
		Type("Item Power Boost", "ButtonClose");
		Assert.Equal(2f, ali.attackMultiplier);
		Assert.Equal(2f, Player(CharacterId.Comot).attackMultiplier);
		Type("wait 300");
		Assert.Equal(1f, ali.attackMultiplier);
	}

	[Fact]
	public void BakarsPunchForceFromItsAnimationEventReadsItsDecimalsInALocaleWithADecimalComma()
	{
		Play(Lines(ToLevel(PlainLevel), new[] { "switch" }));
		PlayerEntity bakar = Player(CharacterId.Bakar);
		var culture = CultureInfo.CurrentCulture;
		// The culture is swapped only around AddForce and restored in finally, so later code keeps
		// the old culture even if the call throws. de-DE uses a decimal comma, while the
		// argument's commas separate x, y and z.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			((PlayerAnimatorController_Bakar)bakar.playerAnimatorController).AddForce("0,2.5,0");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		// The highest y over 20 frames is kept because he rises and then falls back.
		float top = 0f;
		for (int i = 0; i < 20; i++)
		{
			EngineHost.RunFrame();
			top = Mathf.Max(top, bakar.transform.position.y);
		}
		// 2.5 upwards lifts him about 0.16.
		Assert.InRange(top, 0.05f, 0.3f);
	}

	[Fact]
	public void ACostumeModelNamedAtStartIsPutOnEvenWithoutADefaultModel()
	{
		Play(ToLevel(PlainLevel));
		// The model prefab is registered under Players/Models/AliRaya before the costume
		// controller's first frame, and it carries only a PlayerModel with an Animator.
		EngineHost.prefabs["Players/Models/AliRaya"] = Scenes.Prefab(go => { go.name = "AliRaya"; go.AddComponent<PlayerModel>().animator = go.AddComponent<Animator>(); });
		PlayerEntity ali = Player(CharacterId.Ali);
		// The costume controller is added and wired by hand. The next frame must put on the named
		// model and hand its animator to the character's animator controller.
		var costume = ali.gameObject.AddComponent<PlayerCostumeController>();
		costume.playerEntity = ali;
		costume.playerAnimatorController = ali.playerAnimatorController;
		costume.initialSelectedModelName = "AliRaya";
		EngineHost.RunFrame();

		Assert.Equal("AliRaya", costume.selectedPlayerModel.name);
		Assert.Same(costume.selectedPlayerModel.animator, ali.playerAnimatorController.animator);
	}

	[Fact]
	public void AHookThrownFromACharacterFliesOutToItsDistanceAndComesBackWhenItCatchesNothing()
	{
		Play(ToLevel(PlainLevel));
		PlayerEntity ali = Player(CharacterId.Ali);
		// The hook string is built on Ali's child named Hook, with a new collision relay on it.
		// The extra frame lets the controller set itself up before ThrowHook.
		var hook = SceneKit.Child(ali.transform, "Hook");
		var hookString = ali.gameObject.AddComponent<HookStringController>();
		hookString.owner = ali.gameObject;
		hookString.origin = ali.transform;
		hookString.hook = hook.transform;
		hookString.hookCollisionRelay = hook.AddComponent<CollisionMessageRelay>();
		EngineHost.RunFrame();

		hookString.ThrowHook(Vector3.right);
		EngineHost.RunFrames(15);
		// Half a second at 10 units a second.
		Assert.InRange(hook.transform.position.x - ali.transform.position.x, 4f, 6f);
		// Twenty more frames let the hook reach its distance and fly back. Having caught nothing,
		// it is no longer thrown out and its object is hidden.
		EngineHost.RunFrames(20);
		Assert.False(hookString.isHookThrownOut);
		Assert.False(hook.activeSelf);
	}
}
