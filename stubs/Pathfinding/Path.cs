// Stand-in for the A* Pathfinding Project's Path: the type Enums.cs names in a delegate. Members
// come when code that follows paths joins the build.
namespace Pathfinding
{
    public abstract class Path
    {
    }
}
