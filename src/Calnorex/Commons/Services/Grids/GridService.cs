using System.Collections.Generic;
using Calnorex.Commons.Daos.Grids;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Grids;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Capabilities.Grids;
using Calnorex.Commons.Models.Capabilities.Indexes;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Grids.Definitions;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Services.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;

namespace Calnorex.Commons.Services.Grids
{
	/// <summary>
	/// Places, moves and removes items on the grids kept by the grid DAO, keeping the item
	/// service in step and telling each item's listeners. An item fits where every tile it would
	/// lie on is in the grid's area and is empty, or its top item takes the newcomer's collision.
	/// </summary>
	public class GridService : IGridService
	{
		protected IGridDao GridDao { get; set; }

		protected IItemService ItemService { get; set; }

		protected ItemFactory ItemFactory { get; set; }

		protected BasicEventManager EventManager { get; set; }

		public IEnumerable<IGrid> GetGrids ()
		{
			return GridDao.GetAll ();
		}

		public IGrid GetGrid (int gridCode)
		{
			return GridDao.Get (gridCode);
		}

		public void ExpandGrid (int gridCode, ExpansionDefinition expansion)
		{
			IGrid grid = GetGrid (gridCode);
			foreach (Rectangle rectangle in expansion.Rectangles) {
				grid.Area.Shape.Add (rectangle);
			}
			GridDao.Update (grid);
		}

		public Item GetItem (int itemId)
		{
			return ItemService.GetItem (itemId);
		}

		public IEnumerable<Item> GetItems (int gridCode)
		{
			return GetGrid (gridCode).GetItems ();
		}

		public bool CanBePlacedAt (int itemCode, TilePosition position)
		{
			ItemDefinition definition = SettingsModel.Instance.GetSettings<ItemSettings> ().GetItemDefinition (itemCode);
			return Fits (definition.GetCapability<IPlaceableDefinition> (), position, null);
		}

		public bool CanMoveItemAt (int itemId, TilePosition position)
		{
			Item item = GetItem (itemId);
			IPlaceableDefinition placeable = item.GetCapability<IPlaceableDefinition> ();
			return placeable != null && placeable.Moveable && Fits (placeable, position, item);
		}

		public void MoveItem (int itemId, TilePosition to)
		{
			Item item = GetItem (itemId);
			TilePosition from = item.Position.Clone ();
			IGrid grid = GetGrid (from.gridCode);
			grid.RemoveItem (item);
			GetGrid (to.gridCode).AddItemAt (item, to);
			ItemService.UpdateItem (item);
			EventManager.Dispatch (this, new MoveItemEventArgs (item, from, to));
		}

		/// <summary>
		/// The items lying on the moved item's tile above it go along, keeping their offset.
		/// </summary>
		public void MoveItemStack (int itemId, TilePosition to)
		{
			Item item = GetItem (itemId);
			TilePosition from = item.Position;
			var stack = new List<Item> ();
			foreach (Item above in GetGrid (from.gridCode).GetItemsAt (from.x, from.y)) {
				if (above != item && above.Position.z > from.z) {
					stack.Add (above);
				}
			}
			int dx = to.x - from.x, dy = to.y - from.y;
			MoveItem (itemId, to);
			foreach (Item above in stack) {
				TilePosition position = above.Position.Clone ();
				position.x += dx;
				position.y += dy;
				position.gridCode = to.gridCode;
				MoveItem (above.Id, position);
			}
		}

		public void PlaceItem (Item item)
		{
			GetGrid (item.Position.gridCode).AddItemAt (item, item.Position);
			ItemService.InsertItem (item);
			EventManager.Dispatch (this, new PlaceItemEventArgs (item));
		}

		public Item RemoveItem (int itemId)
		{
			Item item = GetItem (itemId);
			GetGrid (item.Position.gridCode).RemoveItem (item);
			ItemService.DeleteItem (item);
			EventManager.Dispatch (this, new RemovePlacedItemEventArgs (item));
			return item;
		}

		public void PlaceStockedItem (int itemCode, TilePosition position)
		{
			PlaceItem (ItemFactory.CreateItem (ItemService.GetNextItemId (), itemCode, position));
		}

		public IList<Item> GetItemsByCode (int gridCode, int code)
		{
			return GetItemsByIndex<ItemsByCodeIndex, int> (gridCode, code);
		}

		public IList<Item> GetItemsByTag (int gridCode, string tag)
		{
			return GetItemsByIndex<ItemsByTagIndex, string> (gridCode, tag);
		}

		public Index2 GetEmptyTileOf (int gridCode)
		{
			return GetGrid (gridCode).GetEmptyTile ();
		}

		/// <summary>
		/// The items of the grid under one key of one of its indexes; empty when the grid has no
		/// such index.
		/// </summary>
		protected IList<Item> GetItemsByIndex<TIndex, K> (int gridCode, K key) where TIndex : IIndexable<K, Item>
		{
			IGrid grid = GetGrid (gridCode);
			if (grid == null || !grid.HasCapability<TIndex> ()) {
				return new List<Item> ();
			}
			return grid.GetCapability<TIndex> ().Get (key);
		}

		/// <summary>
		/// Whether an item of that placeable fits at the position, not counting the one item
		/// that is moving.
		/// </summary>
		protected bool Fits (IPlaceableDefinition placeable, TilePosition position, Item moving)
		{
			IGrid grid = GetGrid (position.gridCode);
			if (grid == null || placeable == null) {
				return false;
			}
			TileCollision collision = placeable.CollisionMap.Collision;
			for (int x = position.x; x < position.x + placeable.Width; x++) {
				for (int y = position.y; y < position.y + placeable.Length; y++) {
					if (!grid.IsValidPoint (x, y)) {
						return false;
					}
					Item top = null;
					foreach (Item item in grid.GetItemsAt (x, y)) {
						if (item != moving) {
							top = item;
						}
					}
					TileCollision topCollision = Tile.GetCollision (top);
					if (topCollision != null && (collision == null || !topCollision.Accepts (collision))) {
						return false;
					}
				}
			}
			return true;
		}
	}
}
