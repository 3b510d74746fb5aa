using System.Collections.Generic;
using Calnorex.Commons.Daos.Grids;
using Calnorex.Commons.Daos.Items;
using Calnorex.Commons.Events;
using Calnorex.Commons.Events.Items;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Capabilities.Indexes;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Services.Items
{
	/// <summary>
	/// The placed items, kept by the item DAO. Lookups by code and tag go through the indexes of
	/// the grids. A transformation makes an item of the new code with the same id and place,
	/// hands on what the old one keeps, and tells the item's listeners.
	/// </summary>
	public class ItemService : IItemService
	{
		protected IItemDao ItemDao { get; set; }

		protected IGridDao GridDao { get; set; }

		protected ItemFactory ItemFactory { get; set; }

		protected BasicEventManager EventManager { get; set; }

		public int GetNextItemId ()
		{
			return ItemDao.GetNextId ();
		}

		public Item GetItem (int id)
		{
			return ItemDao.Get (id);
		}

		public IList<Item> GetItemsByCode (int code)
		{
			var items = new List<Item> ();
			foreach (IGrid grid in GridDao.GetAll ()) {
				items.AddRange (GetIndexed<ItemsByCodeIndex, int> (grid, code, item => item.Code == code));
			}
			return items;
		}

		public IList<Item> GetItemsByTag (string tag)
		{
			var items = new List<Item> ();
			foreach (IGrid grid in GridDao.GetAll ()) {
				items.AddRange (GetIndexed<ItemsByTagIndex, string> (grid, tag, item => HasTag (item, tag)));
			}
			return items;
		}

		public void InsertItem (Item item)
		{
			ItemDao.Insert (item);
		}

		public void UpdateItem (Item item)
		{
			ItemDao.Update (item);
		}

		public void DeleteItem (Item item)
		{
			ItemDao.Delete (item.Id);
		}

		/// <summary>
		/// The new item takes the old one's place on its grid; what the old one's capabilities
		/// hand on (ITransferable) goes to the new one.
		/// </summary>
		public Item TransformItem (Item item, int toCode)
		{
			Item transformed = ItemFactory.CreateRawItem (item.Id, toCode, item.Position != null ? item.Position.Clone () : null, null);
			foreach (ICapability capability in item.GetCapabilities ()) {
				ITransferable transferable = capability as ITransferable;
				if (transferable != null) {
					transferable.TransferTo (transformed);
				}
			}
			if (item.Position != null) {
				IGrid grid = GridDao.Get (item.Position.gridCode);
				grid.RemoveItem (item);
				grid.AddItemAt (transformed, transformed.Position);
			}
			ItemDao.Update (transformed);
			ItemFactory.InitializeItem (transformed);
			EventManager.Dispatch (this, new TransformItemEventArgs (item, transformed));
			return transformed;
		}

		private static bool HasTag (Item item, string tag)
		{
			ITaggable taggable = item.GetCapability<ITaggable> ();
			return taggable != null && taggable.HasTag (tag);
		}

		/// <summary>
		/// The grid's index when it has one; else the items of the grid that match.
		/// </summary>
		private static IEnumerable<Item> GetIndexed<TIndex, K> (IGrid grid, K key, System.Predicate<Item> match) where TIndex : IIndexable<K, Item>
		{
			if (grid.HasCapability<TIndex> ()) {
				return grid.GetCapability<TIndex> ().Get (key);
			}
			return new List<Item> (grid.GetItems ()).FindAll (match);
		}
	}
}
