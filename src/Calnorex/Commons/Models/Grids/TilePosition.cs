#region

using Calnorex.Commons.Geometry;
using Calnorex.Commons.Utils.Collections;

#endregion

namespace Calnorex.Commons.Models.Grids
{
    /// <summary>
    /// A tile of a grid: x and y on the ground, z the order of items stacked on one tile, the
    /// facing, and the code of the grid. Two positions are equal when they name the same tile of
    /// the same grid.
    /// </summary>
    public class TilePosition : PriorityQueueNode
    {
        /// <summary>
        /// The town's grid, where a position without a grid code lies.
        /// </summary>
        public const int DefaultGridCode = 1;

        public int x;
        public int y;
        public int z;
        public Orientation orientation;
        public int gridCode;

        public TilePosition(int x, int y, int z, Orientation orientation, int gridCode)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.orientation = orientation ?? Orientation.South;
            this.gridCode = gridCode;
        }

        public TilePosition(int x, int y) : this(x, y, 0, Orientation.South, DefaultGridCode)
        {
        }

        public TilePosition(Index2 index) : this(index.x, index.y)
        {
        }

        public Index2 Index
        {
            get { return new Index2(x, y); }
        }

        public TilePosition Clone()
        {
            return new TilePosition(x, y, z, orientation, gridCode);
        }

        public override bool Equals(object obj)
        {
            TilePosition other = obj as TilePosition;
            return other != null && other.x == x && other.y == y && other.gridCode == gridCode;
        }

        public override int GetHashCode()
        {
            return (gridCode * 7919 + x) * 7919 + y;
        }

        public override string ToString()
        {
            return string.Format("[{0}: ({1}, {2}, {3}) {4}]", gridCode, x, y, z, orientation);
        }
    }
}
