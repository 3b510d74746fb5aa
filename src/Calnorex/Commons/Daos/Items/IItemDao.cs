/*
 * Stores items by integer id and finds them by grid code. It also hands out the next id and
 * supports insert, update, single delete and bulk delete.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Daos.Items
{
    public interface IItemDao
    {
        Item Get(int id);

        IEnumerable<Item> FindByGrid(int code);

        int GetNextId();

        void Insert(Item item);

        void Update(Item item);

        void Delete(int itemId);

        void DeleteAll();
    }
}
