#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Items;
using Calnorex.Commons.Settings;
using Calnorex.Commons.Settings.Views;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Indexes
{
    /// <summary>
    /// Items by the name of their view's type (view settings); an item with no view is in no key.
    /// </summary>
    public class ItemsByViewTypeIndex : Indexable<string, Item>
    {
        protected override IEnumerable<string> GetKeys(Item item)
        {
            ViewSettings viewSettings = SettingsModel.Instance.GetSettings<ViewSettings>();
            if (viewSettings != null && viewSettings.HasViewDefinition(item.Code))
            {
                yield return viewSettings.GetViewDefinition(item.Code).Type.Name;
            }
        }

        public override string Name
        {
            get { return "ItemsByViewTypeIndex"; }
        }
    }
}
