using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Cost.Implentation;
using Calnorex.Commons.PathFinding.Heuristic.Implementation;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Commons.PathFinding.Map.Implementation;

namespace Calnorex.Commons.PathFinding
{
    /// <summary>
    /// Finds paths and random walkable tiles on the current pathfinding map of the MapManager.
    /// </summary>
    public class PathFinderManager
    {
        /// <summary>
        /// How many random tiles are tried before a search for a tile gives up.
        /// </summary>
        private const int MAX_TRIES = 50;

        private static readonly System.Random random = new System.Random();

        public PathFindingMapManager MapManager { private get; set; }

        /// <summary>
        /// The tiles from one tile to the other; when the destination can't be reached, the path
        /// ends at the closest tile.
        /// </summary>
        public List<TilePosition> FindPath(TilePosition from, TilePosition to)
        {
            AbstractMap map = MapManager.GetMap();
            AStarPathfinder pathfinder = new AStarPathfinder(new ManhattanAStarHeuristic(), map, new DefaultAStarCostCalculator(), map, null);
            return pathfinder.FindPath(from, to, map);
        }

        /// <summary>
        /// A random walkable tile of the map, or null when none turned up.
        /// </summary>
        public TilePosition GetRandomPosition()
        {
            AbstractMap map = MapManager.GetMap();
            for (int i = 0; i < MAX_TRIES; i++)
            {
                int x = random.Next(map.Width);
                int y = random.Next(map.Length);
                if (map.IsWalkable(x, y))
                {
                    return new TilePosition(x, y);
                }
            }
            return null;
        }

        /// <summary>
        /// A random walkable tile that a path reaches from the origin (x and z of the point are the
        /// tile's x and y), or null when none turned up.
        /// </summary>
        public TilePosition GetRandomDestination(Vector3 origin)
        {
            TilePosition from = new TilePosition((int) origin.x, (int) origin.z);
            for (int i = 0; i < MAX_TRIES; i++)
            {
                TilePosition destination = GetRandomPosition();
                if (destination == null)
                {
                    return null;
                }
                List<TilePosition> path = FindPath(from, destination);
                if (path != null && path.Count > 0 && path[path.Count - 1].x == destination.x && path[path.Count - 1].y == destination.y)
                {
                    return destination;
                }
            }
            return null;
        }
    }
}
