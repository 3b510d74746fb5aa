/*
 * Returns the eight tiles surrounding a position, the orthogonal ones first and then the
 * diagonals, each created through the supplied factory. It consults no map, so every tile comes
 * back whether walkable, occupied or outside the grid.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Adjacency;
using Calnorex.Commons.PathFinding.Util;

namespace Calnorex.Commons.PathFinding.Adjacency.Implementation
{
	public class EightWayAStarAdjacency : IAStarAdjacency
	{
		public EightWayAStarAdjacency ()
		{
		}
		
		#region IAStarAdjacency implementation
		
		/// <summary>
		/// For pos (3,3) the list is (4,3),(2,3),(3,4),(3,2),(2,2),(4,2),(2,4),(4,4). Next to x = 0
		/// it yields negative coordinates.
		/// </summary>
		public List<TilePosition> GetNeighbors (TilePosition pos, PositionFactory positionFactory)
        {
            int col = pos.x;
            int row = pos.y;
            List<TilePosition> neighbors = new List<TilePosition>();
            neighbors.Add(positionFactory.Create(col + 1, row));

            neighbors.Add(positionFactory.Create(col - 1, row));
            neighbors.Add(positionFactory.Create(col, row + 1));
            neighbors.Add(positionFactory.Create(col, row - 1));

            neighbors.Add(positionFactory.Create(col - 1, row - 1));
            
            neighbors.Add(positionFactory.Create(col + 1, row - 1));

            neighbors.Add(positionFactory.Create(col - 1, row + 1));

            neighbors.Add(positionFactory.Create(col + 1, row + 1));
	
            return neighbors;
        }


		

		
		#endregion
	}
}
