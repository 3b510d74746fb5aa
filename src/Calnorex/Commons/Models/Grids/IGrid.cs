using System.Collections.Generic;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Models.Grids
{
    /// <summary>
    /// Defines a contract for grids.
    /// </summary>
    public interface IGrid : ICapable
    {
        #region Querying Methods

        /// <summary>
        /// Retrieves the grid code.
        /// </summary>
        int GridCode { get; }

        /// <summary>
        /// Retrieves the grid area.
        /// </summary>
        GridArea Area { get; }

        /// <summary>
        /// Retrieves the grid dimension.
        /// </summary>
        Dimension Dimension { get; }

        /// <summary>
        /// Retrieves the all items in the grid.
        /// </summary>
        IEnumerable<Item> GetItems();

        /// <summary>
        /// Retrieves all the items at a specific position in the grid.
        /// </summary>
        IEnumerable<Item> GetItemsAt(int x, int y);

        /// <summary>
        /// Retrieves the first item at a specific position in the grid.
        /// </summary>
        Item GetFirstItemAt(int x, int y);

        /// <summary>
        /// Retrieves the last item at a specific position in the grid.
        /// </summary>
        Item GetLastItemAt(int x, int y);

        /// <summary>
        /// Determines if a tile is walkable.
        /// </summary>
        bool IsWalkable(int x, int y);

        /// <summary>
        /// Determines if a tile has any collision.
        /// </summary>
        TileCollision GetCollision(int x, int y);

        /// <summary>
        /// Retrieves a random empty tile.
        /// </summary>
        Index2 GetEmptyTile();

        /// <summary>
        /// Determines if a tile is empty.
        /// </summary>
        bool IsEmptyTile(int x, int y);

        /// <summary>
        /// Determines if a point is valid.
        /// </summary>
        bool IsValidPoint(int x, int y);

        #endregion

        #region Modifying Methods

        /// <summary>
        /// Adds an item into the grid at correct position.
        /// </summary>
        void AddItemAt(Item item, TilePosition position);

        /// <summary>
        /// Removes an item from the grid without remorse.
        /// </summary>
        /// <param name="item">Item to add.</param>
        void RemoveItem(Item item);

        #endregion
    }

    /// <summary>
    /// Raw tile data behind a grid, addressed by x and y within Dimension.
    /// </summary>
    public interface IGridData
    {
        ITile GetTileAt(int x, int y);
        bool IsWalkable(int x, int y);
        Dimension Dimension { get; }
    }

    /// <summary>
    /// One tile of a grid, holding an ordered list of stacked items.
    /// </summary>
    public interface ITile
    {
        IList<Item> Items { get; }
        /// <summary>
        /// FirstItem and LastItem are the two ends of Items.
        /// </summary>
        Item FirstItem { get; }
        Item LastItem { get; }
        void AddItem(Item item);
        void RemoveItem(Item item);
        bool IsEmpty();
        /// <summary>
        /// Checks whether this tile's collision overlaps the given collision.
        /// </summary>
        bool CollidesWith(TileCollision other);
        bool IsWalkable();
    }
}
