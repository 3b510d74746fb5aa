/*
 * Finds placed items in memory by grid, and works out the next free id from the ids held.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

namespace Calnorex.Commons.Daos.Items
{
    /// <summary>
    /// The placed items, kept in memory by id.
    /// </summary>
    public class CacheItemDao : DictionaryCacheDao<int, Item>, IItemDao
    {
        protected override int GetKey(Item item)
        {
            return item.Id;
        }

        public IEnumerable<Item> FindByGrid(int code)
        {
            // Yields items lazily as the caller enumerates, skipping items that have no position.
            foreach (Item item in dictionary.Values)
            {
                if (item.Position != null && item.Position.gridCode == code)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// One more than the highest id kept.
        /// </summary>
        public int GetNextId()
        {
            // Starting at 0 makes an empty cache give 1; ids 3 and 7 give 8.
            int max = 0;
            foreach (int id in dictionary.Keys)
            {
                if (id > max)
                {
                    max = id;
                }
            }
            return max + 1;
        }
    }
}
