/*
 * A* integer estimated cost from an origin to a destination tile.
 */
using Calnorex.Commons.Models.Grids;

namespace Calnorex.Commons.PathFinding.Heuristic
{
    public interface IAStarHeuristic
    {
        int GetEstimatedCost(TilePosition orig, TilePosition dest);
    }
}
