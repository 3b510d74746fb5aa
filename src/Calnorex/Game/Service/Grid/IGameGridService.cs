/*
 * Extends the common grid service with item lookups inside one grid, chosen by gridCode and
 * filtered by name, view type or view tag, plus an Initialized flag for loaded grids.
 */
using System.Collections.Generic;

namespace Calnorex.Game.Service.Grid
{
    public interface IGameGridService : Calnorex.Commons.Services.Grids.IGridService
    {
        IList<Calnorex.Commons.Models.Items.Item> GetItemsByName(int gridCode, string name);
        IList<Calnorex.Commons.Models.Items.Item> GetItemsByViewType(int gridCode, string type);
        IList<Calnorex.Commons.Models.Items.Item> GetItemsByViewTag(int gridCode, string tag);

        /// <summary>
        /// True once the grids are loaded.
        /// </summary>
        bool Initialized { get; }
    }
}
