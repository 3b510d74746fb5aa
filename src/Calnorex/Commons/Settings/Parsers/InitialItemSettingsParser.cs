/*
 * Builds InitialItemSettings from the initial grid, rack and stock item lists, keeping only the
 * entries that a subclass's MustInclude accepts.
 */
using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Parsers.Dtos.Grids;
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Settings.Parsers.Dtos.Racks;
using Calnorex.Commons.Settings.Parsers.Dtos.Stocks;

namespace Calnorex.Commons.Settings.Parsers
{
	/// <summary>
	/// Reads the initial items settings, keeping the entries the game includes.
	/// </summary>
	public abstract class InitialItemSettingsParser : BaseSettingsParser<InitialItemConfigDto>
	{
		protected InitialItemSettingsParser (string path) : base(path)
		{
		}

		protected override IEnumerator Map (InitialItemConfigDto config, ParserContext context)
		{
			// The method group MustInclude resolves to the overload whose parameter matches each
			// list's element type, so each list is filtered by its own rule.
			var gridItems = Filter (config.InitialGridItems, MustInclude);
			var rackItems = Filter (config.InitialRackItems, MustInclude);
			var stockItems = Filter (config.InitialStockItems, MustInclude);
			yield return new InitialItemSettings (gridItems, rackItems, stockItems);
		}

		protected abstract bool MustInclude (InitialGridItemDto initialGridItem);

		protected abstract bool MustInclude (InitialRackItemDto initialRackItem);

		protected abstract bool MustInclude (InitialStockItemDto initialStockItem);

		/// <summary>
		/// FindAll returns a new list in the original order, and a missing list becomes an empty
		/// one, so Filter never hands the settings a null list.
		/// </summary>
		private static List<T> Filter<T> (List<T> items, System.Predicate<T> include)
		{
			return items != null ? items.FindAll (include) : new List<T> ();
		}
	}
}
