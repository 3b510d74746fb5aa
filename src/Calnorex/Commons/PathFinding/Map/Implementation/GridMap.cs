/*
 * Adapts an IGrid to the pathfinder by reading walkability from the grid's collision data at each
 * coordinate. Neighbours are the walkable orthogonal tiles, then the diagonals. A diagonal is
 * added only where the diagonal tile and both orthogonal tiles flanking it are walkable, so a path
 * cannot squeeze between two blocked corners.
 */
using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Adjacency;
using Calnorex.Commons.PathFinding.Util;

namespace Calnorex.Commons.PathFinding.Map.Implementation
{
    public class GridMap : IAStarAdjacency, IAStarMap
    {
        //
        // Propierties
        //

        private IGrid grid;

        public GridMap(IGrid grid)
        {
            this.grid = grid;
        }

        //
        // Methods
        //
        public bool IsWalkable(int x, int y)
        {
            return grid.GetCollision(x, y).Walkable;
        }

        /// <summary>
        /// With N at y + 1 and only (2,3) blocked, pos (3,3) yields (4,3), (3,4), (3,2), then (4,4)
        /// and (4,2). Both west diagonals are dropped because hasW is false.
        /// </summary>
        public List<TilePosition> GetNeighbors(TilePosition pos, PositionFactory positionFactory)
        {
            int col = pos.x;
            int row = pos.y;
            List<TilePosition> neighbors = new List<TilePosition>();
            bool hasW = IsWalkable(col - 1, row);
            bool hasE = IsWalkable(col + 1, row);
            bool hasN = IsWalkable(col, row + 1);
            bool hasS = IsWalkable(col, row - 1);

            if (hasW)
                neighbors.Add(positionFactory.Create(col - 1, row));

            if (hasE)
                neighbors.Add(positionFactory.Create(col + 1, row));

            if (hasN)
                neighbors.Add(positionFactory.Create(col, row + 1));

            if (hasS)
                neighbors.Add(positionFactory.Create(col, row - 1));

            if (hasW && hasN && IsWalkable(col - 1, row + 1))
                neighbors.Add(positionFactory.Create(col - 1, row + 1));

            if (hasE && hasN && IsWalkable(col + 1, row + 1))
                neighbors.Add(positionFactory.Create(col + 1, row + 1));

            if (hasE && hasS && IsWalkable(col + 1, row - 1))
                neighbors.Add(positionFactory.Create(col + 1, row - 1));

            if (hasW && hasS && IsWalkable(col - 1, row - 1))
                neighbors.Add(positionFactory.Create(col - 1, row - 1));

            return neighbors;

        }

	}
}
