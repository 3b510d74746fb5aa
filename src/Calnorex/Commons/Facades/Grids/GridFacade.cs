/*
 * Gives callers grid queries and item operations. Reads go to GridService, and changes go through
 * CommandService, with each OperationResult reduced to a bool or to the placed Item, or null on
 * failure. It also searches outward from a point, one ring at a time, for the nearest tile that
 * passes the same placement check. Several methods use grid code 1 directly, rather than a code
 * from the caller.
 */
using System.Collections.Generic;
using Calnorex.Commons.Backend.Results;
using Calnorex.Commons.Contexts;
using Calnorex.Commons.Geometry;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Services.Commands;
using Calnorex.Commons.Services.Grids;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;

namespace Calnorex.Commons.Facades.Grids {
	public class GridFacade : BaseFacade {
		public GridFacade() {
		}
		
		protected IGridService GridService { get; set; }
		
		protected ICommandService CommandService { get; set; }

		public IEnumerable<Item> GetItems(int gridCode) {
			return GridService.GetItems(gridCode);
		}
		
		public IEnumerable<Item> GetItemsAt(TilePosition position) {
			// The grid is chosen by position.gridCode, and only the x and y coordinates are passed
			// to it.
			IGrid grid = GridService.GetGrid(position.gridCode);
			return grid.GetItemsAt(position.x, position.y);
		}

		public bool CanPlaceItemAt(int code, Index2 position) {
			return CanPlaceItemAt(code, new TilePosition(position));
		}
		
		public bool CanPlaceItemAt(int code, TilePosition position) {
			return GridService.CanBePlacedAt(code, position);
		}

		/// <summary>
		/// The placed item is read from the result under the key "item"; a failed command returns
		/// null instead.
		/// </summary>
		public Item BuyAndPlaceItem(int code, TilePosition position, string buyMethod, params OperationFlag[] flags) {
			OperationResult result = CommandService.BuyAndPlaceItem(code, position, buyMethod, flags);
			if (result.Success) {
				return result.Get<Item>("item");
			}
			return null;
		}

		public Item PlaceStockedItem(int code, TilePosition position) {
			OperationResult result = CommandService.PlaceStockedItem(code, position);
			if (result.Success) {
				return result.Get<Item>("item");
			}
			return null;
		}

		public bool CanMoveItemTo(int itemId, TilePosition position) {
			return GridService.CanMoveItemAt(itemId, position);
		}

		public bool MoveItemTo(int itemId, TilePosition position) {
			OperationResult result = CommandService.MoveItem(itemId, position);
			return result.Success;
		}

		public bool MoveItemStackTo(int itemId, TilePosition position) {
			OperationResult result = CommandService.MoveItemStack(itemId, position);
			return result.Success;
		}
		
		public bool SellItem(int itemId) {
			OperationResult result = CommandService.SellPlacedItem(itemId);
			return result.Success;
		}

		/// <summary>
		/// Looks up the item's definition from settings and starts from a zero-size area at center,
		/// with grid 1's shape bounds as the limit.
		/// </summary>
		public Index2? FindNearestFreePosition(Index2 center, int itemCode) {
			ItemSettings settings = SettingsModel.Instance.GetSettings<ItemSettings>();
			ItemDefinition definition = settings.GetItemDefinition(itemCode);
			IGrid grid = GridService.GetGrid(1);
			
			return FindNearestFreePosition(center, 0, 0, definition, grid.Area.Shape.Bounds);
		}
		
		/// <summary>
		/// Checks one ring per pass: top row left to right, right column downward, bottom row right
		/// to left, then left column upward, and then grows the area by one tile on each side.
		/// Example: a 0x0 area at (5,5) checks (5,5), (5,4), (4,4) and (4,5); the next area is
		/// (4,4,2,2), whose ring runs from (4,6) to (3,6). Once the grown area contains gridBounds,
		/// the search returns null.
		/// </summary>
		public Index2? FindNearestFreePosition(Index2 position, int Width, int Length, ItemDefinition itemDef, Rectangle gridBounds) {
			Rectangle area = new Rectangle(position.x, position.y, Width, Length);
			Index2 itemPosition = Index2.Zero;
			while (true) {
				itemPosition.y = area.y + area.height;
				itemPosition.x = area.x;
				while (itemPosition.x <= area.x + area.width) {
					if (CanPlaceItemAt(itemDef.Code, itemPosition)) {
						return itemPosition;
					}
					itemPosition.x++;
				}

				itemPosition.x = area.x + area.width;
				itemPosition.y = area.y + area.height - 1;
				while (itemPosition.y >= area.y - 1) {
					if (CanPlaceItemAt(itemDef.Code, itemPosition)) {
						return itemPosition;
					}
					itemPosition.y--;
				}
				
				itemPosition.y = area.y - 1;
				itemPosition.x = area.x + area.width - 1;
				while (itemPosition.x >= area.x - 1) {
					if (CanPlaceItemAt(itemDef.Code, itemPosition)) {
						return itemPosition;
					}
					itemPosition.x--;
				}

				itemPosition.x = area.x - 1;
				itemPosition.y = area.y;
				while (itemPosition.y <= area.y + area.height) {
					if (CanPlaceItemAt(itemDef.Code, itemPosition)) {
						return itemPosition;
					}
					itemPosition.y++;
				}

				area.x--;
				area.y--;
				area.width += 2;
				area.height += 2;
				if (area.Contains(gridBounds)) {
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Delegates to grid 1.
		/// </summary>
		public Index2 GetEmptyTile() {
			IGrid grid = GridService.GetGrid(1);
			return grid.GetEmptyTile();
		}
	}
}
