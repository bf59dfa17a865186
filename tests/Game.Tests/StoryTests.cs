using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The story played through the host: the events at the start, a level's intro with its dialog
/// pages and tutorial and the controls it hides, a mission from its slot to its reward, mission
/// tokens and their refill, a gadget unlocked at its portal, a gadget's achievement with its banner
/// and its reward, the final escape and the ending.
/// </summary>
[Collection("Engine")]
public class StoryTests : HostTest
{
	const int Level_1 = 13, LastLevel = 50, DashBootsLevel = 4;

	[Fact]
	public void TheFirstStartPlaysTheOnceOnlyGameUpdateEventAndLaterStartsPlayTheNextInitialEventOnly()
	{
		string printed = Play("ButtonLater");
		Assert.Contains("[view] ProceedGameUpdatePanel", printed);
		Assert.DoesNotContain("DailyRewardPanel", printed);

		printed = Play("ButtonReward1");
		Assert.DoesNotContain("ProceedGameUpdatePanel", printed);
		Assert.Contains("[view] DailyRewardPanel", printed);

		printed = Play();
		Assert.DoesNotContain("ProceedGameUpdatePanel", printed);
		Assert.DoesNotContain("[view] DailyRewardPanel", printed);
	}

	[Fact]
	public void OnceALevelIsClearedTheStoreEventPointsAtTheStoreOnceThenStartsOfferTheDailyRewardAndLevel1GoesOn()
	{
		string printed = Play(Lines(new[] { "ButtonLater" }, ToLevel1, new[] { "right 200", "wait 60", "ButtonContinue" }));
		Assert.Contains("[scene] LevelSelection\n[view] ProceedStorePanel: New items and costumes are in the store. [ButtonStore, ButtonLater]", printed);
		Assert.Contains("[scene] Store", Type("ButtonStore", "wait 30"));

		printed = Play(Lines(ToLevel1, new[] { "right 200", "wait 60", "ButtonContinue", "wait 30" }));
		Assert.Contains("[view] DailyRewardPanel", printed);
		Assert.DoesNotContain("ProceedStorePanel", printed);
		Assert.Contains("[scene] NavTut2", printed);
	}

	[Fact]
	public void Level_1sIntroPausesShowsItsDialogPagesThenHidesItsControlsAndResumes()
	{
		string printed = Play("ButtonUnlock", "ButtonStoryMode", "ButtonPlay", "Level " + Level_1, "ButtonStart", "wait 45");
		Assert.Contains("[scene] Level_1", printed);
		Assert.Contains("[view] DialogPanel: The platforms here move. Time your steps. [ButtonNext, ButtonSkip]", printed);
		Assert.True(Singleton<GameManager>.instance.isPaused);

		printed = Type("ButtonNext");
		Assert.Contains("No fighting this time, just get across. [", printed);
		Assert.True(Singleton<GameManager>.instance.isPaused);

		// The intro's end hides the controls, then its movement tutorial (its image named) shows until closed.
		printed = Type("ButtonNext");
		Assert.Contains("[view] TutorialPanel: Tutorial_Movement [ButtonClose]", printed);
		printed = Type("ButtonClose", "screen");
		Assert.False(Singleton<GameManager>.instance.isPaused);
		Assert.Contains("[screen] Level_1: 0 [ButtonPause, PlayerStats Ali, PlayerStats Bakar, PlayerStats Comot]", printed);
	}

	[Fact]
	public void WhileLevel1sIntroLocksTheHudItsButtonsAreRefusedAndTheGameStaysPausedButTheDialogTurnsItsPages()
	{
		Play(ToLevel1.Take(5).ToArray());
		Assert.Contains("[host] no active button 'ButtonGadgetMenu'", Type("ButtonGadgetMenu"));
		Assert.True(Singleton<GameManager>.instance.isPaused);
		Assert.Contains("Stay close. Let's find the exit. [ButtonNext, ButtonSkip]", Type("ButtonNext"));

		// Once the tutorial is closed the HUD takes taps (the intro hid the gadget menu's button, not the item menu's).
		Assert.Contains("[view] ItemMenu", Type(Lines(SkipIntro, new[] { "ButtonItemMenu" })));
	}

	[Fact]
	public void ATapOnTheActionButtonThatLevel2sIntroHidDoesNothingAndTheHostSaysSo()
	{
		Play(Lines(ToLevel(2), SkipIntro, new[] { "switch", "left 3" }));
		Assert.Contains("[host] no active button 'ButtonAction'", Type("attack"));
		Assert.Equal(10, GameObject.Find("Target").GetComponent<Entity>().hp);
	}

	[Fact]
	public void ADestroyDroidsMissionCompletesWhenTheyAreKilledPaysOnceAndItsSlotRefillsFromTheNextToken()
	{
		Play(ToLevel(PlainLevel));
		var gameData = GameDataManager.gameData;
		var record = gameData.GetMissionRecord("destroy_droids_1");
		Assert.NotNull(record);
		for (int kill = 0; kill < 3; kill++)
		{
			if (kill > 0) Type("ButtonPause", "ButtonRetry", "wait 45");
			var droid = Object.FindObjectOfType<EnemyCodeDroid>();
			droid.ApplyDamage(droid.hp, droid.transform.position, Player(CharacterId.Bakar), true, 0f);
			Type("wait 10");
		}
		Assert.True(record.isCompleted);

		string printed = Type("ButtonPause", "ButtonQuit", "ButtonBack");
		Assert.Contains("Mission completed!", printed.Substring(printed.LastIndexOf("[scene] Title")));

		// The missions' panel is not in the game; its claim button would call this.
		int currency = gameData.currency, tokens = gameData.missionToken;
		var mission = MissionManager.missionObjects.Single(m => m.missionRecord == record);
		MissionManager.ClaimAndRemoveMission(mission);
		Assert.Equal(currency + 100, gameData.currency);
		Assert.Null(gameData.GetMissionRecord("destroy_droids_1"));
		Assert.DoesNotContain(MissionManager.missionObjects, m => m.missionRecord == record);
		int slotsTaken = gameData.MissionRecords.Count;

		Play();
		Assert.Equal(currency + 100, GameDataManager.gameData.currency);
		// The other mission still holds its slot; the freed one takes the only mission left.
		Assert.Equal(slotsTaken + 1, GameDataManager.gameData.MissionRecords.Count);
		Assert.Equal(tokens - 1, GameDataManager.gameData.missionToken);
		Assert.Equal(0, GameDataManager.gameData.GetMissionRecord("destroy_droids_1").progress);
	}

	[Fact]
	public void ConsumedMissionTokensComeBackAtTheFirstStartAfterTheirRefillTimeWhichTheNewMissionReminderAwaits()
	{
		// The debug save's cleared levels make both missions available at the next start.
		Play("ButtonUnlock");
		Play();
		var gameData = GameDataManager.gameData;
		// Its two missions took two tokens, which started their refill.
		Assert.Equal(GameData.MaxMissionToken - 2, gameData.missionToken);
		Assert.InRange((gameData.missionTokenRefillEndTime - System.DateTime.Now).TotalHours, GameData.MissionTokenRefillHours - 0.1, GameData.MissionTokenRefillHours);

		// Both claimed: a start before the refill time fills one slot with the token left, and a
		// free slot waits for the refill.
		foreach (var mission in MissionManager.missionObjects.ToList()) MissionManager.ClaimAndRemoveMission(mission);
		var scheduled = Assets.SimpleAndroidNotifications.NotificationManager.scheduled;
		scheduled.Clear();
		Play();
		Assert.Single(GameDataManager.gameData.MissionRecords);
		Assert.Equal(0, GameDataManager.gameData.missionToken);
		Assert.InRange(Assert.Single(scheduled).Delay.TotalHours, GameData.MissionTokenRefillHours - 0.1, GameData.MissionTokenRefillHours);

		// A start after the refill time has the tokens back, and the other mission takes one.
		GameDataManager.gameData.missionTokenRefillEndTime = System.DateTime.Now.AddMinutes(-1);
		Play();
		Assert.Equal(2, GameDataManager.gameData.MissionRecords.Count);
		Assert.Equal(GameData.MaxMissionToken - 1, GameDataManager.gameData.missionToken);
	}

	[Fact]
	public void ASavedMissionWhoseDataIsGoneIsSkippedAndTheOthersStillGetTheirObjects()
	{
		Play("ButtonUnlock");
		Play();
		GameDataManager.gameData.MissionRecords.Insert(0, new MissionRecord("removed_mission"));
		Play();
		Assert.Equal(2, MissionManager.missionObjects.Count);
	}

	[Fact]
	public void ACountdownKeptAfterItEndsReportsItsEndOnce()
	{
		Play(ToLevel(PlainLevel));
		int finished = 0;
		var timer = new GameObject("Countdown").AddComponent<LevelCountdownTimerController>();
		timer.autoDestroy = false;
		timer.duration = 1f;
		timer.CountdownFinishedEvent += () => finished++;
		Type("wait 60");
		Assert.Equal(1, finished);
	}

	[Fact]
	public void AGadgetLevelsPortalUsedByItsOwnerUnlocksItsGadgetOpensItsExitDoorAndTheGadgetMenuOffersIt()
	{
		Play(ToLevel(DashBootsLevel));
		// A new player's save holds no gadget.
		GameDataManager.gameData.gadgetStatsDataList.Clear();
		string printed = Type("right 8", "attack");
		Assert.Contains("[view] GadgetUnlockView: Gadget unlocked | Dash Boots [ButtonOk]", printed);

		printed = Type("ButtonOk", "ButtonClose", "ButtonGadgetMenu");
		Assert.Contains("[view] TutorialPanel: Tutorial_GadgetMenu [ButtonClose]", printed);
		Assert.Contains("objects: PortalExitDoor 22.0 open", printed);
		Assert.Contains("gadgets: DashBoots, IRIS locked, BounceBall locked, YoyoShield locked;", printed);
		Assert.True(GameDataManager.gameData.IsGadgetUnlocked(GadgetId.DashBoots));
	}

	[Fact]
	public void UsingAGadgetAsOftenAsItsAchievementsTargetCompletesItWithABannerAndItsRewardIsClaimedOnce()
	{
		Play(Lines(ToLevel(PlainLevel), new[] { "ButtonGadgetMenu", "drag DashBoots GadgetSlot1", "ButtonClose" }));
		var achievement = AchievementManager.GetAchievementObject(AchievementId.MasterAeroBoots);
		// The boots used one dash short of the target before.
		GameDataManager.gameData.gameStatistics.usageCount_AeroBoots = (int)achievement.achievementData.targetProgress - 1;
		Assert.False(AchievementManager.IsAchievementCompleted(AchievementId.MasterAeroBoots));

		string printed = Type("gadget 1");
		Assert.True(AchievementManager.IsAchievementCompleted(AchievementId.MasterAeroBoots));
		Assert.Contains("[view] AchievementBanner: Achievement unlocked | AERO BOOTS MASTER []", printed);

		printed = Type("gadget 1", "wait 120");
		Assert.DoesNotContain("AchievementBanner", printed);

		// The achievements screen, after the Facebook log-in, lists it as completed.
		printed = Type("ButtonPause", "ButtonQuit", "ButtonBack", "ButtonAchievements", "ButtonLogin", "AchievementListItem Aero Boots Master");
		Assert.Contains("Aero Boots Master | Dash with the Aero Boots 50 times. | Completed |", printed);
		int currency = GameDataManager.gameData.currency;
		printed = Type("ButtonClaim", "ButtonOk");
		Assert.Contains("[view] RewardPanel", printed);
		Assert.Contains("Aero Boots Master | Dash with the Aero Boots 50 times. | Claimed |", printed);
		Assert.Equal(currency + 100, GameDataManager.gameData.currency);
		Assert.Contains("[host] no active button 'ButtonClaim'", Type("ButtonClaim"));
		Assert.Equal(currency + 100, GameDataManager.gameData.currency);
	}

	[Fact]
	public void AnAchievementCompletedAfterTheFacebookLogInIsClaimableWhenTheScreenOpensAgain()
	{
		Play(Lines(new[] { "ButtonAchievements", "ButtonLogin", "ButtonClose" }, ToLevel(PlainLevel)));
		PlayerEntity ali = Player(CharacterId.Ali);
		ali.ApplyDamage(ali.hp, ali.transform.position, null, true, 0f);

		// Still logged in, the screen skips the log-in.
		string printed = Type("ButtonRevive", "wait 30", "ButtonPause", "ButtonQuit", "ButtonBack", "ButtonAchievements", "AchievementListItem Second Chance");
		Assert.Contains("Second Chance | Revive for the first time. | Completed |", printed);
		Assert.Contains("[view] RewardPanel", Type("ButtonClaim"));
	}

	[Fact]
	public void TheAchievementsScreenHiddenAndShownAgainListsThemAfterTheLogIn()
	{
		Play("ButtonAchievements");
		var panel = GameObject.Find("AchievementsPanel");
		panel.SetActive(false);
		panel.SetActive(true);
		Assert.Contains("AchievementListItem Second Chance", Type("ButtonLogin", "wait 10"));
	}

	[Fact]
	public void IrisAndCamofurCountTheTimeTheyAreOnAndBothShieldsTheShotsTheyBlockTowardsTheirAchievements()
	{
		Play(Lines(ToLevel(PlainLevel), new[] { "ButtonGadgetMenu", "drag IRIS GadgetSlot1", "drag YoyoShield GadgetSlot2", "ButtonClose" }));
		// Each a second or a block short of its achievement's target before.
		var stats = GameDataManager.gameData.gameStatistics;
		stats.usageTime_IRIS = stats.usageTime_Camofur = 299f;
		stats.blockCount_YoyoShield = stats.blockCount_PlasmaShield = 49;
		Type("gadget 1", "wait 30", "gadget 1");

		// The droid's gun, brought near, shoots into Ali's yoyo shield held up (no holding from typed
		// lines yet), then at Bakar behind his barrier.
		var gun = Object.FindObjectOfType<EnemyCodeDroid>().projectileWeapon;
		PlayerEntity ali = Player(CharacterId.Ali), bakar = Player(CharacterId.Bakar);
		var yoyoShield = (YoyoShieldGadget)ali.playerActionController.GetEquippedGadget(1);
		yoyoShield.ToggleActive(true);
		Vector3 outwards = (yoyoShield.yoyoShield.position - ali.transform.position).normalized;
		gun.firingPoint.position = ali.transform.position + outwards * 1.5f + Vector3.up;
		gun.FireAt(ali.transform.position + Vector3.up);
		Type("wait 10");
		yoyoShield.ToggleActive(false);
		Assert.Equal(ali.hpMax, ali.hp);

		Type("switch", "ButtonGadgetMenu", "drag ForceBarrier GadgetSlot1", "ButtonClose", "gadget 1");
		gun.firingPoint.position = bakar.transform.position + new Vector3(3f, 1f, 0f);
		gun.FireAt(bakar.transform.position + Vector3.up);
		Type("wait 10", "gadget 1");
		Assert.Equal(bakar.hpMax, bakar.hp);

		Type("switch", "ButtonGadgetMenu", "drag InvisibleFur GadgetSlot1", "ButtonClose", "gadget 1", "wait 30", "gadget 1");
		foreach (var id in new[] { AchievementId.MasterIRIS, AchievementId.MasterYoyoShield, AchievementId.MasterPlasmaShield, AchievementId.MasterCamofur })
			Assert.True(AchievementManager.GetAchievementObject(id).isCompleted, id + " not completed");
	}

	[Fact]
	public void TheLastLevelsFinalEscapeRunsItsStagesAndTheEndingToItsView()
	{
		// The last levels come in a game bundle, downloaded from the server first.
		ServerUp();
		string printed = Play(Lines(ToLevel(LastLevel), new[] { "ButtonAccept", "wait 60", "ButtonDone", "wait 45", "right 10" }));
		Assert.Contains("[view] DialogPanel: I'm in. The doors are open, run!", printed);

		printed = Type("ButtonSkip", "right 50");
		Assert.Contains("[view] CountdownTimer: 00:30.00", printed);
		Assert.Contains("[view] DialogPanel: Comot is hurt.", printed);

		// Ali carries Comot through the corridor's door, which opens only then.
		printed = Type("ButtonSkip", "right 15", "attack", "wait 30", "right 70");
		Assert.Contains("[view] DialogPanel: Wait for me, I'm coming! [ButtonNext, ButtonSkip]", printed);

		printed = Type("ButtonSkip", "right 50");
		Assert.Contains("[view] EndingView: The end", printed);
		Assert.Contains("[view] DialogPanel: We made it out. Together.", printed);
		Assert.Equal(GameState.Completed, Singleton<GameManager>.instance.gameState);

		printed = Type("ButtonSkip", "wait 60", "ButtonContinue");
		Assert.Contains("[view] LevelResultView: 50 [ButtonReplay, ButtonContinue, ButtonQuit", printed);
		Assert.Contains("The end | Thanks for playing! [", printed);
		Assert.Contains("The end | Splash [", Type("wait 100"));
	}

	[Fact]
	public void TheEscapeShutsTheCorridorTillComotIsCarried()
	{
		ServerUp();
		Play(Lines(ToLevel(LastLevel), new[] { "ButtonAccept", "wait 60", "ButtonDone", "wait 45" }));
		var corridorDoor = GameObject.Find("RushCorridorDoor").GetComponent<Door>();
		corridorDoor.isOpened = true;
		Type("right 10");
		Assert.False(corridorDoor.isOpened);
	}
}
