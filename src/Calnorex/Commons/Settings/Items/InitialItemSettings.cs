#region

using System.Collections.Generic;
using Calnorex.Commons.Settings.Parsers.Dtos.Grids;
using Calnorex.Commons.Settings.Parsers.Dtos.Racks;
using Calnorex.Commons.Settings.Parsers.Dtos.Stocks;

#endregion

namespace Calnorex.Commons.Settings.Items
{
    /// <summary>
    /// The items a new player starts with (initial items settings): on the grid, in the rack and
    /// in stock.
    /// </summary>
    public class InitialItemSettings : ISettings
    {
        public InitialItemSettings(IList<InitialGridItemDto> gridItems, IList<InitialRackItemDto> rackItems, IList<InitialStockItemDto> stockItems)
        {
            GridItems = gridItems;
            RackItems = rackItems;
            StockItems = stockItems;
        }

        public IList<InitialGridItemDto> GridItems { get; private set; }

        public IList<InitialRackItemDto> RackItems { get; private set; }

        public IList<InitialStockItemDto> StockItems { get; private set; }
    }
}
