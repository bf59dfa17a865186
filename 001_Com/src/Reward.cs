/*
 * Describes one reward by its kind, the id it refers to and an amount.
 */
using UnityEngine;

public enum RewardType
{
	Currency,
	ConsumableItem,
	Equipment
}

[System.Serializable]
public class Reward
{
	public RewardType type;
	public string id;
	public int amount;
}
