/*
 * Shows the selected achievement's name, badge and buttons, and lets the player claim its reward.
 * A list item is handed in through UpdateDetails, which refreshes the name (or a placeholder while
 * unrevealed), the badge sprite, a looping glow and the share and claim buttons. Claiming records
 * the claim in game data, grants the reward and opens the reward panel. When that panel starts
 * closing, both this panel and the list item refresh so the claimed state appears.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AchievementDetailsPanelController : MonoBehaviour
{
    public Text textName;
    public Image iconBadge;
    public Image iconBadgeGlow;
    public Sprite iconBadgeSpriteNormal;
    public Sprite iconBadgeSpriteCompleted;
    public Button buttonShare;
    public Button buttonClaim;

    public AnimationCurve iconBadgeGlowTweenCurve;

    public string hiddenAchievementName = "?";

    public float iconBadgeGlowTweenDuration = 0.5f;
    public float iconBadgeGlowFadeOutDuration = 0.3f;

    public AchievementListItem selectedAchievementListItem
    {
        get;
        private set;
    }

    /// <summary>
    /// Starts blank, with badge and claim button hidden until an item is selected; the share button
    /// may be unassigned, hence the null checks.
    /// </summary>
    void Awake()
    {
        textName.text = string.Empty;
        iconBadge.gameObject.SetActive(false);
        buttonClaim.gameObject.SetActive(false);

        if (buttonShare != null)
        {
            buttonShare.gameObject.SetActive(false);
        }
    }

    public void UpdateDetails(AchievementListItem listItem)
    {
        selectedAchievementListItem = listItem;

        UpdateDetails();
    }

    public void UpdateDetails()
    {
        if (selectedAchievementListItem == null)
        {
            return;
        }

        if (selectedAchievementListItem.isRevealed)
        {
            textName.text = selectedAchievementListItem.textName.text;
        }
        else
        {
            textName.text = hiddenAchievementName;
        }

        bool isCompleted = selectedAchievementListItem.isCompleted;
        bool isClaimed = GameDataManager.gameData.IsAchievementRewardClaimed(selectedAchievementListItem.achievementData.id);

        iconBadge.gameObject.SetActive(true);
        // The completed sprite needs both completion and a claimed reward, so a completed but
        // unclaimed achievement still shows the normal sprite.
        iconBadge.sprite = isCompleted && isClaimed ? iconBadgeSpriteCompleted : iconBadgeSpriteNormal;
        if (isClaimed)
        {
            ShowIconBadgeGlow();
        }
        else
        {
            HideIconBadgeGlow();
        }

        if (buttonShare != null)
        {
            buttonShare.gameObject.SetActive(isCompleted);
        }

        ToggleButtonClaim();
    }

    /// <summary>
    /// Assumes an item is selected; a reward is claimable only when the item is completed, has a
    /// reward and the reward is not yet recorded as claimed.
    /// </summary>
    bool CanClaimReward()
    {
        var achievementData = selectedAchievementListItem.achievementData;
        return selectedAchievementListItem.isCompleted && achievementData.reward != null && !GameDataManager.gameData.IsAchievementRewardClaimed(achievementData.id);
    }

    void ToggleButtonClaim()
    {
        buttonClaim.gameObject.SetActive(CanClaimReward());
    }

    public void ClaimReward()
    {
        if (!CanClaimReward())
        {
            return;
        }

        var achievementData = selectedAchievementListItem.achievementData;

        GameDataManager.gameData.ClaimAchievementReward(achievementData.id);
        RewardManager.GiveReward(achievementData.reward);

        // The handler unsubscribes itself on the first close, so each claim triggers one refresh.
        RewardPanelController.instance.ViewStartClosingEvent += OnRewardPanelControllerViewStartClosing;
        RewardPanelController.instance.Show(achievementData.reward);
    }

    void OnRewardPanelControllerViewStartClosing()
    {
        RewardPanelController.instance.ViewStartClosingEvent -= OnRewardPanelControllerViewStartClosing;

        UpdateDetails();
        selectedAchievementListItem.UpdateContent();
    }

    public void Share()
    {

    }

    void ShowIconBadgeGlow()
    {
        // Killing the glow's running tweens first keeps repeated calls from stacking fades; the
        // new fade starts from alpha 0 and loops forever (-1).
        DOTween.Kill(iconBadgeGlow);

        iconBadgeGlow.gameObject.SetActive(true);
        Color c = iconBadgeGlow.color;
        c.a = 0f;
        iconBadgeGlow.color = c;

        iconBadgeGlow.DOFade(1f, iconBadgeGlowTweenDuration).SetEase(iconBadgeGlowTweenCurve).SetLoops(-1);
    }

    void HideIconBadgeGlow()
    {
        DOTween.Kill(iconBadgeGlow);

        iconBadgeGlow.DOFade(0f, iconBadgeGlowFadeOutDuration).OnComplete(() =>
        {
            iconBadgeGlow.gameObject.SetActive(false);
        });
    }
}
