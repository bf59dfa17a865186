/// <summary>
/// Implemented by things the player's weapon and lasers can hit (enemies, switch triggers);
/// canHit turns that off, e.g. while an enemy is dropping in or a switch is already on.
/// </summary>
public interface IHitable
{
	bool canHit { get; set; }
}
