/*
 * Displays the player's record for one arena together with their level progress. Each displayed
 * value is a property whose setter stores the value and writes it to its UI element, so assigning
 * the property is all it takes to refresh the screen. Initialize copies the cleared round, time
 * and score from the given record. Level and experience progress come from the global player level
 * stats, not from the record.
 */
using UnityEngine;
using UnityEngine.UI;


public class ArenaInfoPanelController : UIViewController
{
    public ArenaRecord arenaRecord { get; private set; }

    public Text textClearedRound;
    public Text textTimeUsed;
    public Text textScore;
    public Text textLevel;
    public Image expBar;

    #region Displayed values

    int _clearedRound;
    public int clearedRound
    {
        get { return _clearedRound; }
        set
        {
            _clearedRound = value;
            textClearedRound.text = _clearedRound.ToString();
        }
    }

    float _timeUsed;
    public float timeUsed
    {
        get { return _timeUsed; }
        set
        {
            _timeUsed = value;
            // The raw seconds value is kept, and only the text is formatted by
            // UIUtility.GetTimerString.
            textTimeUsed.text = UIUtility.GetTimerString(_timeUsed);
        }
    }

    int _score;
    public int score
    {
        get { return _score; }
        set
        {
            _score = value;
            textScore.text = _score.ToString();
        }
    }

    int _level;
    public int level
    {
        get { return _level; }
        set
        {
            _level = value;
            textLevel.text = _level.ToString();
        }
    }

    float _expProgress;
    public float expProgress
    {
        get { return _expProgress; }
        set
        {
            // Out-of-range input is clamped: 1.3 shows a full bar and -0.2 shows an empty one.
            _expProgress = Mathf.Clamp01(value);
            expBar.fillAmount = _expProgress;
        }
    }

    #endregion

    /// <summary>
    /// The record's fields are read directly, so it must not be null; ArenaMenuPanelController
    /// passes a fresh record when none is stored.
    /// </summary>
    public void Initialize(ArenaRecord arenaRecord)
    {
        this.arenaRecord = arenaRecord;

        this.clearedRound = arenaRecord.clearedRound;
        this.timeUsed = arenaRecord.timeUsed;
        this.score = arenaRecord.score;
        var playerLevelStats = GameDataManager.gameData.playerLevelStats;
        this.level = playerLevelStats.level;
        this.expProgress = playerLevelStats.GetExpProgressToNextLevel();
    }
}
