/*
 * Same shape as the item store but without grid lookup: items by id, listing, next id, insert,
 * update, and single and bulk delete.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Daos.Racks
{
    public interface IRackDao
    {
        Item Get(int id);

        IEnumerable<Item> GetAll();

        int GetNextId();

        void Insert(Item item);

        void Update(Item item);

        void Delete(int itemId);

        void DeleteAll();
    }
}
