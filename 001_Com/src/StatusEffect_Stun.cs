/// <summary>
/// Status effect that adds no behavior beyond what StatusEffect provides.
/// </summary>
public class StatusEffect_Stun : StatusEffect
{
}
