/*
 * A cell of DefaultMap's grid, holding its coordinates, a walkable flag and links to neighbouring
 * cells keyed by compass direction. Cardinals is a shared list of the eight directions, built on
 * first use and running clockwise from N, so its even indices are the orthogonals.
 * DefaultMap.GetNeighbors depends on that order. IsAdjacentAvailable combines whether a link
 * exists with the neighbour's current flag, so changing a cell's Value changes what its neighbours
 * report without relinking.
 */
using System.Collections.Generic;

namespace Calnorex.Commons.PathFinding.Map.Implementation
{
    public class NodeMap
    {
        //
        // Constructor
        //

        static List<AdjacentCardinal> cardinals;

        /// <summary>
        /// Holds at most one neighbour per direction.
        /// </summary>
        Dictionary<AdjacentCardinal, NodeMap> adjacents;

        /// <summary>
        /// adjacentMax only sets the dictionary's initial capacity; it does not limit the number of
        /// links.
        /// </summary>
        public NodeMap(int x, int y, bool value, int adjacentMax)
        {
            Value = value;
            Y = y;
            X = x;
            SetupAdjacent(adjacentMax);
        }

        public NodeMap(int x, int y,int adjacentMax) : this(x, y, true, adjacentMax) {

        }

        //
        // Properties
        //

        public static List<AdjacentCardinal> Cardinals
        {
            get
            {
                // Changing this order breaks DefaultMap.GetNeighbors, which steps by 2 to reach
                // the orthogonals and by odd indices to reach the diagonals.
                if (cardinals == null)
                {
                    cardinals = new List<AdjacentCardinal>();
                    cardinals.Add(AdjacentCardinal.N);
                    cardinals.Add(AdjacentCardinal.NE);
                    cardinals.Add(AdjacentCardinal.E);
                    cardinals.Add(AdjacentCardinal.SE);
                    cardinals.Add(AdjacentCardinal.S);
                    cardinals.Add(AdjacentCardinal.SW);
                    cardinals.Add(AdjacentCardinal.W);
                    cardinals.Add(AdjacentCardinal.NW);
                }
                return cardinals;
            }
            private set { }
        }

        public int Y { get; private set; }

        public int X { get; private set; }


        /// <summary>
        /// true means walkable or vacant; DefaultMap's Occupy and Vacate write it.
        /// </summary>
        public bool Value { get; set; }

        //
        // Methods
        //

        public void AddAdjacent(NodeMap node)
        {
            // The direction comes from the relative position through GetCardinal.
            AdjacentCardinal cardinal = GetCardinal(node);
            AddAdjacent(node, cardinal);
        }

        public void AddAdjacent(NodeMap node, AdjacentCardinal cardinal)
        {
            adjacents.Add(cardinal, node);
        }

        public IEnumerable<NodeMap> Adjacents
        {
            get
            {

                return adjacents.Values;
            }
        }

        /// <summary>
        /// Returns null when there is no link in that direction.
        /// </summary>
        public NodeMap GetAdjacent(AdjacentCardinal cardinal)
        {
            NodeMap retVal;
            adjacents.TryGetValue(cardinal, out retVal);
            return retVal;

        }

        /// <summary>
        /// Returns false both for a missing link at the grid edge and for a neighbour whose Value
        /// is false.
        /// </summary>
        public bool IsAdjacentAvailable(AdjacentCardinal cardinal)
        {
            NodeMap aux;
            return adjacents.TryGetValue(cardinal, out aux) && aux.Value;

        }

        private void SetupAdjacent(int adjacentMax)
        {
            adjacents = new Dictionary<AdjacentCardinal, NodeMap>(adjacentMax);
        }

        /// <summary>
        /// Classifies by coordinate signs only, with larger y as north. Equal coordinates give N,
        /// and a node that is not adjacent still gets a direction: seen from (5,5), the node (0,0)
        /// is SW.
        /// </summary>
        private AdjacentCardinal GetCardinal(NodeMap node)
        {
            if (node.X < X)
            {
                if (node.Y < Y)
                {
                    return AdjacentCardinal.SW;

                }
                else if (node.Y == Y)
                {
                    return AdjacentCardinal.W;
                }
                else
                {
                    return AdjacentCardinal.NW;
                }
                
            }
            else if (node.X == X)
            {
                if (node.Y < Y)
                {
                    return AdjacentCardinal.S;

                }
                else
                {
                    return AdjacentCardinal.N;
                }
            }
            else
            {
                if (node.Y < Y)
                {
                    return AdjacentCardinal.SE;

                }
                else if (node.Y == Y)
                {
                    return AdjacentCardinal.E;

                }
                else
                {
                    return AdjacentCardinal.NE;
                }
            }
        }
	}
}
