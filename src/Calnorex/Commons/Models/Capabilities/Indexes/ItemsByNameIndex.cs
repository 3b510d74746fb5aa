/*
 * Gives each item exactly one key, its definition's Name. An item whose Definition is null fails
 * when it is indexed.
 */
#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Capabilities.Indexes
{
    /// <summary>
    /// Items by the name of their definition.
    /// </summary>
    public class ItemsByNameIndex : Indexable<string, Item>
    {
        protected override IEnumerable<string> GetKeys(Item item)
        {
            yield return item.Definition.Name;
        }

        public override string Name
        {
            get { return "ItemsByNameIndex"; }
        }
    }
}
