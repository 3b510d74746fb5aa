/*
 * Event named VILLAGE_REWARDS_COLLECTED whose target is the resource code; the code can still be
 * changed after construction through its public setter.
 */
using Calnorex.Commons.Events;

public class VillageRewardsCollectedEventArgs : BasicEventArgs
{
    public VillageRewardsCollectedEventArgs(int resourceCode)
    {
        this.ResourceCode = resourceCode;
    }

    public override string Name { get { return "VILLAGE_REWARDS_COLLECTED"; } }
    public int ResourceCode { get; set; }
    public override object TargetId { get { return ResourceCode; } }
}
