/*
 * Shows the end-of-level results. Activation computes the level result, copies the previous
 * record, saves the new record, credits the crons and star reward to the currency, hides every
 * result element and saves. When the view is ready, one DOTween sequence reveals the stars, then
 * counts up the score with an optional new-highscore label, then counts up the crons on this panel
 * and on the player CRON panel together. The Replay, Continue, Quit and Share buttons are ignored
 * while that sequence plays.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelResultViewController : UIViewController
{
    public Image[] stars;
    public Text textLevel;
    public Text textScore;
    public Text textCollectedCronCount;
    public Transform scorePanel;
    public Transform cronPanel;

    public Transform labelNewHighscore;     // optional object to be displayed when achieving new score

    public float starAppearInterval = 0.2f;
    public float starTweenScale = 3f;
    public float starTweenDuration = 0.3f;
    public AnimationCurve starTweenCurve;

    public float scorePanelTweenScale = 2f;
    public float scorePanelTweenDuration = 0.3f;

    public float scoreTweenDuration = 1f;

    public float cronPanelTweenScale = 2f;
    public float cronPanelTweenDuration = 0.3f;

    public float cronTweenDuration = 1f;

    public bool closeViewOnContinue = false;        // If true, close view on Continue instead of loading next scene

    public AudioClip starSound;
    public AudioSource scoreCountAudio;

    public FacebookShareScore facebookShareScore;

    /// <summary>
    /// The setter writes the label, so a tween that drives this property updates the text on each
    /// step.
    /// </summary>
    private int score
    {
        get
        {
            return _score;
        }

        set
        {
            _score = value;
            textScore.text = _score.ToString();
        }
    }

    private int collectedCronCount
    {
        get
        {
            return _collectedCronCount;
        }

        set
        {
            // The count is shown clamped: 1,200,000 displays as 999999, and a negative value
            // displays as 0.
            _collectedCronCount = Mathf.Clamp(value, 0, 999999);
            textCollectedCronCount.text = _collectedCronCount.ToString();
        }
    }

    private int _score;
    private int _collectedCronCount;

    private LevelResult levelResult;
    private LevelRecord previousLevelRecord;
    private int levelCollectedCronCount;

    private Sequence resultTweenSequence;

    protected override void ActivateView()
    {
        base.ActivateView();

        textLevel.text = LevelInfoManager.GetCurrentLevel().ToString();

        // Show the player CRON panel
        Singleton<GameUIManager>.instance.playerCronPanel.Show();

        // Calculate level results
        levelResult = Singleton<GameManager>.instance.CalculateLevelResult();

        // Save game records and earned currency
        var level = LevelInfoManager.GetCurrentLevel();
        previousLevelRecord = GameDataManager.gameData.GetLevelRecord(level);
        // On a first clear there is no record, and previousLevelRecord stays null.
        if (previousLevelRecord != null)
        {
            // The clone keeps the score from before SetLevelRecord, which the highscore test in
            // OnViewReady needs, even if SetLevelRecord changes this same record object.
            previousLevelRecord = previousLevelRecord.Clone(); 
        }
        // The reward for newly reached stars compares with the record before it is updated.
        int starReward = Singleton<GameManager>.instance.CalculateReward(levelResult);
        GameDataManager.gameData.SetLevelRecord(level, levelResult.stars, levelResult.score);
        // Example: 40 crons collected and a star reward of 10 give 50, which is both credited and
        // shown in the cron count-up.
        levelCollectedCronCount = Singleton<GameManager>.instance.collectedCronCount + starReward;
        // Currency (the crons and the star reward) is credited once per activation, before any
        // animation runs.
        GameDataManager.gameData.currency += levelCollectedCronCount;

        // Everything starts hidden so that the tweens can reveal each part in order.
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }
        scorePanel.gameObject.SetActive(false);
        if (labelNewHighscore != null)
        {
            labelNewHighscore.gameObject.SetActive(false);
        }
        cronPanel.gameObject.SetActive(false);

        // Saving happens at activation, so the record and currency are stored even if the player
        // leaves before the animation ends.
        GameDataManager.Save();

    }

    public void Replay()
    {
        // A button press during the result animation is ignored.
        if (IsTweeningResult())
        {
            return;
        }

        GameSceneManager.ReloadCurrentScene();
    }

    public void Continue()
    {
        if (IsTweeningResult())
        {
            return;
        }

        if (closeViewOnContinue)
        {
            Close();
        }
        else
        {
            var currentLevel = LevelInfoManager.GetCurrentLevel();
            var nextLevel = currentLevel + 1;
            // After level 1, the game returns to level selection until the "ProceedStoreEvent"
            // event has played. It also returns after the last level: with 20 levels, finishing
            // level 20 gives a next level of 21, which is above 20.
            if ((currentLevel == 1 && !GameEventManager.IsEventPlayedBefore("ProceedStoreEvent"))
                || nextLevel > LevelInfoManager.GetLevelTotal())
            {
                GameSceneManager.GoToScene("LevelSelection", false);
            }
            else
            {
                // The level number maps to a build scene index, which then selects the scene name.
                var nextLevelSceneIndex = LevelInfoManager.GetLevelSceneIndex(nextLevel);
                var nextLevelSceneName = ProjectConstants.Scenes.AllScenes[nextLevelSceneIndex];
                GameSceneManager.GoToScene(nextLevelSceneName, false);
            }
        }
    }

    public void Quit()
    {
        if (IsTweeningResult())
        {
            return;
        }

        GameSceneManager.GoToScene("LevelSelection", false);
    }

    public void Share()
    {
        if (IsTweeningResult())
        {
            return;
        }

        if (facebookShareScore != null)
        {
            facebookShareScore.ShareScoreOnFB(levelResult.score, LevelInfoManager.GetCurrentLevel());
        }
    }

    private bool IsTweeningResult()
    {
        // This is false before the first OnViewReady, when no sequence exists yet, so the buttons
        // work then.
        return resultTweenSequence != null && resultTweenSequence.IsPlaying();
    }

    protected override void OnViewReady()
    {
        base.OnViewReady();

        // Determine whether current result is a new highscore
        var isNewHighscore = true;
        // With no earlier record, any result counts as a new highscore.
        if (previousLevelRecord != null)
        {
            isNewHighscore = (levelResult.score > previousLevelRecord.score);
        }

        // Animate the result
        resultTweenSequence = DOTween.Sequence();
        // Appended parts run one after another: stars, then score, then crons.
        resultTweenSequence.Append(this.TweenStars(levelResult.stars));
        resultTweenSequence.Append(this.TweenScore(levelResult.score, isNewHighscore));
        resultTweenSequence.Append(this.TweenCron(levelCollectedCronCount));
    }

    public override void Close()
    {
        // The CRON panel is hidden only when the base class allows the view to close.
        if (CanCloseView())
        {
            // Hide the player CRON panel
            Singleton<GameUIManager>.instance.playerCronPanel.Close();
        }

        base.Close();
    }

    private Tween TweenStars(int starCount)
    {
        var tweenSequence = DOTween.Sequence();

        for (int i = 0; i < stars.Length; i++)
        {
            // Only the first starCount stars animate; looping over stars.Length caps a count
            // larger than the array. With an interval of 0.2, three stars start at 0, 0.2 and 0.4
            // seconds.
            if (i < starCount)
            {
                tweenSequence.Insert(i * starAppearInterval, TweenStar(stars[i]));
            }
        }

        return tweenSequence;
    }

    private Tween TweenStar(Image star)
    {
        // With From, the star shrinks from starTweenScale to its set scale, and OnStart activates
        // it and plays the sound at that moment.
        return star.transform
            .DOScale(starTweenScale, starTweenDuration).SetEase(starTweenCurve)
            .From()
            .OnStart(() =>
            {
                star.gameObject.SetActive(true);
                AudioManager.PlaySoundOneShot(starSound);
            });
    }

    private Tween TweenScore(int targetScore, bool isNewHighscore)
    {
        var tweenSequence = DOTween.Sequence();

        // Animate the score panel scaling up
        tweenSequence.OnStart(() =>
        {
            // The label is reset to 0 when the score part starts, not when it is built, so the
            // count-up begins from zero.
            scorePanel.gameObject.SetActive(true);
            score = 0;
        });
        var tween = scorePanel
            .DOScale(scorePanelTweenScale, scorePanelTweenDuration).From();
        tweenSequence.Append(tween);

        // Animate the resulting score counting up
        if (targetScore > 0)
        {
            // A score of 0 skips both the count-up and the highscore label, even when
            // isNewHighscore is true.
            tween = DOTween.To(() => score, i => score = i, targetScore, scoreTweenDuration)
                .OnStart(() => scoreCountAudio.Play())
                .OnComplete(() => scoreCountAudio.Stop());
            tweenSequence.Append(tween);

            // Animate "New Highscore!" label appearing if necessary
            if (isNewHighscore && labelNewHighscore != null)
            {
                // The label grows in only after the score has finished counting.
                tween = labelNewHighscore
                    .DOScale(scorePanelTweenScale, scorePanelTweenDuration).From()
                    .OnStart(() => labelNewHighscore.gameObject.SetActive(true));
                tweenSequence.Append(tween);
            }
        }

        return tweenSequence;
    }

    private Tween TweenCron(int targetCron)
    {
        var tweenSequence = DOTween.Sequence();

        // Animate the cron panel scaling up
        tweenSequence.OnStart(() =>
        {
            // The cron label is reset to 0 when this part starts.
            cronPanel.gameObject.SetActive(true);
            collectedCronCount = 0;
        });
        var tween = cronPanel
            .DOScale(cronPanelTweenScale, cronPanelTweenDuration).From();
        tweenSequence.Append(tween);

        // Animate the resulting cron count up
        if (targetCron > 0)
        {
            // The cron count-up begins once the panel's scale tween has finished.
            tween = DOTween.To(() => collectedCronCount, i => collectedCronCount = i, targetCron, cronTweenDuration)
                .OnStart(() => scoreCountAudio.Play())
                .OnComplete(() => scoreCountAudio.Stop());
            // Both count-ups are inserted at the same time, so the two panels count together.
            tweenSequence.Insert(cronPanelTweenDuration, tween);

            // The end value is the player panel's displayed count, read when this tween is built,
            // plus targetCron; the panel clamps the result to 999999.
            tween = DOTween.To(() => Singleton<GameUIManager>.instance.playerCronPanel.cronCount,
                i => Singleton<GameUIManager>.instance.playerCronPanel.cronCount = i,
                Singleton<GameUIManager>.instance.playerCronPanel.cronCount + targetCron, cronTweenDuration);
            tweenSequence.Insert(cronPanelTweenDuration, tween);
        }

        return tweenSequence;
    }
}
