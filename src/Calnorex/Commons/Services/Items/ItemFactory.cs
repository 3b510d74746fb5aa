using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Grids;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Services.States;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Items;

namespace Calnorex.Commons.Services.Items
{
	/// <summary>
	/// Makes the items of the world from their definitions: each capability of the definition
	/// that makes one for each item (IDynamicCapabilityFactory) is asked for it, with the item's
	/// id, position and info. An item is initialised once it is in its place: its state is
	/// brought up to date and its timers set.
	/// </summary>
	public class ItemFactory
	{
		protected IStateService StateService { get; set; }

		public Item CreateItem (int id, int code, TilePosition position)
		{
			return CreateItem (id, code, position, null);
		}

		public Item CreateItem (int id, int code, TilePosition position, Dictionary<string, object> info)
		{
			return InitializeItem (CreateRawItem (id, code, position, info));
		}

		/// <summary>
		/// The item with its capabilities, not initialised: nothing is told of it yet.
		/// </summary>
		public Item CreateRawItem (int id, int code, TilePosition position, Dictionary<string, object> info)
		{
			ItemDefinition definition = SettingsModel.Instance.GetSettings<ItemSettings> ().GetItemDefinition (code);
			var item = new Item (id, definition, info);
			foreach (ICapability capability in definition.GetCapabilities ()) {
				IDynamicCapabilityFactory factory = capability as IDynamicCapabilityFactory;
				if (factory != null) {
					ICapability dynamic = factory.CreateCapability (id, definition, position, item.Info) as ICapability;
					if (dynamic != null) {
						item.AddCapability (dynamic);
					}
				}
			}
			return item;
		}

		public Item InitializeItem (Item item)
		{
			if (StateService != null) {
				item = StateService.UpdateToCurrentState (item, true);
			}
			return item;
		}
	}
}
