using System.Collections;
using System.Collections.Generic;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Settings.Items;
using Calnorex.Commons.Settings.Parsers.Dtos.Grids;
using Calnorex.Commons.Settings.Parsers.Dtos.Items;
using Calnorex.Commons.Settings.Parsers.Dtos.Stocks;
using Calnorex.Commons.Settings.Parsers.Mappers;
using Calnorex.Commons.Settings.Parsers.Mappers.Items;
using Calnorex.Commons.Utils.Csv;

namespace Calnorex.Commons.Settings.Parsers
{
	/// <summary>
	/// Reads the item settings: the collisions items take up tiles with, the storages, and the
	/// items, each mapped by the ItemDefinitionMapper (which the game may stand its own in for).
	/// </summary>
	public class ItemSettingsParser : BaseSettingsParser<ItemConfigDto>
	{
		public ItemSettingsParser (string path) : base(path)
		{
		}

		protected override IEnumerator Map (ItemConfigDto config, ParserContext context)
		{
			var collisions = new Dictionary<string, TileCollision> ();
			if (config.Collisions != null) {
				foreach (CollisionDto collision in config.Collisions) {
					collisions[collision.Id] = new TileCollision (collision.Id, CsvHelper.GetStrings (collision.Accepts), collision.Weight, collision.Walkable);
				}
			}
			var storages = new Dictionary<string, int> ();
			if (config.Storages != null) {
				foreach (StorageDefinitionDto storage in config.Storages) {
					storages[storage.Name] = storage.MaxLimitCounter;
				}
			}
			var items = new Dictionary<int, ItemDefinition> ();
			var mapper = MapperFactory.Get<ItemDefinitionMapper> ();
			TotalObjects = config.Items.Count;
			foreach (ItemDefinitionDto item in config.Items) {
				if (MustInclude (item)) {
					items[item.Code] = mapper.Map (item, collisions);
				}
				NumObjects++;
				yield return null;
			}
			context.Settings = new ItemSettings (items, storages);
		}

		/// <summary>
		/// Whether the item is one of the game's; every item by default.
		/// </summary>
		protected virtual bool MustInclude (ItemDefinitionDto item)
		{
			return true;
		}
	}
}
