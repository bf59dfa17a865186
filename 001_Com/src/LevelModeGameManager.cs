/*
 * Extends the base game manager for level play. Revival cost follows the current level, and start,
 * win, loss and revive each send an analytics event for that level. The star rating comes from the
 * share of block value collected and from revivals. Rewards pay only for star tiers that are not
 * yet in the saved level record.
 */
using UnityEngine;

/// <summary>
/// Level mode adds per-level revival cost, star ratings from collected
/// blocks, and one-time star rewards.
/// </summary>
public class LevelModeGameManager : GameManager
{
	public int timeScorePerSecond = 100;
	public int timeOutPenaltyPerSecond = 200;

	private const float MinCronBlockCollectionPercentForStar3 = 0.9f;
	private const float MinCronBlockCollectionPercentForStar2 = 0.5f;

	private const int RewardForStars3 = 300;
	private const int RewardForStars2 = 200;
	private const int RewardForStars1 = 100;

	public override int currentRevivalCost
	{
		get {
			int currentLevel = LevelInfoManager.GetCurrentLevel();
			// The cost is read from the revival cost upgrade info, keyed by the current level
			// number.
			return revivalCostUpgradeInfo.GetCostForLevel(currentLevel);
		}
	}

	public override void StartGame ()
	{
		base.StartGame ();

		CustomAnalyticsManager.SendLevelStartedEvent(LevelInfoManager.GetCurrentLevel());
	}

	public override void WinGame (bool showGameWinView = true)
	{
		// Only a started game ends, so each end is sent once.
		if (gameState != GameState.Started) {
			return;
		}
		base.WinGame (showGameWinView);

		CustomAnalyticsManager.SendLevelCompletedEvent(LevelInfoManager.GetCurrentLevel(), levelClearTime, revivalCount);
	}

	public override void GameOver()
	{
		// Same guard as WinGame, so a repeated game over sends only one failure event.
		if (gameState != GameState.Started) {
			return;
		}
		base.GameOver ();

		CustomAnalyticsManager.SendLevelFailedEvent(LevelInfoManager.GetCurrentLevel(), levelPlayTime, revivalCount);
	}

	public override void RevivePlayersAndContinueGame ()
	{
		base.RevivePlayersAndContinueGame ();

		CustomAnalyticsManager.SendLevelReviveEvent(LevelInfoManager.GetCurrentLevel());
	}

	public override LevelResult CalculateLevelResult()
	{
		int stars = 1;
		// A level with no block value stays at one star.
		if (totalCronBlockValue > 0) {
			float cronBlockPercentage = (float)collectedCronBlockValue / (float)totalCronBlockValue;
			// Three stars need no revivals and at least 90 percent. For example, 45 of 50 is 0.9
			// and earns 3, but after one revival it earns 2.
			if (revivalCount == 0 && cronBlockPercentage >= MinCronBlockCollectionPercentForStar3) {
				stars = 3;
			} else if (cronBlockPercentage >= MinCronBlockCollectionPercentForStar2) {
				stars = 2;
			} else {
				stars = 1;
			}
		}

		return new LevelResult() {
			stars = stars,
			score = CalculateScore()
		};
	}
		
	public override int CalculateReward(LevelResult result)
	{
		int currentLevel = LevelInfoManager.GetCurrentLevel();

		LevelRecord levelRecord = GameDataManager.gameData.GetLevelRecord(currentLevel);
		// A level with no record counts as zero stars, so a first clear pays every tier reached.
		int levelRecordStars = 0;
		if (levelRecord != null) {
			levelRecordStars = levelRecord.stars;
		}

		int reward = 0;

		// Tiers add up, each paid once. For example, a saved 1 star and a new 3-star result gives
		// 300 + 200 = 500.
		if (result.stars >= 3 && levelRecordStars < 3) {
			reward += RewardForStars3;
		}
		if (result.stars >= 2 && levelRecordStars < 2) {
			reward += RewardForStars2;
		}
		if (result.stars >= 1 && levelRecordStars < 1) {
			reward += RewardForStars1;
		}

		return reward;
	}
}
