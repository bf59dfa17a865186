/*
 * Each test plays the game through its host from a fresh data folder, typing lines that press
 * buttons, move the player and wait frames, and searches the printed screens, views, scenes and
 * messages. Saved data is checked through GameDataManager.gameData, the save file and the
 * GameManager's score and result calculations. A second Play restarts the game on the data the
 * first left, which lets tests check what persists across a start. ToLevel1, SkipIntro and the
 * other line sets lead into levels.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The game played from its start through the host, with typed lines, from a fresh data folder: the
/// game modes, level selection, a level from ready to win or game over, the result and its rewards,
/// pause, retry and quit, revival, the debug panel and the language.
/// </summary>
[Collection("Engine")]
public class LevelFlowTests : HostTest
{
	[Fact]
	public void TitleShowsTheModesALockedModeSaysWhyAndTheStoryOpensLevelSelection()
	{
		// The empty line dismisses the locked arena's message before the story mode is opened.
		string printed = Play("ButtonArenaMode", "", "ButtonStoryMode", "ButtonPlay", "ButtonNextPage");

		Assert.Contains("[screen] Title: 0 | Settings [ButtonStoryMode, ButtonArenaMode,", printed);
		Assert.Contains("[message] Clear level 5 to unlock the arena. (press Enter)", printed);
		// "1 0*" is an open level with no stars, and later levels show as locked until cleared.
		Assert.Contains("[screen] LevelSelection:  [ButtonPreviousPage, ButtonNextPage, ButtonBack, Level 1] page 1 levels: 1 0*, 2 locked, 3 locked", printed);
		Assert.Contains("page 2 levels: 13 locked", printed);
	}

	[Fact]
	public void ClearingLevel1PaysItsCronsAndTheStarRewardOnceAndOpensLevel2AfterARestart()
	{
		string printed = Play(Lines(ToLevel1, new[] { "right 200", "wait 60", "ButtonQuit" }));

		// The first entry into level 1 plays the opening movie before its tutorial scene.
		Assert.True(printed.IndexOf("[scene] OpeningMovie") < printed.IndexOf("[scene] NavTut1"));
		Assert.Contains("[view] LevelResultView", printed);
		LevelRecord record = GameDataManager.gameData.GetLevelRecord(1);
		Assert.Equal(3, record.stars);
		// 20 crons, no kills, cleared well within the 60 s benchmark, no damage.
		Assert.Equal(20 * 10 + 60 * 100, record.score);
		// The currency holds the 20 crons picked up plus the star rewards of the first clear.
		Assert.Equal(20 + 300 + 200 + 100, GameDataManager.gameData.currency);
		Assert.Contains("page 1 levels: 1 3*, 2 0*, 3 locked", printed);

		// The restart keeps the save. The same clear pays only its 20 crons, since the star reward
		// was paid once.
		printed = Play(Lines(ToLevel1, new[] { "right 200", "wait 60", "ButtonQuit" }));

		// Only the output before level 1 is chosen is checked, so the page shown after the restart
		// comes from the save.
		Assert.Contains("page 1 levels: 1 3*, 2 0*, 3 locked", printed.Substring(0, printed.IndexOf("> Level 1")));
		Assert.Equal(620 + 20, GameDataManager.gameData.currency);
	}

	[Fact]
	public void WithoutTheOptionalNewHighscoreLabelTheResultStillShowsAndSaves()
	{
		Play(ToLevel1);
		// The label is removed after the level has loaded, so the result view has to work without
		// it.
		Object.FindObjectOfType<LevelResultViewController>().labelNewHighscore = null;

		Assert.Contains("[view] LevelResultView", Type("right 200", "wait 60"));
		// Reading GameData.dat back shows that the result was written to disk, not only kept in
		// memory.
		var saved = (GameData)DataSerializer.DeserializeBinaryData(Application.persistentDataPath + "/GameData.dat");
		Assert.Equal(3, saved.GetLevelRecord(1).stars);
	}

	[Fact]
	public void DamageTakenLowersTheScoreAndTheTimeBonusCountsOnce()
	{
		Play(Lines(ToLevel1, new[] { "wait 45" }));
		PlayerEntity ali = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Ali);
		ali.ApplyDamage(1, ali.transform.position, null, true, 0f);

		Type("right 200", "wait 60");

		// A single point of damage takes 1000 off the score, and the time bonus is still counted
		// only once.
		Assert.Equal(20 * 10 + 60 * 100 - 1000, GameDataManager.gameData.GetLevelRecord(1).score);
	}

	[Fact]
	public void PauseStopsScaledTimeResumeRestartsItRetryReloadsAndQuitReturnsToLevelSelection()
	{
		string printed = Play(Lines(ToLevel1, new[] { "wait 45", "ButtonPause" }));
		Assert.Contains("[view] PauseMenu: Reach the goal. [ButtonContinue, ButtonRetry, ButtonQuit]", printed);
		Assert.Equal(0f, Time.timeScale);

		Type("ButtonContinue");
		Assert.Equal(1f, Time.timeScale);

		printed = Type("ButtonPause", "ButtonRetry");
		Assert.Contains("[scene] NavTut1", printed);
		Assert.Equal(1f, Time.timeScale);

		// Retry reloads the level with its intro, which SkipIntro passes again before the quit.
		printed = Type(Lines(new[] { "wait 45" }, SkipIntro, new[] { "ButtonPause", "ButtonQuit" }));
		Assert.Contains("[scene] LevelSelection", printed);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FallingIntoTheDeadZoneOffersARevivalForItsCostOnceAndWithoutCronsOnlyRetryAndQuit()
	{
		// The unlock leaves 99999 crons, enough for the 150 CR revival, and walking left falls
		// into the dead zone.
		string printed = Play(Lines(new[] { "ButtonUnlock" }, ToLevel1, new[] { "left 100" }));
		Assert.Contains("[view] RevivalView: 150 CR [ButtonRevive, ButtonGiveUp]", printed);

		printed = Type("ButtonRevive", "wait 60");
		Assert.Equal(99999 - 150, GameDataManager.gameData.currency);
		Assert.Equal(GameState.Started, Singleton<GameManager>.instance.gameState);
		Assert.True(Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Ali).gameObject.activeSelf);

		// A revived clear gets at most 2 stars, and the revival costs 5000 points.
		Type("right 200", "wait 60");
		LevelResult result = Singleton<GameManager>.instance.CalculateLevelResult();
		Assert.Equal(2, result.stars);
		// The clear after a revival scores the same as a clean clear less the 5000-point revival
		// cost.
		Assert.Equal(20 * 10 + 60 * 100 - 5000, result.score);

		// ButtonReset brings back the default save with no crons, so the same fall offers only
		// Game Over.
		printed = Play(Lines(new[] { "ButtonReset" }, ToLevel1, new[] { "left 100" }));
		Assert.Contains("[view] GameOverView: Game over [ButtonRetry, ButtonQuit]", printed);
		Assert.DoesNotContain("RevivalView", printed);
	}

	[Fact]
	public void TheDebugPanelsUnlockOpensEveryLevelAndItsResetBringsBackTheDefaultSave()
	{
		string printed = Play("ButtonUnlock", "ButtonStoryMode", "ButtonPlay", "ButtonNextPage", "ButtonNextPage", "ButtonNextPage", "ButtonNextPage");
		// After the unlock, every level on every page shows 3 stars.
		Assert.Contains("page 5 levels: 49 3*, 50 3*", printed);

		printed = Type("ButtonBack", "ButtonReset", "ButtonPlay");
		// The reset leaves 0 crons and only level 1 open.
		Assert.Equal(0, GameDataManager.gameData.currency);
		Assert.Contains("page 1 levels: 1 0*, 2 locked", printed);
	}

	[Fact]
	public void AChosenLanguageChangesTheTextsShownAndIsKeptForTheNextStart()
	{
		string printed = Play("ButtonSettings", "ButtonMalay");
		// Title reloads (the daily reward offered: the game update event played at the first load).
		Assert.Contains("| Tetapan [", printed);

		// The second Play starts the game again and shows the Malay texts, which shows that the
		// language choice was saved.
		printed = Play("ButtonStoryMode");
		Assert.Contains("[view] StoryModeView: Main [ButtonPlay, ButtonBack]", printed);
	}
}
