#region

using Calnorex.Commons.Models.Grids;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Grids
{
    /// <summary>
    /// The tiles a placed item takes up, width by length from its position, each with the
    /// item's collision.
    /// </summary>
    public class CollisionMap
    {
        public CollisionMap(int width, int length, TileCollision collision)
        {
            Width = width;
            Length = length;
            Collision = collision;
        }

        public int Width { get; private set; }

        public int Length { get; private set; }

        public TileCollision Collision { get; private set; }

        /// <summary>
        /// The collision at a tile relative to the item's position; null outside the item.
        /// </summary>
        public TileCollision GetCollision(int x, int y)
        {
            return x >= 0 && x < Width && y >= 0 && y < Length ? Collision : null;
        }
    }
}
