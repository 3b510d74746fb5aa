#region

using Calnorex.Commons.Models.Capabilities;
using Calnorex.Commons.Models.Locks;

#endregion

namespace Calnorex.Commons.Models.Items.Definitions
{
    /// <summary>
    /// What every item of one code shares: its code, its name and the capabilities read from the
    /// item settings (tags, placement, states, lock, producer, ...). The capabilities that make
    /// a capability of each item (IDynamicCapabilityFactory) are asked for it when an item of this
    /// code is created.
    /// </summary>
    public class ItemDefinition : Capable
    {
        public ItemDefinition(int code, string name)
        {
            Code = code;
            Name = name;
        }

        public int Code { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// What must hold before an item of this code may be had; null when nothing.
        /// </summary>
        public Lock Lock { get; set; }

        /// <summary>
        /// A capability that wants to know its definition (ICapableAware) is told when added.
        /// </summary>
        public override void AddCapability(ICapability capability)
        {
            base.AddCapability(capability);
            ICapableAware<ItemDefinition> aware = capability as ICapableAware<ItemDefinition>;
            if (aware != null)
            {
                aware.SetCapable(this);
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, Code);
        }
    }
}
