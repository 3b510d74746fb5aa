/*
 * The walkability query an A* map answers for a coordinate pair.
 */
namespace Calnorex.Commons.PathFinding.Map
{
    public interface IAStarMap
    {
        bool IsWalkable(int x, int y);
    }
}
