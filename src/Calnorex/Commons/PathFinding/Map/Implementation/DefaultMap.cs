/*
 * A grid of NodeMap cells whose walkable flags and links in eight directions are all built in the
 * constructor. Neighbour queries follow those links instead of computing coordinates. The grid has
 * Width + 1 columns of Length + 1 cells, and Width and Length are themselves one more than the
 * Dimension given. Occupy and Vacate flip the Value flag of cells in a rectangle. Because links
 * check the neighbour's flag when queried, GetNeighbors stops offering occupied cells straight
 * away.
 */
using System;
using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.PathFinding.Util;

namespace Calnorex.Commons.PathFinding.Map.Implementation
{
    public class DefaultMap : AbstractMap
    {
        private int mapWidth;
        private int mapLength;
        /// <summary>
        /// Indexed as map[x][y]: the outer list holds columns by x, each inner list holds cells by
        /// y.
        /// </summary>
        private List<List<NodeMap>> map;

        //
        // Constructor
        //

        public DefaultMap(Dimension dimension)
        {
            mapWidth = dimension.Width + 1;
            mapLength = dimension.Length + 1;
            // SetupAdjacent reads the cells that SetupMap creates, so this order is required.
            SetupMap();
            SetupAdjacent();
        }

        public override int Width
        {
            get
            {
                return mapWidth;
            }
        }

        public override int Length
        {
            get
            {
                return mapLength;
            }

        }

        /// <summary>
        /// Only an interior range is checked against the cell's flag; everything else returns false
        /// without indexing. Example for a 10x10 Dimension: each list has 12 entries, so x from 1
        /// to 9 and y from 0 to 9 are looked up.
        /// </summary>
        public override bool IsWalkable(int x, int y)
        {
            if (x >= map.Count - 2 || x <= 0)
            {
                return false;
            }

            if (y >= map[x].Count - 2 || y < 0)
            {
                return false;
            }

            return map[x][y].Value;
        }

        /// <summary>
        /// Visits NodeMap.Cardinals two at a time, which covers the orthogonals N, E, S and W only.
        /// Each available orthogonal is added. The diagonal clockwise from it is added only when
        /// the next orthogonal (nextOp1) and that diagonal (nextOp2) are both available, so a
        /// diagonal needs both flanking orthogonals open. pos must be inside the grid because
        /// map[pos.x][pos.y] is indexed directly.
        /// </summary>
        public override List<TilePosition> GetNeighbors(TilePosition pos, PositionFactory positionFactory)
        {
            NodeMap actualNode = map[pos.x][pos.y];
            List<TilePosition> neighbors = new List<TilePosition>();
            TilePosition tmpPos;
            NodeMap adjacentNode;
            AdjacentCardinal cardinal, cardinal2, actualCardinal;

            int nextOp1 = 2;
            int nextOp2 = 1;
            int orientationsIncr = 2;

            for (int i = 0; i < NodeMap.Cardinals.Count; i += orientationsIncr)
            {
                actualCardinal = NodeMap.Cardinals[i];
                if (actualNode.IsAdjacentAvailable(actualCardinal))
                {
                    adjacentNode = actualNode.GetAdjacent(actualCardinal);
                    tmpPos = positionFactory.Create(adjacentNode.X, adjacentNode.Y);
                    neighbors.Add(tmpPos);
                    cardinal = NodeMap.Cardinals[nextOp1];
                    if (actualNode.IsAdjacentAvailable(cardinal))
                    {
                        cardinal2 = NodeMap.Cardinals[nextOp2];
                        if (actualNode.IsAdjacentAvailable(cardinal2))
                        {
                            adjacentNode = actualNode.GetAdjacent(cardinal2);
                            tmpPos = positionFactory.Create(adjacentNode.X, adjacentNode.Y);
                            neighbors.Add(tmpPos);
                        }
                    }
                }

                // For i = 0, 2, 4, 6, nextOp1 runs 2, 4, 6, 0 and nextOp2 runs 1, 3, 5, 7. The
                // wrap to 0 lets W pair with N and NW on the last pass.
                nextOp1 = nextOp1 + orientationsIncr >= (NodeMap.Cardinals.Count) ? 0 : nextOp1 + orientationsIncr;
                nextOp2 = nextOp2 + orientationsIncr >= (NodeMap.Cardinals.Count) ? 1 : nextOp2 + orientationsIncr;


            }

            return neighbors;
        }

        /// <summary>
        /// The single-argument overloads use inner = true.
        /// </summary>
        public override void OccupyNodes(Rectangle area)
        {
            OccupyNodes(area, true);
        }

        public override void VacateNodes(Rectangle area)
        {
            VacateNodes(area, true);
        }

        /// <summary>
        /// Occupy writes false, meaning blocked; Vacate writes true.
        /// </summary>
        public override void OccupyNodes(Rectangle area, bool inner)
        {
            ChangeInnerNodeState(area, false, inner);
        }

        public override void VacateNodes(Rectangle area, bool inner)
        {
            ChangeInnerNodeState(area, true, inner);
        }

        /// <summary>
        /// The inclusive bounds create (mapWidth + 1) x (mapLength + 1) cells. Each starts walkable
        /// with room for 8 links.
        /// </summary>
        private void SetupMap()
        {
            map = new List<List<NodeMap>>();


            for (int x = 0; x <= mapWidth; ++x)
            {
                List<NodeMap> col = new List<NodeMap>();
                map.Add(col);
                for (int y = 0; y <= mapLength; ++y)
                {
                    NodeMap aux = new NodeMap(x, y, 8);
                    col.Add(aux);
                }
            }
        }

        /// <summary>
        /// Links each cell to every neighbour that exists in the eight directions, with N at y + 1
        /// and S at y - 1. Edge cells get fewer links, and a missing link is what makes
        /// IsAdjacentAvailable report false at the border. This can run only once, because adding a
        /// direction twice throws in Dictionary.Add.
        /// </summary>
        private void SetupAdjacent()
        {

            List<NodeMap> col, col2;
            NodeMap aux, aux2;

            for (int x = 0; x <= mapWidth; ++x)
            {
                col = map[x];
                for (int y = 0; y <= mapLength; ++y)
                {
                    //Con estoy parado
                    aux = col[y];

                    if (y > 0)
                    {
                        //Tiene el S
                        aux2 = col[y - 1];
                        aux.AddAdjacent(aux2, AdjacentCardinal.S);
                    }

                    if (y < col.Count - 1)
                    {
                        //tiene el N
                        aux2 = col[y + 1];
                        aux.AddAdjacent(aux2, AdjacentCardinal.N);
                    }

                    if (x > 0)
                    {
                        col2 = map[x - 1];
                        aux2 = col2[y];
                        aux.AddAdjacent(aux2, AdjacentCardinal.W);

                        //Tiene el W
                        if (y > 0)
                        {
                            //Tiene el SW
                            aux2 = col2[y - 1];
                            aux.AddAdjacent(aux2, AdjacentCardinal.SW);
                        }

                        if (y < col2.Count - 1)
                        {
                            //Tiene el NW
                            aux2 = col2[y + 1];
                            aux.AddAdjacent(aux2, AdjacentCardinal.NW);
                        }


                    }

                    if (x < map.Count - 1)
                    {

                        col2 = map[x + 1];
                        aux2 = col2[y];
                        aux.AddAdjacent(aux2, AdjacentCardinal.E);
                        //Tiene el  E
                        if (y > 0)
                        {
                            //Tiene el  SE
                            aux2 = col2[y - 1];
                            aux.AddAdjacent(aux2, AdjacentCardinal.SE);
                        }

                        if (y < col2.Count - 1)
                        {
                            //Tiene el  NE
                            aux2 = col2[y + 1];
                            aux.AddAdjacent(aux2, AdjacentCardinal.NE);
                        }

                    }

                }
            }
        }

        /// <summary>
        /// With inner = true, x runs from area.x + 1 to area.x + width - 1 and y from area.y + 1 to
        /// area.y + height - 1: for (2,2,3,3) that is x and y in 3..4. With inner = false, both run
        /// from the start through start + size inclusive: for (2,2,3,3) that is 2..5. No bounds
        /// check is made, so an area outside the grid throws on indexing.
        /// </summary>
        private void ChangeInnerNodeState(Rectangle area, bool value, bool inner)
        {
            List<NodeMap> col;
            NodeMap aux;
            int xInnerOffset = inner ? 1 : 0;
            int yInnerOffset = inner ? 0 : 1;

            int x;

            int xEnd = area.x + area.width + yInnerOffset;
            int yEnd = area.y + area.height + yInnerOffset;

            for (x = area.x + xInnerOffset; x < xEnd; ++x)
            {
                col = map[x];
                for (int y = area.y + xInnerOffset; y < yEnd; ++y)
                {
                    aux = col[y];
                    aux.Value = value;
                }
            }
        }
    }
}
