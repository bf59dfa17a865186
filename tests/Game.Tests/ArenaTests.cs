using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The arena mode and the Hari Raya special through the host: their locks on the Title, the arena's
/// entrance fee, rounds and result, the Hari Raya level's green packets, LEDs and ending rewards.
/// </summary>
[Collection("Engine")]
public class ArenaTests : HostTest
{
	static readonly string[] ToHariRaya = { "ButtonUnlock", "ButtonHariRaya", "wait 45" };

	[Fact]
	public void TheHariRayaModeIsLockedBeforeItsLevelItsPacketsAreCountedAndItsEndingPaysAndGoesToLevelSelection()
	{
		string printed = Play(Lines(new[] { "ButtonHariRaya", "" }, ToHariRaya, new[] { "right 100" }));
		Assert.Contains("[message] Clear level " + LevelScene.HariRayaTargetLevel + " to unlock the Hari Raya special.", printed);
		Assert.Contains("[scene] HariRayaLevel", printed);
		Assert.Contains("| 2/3 [", printed);
		Assert.All(Object.FindObjectsOfType<RayaLED>(), led => Assert.True(led.isOn));

		printed = Type("right 200", "wait 100");
		Assert.Contains("[view] RewardPanel: " + LevelScene.StandardReward + " CR", printed);
		Assert.Contains("[scene] LevelSelection", printed);
		Assert.Equal(99999 + LevelScene.StandardReward, GameDataManager.gameData.currency);
	}

	[Fact]
	public void AllTheGreenPacketsGiveTheRayaCostumeOnceThenTheAlternativeReward()
	{
		// Ali takes the two packets in his row, Comot the one in his and reaches the ending.
		string[] allPackets = { "right 100", "switch", "switch", "right 300", "wait 100" };
		string printed = Play(Lines(ToHariRaya, allPackets));
		Assert.Contains("[view] RewardPanel: <size=30>Obtained</size> Raya Costume", printed);
		Assert.True(GameDataManager.gameData.playerInventory.ContainsItem(LevelScene.GreenPacketReward));
		Assert.Equal(99999, GameDataManager.gameData.currency);

		printed = Type(Lines(new[] { "ButtonBack", "ButtonHariRaya", "wait 45" }, allPackets));
		Assert.Contains("[view] RewardPanel: " + LevelScene.AlternativeGreenPacketReward + " CR", printed);
		Assert.Equal(99999 + LevelScene.AlternativeGreenPacketReward, GameDataManager.gameData.currency);
	}

	static readonly string[] ToArena = { "ButtonUnlock", "ButtonArenaMode", "ButtonNextCharacter", "ButtonEnter", "ButtonStart", "wait 90" };

	static void ClearRound(int round)
	{
		foreach (var enemy in ((EnemyActivationWave)Object.FindObjectOfType<ArenaLevelManager>().roundWaves[round - 1]).enemies) enemy.Kill();
	}

	[Fact]
	public void TheArenaIsLockedBeforeItsLevelThenEnteringPaysTheFeeAndItsRoundsFollowOneAnother()
	{
		string printed = Play(Lines(new[] { "ButtonArenaMode", "" }, ToArena));
		Assert.Contains("[message] Clear level 5 to unlock the arena.", printed);
		Assert.Contains("[view] ArenaEntranceDialog: EntranceFee | 100 CR [ButtonStart, ButtonClose]", printed);
		Assert.Contains("[scene] Arena", printed);
		Assert.Contains("PlayerStats Bakar", printed);
		Assert.Contains("[view] RoundIntroPanel: Round 1", printed);
		Assert.Equal(99999 - 100, GameDataManager.gameData.currency);

		ClearRound(1);
		Assert.Contains("[view] RoundIntroPanel: Round 2", Type("wait 60"));
	}

	[Fact]
	public void TheResultShowsTheRunKeepsOnlyABetterRecordPaysTheCronsRaisesTheLevelAtItsThresholdAndTheTitleShowsTheRecord()
	{
		Play("ButtonUnlock");
		var stats = GameDataManager.gameData.playerLevelStats;
		stats.exp = stats.GetExpToLevel(2) - 5;
		Type(ToArena.Skip(1).ToArray());
		ClearRound(1);
		// Bakar walks off the floor's left edge over its crons, and gives up the revival.
		string printed = Type("wait 60", "left 120", "ButtonGiveUp", "wait 60");
		// 3 crons, 1 kill and 1 round: 30 + 100 + 1000.
		Assert.Matches(@"\[view\] ArenaResultView: Rounds \| 1 \| Time \| \d\d:\d\d \| Score \| 1130 \| Level \| 1", printed);
		Assert.Contains("[view] LevelUpPanel: Level up!", printed);
		Assert.Equal(2, stats.level);
		Assert.Equal(99999 - 100 + 3, GameDataManager.gameData.currency);
		var record = GameDataManager.gameData.GetArenaRecord(ArenaId.HexZone);
		Assert.Equal((1, 1130, CharacterId.Bakar), (record.clearedRound, record.score, record.characterId));

		printed = Type("ButtonReplay", "ButtonStart", "wait 90", "left 120", "ButtonGiveUp", "wait 60");
		Assert.Contains("Rounds | 0 |", printed);
		Assert.Equal(1130, GameDataManager.gameData.GetArenaRecord(ArenaId.HexZone).score);

		// Back on the Title, the arena view shows the record.
		printed = Type("ButtonQuit", "ButtonBack");
		Assert.Matches(@"\[view\] ArenaInfoPanel: Rounds \| 1 \| Time \| \d\d:\d\d \| Score \| 1130 \| Level \| 2", printed);
	}

	[Fact]
	public void WithFewerCronsThanTheFeeTheEntranceCannotStart()
	{
		Play("ButtonUnlock");
		GameDataManager.gameData.currency = 99;
		string printed = Type("ButtonArenaMode", "ButtonEnter", "ButtonStart");
		Assert.Contains("[view] ArenaEntranceDialog: EntranceFee | 100 CR [ButtonClose]", printed);
		Assert.Contains("[host] no active button 'ButtonStart'", printed);
		Assert.DoesNotContain("[scene] Arena", printed);
		Assert.Equal(99, GameDataManager.gameData.currency);
	}
}
