/// <summary>
/// Boost kinds for attack, defense and speed; AttackBoost is 0.
/// </summary>
public enum PowerBoostType {

    AttackBoost,
    DefenseBoost,
    SpeedBoost
}
