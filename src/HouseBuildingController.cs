using System.Collections.Generic;
using Calnorex.Commons.Facades.Items;
using Calnorex.Game.Items;

/// <summary>
/// A house: it makes its reward over time, and the player, or one of the townsfolk living in
/// it, collects it once ready.
/// </summary>
public class HouseBuildingController : BuildingController
{
    /// <summary>
    /// Collects the house's reward when it is ready.
    /// </summary>
    public void Tap()
    {
        if (CanActivate)
        {
            Activate();
        }
    }

    /// <summary>
    /// A townsfolk of the house was tapped.
    /// </summary>
    public void Interact()
    {
        Tap();
    }

    /// <summary>
    /// The name of what the house gives when ready; empty when it gives nothing.
    /// </summary>
    public string GetProducedItemName()
    {
        List<ItemInfo> rewards = Facade.GetItemRewards(Code, "Ready", ItemActions.Press);
        return rewards.Count > 0 ? rewards[0].name : string.Empty;
    }
}
