// Stand-in for the A* Pathfinding Project's Path: so far only named as a type (the game's shared
// Enums.cs declares a delegate taking one); no member is called yet.
namespace Pathfinding
{
    public class Path { }
}
