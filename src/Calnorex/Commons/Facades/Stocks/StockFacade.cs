using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Commons.Models.Capabilities.Stocks;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Services.Stocks;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;

namespace Calnorex.Commons.Facades.Stocks
{
	/// <summary>
	/// What the views ask of the player's stock and its storages.
	/// </summary>
	public class StockFacade : BaseFacade
	{
		protected IStockService StockService { get; set; }

		protected ItemFacade ItemFacade { get; set; }

		public int GetQuantity (int code)
		{
			return StockService.GetQuantity (code);
		}

		public int GetStorageFullCapacity (string storageName)
		{
			return StockService.GetStorageFullCapacity (storageName);
		}

		public int GetStorageUsedCapacity (string storageName)
		{
			return StockService.GetStorageUsedCapacity (storageName);
		}

		public int GetStorageFreeCapacity (string storageName)
		{
			return StockService.GetStorageFreeCapacity (storageName);
		}

		/// <summary>
		/// The code of the counter whose value is what the storage holds at most.
		/// </summary>
		public int GetStorageLimitCounter (string storageName)
		{
			return SettingsModel.Instance.GetSettings<ItemSettings> ().GetStorageLimitCounter (storageName);
		}

		/// <summary>
		/// The definitions of what is kept in the storage.
		/// </summary>
		public IList<ItemDefinition> GetStockeableByStorageName (string storageName)
		{
			var found = new List<ItemDefinition> ();
			foreach (ItemDefinition definition in SettingsModel.Instance.GetSettings<ItemSettings> ().GetItemDefinitions ()) {
				IStockable stockable = definition.GetCapability<IStockable> ();
				if (stockable != null && stockable.Storage == storageName) {
					found.Add (definition);
				}
			}
			return found;
		}
	}
}
