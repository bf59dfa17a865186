/*
 * Each test drives the game through its host with typed lines: Play starts the game and feeds it
 * lines, Type feeds more lines to the running game, and both return the printed output that the
 * assertions search for screens, views, scenes and messages. Shared line arrays such as ToHariRaya
 * and ToArena lead from the Title into a mode, and Lines combines them with each test's own steps.
 * Results are also checked directly on GameDataManager.gameData and on scene objects found by
 * type. The tests therefore depend on the host starting each test from a fresh state.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The arena mode and the Hari Raya special through the host: their locks on the Title, the arena's
/// entrance fee, rounds and result, Bakar's Force Barrier against a round's drone, the Hari Raya
/// level's green packets, LEDs and ending rewards.
/// </summary>
[Collection("Engine")]
public class ArenaTests : HostTest
{
	/// <summary>
	/// Unlocks everything through the debug panel, opens the Hari Raya special and waits 45 frames
	/// for its level to be playable.
	/// </summary>
	static readonly string[] ToHariRaya = { "ButtonUnlock", "ButtonHariRaya", "wait 45" };

	[Fact]
	public void AnArenaWithoutCharactersToChooseHidesTheArrows()
	{
		// The panel is assembled by hand on new GameObjects, so no scene has to load. An ArenaInfo
		// fresh from its constructor offers no characters, so Initialize is expected to hide the
		// next-character arrow.
		var panel = new GameObject("CharacterSelection").AddComponent<ArenaCharacterSelectionPanelController>();
		panel.imageSelection = new GameObject("Selection").AddComponent<UnityEngine.UI.Image>();
		panel.buttonPrevious = new GameObject("ButtonPreviousCharacter").AddComponent<UnityEngine.UI.Button>();
		panel.buttonNext = new GameObject("ButtonNextCharacter").AddComponent<UnityEngine.UI.Button>();

		panel.Initialize(new ArenaInfo());

		Assert.False(panel.buttonNext.gameObject.activeSelf);
	}

	[Fact]
	public void TheHariRayaModeIsLockedBeforeItsLevelAndWithoutAllThePacketsItsEndingPaysCronsAndGoesToLevelSelection()
	{
		// Bakar walks his row, past the LEDs, beside the packets in Ali's.
		string printed = Play(Lines(new[] { "ButtonHariRaya", "" }, ToHariRaya, new[] { "switch", "right 100" }));
		Assert.Contains("[message] Clear level " + LevelScene.HariRayaTargetLevel + " to unlock the Hari Raya special.", printed);
		Assert.Contains("[scene] HariRayaLevel", printed);
		// The counter stays at 0 of 3 because the walked row passes beside the packets rather than
		// over them.
		Assert.Contains("| 0/3 [", printed);
		Assert.All(Object.FindObjectsOfType<RayaLED>(), led => Assert.True(led.isOn));

		// Walking on to the goal and past the dialog ends the level. With packets missed, only the
		// standard reward is paid.
		printed = Type("right 150", "ButtonNext", "wait 100");
		Assert.Contains("[view] DialogPanel: We missed some green packets. Selamat Hari Raya all the same! [ButtonNext, ButtonSkip]", printed);
		Assert.Contains("[view] RewardPanel(Clone): " + LevelScene.StandardReward + " CR", printed);
		Assert.Contains("[scene] LevelSelection", printed);
		// The unlock leaves 99999 crons, so the standard reward is the only change to the
		// currency.
		Assert.Equal(99999 + LevelScene.StandardReward, GameDataManager.gameData.currency);
	}

	[Fact]
	public void CollectingThePacketsCountsThemAndAllOfThemGiveTheRayaCostumeOnceThenTheAlternativeReward()
	{
		// Without the switch, Ali walks the packets' row and picks up all three.
		string printed = Play(Lines(ToHariRaya, new[] { "right 100" }));
		Assert.Contains("| 3/3 [", printed);
		printed = Type("right 150", "ButtonNext", "wait 100");
		Assert.Contains("[view] RewardPanel(Clone): <size=30>Obtained</size> Raya Costume", printed);
		Assert.True(GameDataManager.gameData.playerInventory.ContainsItem(LevelScene.GreenPacketReward));
		// The costume is an item, so the first full collection pays no crons.
		Assert.Equal(99999, GameDataManager.gameData.currency);

		// The second run goes back to the Title and enters again. With the costume already owned,
		// the ending pays AlternativeGreenPacketReward crons instead.
		printed = Type("ButtonBack", "ButtonHariRaya", "wait 45", "right 250", "ButtonNext", "wait 100");
		Assert.Contains("[view] RewardPanel(Clone): " + LevelScene.AlternativeGreenPacketReward + " CR", printed);
		Assert.Equal(99999 + LevelScene.AlternativeGreenPacketReward, GameDataManager.gameData.currency);
	}

	[Fact]
	public void TheHariRayaLevelsAnalyticsReportThePlayTimeToAFailureAndToTheClearAndItsEndingShowsItsDialog()
	{
		var playTimes = new System.Collections.Generic.List<double>();
		// Captures the playTime of each Failed or Completed analytics line for HariRayaSpecial.
		// The regex takes the value up to the next comma, and double.Parse reads it.
		System.Action<LogType, string> log = (type, line) => {
			var match = System.Text.RegularExpressions.Regex.Match(line, @"\[analytics\] Level (Failed|Completed) - HariRayaSpecial \(playTime=([^,]+),");
			if (match.Success) playTimes.Add(double.Parse(match.Groups[2].Value));
		};
		Debug.LogMessageReceived += log;
		string printed;
		// The handler is removed in finally, so a failing step does not leave it attached to the
		// static log event during later tests.
		try
		{
			Play(Lines(ToHariRaya, new[] { "wait 60" }));
			var ali = Player(CharacterId.Ali);
			// Damage equal to Ali's hp kills him and produces the Failed event. ButtonRevive then
			// continues the same run, so the Completed event's play time keeps counting from the
			// level's start.
			ali.ApplyDamage(ali.hp, ali.transform.position, null, true, 0f);
			printed = Type("ButtonRevive", "wait 30", "right 250");
		}
		finally { Debug.LogMessageReceived -= log; }

		Assert.Contains("[view] DialogPanel: We found every green packet. Selamat Hari Raya! [ButtonNext, ButtonSkip]", printed);
		Assert.Equal(2, playTimes.Count);
		// From the start (the 60 frames waited at least) to the failure, then on to the clear.
		Assert.True(playTimes[0] > 2);
		Assert.True(playTimes[1] > playTimes[0] + 1);
	}

	/// <summary>
	/// ButtonNextCharacter moves the arena's choice on to Bakar, as the later "PlayerStats Bakar"
	/// output shows. ButtonEnter opens the entrance dialog, ButtonStart pays the fee, and the
	/// 90-frame wait covers round 1's intro.
	/// </summary>
	static readonly string[] ToArena = { "ButtonUnlock", "ButtonArenaMode", "ButtonNextCharacter", "ButtonEnter", "ButtonStart", "wait 90" };

	/// <summary>Kills the round's drones, all in by now.</summary>
	static void ClearRound()
	{
		foreach (var drone in Object.FindObjectsOfType<EnemyCodeDrone>()) drone.Kill();
	}

	[Fact]
	public void TheArenaIsLockedBeforeItsLevelThenEnteringPaysTheFeeAndItsRoundsFollowOneAnother()
	{
		// Trying the locked arena and dismissing its message come before ToArena unlocks it.
		string printed = Play(Lines(new[] { "ButtonArenaMode", "" }, ToArena));
		Assert.Contains("[message] Clear level 5 to unlock the arena.", printed);
		Assert.Contains("[view] ArenaEntranceDialog: EntranceFee | 100 CR [ButtonStart, ButtonClose]", printed);
		Assert.Contains("[scene] Arena", printed);
		Assert.Contains("PlayerStats Bakar", printed);
		Assert.Contains("[view] RoundIntroPanel: Round 1", printed);
		// The 100 CR fee is taken from the 99999 crons the unlock leaves.
		Assert.Equal(99999 - 100, GameDataManager.gameData.currency);

		ClearRound();
		Assert.Contains("[view] RoundIntroPanel: Round 2", Type("wait 60"));
		// Round 2 brings in two drones.
		Assert.Equal(2, Object.FindObjectsOfType<EnemyCodeDrone>().Length);

		// Round 3 brings round 1's drone in again.
		ClearRound();
		Assert.Contains("[view] RoundIntroPanel: Round 3", Type("wait 60"));
		// Assert.Single with a predicate requires exactly one drone that is not destroyed, so
		// round 1's killed drones may still be found while only the new one counts.
		Assert.Single(Object.FindObjectsOfType<EnemyCodeDrone>(), drone => !drone.isDestroyed);
	}

	[Fact]
	public void TheResultShowsTheRunKeepsOnlyABetterRecordPaysTheCronsRaisesTheLevelAtItsThresholdAndTheTitleShowsTheRecord()
	{
		Play("ButtonUnlock");
		var stats = GameDataManager.gameData.playerLevelStats;
		// Exp is set 5 short of level 2, so this run's small gain reaches the threshold and raises
		// the level at the result.
		stats.exp = stats.GetExpToLevel(2) - 5;
		// Skip(1) drops ButtonUnlock, which Play has already typed.
		Type(ToArena.Skip(1).ToArray());
		ClearRound();
		// Bakar walks off the floor's left edge over its crons, and gives up the revival.
		string printed = Type("wait 60", "left 120", "ButtonGiveUp", "wait 60");
		// 3 crons, 1 kill and 1 round: 30 + 100 + 1000.
		Assert.Matches(@"\[view\] ArenaResultView: Rounds \| 1 \| Time \| \d\d:\d\d \| Score \| 1130 \| Level \| 1", printed);
		Assert.Contains("[view] LevelUpPanel: Level up!", printed);
		Assert.Equal(2, stats.level);
		// The 3 crons picked up in the run are added after the fee.
		Assert.Equal(99999 - 100 + 3, GameDataManager.gameData.currency);
		var record = GameDataManager.gameData.GetArenaRecord(ArenaId.HexZone);
		Assert.Equal((1, 1130, CharacterId.Bakar), (record.clearedRound, record.score, record.characterId));

		// The replay clears no round, so its lower score must not replace the 1130 record.
		printed = Type("ButtonReplay", "ButtonStart", "wait 90", "left 120", "ButtonGiveUp", "wait 60");
		Assert.Contains("Rounds | 0 |", printed);
		Assert.Equal(1130, GameDataManager.gameData.GetArenaRecord(ArenaId.HexZone).score);

		// Back on the Title (past the ad and its no-ads offer), the arena view shows the record.
		printed = Type("ButtonQuit", "n", "ButtonBack");
		Assert.Matches(@"\[view\] ArenaInfoPanel: Rounds \| 1 \| Time \| \d\d:\d\d \| Score \| 1130 \| Level \| 2", printed);
	}

	[Fact]
	public void AliWalksInDepthToRoundOnesDroneAndItsKillClearsTheRoundShownInTheResultWithTheLevelUp()
	{
		Play("ButtonUnlock");
		var stats = GameDataManager.gameData.playerLevelStats;
		stats.exp = stats.GetExpToLevel(2) - 5;
		string printed = Type("ButtonArenaMode", "ButtonEnter", "ButtonStart", "wait 90", "up 20");
		// "up 20" moves Ali in depth: his z must be at least 3 and no further than round 1's first
		// drone.
		Assert.InRange(Player(CharacterId.Ali).transform.position.z, 3f, LevelScene.ArenaRoundDrones[0][0].z);
		// Facing the drone, three shots.
		printed = Type("right 10", "attack", "attack", "attack");
		Assert.Contains("[view] RoundIntroPanel: Round 2", printed);

		printed = Type("left 120", "ButtonGiveUp", "wait 60");
		Assert.Matches(@"\[view\] ArenaResultView: Rounds \| 1 \|", printed);
		Assert.Contains("[view] LevelUpPanel: Level up!", printed);
		Assert.Equal(2, stats.level);
	}

	[Fact]
	public void BakarsForceBarrierKeepsTheDronesShotsOffWhileItIsOn()
	{
		// The drag puts ForceBarrier into gadget slot 1. "gadget 1" turns it on before Bakar turns
		// right to face the drone, and the 30 frames let the drone fire.
		Play(Lines(ToArena, new[] { "ButtonGadgetMenu", "drag ForceBarrier GadgetSlot1", "ButtonClose", "up 20", "gadget 1", "right 10", "wait 30" }));
		PlayerEntity bakar = Player(CharacterId.Bakar);
		Assert.True(bakar.invulnerable);
		// Full hp shows that no shot got through while the barrier was on.
		Assert.Equal(bakar.hpMax, bakar.hp);
	}

	[Fact]
	public void WithJustTheFeeTheRunEndsWithoutARevivalOfferAndThenFewerCronsThanTheFeeRefuseTheEntrance()
	{
		Play("ButtonUnlock");
		// The currency is exactly the fee, so nothing is left after entering.
		GameDataManager.gameData.currency = 100;
		string printed = Type("ButtonArenaMode", "ButtonEnter", "ButtonStart", "wait 90", "left 120", "wait 30");
		Assert.DoesNotContain("[view] RevivalView", printed);
		// The 3 crons picked up are paid, fewer than the fee: no replay.
		Assert.Matches(@"\[view\] ArenaResultView: Rounds \| 0 \| [^\n]*\[ButtonQuit\]", printed);
		// The run pays its 3 crons after the fee has taken all 100.
		Assert.Equal(3, GameDataManager.gameData.currency);

		// Back at the entrance dialog, 3 crons are fewer than the fee, so the dialog offers only
		// ButtonClose and the host reports that ButtonStart is missing.
		printed = Type("ButtonQuit", "n", "ButtonBack", "ButtonEnter", "ButtonStart");
		Assert.Contains("[view] ArenaEntranceDialog: EntranceFee | 100 CR [ButtonClose]", printed);
		Assert.Contains("[host] no active button 'ButtonStart'", printed);
		Assert.DoesNotContain("[scene] Arena", printed);
		Assert.Equal(3, GameDataManager.gameData.currency);
	}

	[Fact]
	public void ACharacterAddedAfterTheStartAheadOfTheSelectedOneLeavesTheSelectionOnIt()
	{
		Play(ToArena);
		var manager = Singleton<PlayerCharactersManager>.instance;
		PlayerEntity bakar = Player(CharacterId.Bakar);
		// Ali is added mid-run through LevelScene's private static BuildCharacter, called by
		// reflection. The selection has to stay on Bakar.
		typeof(LevelScene).GetMethod("BuildCharacter", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { CharacterId.Ali });
		Assert.Same(bakar, manager.selectedPlayer);

		// Switching afterwards moves the selection on to the newly added Ali.
		Type("switch");
		Assert.Same(Player(CharacterId.Ali), manager.selectedPlayer);
	}

	[Fact]
	public void ExpThatReachesPastTheTopLevelStopsTheLevelThere()
	{
		var stats = new PlayerLevelStats();
		stats.SetLevel(PlayerLevelStats.LevelMax - 1);
		// The gain is the exp still needed for a level past LevelMax. Running it on a task with a
		// 10-second wait makes a level loop that never ends fail the test instead of hanging it.
		var gain = Task.Run(() => stats.IncreaseExp(stats.GetExpToLevel(PlayerLevelStats.LevelMax + 1) - stats.exp));
		Assert.True(gain.Wait(System.TimeSpan.FromSeconds(10)));
		Assert.Equal(PlayerLevelStats.LevelMax, stats.level);
	}
}
