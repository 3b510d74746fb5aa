using System.Collections.Generic;
using Calnorex.Commons.Daos.Racks;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Items;

namespace Calnorex.Commons.Services.Racks
{
	/// <summary>
	/// The items with no place (the map's missions, ...), kept by the rack DAO.
	/// </summary>
	public class RackService : IRackService, IItemService
	{
		protected IRackDao RackDao { get; set; }

		protected ItemFactory ItemFactory { get; set; }

		public IEnumerable<Item> GetAllItems ()
		{
			return RackDao.GetAll ();
		}

		public Item GetItem (int itemId)
		{
			return RackDao.Get (itemId);
		}

		public IList<Item> GetItemsByCode (int code)
		{
			return new List<Item> (RackDao.GetAll ()).FindAll (item => item.Code == code);
		}

		public IList<Item> GetItemsByTag (string tag)
		{
			return new List<Item> (RackDao.GetAll ()).FindAll (item => {
				ITaggable taggable = item.GetCapability<ITaggable> ();
				return taggable != null && taggable.HasTag (tag);
			});
		}

		public int GetNextItemId ()
		{
			return RackDao.GetNextId ();
		}

		public void InsertItem (Item item)
		{
			RackDao.Insert (item);
		}

		public void UpdateItem (Item item)
		{
			RackDao.Update (item);
		}

		public void DeleteItem (Item item)
		{
			RackDao.Delete (item.Id);
		}

		/// <summary>
		/// A rack item becomes an item of the new code with the same id.
		/// </summary>
		public Item TransformItem (Item item, int toCode)
		{
			Item transformed = ItemFactory.CreateItem (item.Id, toCode, null, null);
			RackDao.Update (transformed);
			return transformed;
		}
	}
}
