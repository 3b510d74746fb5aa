/*
 * Grid-level operations keyed by an int grid code: listing and fetching grids, expanding them, and
 * placing, moving, removing and looking up items by id, code or tag. Item ids and item codes are
 * separate int keys. CanBePlacedAt and PlaceStockedItem take a code, while CanMoveItemAt,
 * MoveItem, MoveItemStack and RemoveItem take an id. GetEmptyTileOf answers with an Index2 rather
 * than a TilePosition.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Definitions;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Geometry;

namespace Calnorex.Commons.Services.Grids
{
	public interface IGridService
	{
		IEnumerable<IGrid> GetGrids ();

		IGrid GetGrid (int gridCode);

		void ExpandGrid (int gridCode, ExpansionDefinition expansion);

		Item GetItem (int itemId);

		IEnumerable<Item> GetItems (int gridCode);

		bool CanBePlacedAt (int itemCode, TilePosition position);

		bool CanMoveItemAt (int itemId, TilePosition position);

		void MoveItem (int itemId, TilePosition to);

		void MoveItemStack (int itemId, TilePosition to);

		void PlaceItem (Item item);

		Item RemoveItem (int itemId);
		
		void PlaceStockedItem (int itemCode, TilePosition position);
		
		IList<Item> GetItemsByCode (int gridCode, int code);

		/// <summary>
		/// Gets the items by tag.
		/// </summary>
		/// <returns>The items by tag.</returns>
		/// <param name="tag">Tag.</param>
		IList<Item> GetItemsByTag (int gridCode, string tag);
		
		Index2 GetEmptyTileOf(int gridCode);
	}
}
