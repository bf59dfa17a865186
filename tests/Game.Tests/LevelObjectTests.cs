using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level objects in the host's level scenes, played with typed lines: a floor switch opening a
/// door, a shot switch opening a laser gate, the screen showing the characters and the gates,
/// crushing walls, a pushed box, a guarded door and a breakable crate.
/// </summary>
[Collection("Engine")]
public class LevelObjectTests : HostTest
{
	static T Named<T>(string name) where T : Component
	{
		return Object.FindObjectsOfType<T>().First(c => c.name == name);
	}

	[Fact]
	public void BakarOnTheFloorSwitchOpensTheDoorAcrossAlisRowAndLeavingClosesIt()
	{
		Play(ToLevel(LevelScene.DoorLevel));
		var door = Named<GenericDoor>("SwitchDoor");
		Assert.False(door.isOpened);

		Type("switch", "right 15", "wait 60");
		Assert.True(door.isOpened);
		Type("right 30", "wait 30");
		Assert.False(door.isOpened);
	}

	[Fact]
	public void AliShootingTheSwitchOpensTheLaserGate()
	{
		Play(ToLevel(LevelScene.LaserLevel));
		var gateSwitch = Object.FindObjectOfType<LaserGateSwitch>();
		Assert.False(gateSwitch.isOn);

		Type("right 3", "attack", "wait 30");
		Assert.True(gateSwitch.isOn);
		Assert.True(Object.FindObjectOfType<LaserGate>().isOpened);
	}

	[Fact]
	public void TheScreenShowsWhereTheCharactersAreTheirHPAndEnergyAndWhetherTheGatesAreOpen()
	{
		string printed = Play(ToLevel(LevelScene.LaserLevel));
		Assert.Contains("characters: Ali (0.0, 0.0, 0.0) HP 5/5 energy 1.0, Bakar (0.0, 0.0, 1.2) HP 5/5 energy 1.0, Comot (0.0, 0.0, 2.4) HP 5/5 energy 1.0 objects: LaserGate 8.0 shut, ElectricGate 13.5 shut", printed);

		// Ali shoots the gate's switch; Bakar loses an HP slot on the electric floor, which throws him back.
		printed = Type("right 3", "attack", "switch", "right 35", "screen");
		Assert.Matches(@"Bakar \(\d\.\d, 0\.0, 1\.2\) HP 4/5 energy 1\.0, Comot \(0\.0, 0\.0, 2\.4\) HP 5/5 energy 1\.0 objects: LaserGate 8\.0 open, ElectricGate 13\.5 shut", printed);
	}

	[Fact]
	public void TheCrushingWallsCrushAPlayerStoppingBetweenThemWhoRespawnsWithADamage()
	{
		Play(ToLevel(LevelScene.CrusherLevel));
		PlayerEntity ali = Player(CharacterId.Ali);
		Type("right 41", "wait 60");
		Assert.Equal(ali.hpMax - 1, ali.hp);
		Assert.True(ali.transform.position.x < 6f);
	}

	[Fact]
	public void BakarHoldingTheActionButtonPushesTheBox()
	{
		Play(ToLevel(LevelScene.PushCarryLevel));
		var box = Object.FindObjectOfType<PushableObject>();
		float start = box.transform.position.x;
		Type("switch", "right 20", "press", "wait 20", "right 40", "release");
		Assert.True(box.transform.position.x > start + 2f);
		Assert.True(box.attachedRigidbody.isKinematic);
	}

	[Fact]
	public void TheGuardedDoorOpensOnlyWhenBothGuardsAreDestroyed()
	{
		Play(ToLevel(LevelScene.TerminalLevel));
		var keeper = Object.FindObjectOfType<EnemyDoorKeeper>();
		keeper.enemies[0].Kill();
		Type("wait 10");
		Assert.False(keeper.door.isOpened);
		keeper.enemies[1].Kill();
		Type("wait 10");
		Assert.True(keeper.door.isOpened);
	}

	[Fact]
	public void AlisYoyoBreaksTheNearestCrate()
	{
		Play(ToLevel(LevelScene.CrateLevel));
		var crates = Object.FindObjectsOfType<BreakableEntity>();
		Type("right 25", "attack", "wait 20", "attack", "wait 20");
		Assert.Contains(crates, crate => crate.isDestroyed);
	}
}
