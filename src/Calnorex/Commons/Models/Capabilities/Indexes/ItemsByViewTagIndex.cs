/*
 * Supplies index keys for items from their view definitions: GetKeys fetches the ViewSettings from
 * the shared SettingsModel on every call and yields each tag of the definition that matches the
 * item's Code.
 */
using System.Collections.Generic;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Models.Tasks.Definitions;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;
using Calnorex.Commons.Utils;

namespace Calnorex.Commons.Models.Capabilities.Indexes
{
	public class ItemsByViewTagIndex : Indexable<string, Item>
	{
		public ItemsByViewTagIndex ()
		{
		}

		override protected IEnumerable<string> GetKeys (Item item)
		{
			ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
			// An item with no definition yields no keys.
			if (viewSettings.HasViewDefinition(item.Code))
			{
				foreach (string tag in viewSettings.GetViewDefinition(item.Code).Tags)
				{
					yield return tag;
				}
			}
		}

		public override string Name {
			get {
				return "ItemsByViewTagIndex"; 
			}
		}
	}
}
