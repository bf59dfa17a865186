/*
 * Runs one level session: its state, pausing, timing and revives, plus the end-of-level stars,
 * score and reward. Start records the start time and runs WaitForReady, which shows the ready
 * view, waits for it to close and then moves the state to Started. WinGame and GameOver act only
 * from Started, and a revive sends the game back through the ready view. Other objects feed
 * counters during play (cron block values, player damage, enemy kills) that CalculateLevelResult,
 * CalculateScore and CalculateReward read. State changes and pausing are announced through events,
 * and pausing works by setting Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
	const bool SkipIntroDialog = false;

    /// <summary>
    /// Shares of the total cron block value needed for stars: 90% with no revives for three stars,
    /// 50% for two.
    /// </summary>
    const float MinCronBlockCollectionPercentForStar3 = 0.9f;
    const float MinCronBlockCollectionPercentForStar2 = 0.5f;

    const int CronScore = 10;
    const int EnemyScore = 100;
    const int TimeScorePerSecond = 100;
    /// <summary>
    /// Each second beyond the benchmark clear time costs twice what each second of the benchmark is
    /// worth.
    /// </summary>
    const int TimeOutPenaltyPerSecond = 200;

    const int RevivalPenalty = 5000;
    const int PlayerDamagePenalty = 1000;

    const int RewardForStars3 = 300;
    const int RewardForStars2 = 200;
    const int RewardForStars1 = 100;

    public UpgradeInfo revivalCostUpgradeInfo;

    public bool canReviveWhenGameOver = true;

    GameState _gameState = GameState.Ready;
    int _collectedCronCount;

    float levelCompletedTime;
    int enemyKillCount = 0;
    int playerDamageTotal = 0;

    bool _isPaused = false;

	BackgroundMusicController backgroundMusicController;

    public event System.Action GameStartedEvent;
    public event System.Action<bool> GamePausedEvent;
    public event System.Action<GameState> GameStateChangedEvent;
    public event System.Action GameReContinuedEvent;

    public GameState gameState
    {
        get
        {
            return _gameState;
        }

        set
        {
            // Setting the current state again raises no event, so listeners see only real
            // transitions.
            if (_gameState == value)
            {
                return;
            }

            _gameState = value;

            if (GameStateChangedEvent != null)
            {
                GameStateChangedEvent(_gameState);
            }
        }
    }

    public int collectedCronCount
    {
        get
        {
            return _collectedCronCount;
        }

        set
        {
            // The count is clamped to 0..999999 and pushed to the cron panel on every set, so
            // GameUIManager must already exist when this is assigned, including from Start.
            _collectedCronCount = Mathf.Clamp(value, 0, 999999);
            GameUIManager.instance.cronPanelController.cronCount = _collectedCronCount;
        }
    }

    public int totalCronBlockValue
    {
        get;
        private set;
    }

    public int collectedCronBlockValue
    {
        get;
        private set;
    }

    public virtual int currentRevivalCost
    {
        get
        {
            int currentLevel = LevelInfoManager.GetCurrentLevel();
            return revivalCostUpgradeInfo.GetCostForLevel(currentLevel);
        }
    }

    public int revivalCount
    {
        get;
        private set;
    }

    public float levelStartTime
    {
        get;
        private set;
    }

    /// <summary>
    /// Wall-clock seconds from Start to the win; includes pauses and ready screens after revives.
    /// </summary>
    public float levelClearTime
    {
        get { return levelCompletedTime - levelStartTime; }
    }

    /// <summary>
    /// Counts unscaled time, so it keeps growing while the game is paused.
    /// </summary>
    public float levelPlayTime
    {
        get { return Time.unscaledTime - levelStartTime; }
    }

    public bool isPaused
    {
        get
        {
            return _isPaused;
        }

        set
        {
            // A timeScale of 0 freezes scaled time, while the level timers here use unscaled time
            // and keep running.
            _isPaused = value;
            
            if (_isPaused)
            {
                Time.timeScale = 0.0f;
            }
            else
            {
                Time.timeScale = 1.0f;
            }

            if (GamePausedEvent != null)
            {
                GamePausedEvent(_isPaused);
            }
        }
    }

    void Start()
    {
        levelStartTime = Time.unscaledTime;
        collectedCronCount = 0;

		backgroundMusicController = GameObject.FindObjectOfType<BackgroundMusicController> ();
        StartCoroutine(WaitForReady(true));
    }

    void OnDisable()
    {
        // Restores normal time so that disabling this object while paused does not leave
        // Time.timeScale at 0.
        Time.timeScale = 1;
    }

    void Update()
    {
    }

    public void PauseGame()
    {
        isPaused = true;
    }

    public void ResumeGame()
    {
        isPaused = false;
    }

    IEnumerator WaitForReady(bool shouldPlayLevelIntroEvent)
    {   
        // The coroutine runs synchronously up to the wait, so the state is already Ready when
        // StartCoroutine returns; Started follows only after the view closes.
        gameState = GameState.Ready;
        GameUIManager.instance.gameReadyView.Show();
        yield return StartCoroutine(GameUIManager.instance.gameReadyView.WaitForClosed());

        StartGame();

        // Only the first start plays the intro; revives pass false.
        if (shouldPlayLevelIntroEvent)
        {
            PlayLevelIntroEvent();
        }
    }

    public void PlayLevelIntroEvent()
    {
        GenericGameEventPlayer.PlayLevelIntroEvent(SkipIntroDialog, SceneManager.GetActiveScene().name);
    }

    public virtual void StartGame()
    {
        gameState = GameState.Started;
        if (GameStartedEvent != null)
        {
            GameStartedEvent();
        }
    }

    public virtual void WinGame(bool showGameWinView = true)
    {
        // Only a running game can end, so a second WinGame call, or a GameOver after a win, is
        // ignored.
        if (gameState != GameState.Started)
        {
            return;
        }

        // The end time first: the state's change handlers read the clear time.
        levelCompletedTime = Time.unscaledTime;
        gameState = GameState.Completed;
        Messenger.Broadcast(GameMessages.LevelCompleted);

        if (showGameWinView)
        {
            GameUIManager.instance.gameWinView.Show();
        }
    }

    public virtual void GameOver()
    {
        if (gameState != GameState.Started)
        {
            return;
        }

        gameState = GameState.GameOver;
        GameUIManager.instance.gameLoseView.Show();
    }

    /// <summary>
    /// Deducts the cost for the current level from the saved currency; RevivePlayersAndContinueGame
    /// does not charge anything itself.
    /// </summary>
    public void SubstractRevivalCost()
    {
        GameDataManager.gameData.currency -= currentRevivalCost;
    }

    public virtual void RevivePlayersAndContinueGame()
    {
        // Counts the revive both for this session, where it costs score and rules out three stars,
        // and in the saved game statistics.
        revivalCount++;
        GameDataManager.gameData.gameStatistics.playerRevivalCount++;
        Messenger.Broadcast(GameMessages.PlayerRevived);

        PlayerCharactersManager.instance.ReviveDeadPlayers();
        // Leaves GameOver by going back through Ready and the ready view, without replaying the
        // intro.
        StartCoroutine(WaitForReady(false));

		if (backgroundMusicController != null) {
			AudioManager.CrossFadeMusic(backgroundMusicController.musicClip, 1);
		}

        if (GameReContinuedEvent != null)
        {
            GameReContinuedEvent();
        }
    }

    public void RegisterCronBlock(int value)
    {
        // The registered values form the denominator of the collection share used for stars.
        totalCronBlockValue += value;
    }

    public void RecordCollectedCronBlock(int value)
    {
        collectedCronBlockValue += value;
    }

    public void RecordPlayerDamageTotal(int damage)
    {
        playerDamageTotal += damage;
    }

    public void IncreaseEnemyKillCount()
    {
        enemyKillCount++;
    }

    public virtual LevelResult CalculateLevelResult()
    {
        // With no registered cron block value the result is one star. Example: 45 of 50 collected
        // is 0.9, which gives three stars with no revives and two otherwise; 20 of 50 is 0.4,
        // which gives one star.
        int stars = 1;
        if (totalCronBlockValue > 0)
        {
            float cronBlockCollectionPercent = (float)collectedCronBlockValue / (float)totalCronBlockValue;
            if (revivalCount == 0 && cronBlockCollectionPercent >= MinCronBlockCollectionPercentForStar3)
            {
                stars = 3;
            }
            else if (cronBlockCollectionPercent >= MinCronBlockCollectionPercentForStar2)
            {
                stars = 2;
            }
            else
            {
                stars = 1;
            }
        }

        LevelResult levelResult = new LevelResult();
        levelResult.stars = stars;
        levelResult.score = CalculateScore();
        return levelResult;
    }

    public virtual int CalculateScore()
    {
        int totalScore = 0;

        totalScore += collectedCronCount * CronScore;
        totalScore += enemyKillCount * EnemyScore;

        int currentLevel = LevelInfoManager.GetCurrentLevel();
        LevelResultBenchmark levelResultBenchmark = LevelInfoManager.GetLevelResultBenchmark(currentLevel);
        if (levelResultBenchmark != null)
        {
            // Example: with a 60 s benchmark, a 70 s clear gives 6000 - 200 × 10 = 4000 points.
            // From 90 s on, the time score is zero or less and adds nothing.
            float timeScore = levelResultBenchmark.clearTime * TimeScorePerSecond;
            // Uses the same span as levelClearTime, so pauses and ready screens count against the
            // benchmark.
            float usedTime = levelCompletedTime - levelStartTime;
            if (usedTime > levelResultBenchmark.clearTime)
            {
                timeScore -= TimeOutPenaltyPerSecond * (usedTime - levelResultBenchmark.clearTime);
            }

            if (timeScore > 0)
            {
                totalScore += Mathf.RoundToInt(timeScore);
            }
        }

        // Example: 2 revives and 3 damage subtract 13000; the total is floored at 0.
        totalScore -= revivalCount * RevivalPenalty;
        totalScore -= playerDamageTotal * PlayerDamagePenalty;
        if (totalScore < 0) totalScore = 0;

        return totalScore;
    }

    /// <summary>
    /// Pays only for star tiers the saved record has not reached yet. Example: going from 1 to 3
    /// stars pays 300 + 200 = 500, a first clear with 3 stars pays 600, and replaying at the same
    /// or fewer stars pays 0.
    /// </summary>
    public virtual int CalculateReward(LevelResult result)
    {
        int currentLevel = LevelInfoManager.GetCurrentLevel();
        LevelRecord levelRecord = GameDataManager.gameData.GetLevelRecord(currentLevel);
        
        int oldStars = 0;
        if (levelRecord != null)
        {
            oldStars = levelRecord.stars;  
        }

        int reward = 0;
        if (result.stars >= 3 && oldStars < 3)
        {
            reward += RewardForStars3;
        }

        if (result.stars >= 2 && oldStars < 2)
        {
            reward += RewardForStars2;
        }

        if (result.stars >= 1 && oldStars < 1)
        {
            reward += RewardForStars1;
        }

        return reward;
    }
}
