/// <summary>
/// Reward kinds: currency, consumable item or equipment; Currency is 0.
/// </summary>
public enum RewardType {
    Currency,
    ConsumableItem,
    Equipment
}
