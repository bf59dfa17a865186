/// <summary>
/// Something an ObjectBreaker can break, such as a breakable wall.
/// </summary>
public interface IBreakableObject
{
	void Break();
}
