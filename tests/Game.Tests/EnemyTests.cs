/*
 * Each test loads a level through the host's typed lines, then acts on its enemies, either
 * directly by calling their methods and setting their state or through the player's moves. It
 * checks positions, hp, states and spawned objects after a number of frames. Objects are located
 * with FindObjectOfType and FindObjectsOfType, so each level scene is expected to hold the enemy
 * under test. Frame counts in "wait" lines and the RunFrame loop set how much time the enemies get
 * to act.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The enemies in the host's level scenes: the droid patrolling, seeing and shooting a player, its
/// kill dropping crons, which come to rest, and counting for the score; enemies brought in by an activation trigger and
/// by waves; the droid's grenade dropped when hurt; an enemy without a seeker; the turret's scouting
/// and its laser; the boss's lock and attack states; the killer drones of a drop zone.
/// </summary>
[Collection("Engine")]
public class EnemyTests : HostTest
{
	/// <summary>
	/// Returns one active object of type T in the loaded scenes, or null when there is none.
	/// </summary>
	static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void TheDroidPatrolsShootsAPlayerItSeesAndWhenKilledDropsCronsAndCountsForTheScore()
	{
		Play(Lines(ToLevel(1), SkipIntro));
		var droid = Find<EnemyCodeDroid>();
		float startX = droid.transform.position.x;
		Type("wait 60");
		// With a precision of 1, xUnit compares both x values rounded to one decimal, so the droid
		// must have moved visibly while patrolling.
		Assert.NotEqual(startX, droid.transform.position.x, 1);
		// The droid's patrol may stray at most 1 unit beyond the first two waypoints.
		Assert.InRange(droid.transform.position.x, LevelScene.DroidWaypoints[0].x - 1f, LevelScene.DroidWaypoints[1].x + 1f);

		PlayerEntity bakar = Player(CharacterId.Bakar);
		Type("switch", "right 170", "wait 140");
		// A deactivated Bakar also counts as hit, since enough shots may have killed him.
		Assert.True(bakar.hp < bakar.hpMax || !bakar.gameObject.activeSelf);

		// The score is read before the kill, so the difference isolates the kill's 100 points.
		int score = Singleton<GameManager>.instance.CalculateScore();
		droid.ApplyDamage(droid.hp, droid.transform.position, bakar, true, 0f);
		Type("wait 10");
		Assert.True(droid.isDestroyed);
		Assert.Equal(score + 100, Singleton<GameManager>.instance.CalculateScore());
		Assert.Contains(Object.FindObjectsOfType<Cron>(), cron => Vector3.Distance(cron.transform.position, droid.transform.position) < 5f);
	}

	[Fact]
	public void TheCronsAKilledEnemyDropsComeToRestBesideIt()
	{
		Play(ToLevel(PlainLevel));
		var droid = Find<EnemyCodeDroid>();
		Vector3 position = droid.transform.position;
		droid.Kill();
		Type("wait 30");
		// Only crons with a Rigidbody are checked, since whether they have come to rest is judged
		// by their velocity.
		var crons = Object.FindObjectsOfType<Cron>().Where(cron => cron.GetComponent<Rigidbody>() != null).ToArray();
		Assert.NotEmpty(crons);
		Assert.All(crons, cron => Assert.Equal(Vector3.zero, cron.GetComponent<Rigidbody>().velocity));
		// Each resting cron must lie within 2 units of where the droid stood when it was killed.
		Assert.All(crons, cron => Assert.InRange(Vector3.Distance(cron.transform.position, position), 0f, 2f));
	}

	[Fact]
	public void AnActivationTriggerBringsItsDronesInAndTheyShootThePlayer()
	{
		Play(Lines(ToLevel(LevelScene.WalkingDroneLevel), SkipIntro));
		var drones = Find<EnemyActivationTrigger>().enemies;
		Assert.Equal(2, drones.Length);
		// The trigger's drones start inactive and appear only when Ali walks into the trigger.
		Assert.All(drones, d => Assert.False(d.activeInHierarchy));

		PlayerEntity ali = Player(CharacterId.Ali);
		Type("right 30", "right 35", "wait 30");
		Assert.All(drones, d => Assert.True(d.activeInHierarchy));
		Assert.True(ali.hp < ali.hpMax || !ali.gameObject.activeSelf);
	}

	[Fact]
	public void TheSecondWaveComesWhenTheFirstIsClearedAndClearingItShowsItsReward()
	{
		Play(Lines(ToLevel(LevelScene.FlyingDroneLevel), SkipIntro));
		var spawner = Find<EnemyWavesSpawner>();
		var waves = spawner.waves.Cast<EnemyActivationWave>().ToArray();
		// Empty slots before and between the waves are passed over.
		spawner.waves = new EnemyWave[] { null, waves[0], null, waves[1] };
		Type("right 45", "wait 30");
		Assert.True(waves[0].enemies.All(e => e.gameObject.activeInHierarchy));
		Assert.True(waves[1].enemies.All(e => !e.gameObject.activeInHierarchy));

		foreach (var enemy in waves[0].enemies) enemy.Kill();
		Type("wait 60");
		Assert.True(waves[1].enemies.All(e => e.gameObject.activeInHierarchy));

		foreach (var enemy in waves[1].enemies) enemy.Kill();
		Type("wait 120");
		// Clearing the last wave activates the spawner's objectsToActivateOnCleared, which hold
		// the reward.
		Assert.All(spawner.objectsToActivateOnCleared, o => Assert.True(o.activeInHierarchy));
	}

	[Fact]
	public void AGrenadeTheDroidDropsWhenHurtIsNotThrownAfterwards()
	{
		Play(ToLevel(PlainLevel));
		var droid = Find<EnemyCodeDroid>();
		PlayerEntity bakar = Player(CharacterId.Bakar);
		// With a target set and the droid forced into its throw state, a grenade is held at
		// grenadePositioner.
		droid.currentTarget = bakar;
		droid.stateMachine.changeState<EnemyCodeDroid_ThrowGrenade>();
		var grenade = droid.grenadePositioner.GetComponentInChildren<Grenade>();
		// Damage with a 1-second stun while holding the grenade must deactivate it.
		droid.ApplyDamage(1, droid.transform.position, bakar, true, 1f);
		Assert.False(grenade.gameObject.activeSelf);

		// The throw's animation event arriving after the hurt must not release the grenade, which
		// stays parented to the positioner.
		droid.animationController.RaiseThrowOutGrenadeAnimationEvent();
		Assert.Same(droid.grenadePositioner, grenade.transform.parent);
	}

	[Fact]
	public void AnEnemyWithoutASeekerChasesThePlayerWhoHurtsIt()
	{
		Play(ToLevel(PlainLevel));
		// The enemy is built on its own with hpMax 10 and no seeker. The one-frame wait lets it
		// start before being hurt.
		var enemy = SceneKit.Build("SimpleEnemy", go => go.Add<SimpleEnemy>(e => e.hpMax = 10)).GetComponent<SimpleEnemy>();
		Type("wait 1");
		enemy.ApplyDamage(1, enemy.transform.position, Player(CharacterId.Ali), true);
		Assert.IsType<SimpleEnemy_Chase>(enemy.machine.currentState);
	}

	[Fact]
	public void TheScoutingTurretPausesAtEachEndOfItsSweep()
	{
		Play(ToLevel(LevelScene.TurretLevel));
		Transform rotator = Find<EnemyCodeTurret>().rotator;
		var pauses = new List<int>();
		int still = 0;
		float yaw = rotator.eulerAngles.y;
		// still counts consecutive frames with an unchanged yaw. When turning resumes, the run is
		// recorded as a pause unless it began at frame 0: stillness from frame 0 to frame k-1
		// leaves still at k when frame k moves, and k < k fails.
		for (int frame = 0; frame < 300; frame++)
		{
			EngineHost.RunFrame();
			if (rotator.eulerAngles.y == yaw) still++;
			else if (still > 0) { if (still < frame) pauses.Add(still); still = 0; }
			yaw = rotator.eulerAngles.y;
		}
		Assert.True(pauses.Count >= 2);
		// Each pause at an end of the sweep must last 25 to 35 frames.
		Assert.All(pauses, p => Assert.InRange(p, 25, 35));
	}

	[Fact]
	public void TheBossLockSpinsAfterItsChargeAndItsAttacksHandBackToDetect()
	{
		Play(ToLevel(LevelScene.BossLevel));
		var boss = Find<EnemyCodeBoss>();
		// StartLock charges, and after 60 frames the lock must be spinning.
		boss.StartLock();
		Type("wait 60");
		Assert.True(boss.lockSpin);

		// Each attack state handed back to detect must return the boss to EnemyCodeBoss_Normal
		// within one frame.
		boss.ChangeStateMelee();
		boss.ChangeStateDetect();
		boss.ChangeStateRange();
		boss.ChangeStateDetect();
		Type("wait 1");
		Assert.IsType<EnemyCodeBoss_Normal>(boss.stateMachine.currentState);
	}

	[Fact]
	public void TheTurretLocksOnAndItsLaserHurtsThePlayer()
	{
		Play(ToLevel(LevelScene.TurretLevel));
		PlayerEntity ali = Player(CharacterId.Ali);
		Type("right 45");
		// Walking right brings Ali into the turret's view, and by the end of the walk the turret
		// must be locked on and its laser must have hurt him.
		Assert.True(Find<EnemyCodeTurret>().stateMachine.currentState is EnemyCodeTurret_LockOnTarget);
		Assert.True(ali.hp < ali.hpMax);
	}

	[Fact]
	public void TheDropZoneDropsKillerDronesThatExplodeNextToThePlayer()
	{
		Play(Lines(ToLevel(LevelScene.KillerDroneLevel), SkipIntro));
		PlayerEntity ali = Player(CharacterId.Ali);
		Type("right 45", "wait 200");
		Assert.True(ali.hp < ali.hpMax || !ali.gameObject.activeSelf);
		// The drop zone's WarningLights object must be active once the drones have dropped.
		Assert.True(GameObject.Find("WarningLights").activeInHierarchy);
	}
}
