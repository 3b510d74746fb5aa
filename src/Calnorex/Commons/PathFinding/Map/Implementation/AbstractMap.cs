/*
 * Base for maps that answer both walkability and neighbour queries, so one object can serve the
 * pathfinder as both its map and its adjacency strategy. Subclasses also report their size and
 * mark rectangles as occupied or vacant. The inner flag chooses which cells of the rectangle are
 * changed.
 */
using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Adjacency;

namespace Calnorex.Commons.PathFinding.Map.Implementation
{
    public abstract class AbstractMap : IAStarAdjacency, IAStarMap
	{


		public abstract int Width
		{
			get;
		}

        public abstract int Length
		{
			get;
		}

		public abstract  bool IsWalkable (int x, int y);
		public abstract  List<TilePosition> GetNeighbors (TilePosition pos, global::Calnorex.Commons.PathFinding.Util.PositionFactory positionFactory);

		public abstract void OccupyNodes(Rectangle area);

		public abstract  void OccupyNodes(Rectangle area, bool inner);

		public abstract  void VacateNodes(Rectangle area);

		public abstract  void VacateNodes(Rectangle area, bool inner);

	}
}
