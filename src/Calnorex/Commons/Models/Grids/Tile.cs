/*
 * Holds the items stacked on one grid tile, bottom first in insertion order. It answers collision
 * and walkability questions from each item's placeable definition. An item without a placeable
 * capability has no collision and never blocks.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Grids
{
    /// <summary>
    /// One tile of a grid: the items on it, bottom first.
    /// </summary>
    public class Tile : ITile
    {
        private readonly List<Item> items = new List<Item>();

        public IList<Item> Items
        {
            get { return items; }
        }

        public Item FirstItem
        {
            get { return items.Count > 0 ? items[0] : null; }
        }

        public Item LastItem
        {
            get { return items.Count > 0 ? items[items.Count - 1] : null; }
        }

        public void AddItem(Item item)
        {
            // Adding an item already on the tile does nothing, so an item appears at most once in
            // the stack.
            if (!items.Contains(item))
            {
                items.Add(item);
            }
        }

        public void RemoveItem(Item item)
        {
            items.Remove(item);
        }

        public bool IsEmpty()
        {
            return items.Count == 0;
        }

        /// <summary>
        /// A collision collides with a tile whose top item does not take it on top.
        /// </summary>
        public bool CollidesWith(TileCollision other)
        {
            // Only the top item decides: an empty tile, or a top item without a collision, never
            // collides. A null collision collides with any tile whose top item has one.
            TileCollision top = GetCollision(LastItem);
            return top != null && (other == null || !top.Accepts(other));
        }

        public bool IsWalkable()
        {
            // Unlike CollidesWith, every item in the stack counts; one non-walkable collision
            // anywhere makes the tile unwalkable.
            foreach (Item item in items)
            {
                TileCollision collision = GetCollision(item);
                if (collision != null && !collision.Walkable)
                {
                    return false;
                }
            }
            return true;
        }

        public static TileCollision GetCollision(Item item)
        {
            if (item == null)
            {
                return null;
            }
            IPlaceableDefinition placeable = item.GetCapability<IPlaceableDefinition>();
            return placeable != null ? placeable.CollisionMap.Collision : null;
        }
    }
}
