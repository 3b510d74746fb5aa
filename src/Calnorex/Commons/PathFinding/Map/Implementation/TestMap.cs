/*
 * A fixed map that runs without limit in the positive quadrant. Every tile with non-negative
 * coordinates is walkable except (0,3), (1,3) and (2,3). Neighbours follow the same rule as
 * GridMap, with a diagonal only when both flanking orthogonal tiles are open.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Adjacency;
using Calnorex.Commons.PathFinding.Util;

namespace Calnorex.Commons.PathFinding.Map.Implementation
{
    public class TestMap : IAStarAdjacency, IAStarMap
    {
        //
        // Constructors
        //

        public TestMap()
        {

        }


        //
        // Methods
        //
        public bool IsWalkable(int x, int y)
        {
            // Negative coordinates are blocked, so the map's edges are x = 0 and y = 0.
            if (x < 0 || y < 0)
            {
                return false;
            }

            // The three blocked tiles form a wall along y = 3 from x = 0 to 2. A path from (0,0)
            // to (0,5) must pass through a tile with x of 3 or more, because corner cutting past
            // (2,3) is refused.
            if (x == 0 && y == 3)
            {
                return false;
            }

            if (x == 1 && y == 3)
            {
                return false;
            }

            if (x == 2 && y == 3)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For (1,2) the wall removes N and both north diagonals. The result is (0,2), (2,2),
        /// (1,1), then the diagonals (2,1) and (0,1).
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
