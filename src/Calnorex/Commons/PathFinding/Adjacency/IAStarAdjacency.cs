/*
 * Lists the neighbor tile positions of a position for A* pathfinding, building them through a
 * supplied position factory.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Util;

namespace Calnorex.Commons.PathFinding.Adjacency
{
    public interface IAStarAdjacency
    {
        List<TilePosition> GetNeighbors(TilePosition pos, PositionFactory positionFactory);
    }
}
