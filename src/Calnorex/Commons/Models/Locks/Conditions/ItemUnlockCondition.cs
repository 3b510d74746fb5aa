#region

using System.Collections.Generic;
using Calnorex.Commons.Models.Items;

#endregion

namespace Calnorex.Commons.Models.Locks.Conditions
{
    /// <summary>
    /// A condition on items of the world: those of some codes or tags, in a grid or the rack
    /// (the "target" attributes). With neither codes nor tags, the condition looks at the item
    /// being acted on.
    /// </summary>
    public abstract class ItemUnlockCondition : IUnlockCondition
    {
        protected ItemUnlockCondition(ItemScope scope, int gridCode, IList<int> itemCodes, ICollection<string> tags, Quantification quantification)
        {
            Scope = scope ?? ItemScope.Grid;
            GridCode = gridCode;
            ItemCodes = itemCodes ?? new int[0];
            Tags = tags ?? new HashSet<string>();
            Quantification = quantification ?? Quantification.All;
        }

        public abstract string Name { get; }

        public ItemScope Scope { get; private set; }

        public int GridCode { get; private set; }

        public IList<int> ItemCodes { get; private set; }

        public ICollection<string> Tags { get; private set; }

        public Quantification Quantification { get; private set; }

        public bool TargetsOwnItem
        {
            get { return ItemCodes.Count == 0 && Tags.Count == 0; }
        }
    }
}
