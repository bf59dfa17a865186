/*
 * Loads the daily reward sets from an XML resource once, in the static constructor. It picks a
 * random set whose completed-level range covers the player's progress and looks up rewards in it
 * by index. It also formats reward text for display and applies rewards to the game data, saving
 * after each one.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public static class RewardManager
{
    private const string DailyRewardDataInResources = "Data/DailyRewardSets";
    private const string RewardTextFormat_ConsumableItem = "{0} x {1}";
    /// <summary>
    /// The size tag is rich text, so the "Obtained" line appears smaller above the item name.
    /// </summary>
    private const string RewardTextFormat_Equipment = "<size=30>Obtained</size>\n{0}";

    static List<DailyRewardSet> dailyRewardSets;

    static RewardManager()
    {
        Initialize();
    }

    private static void Initialize()
    {
        dailyRewardSets = DataSerializer.DeserializeXmlInResources<List<DailyRewardSet>>(DailyRewardDataInResources);
    }

    /// <summary>
    /// Currency shows the amount with its unit, consumables show "name x amount" and equipment
    /// shows the name under "Obtained"; any other type falls back to the enum name.
    /// </summary>
    public static string GetRewardName(Reward reward)
    {
        if (reward.type == RewardType.Currency)
        {
            return GameData.GetFormattedCurrencyWithUnit(reward.amount);
        }
        else if (reward.type == RewardType.ConsumableItem)
        {
            var itemDescription = ItemDataManager.LoadItemDescription(reward.id);
            return string.Format(RewardTextFormat_ConsumableItem, itemDescription.name, reward.amount);
        }
        else if (reward.type == RewardType.Equipment)
        {
            var itemDescription = ItemDataManager.LoadItemDescription(reward.id);
            return string.Format(RewardTextFormat_Equipment, itemDescription.name);
        }

        return reward.type.ToString();
    }

    /// <summary>
    /// Currency and consumables use the amount; equipment adds one item whatever the amount. Saves
    /// after every grant.
    /// </summary>
    public static void GiveReward(Reward reward)
    {
        if (reward.type == RewardType.Currency)
        {
            GameDataManager.gameData.AddCurrency(reward.amount);
        }
        else if (reward.type == RewardType.ConsumableItem)
        {
            GameDataManager.gameData.playerInventory.AddItem(reward.id, reward.amount);
        }
        else if (reward.type == RewardType.Equipment)
        {
            GameDataManager.gameData.playerInventory.AddItem(reward.id, 1);
        }

        GameDataManager.Save();
    }

    /// <summary>
    /// Both bounds are inclusive: with 5 levels completed, a set with min 3 and max -1 qualifies,
    /// and one with min 0 and max 4 does not.
    /// </summary>
    public static int SelectDailyRewardSetIndex()
    {
        List<int> eligibleSetIndices = new List<int>();

        var completedLevelCount = GameDataManager.gameData.GetCompletedLevelCount();
        for (int i = 0; i < dailyRewardSets.Count; ++i)
        {
            var set = dailyRewardSets[i];

            if (completedLevelCount < set.completedLevelCountMin) continue;
            if (set.completedLevelCountMax != -1 && completedLevelCount > set.completedLevelCountMax) continue;

            eligibleSetIndices.Add(i);
        }

        // Select random set
        return eligibleSetIndices[Random.Range(0, eligibleSetIndices.Count)];
    }

    /// <summary>
    /// Returns null, rather than throwing, for a set or reward index outside its list.
    /// </summary>
    public static Reward GetDailyReward(int setIndex, int rewardIndex)
    {
        if (setIndex < 0 || setIndex >= dailyRewardSets.Count)
        {
            return null;
        }

        var set = dailyRewardSets[setIndex];
        if (rewardIndex < 0 || rewardIndex >= set.rewards.Count)
        {
            return null;
        }

        return set.rewards[rewardIndex];
    }
}
