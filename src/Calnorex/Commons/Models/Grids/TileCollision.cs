#region

using System.Collections.Generic;

#endregion

namespace Calnorex.Commons.Models.Grids
{
    /// <summary>
    /// How an item takes up a tile (item settings, "collision"): whether characters walk over it,
    /// and which other collisions may lie on top of it on the same tile.
    /// </summary>
    public class TileCollision
    {
        private readonly HashSet<string> accepts;

        public TileCollision(string id, IEnumerable<string> accepts, int weight, bool walkable)
        {
            Id = id;
            this.accepts = new HashSet<string>(accepts);
            Weight = weight;
            Walkable = walkable;
        }

        public string Id { get; private set; }

        public int Weight { get; private set; }

        public bool Walkable { get; private set; }

        /// <summary>
        /// Whether a tile taken up by this collision takes the other on top of it.
        /// </summary>
        public bool Accepts(TileCollision other)
        {
            return accepts.Contains(other.Id);
        }
    }
}
