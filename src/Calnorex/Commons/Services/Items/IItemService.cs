using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Services.Items
{
	/// <summary>
	/// Item storage keyed by integer id; code and tag lookups return lists of items.
	/// </summary>
	public interface IItemService
	{
		/// <summary>
		/// Returns the next available item id
		/// </summary>
		/// <returns>the next available item id</returns>
		int GetNextItemId ();

		/// <summary>
		/// Returns specified item
		/// </summary>
		/// <returns>the specified item</returns>
		/// <param name="id">the item id</param>
		Item GetItem (int id);

		/// <summary>
		/// Returns all Items with given code
		/// </summary>
		/// <returns>All Items with given code</returns>
		/// <param name="code">the code</param>
		IList<Item> GetItemsByCode (int code);

		/// <summary>
		/// Returns all Items which contains given Tag
		/// </summary>
		/// <returns>All Items which contains given Tag</returns>
		/// <param name="tag">the searched tag</param>
		IList<Item> GetItemsByTag (string tag);

		/// <summary>
		/// Inserts a item
		/// </summary>
		/// <param name="item">the item to be inserted</param>
		void InsertItem (Item item);

		/// <summary>
		/// Updates a item
		/// </summary>
		/// <param name="item">the item to be updated</param>
		void UpdateItem (Item item);

		/// <summary>
		/// Deletes a item
		/// </summary>
		/// <param name="item">the item to be deleted</param>
		void DeleteItem (Item item);

		/// <summary>
		/// Tranforms an item
		/// </summary>
		/// <param name="item">the item to be transformed</param>
		/// <param name="toCode">the new code</param>
		Item TransformItem (Item item, int toCode);
	}
}
