/*
 * Game-side InitialItemSettingsParser with three MustInclude hooks, one each for grid, rack and
 * stock initial items. Each hook returns true for any DTO it is given, so none of these hooks ever
 * excludes an item.
 */
using Calnorex.Commons.Settings.Parsers;
using Calnorex.Commons.Settings.Parsers.Dtos.Grids;
using Calnorex.Commons.Settings.Parsers.Dtos.Racks;
using Calnorex.Commons.Settings.Parsers.Dtos.Stocks;

namespace Calnorex.Game.Settings.Parsers
{
	public class GameInitialItemSettingsParser : InitialItemSettingsParser
	{
		public GameInitialItemSettingsParser(string path) : base(path) {}

        protected override bool MustInclude(InitialGridItemDto initialGridItem)
        {
            return true;
        }

		protected override bool MustInclude(InitialRackItemDto initialRackItem)
		{
			return true;
		}

        protected override bool MustInclude(InitialStockItemDto initialStockItem)
        {
            return true;
        }
	}
}
