/*
 * Ties an item definition to a time machine definition, with a per-action check on whether the
 * item despawns.
 */
using Calnorex.Commons.Models.Items.Definitions;
using Calnorex.Commons.Models.Timers.Definitions;

namespace Calnorex.Commons.Models.Capabilities.Timers
{
    public interface ITimeSpawnable : ICapability, ICapableAware<ItemDefinition>
    {
        TimeMachineDefinition TimeMachine { get; }
        ItemDefinition ItemDefinition { get; }
         bool DespawnOn (string action);
    }    
}
