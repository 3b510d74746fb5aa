#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Capabilities.Items;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Indexes
{
    /// <summary>
    /// Items by each tag of their definition (item settings, "taggable"); an item with no tags
    /// is in no key.
    /// </summary>
    public class ItemsByTagIndex : Indexable<string, Item>
    {
        protected override IEnumerable<string> GetKeys(Item item)
        {
            ITaggable taggable = item.GetCapability<ITaggable>();
            return taggable != null ? taggable.Tags : (IEnumerable<string>)new string[0];
        }

        public override string Name
        {
            get { return "ItemsByTagIndex"; }
        }
    }
}
