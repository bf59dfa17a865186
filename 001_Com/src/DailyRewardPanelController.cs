using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the day's reward set, chosen from the player's progress each time the panel opens; the
/// reward picked is granted once and the claim date saved, so the next offer comes the next day.
/// </summary>
public class DailyRewardPanelController : UIViewController
{
    public Text[] textRewards;

    public int rewardSetIndex { get; private set; }

    protected override void ActivateView()
    {
        base.ActivateView();

        rewardSetIndex = RewardManager.SelectDailyRewardSetIndex();
        for (int i = 0; i < textRewards.Length; ++i)
        {
            var reward = RewardManager.GetDailyReward(rewardSetIndex, i);
            textRewards[i].text = reward == null ? "" : RewardManager.GetRewardName(reward);
        }
    }

    /// <summary>
    /// Called by the reward buttons with the index of the reward in the set.
    /// </summary>
    public void OnRewardButtonClicked(int rewardIndex)
    {
        if (!GameDataManager.gameData.CanClaimDailyReward()) return;

        var reward = RewardManager.GetDailyReward(rewardSetIndex, rewardIndex);
        if (reward == null) return;

        // Set before GiveReward, which saves.
        GameDataManager.gameData.lastDailyRewardClaimTime = DateTime.Now;
        RewardManager.GiveReward(reward);

        Close();
        RewardPanelController.instance.Show(reward);
    }
}
