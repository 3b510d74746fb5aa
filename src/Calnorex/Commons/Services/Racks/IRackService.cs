/*
 * Item queries only: all items, lists by int code or string tag, and one item by id.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Services.Racks
{
	public interface IRackService
	{
		IEnumerable<Item> GetAllItems ();

		IList<Item> GetItemsByCode (int code);

		IList<Item> GetItemsByTag (string tag);

		Item GetItem (int itemId);
	}
}
