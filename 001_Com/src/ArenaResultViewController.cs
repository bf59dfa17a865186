/*
 * Shows the arena results screen after a run and records its outcome. On activation it plays a
 * result jingle. After the clip's length it switches to looping background music, unless a scene
 * change is under way. It also fills the labels from the arena game manager, saves the arena
 * record, credits the collected currency and animates the panel counter. Experience is granted
 * only once the view is ready, and a coroutine then animates the bar, showing the level-up panel
 * when a level is gained. While that animation runs, Replay and Quit do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class ArenaResultViewController : UIViewController {
    public ArenaEntranceDialogController arenaEntranceDialogController;
		public UIViewController levelUpPanelController;

    public Text textClearedRound;
    public Text textTimeUsed;
    public Text textScore;
    public Text textLevel;
    public Image expBar;

    public Image playerPortrait;
    public Image playerPortraitShadow;

    public float expBarTweenDuration = 0.5f;
    public float cronTweenDuration = 1f;

    public AudioClip music;
    public AudioClip backgroundMusic;

    public Button buttonReplay;


    private int _clearedRound;
    /// <summary>
    /// Each of these properties stores its value and immediately writes it into the matching UI
    /// element, so assigning one is how the screen gets updated.
    /// </summary>
    public int clearedRound {
        get { return _clearedRound; }
        set {
            _clearedRound = value;
            textClearedRound.text = _clearedRound.ToString();
        }
    }

    private float _timeUsed;
    public float timeUsed {
        get { return _timeUsed; }
        set {
            _timeUsed = value;
            textTimeUsed.text = UIUtility.GetTimerString(_timeUsed);
        }
    }

    private int _score;
    public int score {
        get { return _score; }
        set {
            _score = value;
            textScore.text = _score.ToString();
        }
    }

    private int _level;
    public int level {
        get { return _level; }
        set {
            _level = value;
            textLevel.text = _level.ToString();
        }
    }

    private float _expProgress;
    public float expProgress {
        get { return _expProgress; }
        set {
            // Clamped to 0..1 before it drives the image fill; e.g. 1.2 shows as a full bar (1)
            // and -0.1 as empty (0).
            _expProgress = Mathf.Clamp01(value);
            expBar.fillAmount = _expProgress;
        }
    }


		/// <summary>
		/// True for the whole run of TweenLevelPanel; Replay and Quit return early while it is set.
		/// </summary>
		bool isTweeningLevelPanel = false;


    protected override void ActivateView() {
        base.ActivateView();

        AudioManager.CrossFadeMusic(music, 0.5f);
        // Looping is turned off so the result clip plays once; DelayPlayBackgroundMusic turns it
        // back on for the background track.
        AudioManager.ToggleMusicLoop(false);

        StartCoroutine(DelayPlayBackgroundMusic());

        if(MobileAdsManager.instance != null) {
            MobileAdsManager.instance.LoadInterstitial();
        }


        // UpdateContent must run before the record is saved, because SetArenaRecord reads
        // clearedRound, timeUsed and score from the properties it assigns.
        UpdateContent();

        GameDataManager.gameData.SetArenaRecord(ArenaLevelDataManager.instance.arenaId, clearedRound, timeUsed, score);

        GameUIManager.instance.playerCronPanel.Show();
        // The collected amount is added to saved currency at once, while the panel counter is only
        // animated towards its current value plus that amount.
        int cronIncrement = GameManager.instance.collectedCronCount;
        GameDataManager.gameData.AddCurrency(cronIncrement);
        TweenCron(cronIncrement);

        // Replay is disabled when the arena can no longer be entered; Replay checks again on
        // click.
        buttonReplay.interactable = CanReplay();


        // The score is posted only when the services manager instance exists.
        if (FacebookGameServicesManager.instance != null) {
            FacebookGameServicesManager.PostArenaScore(ArenaLevelDataManager.instance.characterId, ArenaLevelDataManager.instance.arenaId, GameDataManager.gameData.playerLevelStats.level, score);
        }
    }

    protected override void OnViewReady() {
        base.OnViewReady();

        // Experience is granted here rather than in ActivateView; UpdateContent already set
        // expProgress from the stats before the gain, so the tween starts from the old progress.
        AddExp();
    }

    private void UpdateContent() {
        ArenaModeGameManager gameManager = (ArenaModeGameManager)GameManager.instance;
        score = gameManager.CalculateScore();
        timeUsed = gameManager.levelCompletedTime;
        // The zero-based round index is shown as the cleared count; the round intro panel shows
        // the same index plus one as the round number.
        clearedRound = ArenaLevelManager.instance.currentRoundIndex;

        GameData gameData = GameDataManager.gameData;
        level = gameData.playerLevelStats.level;
        expProgress = gameData.playerLevelStats.GetExpProgressToNextLevel();

        Sprite characterPortrait = ArenaInfoManager.LoadPlayerPortrait(ArenaLevelDataManager.instance.characterId);
        playerPortrait.sprite = characterPortrait;
        playerPortraitShadow.sprite = characterPortrait;
    }

    private void AddExp() {
        int exp = ((ArenaModeGameManager)GameManager.instance).CalculateExpGained();
        AddExp(exp);
    }

    private void AddExp(int exp) {
        // IncreaseExp reports whether a level was gained; the saved stats already hold the new
        // level and exp before the tween starts.
        bool isLevelUp = GameDataManager.gameData.playerLevelStats.IncreaseExp(exp);

        StartCoroutine(TweenLevelPanel(isLevelUp));
    }

    private IEnumerator TweenLevelPanel(bool isLevelUp) {
        isTweeningLevelPanel = true;

        PlayerLevelStats playerLevelStats = GameDataManager.gameData.playerLevelStats;
        float targetExpProgress = expProgress;

        // On a level-up the bar first fills to 1, then resets to 0 and fills to the progress
        // within the new level; e.g. from 0.7 with a gain ending at 0.25, it runs 0.7→1, then
        // 0→0.25.
        if (isLevelUp) {
            targetExpProgress = 1f;
        } else {
            targetExpProgress = playerLevelStats.GetExpProgressToNextLevel();
        }

        // The tween reads and writes through the expProgress property, so each step also updates
        // the bar fill.
        Tween tween = 
            DOTween.To(()=> { return expProgress; }, x=> { expProgress = x; }, targetExpProgress, expBarTweenDuration);
        yield return tween.WaitForCompletion();


        if (isLevelUp) {
            levelUpPanelController.Show();

            // WaitForSecondsRealtime ignores Time.timeScale, so this short pause elapses whatever
            // the time scale is.
            yield return new WaitForSecondsRealtime(0.1f);

            // The level label changes only after the level-up panel has opened.
            level = playerLevelStats.level;
            expProgress = 0f;
            targetExpProgress = playerLevelStats.GetExpProgressToNextLevel();

            tween = 
                DOTween.To(()=> { return expProgress; }, x=> { expProgress = x; }, targetExpProgress, expBarTweenDuration);
            yield return tween.WaitForCompletion();
        }

        isTweeningLevelPanel = false;
    }

    private void TweenCron(int increment) {
        // Zero or negative increments animate nothing; the target is the counter's value at tween
        // creation plus the increment.
        if(increment > 0) {
            DOTween.To(()=> { return GameUIManager.instance.playerCronPanel.cronCount; }, 
                       i=> { GameUIManager.instance.playerCronPanel.cronCount = i; }, 
                       GameUIManager.instance.playerCronPanel.cronCount + increment, 
                       cronTweenDuration);
        }
    }

    private IEnumerator DelayPlayBackgroundMusic() {
        // Waits the jingle's full length in unscaled time; if a scene transition has begun by
        // then, the background music is not started.
        yield return new WaitForSecondsRealtime(music.length);

        if (GameSceneManager.IsTransitioning()) {
            yield break;
        }

        AudioManager.CrossFadeMusic(backgroundMusic, 0.5f);
        AudioManager.ToggleMusicLoop(true);
    }



    public bool CanReplay() {
        ArenaInfo arenaInfo = ArenaInfoManager.GetArenaInfo(ArenaLevelDataManager.instance.arenaId);
        return arenaInfo.CanEnter();
    }

    public void Replay() {
        if (isTweeningLevelPanel) {
            return;
        }

        if (!CanReplay()) {
            return;
        }

        ArenaInfo arenaInfo = ArenaInfoManager.GetArenaInfo(ArenaLevelDataManager.instance.arenaId);
        arenaEntranceDialogController.Show(arenaInfo, ArenaLevelDataManager.instance.characterId);
    }

    public void Quit() {
        if (isTweeningLevelPanel) {
            return;
        }

        Proceed("LevelSelection", true);
    }

    /// <summary>
    /// Ads are shown only when requested and ShouldShowAds agrees, with the destination scene
    /// passed on; otherwise the scene loads directly.
    /// </summary>
    private void Proceed(string sceneName, bool showAds) {
        if(showAds && AdvertisementSceneController.ShouldShowAds()) {
            AdvertisementSceneController.GoToAdvertisementScene(sceneName);
        } else {
            GameSceneManager.GoToScene(sceneName, false);
        }
    }
}
