/*
 * Serves game item lookups by handing each one to the inherited GridService search, using a
 * different typed index for each kind of key.
 */
using System.Collections.Generic;
using System.Linq;
using Calnorex.Commons.Models.Capabilities.Indexes;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Services.Grids;

namespace Calnorex.Game.Service.Grid
{
    public class GameGridService : GridService, IGameGridService
    {
        /// <summary>
        /// True once GetGrids yields at least one grid; an empty sequence gives false.
        /// </summary>
        public bool Initialized
        {
            get { return GetGrids().Any(); }
        }

        /// <summary>
        /// Passes the grid code and string key to GetItemsByIndex; the index type argument decides
        /// which key the items are matched on.
        /// </summary>
        public IList<Item> GetItemsByName(int gridCode, string name)
        {
            return GetItemsByIndex<ItemsByNameIndex, string>(gridCode, name);
        }

        public IList<Item> GetItemsByViewType(int gridCode, string type)
        {
            return GetItemsByIndex<ItemsByViewTypeIndex, string>(gridCode, type);
        }

        public IList<Item> GetItemsByViewTag(int gridCode, string tag)
        {
            return GetItemsByIndex<ItemsByViewTagIndex, string>(gridCode, tag);
        }
    }
}
