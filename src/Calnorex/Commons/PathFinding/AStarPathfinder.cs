/*
 * Searches a tile grid for a route from an origin tile to a goal, always expanding the open tile
 * with the lowest cost so far plus estimated remaining cost. The heuristic, neighbour rule, step
 * cost and map are injected as strategies, so the same loop runs over different grids. The map can
 * be replaced on each FindPath call. FindPathToItemRectangle picks a goal tile from a destination
 * rectangle. When that tile is not walkable, it falls back to the walkable tiles bordering the
 * rectangle, and failing those, to the tile whose estimate is nearest the goal. GetPath then walks
 * the predecessor chain back to the origin and stamps each step with the direction it was entered
 * from.
 */
using System.Collections.Generic;
using UnityEngine;
using Calnorex.Commons;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Adjacency;
using Calnorex.Commons.PathFinding.Cost;
using Calnorex.Commons.PathFinding.Map;
using Calnorex.Commons.Utils.Collections;
using Calnorex.Commons.PathFinding.Heuristic;
using Calnorex.Commons.PathFinding.Util;



namespace Calnorex.Commons.PathFinding
{
    public class AStarPathfinder
    {
        
        /// <summary>
        /// Handed to the adjacency strategy on every expansion, so every neighbour tile is created
        /// through this one factory.
        /// </summary>
        PositionFactory _positionFactory;
        IAStarHeuristic _heuristic;
        IAStarAdjacency _adjacency;
        IAStarCostCalculator _costCalc;
        IAStarMap _map;

        #region constructor
        /// <summary>
        /// A null factory is replaced by a default one. The map stored here is used until a
        /// FindPath call passes a non-null map.
        /// </summary>
        public AStarPathfinder(IAStarHeuristic heuristic, IAStarAdjacency adjacency,  IAStarCostCalculator costCalc, IAStarMap map, PositionFactory positionFactory)
        {
            Debug.Log("map: "+map);
            _heuristic = heuristic;
            _adjacency = adjacency;
            _costCalc = costCalc;
            _map = map;
            _positionFactory = positionFactory == null ? new PositionFactory() : positionFactory;
        }

      

        #endregion

        #region IAStarPathfinder implementation

        /// <summary>
        /// The destination becomes a 1x1 rectangle with no preferred tile and without ending early
        /// on worst-side border tiles.
        /// </summary>
        public List<TilePosition> FindPath(TilePosition orig, TilePosition dest, IAStarMap map)
        {
            
            

            // A non-null map replaces the stored one for this search and every later one. A null
            // map keeps the current one.
            if (map != null)
            {
                _map = map;
            }
            
            return FindPathToItemRectangle(orig, new Rectangle(dest.x, dest.y, 1, 1), null,false);
        }

        /// <summary>
        /// Returns the tiles from origTile to the reached goal, both included. If no goal is
        /// reached, it returns the route to a worst-side border tile or to the tile estimated
        /// closest. desiredTile, when non-null and walkable, is the first goal candidate.
        /// considerWorstDestAsBest lets a worst-side border tile end the search at once.
        /// </summary>
        private List<TilePosition> FindPathToItemRectangle(TilePosition origTile, Rectangle destRect, TilePosition desiredTile, bool considerWorstDestAsBest)
        {
            HeapPriorityQueue<TilePosition> open = new HeapPriorityQueue<TilePosition>(5000);

            // A tile sits in visited while it is in the open queue and moves to closed when it is
            // dequeued, so an expanded tile is never enqueued again.
            Dictionary<TilePosition, bool> closed = new Dictionary<TilePosition, bool>();
            Dictionary<TilePosition, bool> visited = new Dictionary<TilePosition, bool>();
            // Each reached tile maps to the tile it was cheapest to reach from. The origin never
            // gets an entry because it is closed before any neighbour is scored.
            Dictionary<TilePosition, TilePosition> from = new Dictionary<TilePosition, TilePosition>();

            // g is the cost so far, h the estimate to dest, and f = g + h is the queue priority.
            Dictionary<TilePosition, int> g = new Dictionary<TilePosition, int>();
            Dictionary<TilePosition, int> f = new Dictionary<TilePosition, int>();
            Dictionary<TilePosition, int> h = new Dictionary<TilePosition,int>();
            // Walkable border tiles of destRect, used as goals only when no walkable goal tile is
            // found below.
            Dictionary<string, List<TilePosition>> destinations = GetPriorizedAdjacentPositions(destRect);
            Dictionary<TilePosition, TilePosition> auxMap = new Dictionary<TilePosition, TilePosition>();
            
            TilePosition pos = _positionFactory.Create(0, 0);
            TilePosition closest = _positionFactory.Create(0, 0);
            TilePosition dest = _positionFactory.Create(0, 0);

            List<TilePosition> path = null;
            List<TilePosition> neighbors = null;

            bool tentativeScore, goalAchieved = false, targetIsWalkable = false;
            uint tentativeG;

            if (desiredTile != null)
            {
                dest = desiredTile.Clone();
                targetIsWalkable = IsWalkable(dest);
            }
            
            if (!targetIsWalkable)
            {
                dest = _positionFactory.Create(destRect.x, destRect.y);
                targetIsWalkable = IsWalkable(dest);
            }

            // The last candidate is the tile one past the rectangle's far corner: for a 1x1
            // rectangle at (5,5) that is (6,6).
            if (!targetIsWalkable)
            {
                dest = _positionFactory.Create(destRect.x + destRect.width, destRect.y + destRect.height);
                targetIsWalkable = IsWalkable(dest);
            }
            
            // Init opens vars
            g[origTile] = 0;
            h[origTile] = _heuristic.GetEstimatedCost(origTile, dest);
            f[origTile] = h[origTile];
            
            // The origin enters with f = h, since its g is 0.
            open.Enqueue(origTile, f[origTile]);
            visited[origTile] = true;
            
            goalAchieved = false;
            // Starting closest at the origin guarantees a fallback path even if nothing else is
            // expanded.
            closest = origTile;
            int countq = 0;
            while (open.Count > 0 && !goalAchieved)
            {
                countq++;
                auxMap[pos] = pos;

                // Trae menor elemento y se lo remueve
                pos = open.Dequeue();
                
                // Termino

                if (targetIsWalkable)
                {
                    // The goal is matched by coordinates only, so a tile with a different
                    // orientation still counts.
                    if (pos.x == dest.x && pos.y == dest.y)
                    {
                        path = GetPath(from, pos, origTile); 
                        goalAchieved = true;
                        break;
                    }
                }
                else
                {
                    // With no walkable goal tile, reaching any walkable tile on the right side or
                    // the side past y + height ends the search.
                    if (PosArrives(pos, destinations["bestDests"]))
                    {
                        path = GetPath(from, pos, origTile);
                        goalAchieved = true;
                        break;
                    }
                }

                // The first worst-side tile reached is kept as a fallback path, and the search
                // goes on so that a later best goal overwrites it. With considerWorstDestAsBest,
                // reaching such a tile ends the search immediately.
                if ((path == null) || considerWorstDestAsBest) {
                    if (PosArrives(pos, destinations["worstDests"]))
                    {
                        path = GetPath(from, pos, origTile);

                        if (considerWorstDestAsBest)
                        {
                            goalAchieved = true;
                            break;
                        }
                    }
                }

                // Keeps the expanded tile with the smallest estimate to dest; on a tie the earlier
                // tile stays.
                if (h[pos] < h[closest])
                {
                    closest = pos;
                   
                }
                

                visited.Remove(pos);
                closed[pos] = true;
                neighbors = _adjacency.GetNeighbors(pos, _positionFactory);

                foreach (var neighbor in neighbors)
                {
                    
                    if (closed.ContainsKey(neighbor))
                    {
                        continue;
                    }
                    int orentationCost;
                    // Only tiles with a predecessor can turn, so steps out of the origin carry no
                    // turning penalty.
                    if (from.ContainsKey(pos))
                    { 
                        orentationCost = GetOrentationCost(from[pos], pos, neighbor);
                    }
                    else
                    {
                        orentationCost = 0;
                    }
                    // Worked example with DefaultAStarCostCalculator: from g = 20, a straight
                    // orthogonal step gives 20 + 0 + 10 = 30, and a turning one gives 20 + 30 + 10
                    // = 60.
                    tentativeG = (uint)(g[pos] + orentationCost + _costCalc.GetCost(pos, neighbor));

                    
                    // A newly seen neighbour is enqueued with a placeholder priority of 0. Because
                    // tentativeScore is set, it is re-prioritised to its real f just below.
                    if (!visited.ContainsKey(neighbor))
                    {
                        open.Enqueue(neighbor, 0);
                        visited[neighbor] = true;
                        tentativeScore = true;
                    }
                    else if (tentativeG < g[neighbor])
                    {
                        tentativeScore = true;
                    }
                    else
                    {
                        tentativeScore = false;
                    }

                    // Change the priority of the node
                    if (tentativeScore)
                    {
                        // Records the better predecessor and scores and moves the tile to its new
                        // place in the queue.
                        from[neighbor] = pos;
                  
                        g[neighbor] = (int)tentativeG;
                        h[neighbor] = _heuristic.GetEstimatedCost(neighbor, dest);
                        f[neighbor] =  g[neighbor] + h[neighbor];
                        open.UpdatePriority(neighbor, f[neighbor]);
                    }
                }
                
                
            }

            // Neither a goal nor a worst-side tile was reached, so the caller gets a partial route
            // towards the tile estimated closest, not null.
            if (path == null)
            {
                path = GetPath(from, closest, origTile);
            }

            return path;

        }
     
        /// <summary>
        /// Compares the step prev→actual with the step actual→next. Equal direction vectors cost 0
        /// and any change of direction costs 30. For example, (0,0)→(1,0)→(2,0) costs 0, and
        /// (0,0)→(1,0)→(1,1) costs 30.
        /// </summary>
        private int GetOrentationCost( TilePosition prev, TilePosition actual, TilePosition next)
        {
            int xd1 = actual.x - prev.x;
            int yd1 = actual.y - prev.y;

            int xd2 = next.x - actual.x;
            int yd2 = next.y - actual.y;

            if ( xd1 == xd2 && yd1 == yd2)
            {

                return 0;
            }

            return 30;
        }


        /// <summary>
        /// Collects the walkable tiles directly beside each side of destRect, leaving out corners.
        /// bestDests lists the column at x + width, then the row at y + height. worstDests lists
        /// the row at y - 1, then the column at x - 1. For a 2x1 rectangle at (4,4): best is
        /// (6,4),(4,5),(5,5) and worst is (4,3),(5,3),(3,4), each kept only if walkable.
        /// </summary>
        private Dictionary<string, List<TilePosition>> GetPriorizedAdjacentPositions(Rectangle destRect)
        {
            Dictionary<string, List<TilePosition>> result = new Dictionary<string, List<TilePosition>>();
            List<TilePosition> tmpX1 = new List<TilePosition>();
            List<TilePosition> tmpX2 = new List<TilePosition>();

            List<TilePosition> bestDest = new List<TilePosition>();
            List<TilePosition> worstDest = new List<TilePosition>();

            int x;
            TilePosition pos;
            for (x = 0; x < destRect.width; ++x)
            {
                // pos is mutated in place for the opposite side, so each stored entry is taken as
                // a separate Clone.
                pos = _positionFactory.Create(destRect.x + x, destRect.y - 1).Clone();
                if (IsWalkable(pos))
                {
                    worstDest.Add(pos.Clone());
                }
                pos.y = destRect.y + destRect.height;
                if (IsWalkable(pos))
                {
                    tmpX2.Add(pos.Clone());

                }
            }

            for (x = 0; x < destRect.height; ++x)
            {
                pos = _positionFactory.Create(destRect.x - 1, destRect.y + x).Clone();
                if (IsWalkable(pos))
                {
                    tmpX1.Add(pos.Clone());
                }
                pos.x = destRect.x + destRect.width;
                if (IsWalkable(pos))
                {
                    bestDest.Add(pos.Clone());

                }
            }

            bestDest.AddRange(tmpX2);


            worstDest.AddRange(tmpX1);

            result["bestDests"] = bestDest;
            result["worstDests"] = worstDest;
            return result;
        }

        public bool IsWalkable(TilePosition tilePosition)
        {
            return _map.IsWalkable(tilePosition.x, tilePosition.y);
        }

        /// <summary>
        /// Follows fromDict back from closest until a tile has no entry, inserting each tile at the
        /// front so the list runs origin first. Each tile's orientation is set from its predecessor
        /// on the dictionary's own object before a clone is stored. The origin is compared with
        /// orig, which gives a zero step and leaves its orientation as it was.
        /// </summary>
        public List<TilePosition> GetPath(Dictionary<TilePosition, TilePosition> fromDict, TilePosition closest, TilePosition orig)
        {
            List<TilePosition> result = new List<TilePosition>();

            while (closest != null)
            {
                if (fromDict.ContainsKey(closest)) {
                    closest.orientation = GetOrientation(fromDict[closest], closest);
                } else {
                    closest.orientation = GetOrientation(orig, closest);
                }

                result.Insert(0, closest.Clone());
                closest = (fromDict.ContainsKey(closest)) ? fromDict[closest] : null;
            }

            return result;

        }

        /// <summary>
        /// Maps the sign of the step orig→dest to a compass direction, with growing y treated as
        /// South: (0,+1) is South and (+1,-1) is NorthEast. A zero step returns dest's current
        /// orientation.
        /// </summary>
        public Orientation GetOrientation(TilePosition orig, TilePosition dest)
        {
            Orientation orientation = dest.orientation;
            int tileDifferenceX = dest.x - orig.x;
            int tileDifferenceY = dest.y - orig.y;
            if ((tileDifferenceX == 0) && (tileDifferenceY > 0)) {
                orientation = Orientation.South;
            }
            else if ((tileDifferenceX == 0) && (tileDifferenceY < 0)) {
                orientation = Orientation.North;
            }
            else if ((tileDifferenceX > 0) && (tileDifferenceY == 0)) {
                orientation = Orientation.East;
            }
            else if ((tileDifferenceX < 0) && (tileDifferenceY == 0)) {
                orientation = Orientation.West;
            }
            else if ((tileDifferenceX > 0) && (tileDifferenceY > 0)) {
                orientation = Orientation.SouthEast;
            }
            else if ((tileDifferenceX < 0) && (tileDifferenceY > 0)) {
                orientation = Orientation.SouthWest;
            }
            else if ((tileDifferenceX > 0) && (tileDifferenceY < 0)) {
                orientation = Orientation.NorthEast;
            }
            else if ((tileDifferenceX < 0) && (tileDifferenceY < 0)) {
                orientation = Orientation.NorthWest;
            }

            return orientation;
        }

        /// <summary>
        /// Linear scan matching by coordinates; an empty list returns false.
        /// </summary>
        public bool PosArrives(TilePosition pos, List<TilePosition> targetPoints)
        {
            foreach (TilePosition werehouse in targetPoints)
            {
                if (pos.x == werehouse.x && pos.y == werehouse.y)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
