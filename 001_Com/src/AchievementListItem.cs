/*
 * A selectable row for one achievement. Initialize stores the data and reads completion and reveal
 * state once; UpdateContent then shows either the hidden placeholder or the name, description and
 * one of three states: claimed icon, completed icon or a progress percentage. Setting isSelected
 * toggles a highlight that fades in from transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementListItem : Button
{
    public Text textName;
    public Text textDescription;
    public Text textProgress;
    public Image selectionHighlight;
    public GameObject iconCompleted;
    public GameObject iconClaimed;
    public GameObject normalContent;
    public GameObject hiddenContent;
    public CanvasGroup canvasGroup;

    public AchievementData achievementData
    {
        get;
        private set;
    }

    public bool isCompleted
    {
        get;
        private set;
    }

    public bool isRevealed
    {
        get;
        private set;
    }

    private bool _isSelected;

    public bool isSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;
            selectionHighlight.gameObject.SetActive(_isSelected);

            if (_isSelected)
            {
                Color c = selectionHighlight.color;
                c.a = 0f;
                selectionHighlight.color = c;
                // Fades in over 0.3 s; deselecting hides the highlight at once with no fade.
                selectionHighlight.DOFade(1f, 0.3f);
            }
        }
    }

    public void Initialize(AchievementData achievementData)
    {
        this.achievementData = achievementData;
        // Completion and reveal are cached here and not re-read by UpdateContent, so a later
        // change needs another Initialize.
        this.isCompleted = FacebookGameServicesManager.IsAchievementCompletedByCurrentUser(achievementData.id);
        this.isRevealed = AchievementManager.IsAchievementRevealed(achievementData.id);

        UpdateContent();
    }

    public void UpdateContent()
    {
        // Unrevealed items show only hiddenContent and leave the texts and icons untouched.
        normalContent.SetActive(isRevealed);
        hiddenContent.SetActive(!isRevealed);

        if (isRevealed)
        {
            textName.text = achievementData.name;
            textDescription.text = achievementData.formattedDescription;

            bool isRewardClaimed = GameDataManager.gameData.IsAchievementRewardClaimed(achievementData.id);

            // Claimed is tested before completed, so a claimed reward shows only the claimed icon.
            if (isRewardClaimed)
            {
                iconClaimed.SetActive(true);
                iconCompleted.SetActive(false);
                textProgress.gameObject.SetActive(false);
            }
            else if (isCompleted)
            {
                iconClaimed.SetActive(false);
                iconCompleted.SetActive(true);
                textProgress.gameObject.SetActive(false);
            }
            else
            {
                iconClaimed.SetActive(false);
                iconCompleted.SetActive(false);
                textProgress.gameObject.SetActive(true);

                var achievementObject = AchievementManager.GetAchievementObject(achievementData.id);
                float progress = achievementObject.GetCurrentProgressPercent();
                // Progress is a fraction scaled to percent and truncated: 0.456 shows as 45%.
                textProgress.text = string.Format("{0}%", (int)(progress * 100f));
            }
        }
    }
}
