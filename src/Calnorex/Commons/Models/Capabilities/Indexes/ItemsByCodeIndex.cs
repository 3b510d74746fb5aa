/*
 * Indexes items by their Code, giving exactly one key per item.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Indexes
{
    public class ItemsByCodeIndex : Indexable<int, Item>
    {
        protected override IEnumerable<int> GetKeys(Item item)
        {
            yield return item.Code;
        }

        public override string Name
        {
            get { return "ItemsByCodeIndex"; }
        }
    }
}
